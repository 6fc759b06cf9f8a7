namespace ARotor
{
    /// <summary>
    /// One drive of the RotorDB tables, used for diameters from MinDiameter to MaxDiameter
    /// inclusive. The default value means "no drive".
    /// </summary>
    public struct DriveInfo
    {
        public DriveType DriveType;
        /// <summary>
        /// Smallest diameter, mm
        /// </summary>
        public double MinDiameter;
        /// <summary>
        /// Largest diameter, mm
        /// </summary>
        public double MaxDiameter;
        /// <summary>
        /// Power, W
        /// </summary>
        public double Power;
        /// <summary>
        /// Mass, kg
        /// </summary>
        public double Mass;
        public string ProtectionClass;
    }
}
