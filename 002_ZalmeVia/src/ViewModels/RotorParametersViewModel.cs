/*
 * Turns flow rates published as FlowratesChanged into a list of candidate rotor diameters, and
 * keeps the selected diameter, foil type and wave height consistent with each other. HandleAsync
 * reduces the message to a minimum and a maximum flow. CalculateMinMaxDiameters then solves
 * CalcActualVelocity with SecantMethod for the diameters at fixed velocity targets, and
 * CalculateRecommendedDiameters builds the list and reselects a diameter. Each diameter selection
 * goes through the SelectedRotorDiameter setter, which rounds it and publishes DiameterChanged.
 * The Wheel120, foil and wave setters cascade into one another, rebuilding the wave lists and XAML
 * pictures and then FoilStatus.
 */
using ZalmeVia.Events;
using ZalmeVia.Models;
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using System.Xml;
using System.Windows.Controls;

namespace ZalmeVia.ViewModels
{
    /// <summary>
    /// Under DataContract rules the members without Order (RotorDiameter, SelectedRotorDiameter)
    /// come first, then WaveHeight, SelectedFoilIndex and SelectedWaveIndex in that order, so the
    /// wave list is set before the indices that read it.
    /// </summary>
    [DataContract]
    [Export(typeof(RotorParametersViewModel))]
    public class RotorParametersViewModel : PropertyChangedBase, IShell,
        IHandle<FlowratesChanged>
    {
        private readonly IEventAggregator events;
        /// <summary>
        /// The last FlowratesChanged message received; only HandleAsync reads its flows.
        /// </summary>
        private FlowratesChanged flowratesChanged;
        /// <summary>
        /// The smallest and largest of the flows taken from that message, and the inputs to every
        /// diameter calculation.
        /// </summary>
        private double flowratemin, flowratemax;
        /// <summary>
        /// The bounds between which GoodVelocity marks a diameter as in range. Both stay 0 until
        /// the first FlowratesChanged, so GoodVelocity is false until then.
        /// </summary>
        private double D_min_optimal, D_max_optimal;
        /// <summary>
        /// The bounds, clamped to 100..3000, that limit the candidate list built by
        /// CalculateRecommendedDiameters.
        /// </summary>
        private double D_min_extended, D_max_extended;
        /// <summary>
        /// Candidate diameters in ascending order. The list is mostly replaced by a new one rather
        /// than edited, so that RotorDiameter raises its change notification.
        /// </summary>
        private List<DiameterModel> rotorDiameter = new List<DiameterModel>();
        /// <summary>
        /// Wave height descriptions offered for the selected foil. SelectedWaveIndex and SetStatus
        /// both work by position in this list.
        /// </summary>
        private List<string> waveHeight;
        /// <summary>
        /// Starts at the L description, which is in the list the constructor's AllowWaveHeights
        /// builds, so CheckSelectedWaveHeight leaves it alone at startup.
        /// </summary>
        private string selectedWaveHeight = Extensions.GetDescription(ARotor.WaveType.L);
        private int selectedRotorDiameter;
        /// <summary>
        /// Starts at the AL description, so the constructor's AllowWaveHeights takes the AL branch.
        /// </summary>
        private string selectedFoilType = Extensions.GetDescription(ARotor.FoilType.AL);
        private int selectedFoilIndex;
        private int selectedWaveIndex;
        /// <summary>
        /// Switches both option sets; AllowFoils, AllowWaveHeights and SetStatus all branch on it.
        /// </summary>
        private bool wheel120;
        private List<Viewbox> foilTypes;
        private string foilStatus;
        /// <summary>
        /// Pictures for the wave heights, in the same order as waveHeight.
        /// </summary>
        private List<Viewbox> waveHeights = new List<Viewbox>();

        #region Constructor

        [ImportingConstructor]
        public RotorParametersViewModel(IEventAggregator events)
        {
            this.events = events;
            // With SubscribeOnPublishedThread, HandleAsync runs on whatever thread publishes
            // FlowratesChanged rather than being marshalled to the UI thread.
            this.events.SubscribeOnPublishedThread(this);
            // Wheel120 is false here, so both foil pictures load; AllowWaveHeights then builds the
            // AL wave lists from the initial selectedFoilType.
            AllowFoils();
            AllowWaveHeights();
        }

        #endregion

        #region Properties

        /// <summary>
        /// EmitDefaultValue false leaves a null list out of the serialized output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<DiameterModel> RotorDiameter
        {
            get { return rotorDiameter; }
            set
            {
                rotorDiameter = value;
                NotifyOfPropertyChange(() => RotorDiameter);
            }
        }

        [DataMember(Order = 0)]
        public List<string> WaveHeight
        {
            get { return waveHeight; }
            set
            {
                waveHeight = value;
                NotifyOfPropertyChange(() => WaveHeight);
                // Runs after the notification, so a selected height missing from the new list is
                // swapped for the list's first entry, or for null when the list is empty.
                CheckSelectedWaveHeight();
            }
        }

        /// <summary>
        /// Built anew on each read. Index 0 is AL and index 1 is AZ, which is how SelectedFoilIndex
        /// maps to a foil type.
        /// </summary>
        public List<string> FoilType => new List<string>
        {
            Extensions.GetDescription(ARotor.FoilType.AL),
            Extensions.GetDescription(ARotor.FoilType.AZ)
        };

        [DataMember(EmitDefaultValue = false)]
        public int SelectedRotorDiameter
        {
            get { return selectedRotorDiameter; }
            set
            {
                // Rounds to the nearest 10 with halves going away from zero. For example, 1234
                // gives 0.1 * 1234 = 123.4, rounded to 123, so 1230; 1235 gives 123.5, rounded to
                // 124, so 1240.
                value = (int)(10.0 * Math.Round(0.1 * value, MidpointRounding.AwayFromZero));
                if (RotorDiameter.Count > 0)
                {
                    // A value below the smallest or above the largest listed diameter is dropped:
                    // the previous selection stays, and nothing is notified or published.
                    if (RotorDiameter.Select(d => d.Diameter).Min() > value)
                        return;
                    if (RotorDiameter.Select(d => d.Diameter).Max() < value)
                        return;
                }

                // With no candidates the selection is forced to 0 whatever value was passed, and 0
                // is still published as DiameterChanged.
                if (RotorDiameter.Count == 0)
                {
                    selectedRotorDiameter = 0;
                    NotifyOfPropertyChange(() => SelectedRotorDiameter);
                    PublishDiameterChanged();
                    return;
                }

                selectedRotorDiameter = value;

                // Copies the list so that a value between listed diameters goes into a new sorted
                // list, and assigning that list through RotorDiameter raises its notification. For
                // example, with the list 500, 600 and the value 550, an entry for 550 is added
                // with its GoodVelocity flag, giving 500, 550, 600.
                var mods = new List<DiameterModel>(RotorDiameter);
                int count = mods.Where(d => d.Diameter == value).Count();
                if (count == 0)
                {
                    mods.Add(new DiameterModel()
                    {
                        Diameter = value,
                        IsInRange = GoodVelocity(value)
                    });

                    RotorDiameter = mods.OrderBy(o => o.Diameter).ToList();
                }
                // Runs even when the value is unchanged, so assigning the same diameter again
                // still republishes it.
                NotifyOfPropertyChange(() => SelectedRotorDiameter);
                PublishDiameterChanged();
            }
        }

        public string SelectedWaveHeight
        {
            get { return selectedWaveHeight; }
            set
            {
                selectedWaveHeight = value;
                NotifyOfPropertyChange(() => SelectedWaveHeight);
                // Every wave height change refreshes FoilStatus.
                SetStatus();
            }
        }

        public string SelectedFoilType
        {
            get { return selectedFoilType; }
            set
            {
                selectedFoilType = value;
                NotifyOfPropertyChange(() => SelectedFoilType);
                // Rebuilds the wave lists for the new foil before SetStatus reads them.
                AllowWaveHeights();
                SetStatus();
            }
        }

        [DataMember(Order = 1)]
        public int SelectedFoilIndex
        {
            get { return selectedFoilIndex; }
            set
            {
                // Stored and notified before SelectedFoilType is set, because SetStatus, reached
                // from that setter, branches on SelectedFoilIndex.
                selectedFoilIndex = value;
                NotifyOfPropertyChange(() => SelectedFoilIndex);
                // The value must be 0 or 1, the indexes of FoilType; any other value throws
                // ArgumentOutOfRangeException from the list indexer.
                SelectedFoilType = FoilType[value];
                // Resets the selection to the first wave height of the list that AllowWaveHeights
                // has just rebuilt.
                SelectedWaveIndex = 0;
            }
        }

        [DataMember(Order = 2)]
        public int SelectedWaveIndex
        {
            get { return selectedWaveIndex; }
            set
            {
                selectedWaveIndex = value;
                NotifyOfPropertyChange(() => SelectedWaveIndex);
                // The value must be a valid index into the current WaveHeight list; an index
                // outside it throws.
                SelectedWaveHeight = WaveHeight[value];
            }
        }

        public bool Wheel120
        {
            get { return wheel120; }
            set
            {
                wheel120 = value;
                NotifyOfPropertyChange(() => Wheel120);
                // The order matters. The foil pictures are rebuilt first, then SelectedFoilIndex =
                // 0 selects AL and rebuilds the wave lists under the new Wheel120 value, and only
                // then is the wave index reset against those lists.
                AllowFoils();
                SelectedFoilIndex = 0;
                SelectedWaveIndex = 0;
            }
        }

        #endregion

        #region Methods

        private void AllowFoils()
        {
            // With Wheel120 set only the AL picture is offered, although FoilType still lists both
            // foils.
            if (Wheel120)
            {
                // Each call parses the XAML resource again, so every list holds new Viewbox
                // instances.
                FoilTypes = new List<Viewbox>()
                {
                    (Viewbox)XamlReader.Load
                     (new XmlTextReader(Application.GetResourceStream(
                        new Uri("EvveVio;component/Resources/Schemos/FoilType/AL.xaml", UriKind.Relative)).Stream))
                };

                return;
            }

            FoilTypes = new List<Viewbox>()
            {
                (Viewbox)XamlReader.Load
                     (new XmlTextReader(Application.GetResourceStream(
                        new Uri("EvveVio;component/Resources/Schemos/FoilType/AL.xaml", UriKind.Relative)).Stream)),
                (Viewbox)XamlReader.Load
                     (new XmlTextReader(Application.GetResourceStream(
                        new Uri("EvveVio;component/Resources/Schemos/FoilType/AZ.xaml", UriKind.Relative)).Stream))
            };
        }

        private void AllowWaveHeights()
        {
            // With Wheel120 only AL gets wave heights; any other foil leaves both lists empty.
            if (Wheel120)
            {
                if (SelectedFoilType == Extensions.GetDescription(ARotor.FoilType.AL))
                {
                    // The three descriptions are in the order L, ML, SL, matching the three
                    // pictures below and the positions SetStatus checks.
                    WaveHeight = new List<string>()
                    {
                            Extensions.GetDescription(ARotor.WaveType.L),
                            Extensions.GetDescription(ARotor.WaveType.ML),
                            Extensions.GetDescription(ARotor.WaveType.SL)
                    };

                    WaveHeights = new List<Viewbox>()
                    {
                        (Viewbox)XamlReader.Load
                         (new XmlTextReader(Application.GetResourceStream(
                            new Uri("EvveVio;component/Resources/Schemos/WaveHeight/AL L.xaml", UriKind.Relative)).Stream)),
                        (Viewbox)XamlReader.Load
                         (new XmlTextReader(Application.GetResourceStream(
                            new Uri("EvveVio;component/Resources/Schemos/WaveHeight/AL ML.xaml", UriKind.Relative)).Stream)),
                        (Viewbox)XamlReader.Load
                         (new XmlTextReader(Application.GetResourceStream(
                            new Uri("EvveVio;component/Resources/Schemos/WaveHeight/AL SL.xaml", UriKind.Relative)).Stream))
                    };

                    return;
                }

                // Empty lists make CheckSelectedWaveHeight set SelectedWaveHeight to null.
                WaveHeight = new List<string>();
                WaveHeights = new List<Viewbox>();

                return;
            }

            // Without Wheel120 both foils offer the same three wave heights and differ only in the
            // pictures loaded.
            if (SelectedFoilType == Extensions.GetDescription(ARotor.FoilType.AL))
            {
                WaveHeight = new List<string>()
                {
                        Extensions.GetDescription(ARotor.WaveType.L),
                        Extensions.GetDescription(ARotor.WaveType.ML),
                        Extensions.GetDescription(ARotor.WaveType.SL)
                };

                WaveHeights = new List<Viewbox>()
                {
                    (Viewbox)XamlReader.Load
                         (new XmlTextReader(Application.GetResourceStream(
                            new Uri("EvveVio;component/Resources/Schemos/WaveHeight/AL L.xaml", UriKind.Relative)).Stream)),
                    (Viewbox)XamlReader.Load
                         (new XmlTextReader(Application.GetResourceStream(
                            new Uri("EvveVio;component/Resources/Schemos/WaveHeight/AL ML.xaml", UriKind.Relative)).Stream)),
                    (Viewbox)XamlReader.Load
                         (new XmlTextReader(Application.GetResourceStream(
                            new Uri("EvveVio;component/Resources/Schemos/WaveHeight/AL SL.xaml", UriKind.Relative)).Stream))
                };

                return;
            }

            // A SelectedFoilType matching neither description leaves both lists unchanged.
            if (SelectedFoilType == Extensions.GetDescription(ARotor.FoilType.AZ))
            {
                WaveHeight = new List<string>()
                {
                        Extensions.GetDescription(ARotor.WaveType.L),
                        Extensions.GetDescription(ARotor.WaveType.ML),
                        Extensions.GetDescription(ARotor.WaveType.SL)
                };

                WaveHeights = new List<Viewbox>()
                {
                    (Viewbox)XamlReader.Load
                         (new XmlTextReader(Application.GetResourceStream(
                            new Uri("EvveVio;component/Resources/Schemos/WaveHeight/AZ L.xaml", UriKind.Relative)).Stream)),
                    (Viewbox)XamlReader.Load
                         (new XmlTextReader(Application.GetResourceStream(
                            new Uri("EvveVio;component/Resources/Schemos/WaveHeight/AZ ML.xaml", UriKind.Relative)).Stream)),
                    (Viewbox)XamlReader.Load
                         (new XmlTextReader(Application.GetResourceStream(
                            new Uri("EvveVio;component/Resources/Schemos/WaveHeight/AZ SL.xaml", UriKind.Relative)).Stream))
                };

                return;
            }
        }

        private void CheckSelectedWaveHeight()
        {
            // Keeps SelectedWaveHeight inside the current list; for example, after the list
            // becomes empty it is set to null. The SelectedWaveHeight setter then refreshes
            // FoilStatus.
            if (!WaveHeight.Contains(SelectedWaveHeight))
                SelectedWaveHeight = WaveHeight.FirstOrDefault();
        }

        #endregion
        #region On Event Methods

        /// <summary>
        /// Reduces the message to one minimum and one maximum flow. For example, winter supply 1200
        /// and extract 1000, with SummerMode set and summer supply 1500 and extract 900, gives a
        /// maximum of 1500 and a minimum of 900.
        /// </summary>
        public Task HandleAsync(FlowratesChanged message, CancellationToken cancellationToken)
        {
            this.flowratesChanged = message;

            flowratemax = Math.Max(flowratesChanged.SupplyFlowWinter, flowratesChanged.ExtractFlowWinter);
            flowratemin = Math.Min(flowratesChanged.SupplyFlowWinter, flowratesChanged.ExtractFlowWinter);

            // The summer flows count only when SummerMode is set.
            if (flowratesChanged.SummerMode)
            {
                flowratemax = Math.Max(flowratemax, flowratesChanged.SupplyFlowSummer);
                flowratemax = Math.Max(flowratemax, flowratesChanged.ExtractFlowSummer);
                flowratemin = Math.Min(flowratemin, flowratesChanged.SupplyFlowSummer);
                flowratemin = Math.Min(flowratemin, flowratesChanged.ExtractFlowSummer);
            }
            CalculateRecommendedDiameters();
            // Completes synchronously; the bool result only serves to produce a finished Task.
            return Task.FromResult(false);
        }

        #region Actions

        private void CalculateRecommendedDiameters()
        {
            // Fills the four D_ fields that the rest of this method and GoodVelocity read.
            CalculateMinMaxDiameters(flowratemin, flowratemax);

            // Rounds the lower bound up to a multiple of 100, then raises it to at least 100 with
            // the slaptas setting or 400 without it. For example, D_min_extended 437.2 gives
            // ceil(4.372) = 5, so 500.
            int low = (int)(100.0 * Math.Ceiling(0.01 * D_min_extended));
            if (Properties.Settings.Default.slaptas)
            {
                low = Math.Max(100, low);
            }
            else
            {                
                low = Math.Max(400, low);
            }
            // Rounds the upper bound down to a multiple of 100, capped at 3000. For example,
            // D_max_extended 1286.5 gives floor(12.865) = 12, so 1200.
            int high = (int)Math.Min(3000.0, 100.0 * Math.Floor(0.01 * D_max_extended));
            var diameters = new List<DiameterModel>();
            // An empty range clears the list and sets the selection to 0, which the setter
            // publishes.
            if (high < low)
            {
                RotorDiameter = diameters;
                SelectedRotorDiameter = 0;
                return;
            }

            // dmin and dmax stay 0 without slaptas.
            int dmin = 0;
            if (Properties.Settings.Default.slaptas)
            {
                // With slaptas, the lower bound rounded up to a multiple of 10 is put first when
                // it differs from low; for example, 437.2 gives 440, listed before 500. It never
                // exceeds low, so ascending order holds.
                dmin = 10 * (int)Math.Ceiling(0.1 * D_min_extended);
                if (dmin != low)
                {
                    diameters.Add(new DiameterModel()
                    {
                        Diameter = dmin,
                        IsInRange = GoodVelocity(dmin)
                    });
                }
            }            

            // Steps of 100 from low to high inclusive; with 500 and 1200 that gives eight
            // diameters.
            for (int D = low; D <= high; D += 100)
            {
                diameters.Add(new DiameterModel()
                {
                    Diameter = D,
                    IsInRange = GoodVelocity(D)
                });
            }


            int dmax = 0;
            if (Properties.Settings.Default.slaptas)
            {
                // In the same way, the upper bound rounded down to a multiple of 10 is appended;
                // for example, 1286.5 gives 1280, after 1200. It is never below high.
                dmax = 10 * (int)Math.Floor(0.1 * D_max_extended);
                if (dmax != high)
                {
                    diameters.Add(new DiameterModel()
                    {
                        Diameter = dmax,
                        IsInRange = GoodVelocity(dmax)
                    });
                }
            }

            RotorDiameter = diameters;

            if (RotorDiameter.Count == 0)
            {
                SelectedRotorDiameter = 0;
                return;
            }

            // With slaptas, a previous selection that is no longer listed but lies strictly
            // between dmin and dmax is kept by inserting it and re-sorting; for example, 730
            // between 440 and 1280.
            if (Properties.Settings.Default.slaptas && RotorDiameter.Where(d => d.Diameter == SelectedRotorDiameter).Count() == 0)
            {
                if (SelectedRotorDiameter > dmin && SelectedRotorDiameter < dmax)
                {
                    RotorDiameter.Add(new DiameterModel()
                    {
                        Diameter = SelectedRotorDiameter,
                        IsInRange = GoodVelocity(SelectedRotorDiameter)
                    });

                    RotorDiameter = RotorDiameter.OrderBy(o => o.Diameter).ToList();
                }
            }

            // A selection still missing is replaced by the first, and so smallest, in-range
            // diameter, or by the smallest diameter when none is in range.
            if (RotorDiameter.Where(d => d.Diameter == SelectedRotorDiameter).Count() == 0)
            {

                if (RotorDiameter.Where(d => d.IsInRange).Count() > 0)
                    SelectedRotorDiameter = RotorDiameter.Where(d => d.IsInRange).FirstOrDefault().Diameter;
                else
                    SelectedRotorDiameter = RotorDiameter.FirstOrDefault().Diameter;
            }
            else
            {
                // The self-assignment runs the setter, so a kept selection is re-notified and
                // republished as DiameterChanged against the new list.
                SelectedRotorDiameter = SelectedRotorDiameter;
            }
        }

        private void CalculateMinMaxDiameters(double flowratemin, double flowratemax)
        {
            // Each of the four solves starts from a closed-form estimate, falling back to 200 or
            // 60 when the square-root argument is not positive. SecantMethod then refines it from
            // the points estimate - 10 and estimate + 10.
            double minFactor = flowratemin / 848.3713881386557;
            double maxFactor = flowratemax / 7068.442098907623;
            double min = 0.000000002189970094948075 - 0.000003999365563268684 * (0.0193315578153572 - minFactor);
            double max = 0.000000002189970094948075 - 0.000003999365563268684 * (0.0193315578153572 - maxFactor);
            double ds = min > 0 ? (0.0000467971163101753 + Math.Sqrt(min)) / (2.0 * 0.0000009998413908171710) : 200;
            double dr = max > 0 ? (0.0000467971163101753 + Math.Sqrt(max)) / (2.0 * 0.0000009998413908171710) : 60;
            // The largest extended diameter is where the minimum flow gives a velocity of 0.6001;
            // the smallest is where the maximum flow gives 4.9999.
            D_max_extended = SecantMethod(x =>
            {
                return CalcActualVelocity(x, flowratemin) - 0.6001;
            }, ds - 10, ds + 10, 0.00001, false);

            D_min_extended = SecantMethod(x =>
            {
                return CalcActualVelocity(x, flowratemax) - 4.9999;
            }, dr - 10, dr + 10, 0.00001, false);

            // Clamps both extended bounds to 100..3000; the optimal bounds below are not clamped.
            D_max_extended = Math.Min(D_max_extended, 3000.0);
            D_min_extended = Math.Min(D_min_extended, 3000.0);
            D_max_extended = Math.Max(D_max_extended, 100.0);
            D_min_extended = Math.Max(D_min_extended, 100.0);


            double minFactor2 = flowratemin / 1413.7166941154069;
            double maxFactor2 = flowratemax / 4241.150082346221;
            double min2 = 0.000000002189970094948075 - 0.000003999365563268684 * (0.0193315578153572 - minFactor2);
            double max2 = 0.000000002189970094948075 - 0.000003999365563268684 * (0.0193315578153572 - maxFactor2);
            double ds2 = min2 > 0 ? (0.0000467971163101753 + Math.Sqrt(min2)) / (2.0 * 0.0000009998413908171710) : 200;
            double dr2 = max2 > 0 ? (0.0000467971163101753 + Math.Sqrt(max2)) / (2.0 * 0.0000009998413908171710) : 60;
            // The same solve with targets of 1.0 at the minimum flow and 3.0 at the maximum flow
            // gives the bounds GoodVelocity uses.
            D_max_optimal = SecantMethod(x =>
            {
                return CalcActualVelocity(x, flowratemin) - 1.0;
            }, ds2 - 10, ds2 + 10, 0.00001, false);

            D_min_optimal = SecantMethod(x =>
            {
                return CalcActualVelocity(x, flowratemax) - 3.0;
            }, dr2 - 10, dr2 + 10, 0.00001, false);
        }

        private bool GoodVelocity(double diameter)
        {
            // Both bounds are exclusive, so a diameter equal to either bound is not in range.
            if (diameter > D_min_optimal && diameter < D_max_optimal)
                return true;
            return false;
        }       

        #endregion

        #endregion

        #region Publish methodes

        /// <summary>
        /// Publishes the Diameter changed event.
        /// </summary>
        public void PublishDiameterChanged()
        {
            // Returns without publishing when no aggregator is set.
            if (events == null) return;

            // Publishes DiameterChanged on the UI thread; the returned task is not awaited.
            events.PublishOnUIThreadAsync(new DiameterChanged()
            {
                RotorDiameter = SelectedRotorDiameter
            });
        }

        #endregion

        #region Public Methods

        public List<Viewbox> FoilTypes
        {
            get { return foilTypes; }
            set
            {
                foilTypes = value;
                NotifyOfPropertyChange(() => FoilTypes);
            }
        }

        /// <summary>
        /// Only SetStatus assigns this value.
        /// </summary>
        public string FoilStatus
        {
            get { return foilStatus; }
            set
            {
                foilStatus = value;
                NotifyOfPropertyChange(() => FoilStatus);
            }
        }

        public List<Viewbox> WaveHeights
        {
            get { return waveHeights; }
            set
            {
                waveHeights = value;
                NotifyOfPropertyChange(() => WaveHeights);
            }
        }

        private void SetStatus()
        {
            // With Wheel120, only AL with one of the three listed heights gets the "planning"
            // text; every other case gets the literal "Not available".
            if (Wheel120)
            {
                if (SelectedFoilIndex == 0)
                {
                    // The status is keyed on the position of SelectedWaveHeight in WaveHeight,
                    // which is -1 when it is not found.
                    int index = Array.IndexOf(WaveHeight.ToArray(), SelectedWaveHeight);
                    if (index >= 0 && index <= 2)
                    {
                        // Status texts are looked up by key in the application's first merged
                        // resource dictionary.
                        FoilStatus = Application.Current.Resources.MergedDictionaries[0]["planning"].ToString();
                        return;
                    }
                    FoilStatus = "Not available";
                    return;
                }
                else
                {
                    FoilStatus = "Not available";
                    return;
                }
            }
            // Without Wheel120, both foils map positions 0 and 2 to "produced" and position 1 to
            // "planning". Any other position, or a foil index outside 0..1, leaves FoilStatus as
            // it was.
            switch (SelectedFoilIndex)
            {
                case 0:
                    switch (Array.IndexOf(WaveHeight.ToArray(), SelectedWaveHeight))
                    {
                        case 0:
                            FoilStatus = Application.Current.Resources.MergedDictionaries[0]["produced"].ToString();
                            break;
                        case 1:
                            FoilStatus = Application.Current.Resources.MergedDictionaries[0]["planning"].ToString();
                            break;
                        case 2:
                            FoilStatus = Application.Current.Resources.MergedDictionaries[0]["produced"].ToString();
                            break;
                    }
                    break;
                case 1:
                    switch (Array.IndexOf(WaveHeight.ToArray(), SelectedWaveHeight))
                    {
                        case 0:
                            FoilStatus = Application.Current.Resources.MergedDictionaries[0]["produced"].ToString();
                            break;
                        case 1:
                            FoilStatus = Application.Current.Resources.MergedDictionaries[0]["planning"].ToString();
                            break;
                        case 2:
                            FoilStatus = Application.Current.Resources.MergedDictionaries[0]["produced"].ToString();
                            break;
                    }
                    break;
                default: return;
            }
        }

        /// <summary>
        /// Each step draws the line through the last two points and takes its zero as the next
        /// point, stopping once |f(x2)| is within epsilon and returning that x2. A second starting
        /// point that already meets epsilon is returned untouched. With positiveOnly, each new
        /// point is replaced by its absolute value.
        /// </summary>
        public static double SecantMethod(Func<double, double> f, double x1, double x2, double epsilon, bool positiveOnly)
        {
            int iter = 0;
            double fx1 = f(x1);
            double fx2 = f(x2);
            while (Math.Abs(fx2) > epsilon)
            {
                var newX = x2 - (x2 - x1) * fx2 / (fx2 - fx1);
                x1 = x2;
                x2 = newX;
                if (positiveOnly)
                {
                    x2 = Math.Abs(x2);
                }
                fx1 = fx2;
                fx2 = f(x2);
                ++iter;
                // After the 26th step the tolerance doubles on every iteration, so a slow
                // iteration ends with a looser result instead of running on against the original
                // epsilon.
                if (iter > 25)
                    epsilon *= 2.0;
            }
            return x2;
        }

        /// <summary>
        /// Returns q / (3600 * sector), where d is D less 4, 6 or 10 by size band, and sector is
        /// pi/8 times (0.001 d)^2 minus the square of a band constant. For example, D = 1000 gives
        /// d = 994 and sector = 0.3927 * (0.9880 - 0.0081) ≈ 0.3848, so q = 3600 gives about 2.599.
        /// </summary>
        private double CalcActualVelocity(double D, double q)
        {
            double d;
            if (D < 800.0)
                d = D - 4.0;
            else if (D < 2200.0)
                d = D - 6.0;
            else
                d = D - 10.0;

            double sector;
            if (D < 600.0)
                sector = Math.PI / 8.0 * (Math.Pow(0.001 * d, 2) - Math.Pow(0.05, 2));
            else if (D < 1200.0)
                sector = Math.PI / 8.0 * (Math.Pow(0.001 * d, 2) - Math.Pow(0.09, 2));
            else if (D < 1700.0)
                sector = Math.PI / 8.0 * (Math.Pow(0.001 * d, 2) - Math.Pow(0.17, 2));
            else
                sector = Math.PI / 8.0 * (Math.Pow(0.001 * d, 2) - Math.Pow(0.23, 2));

            return q / (3600.0 * sector);
        }
        #endregion
    }
}
