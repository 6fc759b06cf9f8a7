/*
 * A plain holder pairing one integer diameter with an in-range flag.
 */
namespace ZalmeVia.Models
{
    public class DiameterModel
    {
        public int Diameter { get; set; }
        public bool IsInRange { get; set; }
    }
}
