namespace ARotor
{
    /// <summary>
    /// Season of a calculation: summer when outdoor air is warmer than extract air.
    /// </summary>
    public enum Season
    {
        Summer,
        Winter
    }
}
