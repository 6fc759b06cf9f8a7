/*
 * Describes one rotor wheel's wave and foil types and its depth. Setting WheelDepth also sets
 * InternalLength.
 */
namespace ARotor
{
    public struct WaveFoil
    {
        public WaveType WaveType;
        public FoilType FoilType;
        public int InternalLength { get; set; }
        WheelDepth wheelDepth;
        
        public WheelDepth WheelDepth
        {
            get { return wheelDepth; }
            // Wheel120 gives 120, and every other depth gives 200. A default WaveFoil keeps
            // InternalLength at 0 until WheelDepth is assigned.
            set
            {
                wheelDepth = value;
                switch (value)
                {
                    case WheelDepth.Wheel120:
                        InternalLength = 120;
                        break;
                    default:
                        InternalLength = 200;
                        break;
                }
            }
        }
    }
}
