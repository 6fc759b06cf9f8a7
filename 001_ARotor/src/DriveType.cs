namespace ARotor
{
    /// <summary>
    /// Drive of the rotor; each has the diameter window that ExportInterface checks.
    /// </summary>
    public enum DriveType
    {
        ST,
        VM,
        SZ,
        SP,
        SPT,
        MM
    }
}
