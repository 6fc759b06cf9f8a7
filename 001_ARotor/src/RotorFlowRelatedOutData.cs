/*
 * Holds the results for one air stream of a rotor calculation: velocity, pressure drop,
 * efficiencies, capacities, moisture recovery and condensation. ExportInterface reads one instance
 * for supply and one for exhaust and scales some values on output. The properties only wrap their
 * backing fields.
 */
namespace ARotor
{
    public struct RotorFlowRelatedOutData
    {
        double _velocity;
        double _pressureDrop;
        double _temperatureEfficiency;
        double _humidityEfficiency;
        /// <summary>
        /// ExportInterface writes EnthalpyEfficiency only for the supply stream.
        /// </summary>
        public double EnthalpyEfficiency;
        double _totalCapacity;
        double _sensibleCapacity;
        double _latentCapacity;
        /// <summary>
        /// MoistureRecovery is multiplied by 1000 when exported, and Condensation is written
        /// unscaled for both streams.
        /// </summary>
        public double MoistureRecovery;
        public double Condensation;

        /// <summary>
        /// Velocity
        /// </summary>
        public double Velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }
        /// <summary>
        /// Pressure drop
        /// </summary>
        public double PressureDrop
        {
            get { return _pressureDrop; }
            set { _pressureDrop = value; }
        }
        /// <summary>
        /// Temperature efficiency
        /// </summary>
        public double TemperatureEfficiency
        {
            get { return _temperatureEfficiency; }
            set { _temperatureEfficiency = value; }
        }
        /// <summary>
        /// Humidity efficiency
        /// </summary>
        public double HumidityEfficiency
        {
            get { return _humidityEfficiency; }
            set { _humidityEfficiency = value; }
        }
        /// <summary>
        /// Total capacity
        /// </summary>
        public double TotalCapacity
        {
            get { return _totalCapacity; }
            set { _totalCapacity = value; }
        }
        /// <summary>
        /// Sensible capacity
        /// </summary>
        public double SensibleCapacity
        {
            get { return _sensibleCapacity; }
            set { _sensibleCapacity = value; }
        }
        /// <summary>
        /// Latent capacity
        /// </summary>
        public double LatentCapacity
        {
            get { return _latentCapacity; }
            set { _latentCapacity = value; }
        }
    }
}
