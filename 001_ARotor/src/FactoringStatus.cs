namespace ARotor
{
    /// <summary>
    /// Certification of a rotor model. Not is an uncertified rotor, whose datasheet has no
    /// certification logos; NoSuchWave marks a foil, wave and depth with no model.
    /// </summary>
    public enum FactoringStatus
    {
        Certified,
        Not,
        NoSuchWave
    }
}
