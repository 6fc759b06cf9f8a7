namespace ARotor
{
    /// <summary>
    /// Purge sector. NoPurge is the default; the others are the letters A/E, B/F, C/G and D/H of
    /// the purge code for a horizontal/vertical housing.
    /// </summary>
    public enum PurgeType
    {
        NoPurge,
        RightFront,
        LeftFront,
        RightOpposite,
        LeftOpposite
    }
}
