namespace ARotor
{
    /// <summary>
    /// Housing of the rotor. A zero casing size means "not enforced": Calculation then gives it
    /// its default from the diameter.
    /// </summary>
    public struct HousingData
    {
        public bool HasHousing;
        public DriveType DriveType;
        public PurgeType PurgeType;
        public HousingType HousingType;
        public DrivePosition DrivePosition;
        /// <summary>
        /// Casing width, mm
        /// </summary>
        public int CasingWidth;
        /// <summary>
        /// Casing height, mm
        /// </summary>
        public int CasingHeight;
        /// <summary>
        /// Casing depth, mm
        /// </summary>
        public int CasingDepth;
        public bool IsCoated;
    }
}
