/*
 * Holds the winter and summer operating conditions and tells other view models when the flows
 * change. Only the four flow setters and SummerMode call PublishFlowratesChanged; the other
 * setters only raise property notifications. Each publish carries all four flows and the mode as
 * one snapshot, so a listener need not read this object back. The class publishes but handles no
 * events, so the constructor keeps the aggregator without subscribing.
 */
using ARotor;
using Caliburn.Micro;
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using ZalmeVia.Events;

namespace ZalmeVia.ViewModels
{
    /// <summary>
    /// Usage data: winter and summer flows (m³/h), outdoor and indoor temperatures and relative
    /// humidities, atmospheric pressure and Δp 22-11. A change of a flow or of SummerMode
    /// publishes FlowratesChanged, from which RotorParametersViewModel builds the diameter list.
    /// </summary>
    [DataContract]
    [Export(typeof(UsageDataViewModel))]
    public class UsageDataViewModel : PropertyChangedBase
    {
        private readonly IEventAggregator events;
        private double supplyFlowWinter;
        private double extractFlowWinter;
        private double outdoorTemperatureWinter;
        private double indoorTemperatureWinter;
        private double outdoorRelHumWinter;
        private double indoorRelHumWinter;
        private double supplyFlowSummer;
        private double extractFlowSummer;
        private double outdoorTemperatureSummer;
        private double indoorTemperatureSummer;
        private double outdoorRelHumSummer;
        private double indoorRelHumSummer;
        private bool summerMode;
        private double atmPressure;
        /// <summary>
        /// Whole numbers only, unlike the other inputs, which are doubles.
        /// </summary>
        private int dp2211;

        [ImportingConstructor]
        public UsageDataViewModel(IEventAggregator events)
        {
            // No subscription: this class only sends FlowratesChanged.
            this.events = events;
        }

        [DataMember]
        public double SupplyFlowWinter
        {
            get { return supplyFlowWinter; }
            set
            {
                supplyFlowWinter = value;
                NotifyOfPropertyChange(() => SupplyFlowWinter);
                // Every assignment publishes, even when the value is unchanged, so listeners may
                // get repeated events with equal flows.
                PublishFlowratesChanged();
            }
        }

        [DataMember]
        public double ExtractFlowWinter
        {
            get { return extractFlowWinter; }
            set
            {
                extractFlowWinter = value;
                NotifyOfPropertyChange(() => ExtractFlowWinter);
                // The extract flow is sent with the supply flow, so a listener can use both
                // streams from one event.
                PublishFlowratesChanged();
            }
        }

        [DataMember]
        public double OutdoorTemperatureWinter
        {
            get { return outdoorTemperatureWinter; }
            set
            {
                outdoorTemperatureWinter = value;
                NotifyOfPropertyChange(() => OutdoorTemperatureWinter);
            }
        }

        [DataMember]
        public double IndoorTemperatureWinter
        {
            get { return indoorTemperatureWinter; }
            set
            {
                indoorTemperatureWinter = value;
                NotifyOfPropertyChange(() => IndoorTemperatureWinter);
            }
        }

        [DataMember]
        public double OutdoorRelHumWinter
        {
            get { return outdoorRelHumWinter; }
            set
            {
                outdoorRelHumWinter = value;
                NotifyOfPropertyChange(() => OutdoorRelHumWinter);
            }
        }

        [DataMember]
        public double IndoorRelHumWinter
        {
            get { return indoorRelHumWinter; }
            set
            {
                indoorRelHumWinter = value;
                NotifyOfPropertyChange(() => IndoorRelHumWinter);
            }
        }

        [DataMember]
        public double SupplyFlowSummer
        {
            get { return supplyFlowSummer; }
            set
            {
                supplyFlowSummer = value;
                NotifyOfPropertyChange(() => SupplyFlowSummer);
                // The summer flows publish even while SummerMode is off; the event carries the
                // mode so the listener decides whether they count.
                PublishFlowratesChanged();
            }
        }

        [DataMember]
        public double ExtractFlowSummer
        {
            get { return extractFlowSummer; }
            set
            {
                extractFlowSummer = value;
                NotifyOfPropertyChange(() => ExtractFlowSummer);
                PublishFlowratesChanged();
            }
        }

        [DataMember]
        public double OutdoorTemperatureSummer
        {
            get { return outdoorTemperatureSummer; }
            set
            {
                outdoorTemperatureSummer = value;
                NotifyOfPropertyChange(() => OutdoorTemperatureSummer);
            }
        }

        [DataMember]
        public double IndoorTemperatureSummer
        {
            get { return indoorTemperatureSummer; }
            set
            {
                indoorTemperatureSummer = value;
                NotifyOfPropertyChange(() => IndoorTemperatureSummer);
            }
        }

        [DataMember]
        public double OutdoorRelHumSummer
        {
            get { return outdoorRelHumSummer; }
            set
            {
                outdoorRelHumSummer = value;
                NotifyOfPropertyChange(() => OutdoorRelHumSummer);
            }
        }

        [DataMember]
        public double IndoorRelHumSummer
        {
            get { return indoorRelHumSummer; }
            set
            {
                indoorRelHumSummer = value;
                NotifyOfPropertyChange(() => IndoorRelHumSummer);
            }
        }

        [DataMember]
        public bool SummerMode
        {
            get { return summerMode; }
            set
            {
                summerMode = value;
                NotifyOfPropertyChange(() => SummerMode);
                // The mode changes which flows matter, so the current flows are sent again with
                // the new mode.
                PublishFlowratesChanged();
            }
        }

        [DataMember]
        public double AtmPressure
        {
            get { return atmPressure; }
            set
            {
                atmPressure = value;
                NotifyOfPropertyChange(() => AtmPressure);
            }
        }

        [DataMember]
        public int Dp2211
        {
            get { return dp2211; }
            set
            {
                dp2211 = value;
                NotifyOfPropertyChange(() => Dp2211);
            }
        }

        /// <summary>
        /// The volume flows in m³/h that MainModel hands to Calculation.
        /// </summary>
        public double SupplyVolFlowWinter => SupplyFlowWinter;
        public double ExtractVolFlowWinter => ExtractFlowWinter;
        public double SupplyVolFlowSummer => SupplyFlowSummer;
        public double ExtractVolFlowSummer => ExtractFlowSummer;

        /// <summary>
        /// Publishes the Flowrates changed event; the serializer builds this object without its
        /// constructor, and then there is no aggregator.
        /// </summary>
        public void PublishFlowratesChanged()
        {
            // No event goes out while a saved object is restored; listeners see the restored flows
            // only after the next flow or mode change.
            if (events == null) return;

            // The task is not awaited, so the setter returns without waiting for handlers. The
            // unit is always M3h, because the volume flow properties pass the entered m³/h values
            // through unchanged.
            events.PublishOnUIThreadAsync(new FlowratesChanged()
            {
                SummerMode = SummerMode,
                SupplyFlowWinter = SupplyVolFlowWinter,
                ExtractFlowWinter = ExtractVolFlowWinter,
                SupplyFlowSummer = SupplyVolFlowSummer,
                ExtractFlowSummer = ExtractVolFlowSummer,
                FlowrateDimension = FlowrateDimension.M3h
            });
        }
    }
}
