namespace ARotor
{
    /// <summary>
    /// Foil of the rotor matrix. ExportInterface reads the one-letter codes N, H, Z and M as AL,
    /// AH, AZ and AZM; AL is plain aluminium (the condensation rotor).
    /// </summary>
    public enum FoilType
    {
        AL,
        AH,
        AZ,
        AZM
    }
}
