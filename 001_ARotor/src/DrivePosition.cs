namespace ARotor
{
    /// <summary>
    /// Drive position: suffix 1 of the purge code is BottomLeft (the default), suffix 2 TopLeft.
    /// </summary>
    public enum DrivePosition
    {
        BottomLeft,
        TopLeft
    }
}
