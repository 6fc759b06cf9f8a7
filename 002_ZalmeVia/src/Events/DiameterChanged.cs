/*
 * Event payload carrying a new rotor diameter as an integer.
 */
namespace ZalmeVia.Events
{
	public class DiameterChanged
	{
		public int RotorDiameter;
	}
}
