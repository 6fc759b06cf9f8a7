namespace ARotor
{
    /// <summary>
    /// Price code and coefficient of a price request; Calculation.GetPrice scales the coefficient
    /// in place.
    /// </summary>
    public class PricePassword
    {
        public string PriceCode { get; set; }
        public double PriceCoefficient { get; set; }
    }
}
