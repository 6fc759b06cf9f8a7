/*
 * Holds the state of one air stream as plain values: volume and mass flow, temperature, humidity,
 * enthalpy, density and pressure. The struct does no calculation of its own.
 */
namespace ARotor
{

    public struct AirStateData
    {
        double _volumeFlowrateStandard;
        double _volumeFlowrateActual;
        /// <summary>
        /// Some members are public fields and the rest are properties with no extra logic. Both
        /// kinds can be set in an object initializer. Since this is a struct, each assignment
        /// copies it, and any member left unset stays 0.
        /// </summary>
        public double MassFlowrateKgH;
        double _temperature;
        double _relHumidity;
        double _humRatio;
        public double Enthalpy;
        public double Density;
        /// <summary>
        /// Barometric pressure
        /// </summary>
        public double AtmPressure;


        /// <summary>
        /// Volume Flowrate Standard
        /// </summary>
        public double VolumeFlowrateStandard
        {
            get { return _volumeFlowrateStandard; }
            set { _volumeFlowrateStandard = value; }
        }

        /// <summary>
        /// Volume Flowrate Actual
        /// </summary>
        public double VolumeFlowrateActual
        {
            get { return _volumeFlowrateActual; }
            set { _volumeFlowrateActual = value; }
        }

        /// <summary>
        /// Temperature
        /// </summary>
        public double Temperature
        {
            get { return _temperature; }
            set { _temperature = value; }
        }

        /// <summary>
        /// Relative humidity
        /// </summary>
        public double RelHumidity
        {
            get { return _relHumidity; }
            set { _relHumidity = value; }
        }

        /// <summary>
        /// Humidity ratio
        /// </summary>
        public double HumRatio
        {
            get { return _humRatio; }
            set { _humRatio = value; }
        }
    }
}
