/*
 * Event payload carrying the season mode, winter and summer supply and extract flows, and their
 * dimension.
 */
using ARotor;

namespace ZalmeVia.Events
{
	public class FlowratesChanged
	{
		public bool SummerMode;
		public double SupplyFlowWinter;
		public double ExtractFlowWinter;
		public double SupplyFlowSummer;
		public double ExtractFlowSummer;
		public ARotor.FlowrateDimension FlowrateDimension;
	}
}
