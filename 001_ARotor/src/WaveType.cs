namespace ARotor
{
    /// <summary>
    /// Wave of the foil; the names are the codes of the input line and of the nomenclature.
    /// </summary>
    public enum WaveType
    {
        XL,
        L,
        M,
        ML,
        UL,
        SL
    }
}
