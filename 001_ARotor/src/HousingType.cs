namespace ARotor
{
    /// <summary>
    /// Housing orientation: letters A to D of the purge code are horizontal, E to H vertical.
    /// </summary>
    public enum HousingType
    {
        Horizontal,
        Vertical
    }
}
