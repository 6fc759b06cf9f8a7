/*
 * Groups three view models into one data contract so a project can be serialized as a single
 * object, with Order fixing their element sequence.
 */
using ZalmeVia.ViewModels;
using System.Runtime.Serialization;

namespace ZalmeVia.Models
{
	[DataContract]
	public class RotorProjectSaver
	{
		/// <summary>
		/// EmitDefaultValue = false leaves a null view model out of the output instead of writing
		/// it as nil.
		/// </summary>
		[DataMember(Order = 1, EmitDefaultValue = false)]
		public UsageDataViewModel UsageDataViewModel;

		[DataMember(Order = 2, EmitDefaultValue = false)]
		public RotorParametersViewModel RotorParametersViewModel;

		[DataMember(Order = 3, EmitDefaultValue = false)]
		public HousingViewModel HousingViewModel;

		public RotorProjectSaver(UsageDataViewModel usageDataViewModel, RotorParametersViewModel rotorParametersViewModel, HousingViewModel housingViewModel)
		{
			UsageDataViewModel = usageDataViewModel;
			RotorParametersViewModel = rotorParametersViewModel;
			HousingViewModel = housingViewModel;
		}
	}
}
