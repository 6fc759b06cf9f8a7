namespace ARotor
{
    /// <summary>
    /// Wheel depth. Wheel90 is the standard wheel and the default, so a WaveFoil whose depth is
    /// never set still finds the standard rotor model.
    /// </summary>
    public enum WheelDepth
    {
        Wheel90,
        Wheel120
    }
}
