namespace ARotor
{
    /// <summary>
    /// The price split into its elements, each already scaled by the price coefficient.
    /// </summary>
    public struct ElementsPrice
    {
        public double BeltPrice;
        public double DrivePrice;
        public double HousingPrice;
        public double PurgePrice;
        public double WheelPrice;
    }
}
