/*
 * Holds the results that describe the rotor as a whole: nomenclature, status, EN13053 rating,
 * geometry, material, OACF and EATR figures, mass and price. ExportInterface reads its
 * nomenclature, speed, wave height, price, mass, EN13053 values and the with- and without-purge
 * OACF and EATR values. The properties only wrap their backing fields.
 */
namespace ARotor
{
    public struct RotorGenericOutData
    {
        int _errorCode;
        string _nomenclature;
        FactoringStatus _status;
        public double EN13053Efficiency;
        public string EN13053EfficiencyClass;
        public double Diameter;
        public int RotatingSpeed;
        public double WaveHeight;
        public double WaveLength;
        public double Thickness;
        public double InternalLength;
        public string BasicMaterial;
        /// <summary>
        /// OACF, OACFwithP and OACFwithoutP each have their own field, and so do the three EATR
        /// values. Setting one never changes the others.
        /// </summary>
        double _oacf;
        double _oacfWithPurge;
        double _oacfWithoutPurge;
        double _eatr;
        double _eatrWithPurge;
        double _eatrWithoutPurge;
        int _dp2211;
        public double Mass;
        double _price;
        /// <summary>
        /// ElementsPrice is held alongside the total Price in a separate field; this struct does
        /// not derive one from the other.
        /// </summary>
        ElementsPrice _elementsPrice;

        public int ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        public string Nomenclature
        {
            get { return _nomenclature; }
            set { _nomenclature = value; }
        }
        public FactoringStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }
        public double OACF
        {
            get { return _oacf; }
            set { _oacf = value; }
        }
        public double OACFwithP
        {
            get { return _oacfWithPurge; }
            set { _oacfWithPurge = value; }
        }
        public double OACFwithoutP
        {
            get { return _oacfWithoutPurge; }
            set { _oacfWithoutPurge = value; }
        }
        public double EATR
        {
            get { return _eatr; }
            set { _eatr = value; }
        }
        public double EATRwithP
        {
            get { return _eatrWithPurge; }
            set { _eatrWithPurge = value; }
        }
        public double EATRwithoutP
        {
            get { return _eatrWithoutPurge; }
            set { _eatrWithoutPurge = value; }
        }
        public int Dp2211
        {
            get { return _dp2211; }
            set { _dp2211 = value; }
        }
        public double Price
        {
            get { return _price; }
            set { _price = value; }
        }
        public ElementsPrice ElementsPrice
        {
            get { return _elementsPrice; }
            set { _elementsPrice = value; }
        }
    }
}
