/*
 * Event payload carrying a new price as a double.
 */
namespace ZalmeVia.Events
{
	public class PriceChanged
	{
		public double Price;
	}
}
