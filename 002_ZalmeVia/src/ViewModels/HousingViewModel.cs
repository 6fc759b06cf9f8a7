/*
 * Holds the housing choices and keeps the drive list and casing in step with the rotor diameter.
 * The constructor subscribes to the aggregator. Each DiameterChanged stores the diameter and
 * rebuilds the drive descriptions from fixed diameter bands. It keeps the selected drive if that
 * drive is still listed, else it picks the first one. Unless custom dimensions are on, it then
 * sets width, height and depth from the diameter. Depth is written through SelectedCasingIndex, so
 * index and depth stay paired only while CustomDimensions is off. rotorDiameter has no
 * [DataMember], so a restored object has no diameter until the next message.
 */
using ARotor;
using Caliburn.Micro;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using ZalmeVia.Events;
using ZalmeVia.Models;

namespace ZalmeVia.ViewModels
{
    /// <summary>
    /// Housing, purge, drive position, drive and casing. The drives offered and, unless
    /// CustomDimensions, the casing follow the diameter that DiameterChanged brings.
    /// </summary>
    [DataContract]
    [Export(typeof(HousingViewModel))]
    public class HousingViewModel : PropertyChangedBase,
        IHandle<DiameterChanged>
    {
        /// <summary>
        /// Depths of the standard casings, mm, by diameter band: below 1300, below 2200, from 2200.
        /// </summary>
        private static readonly int[] CasingDepths = { 290, 310, 330 };

        /// <summary>
        /// Kept from the constructor; the subscription made there is what delivers DiameterChanged.
        /// </summary>
        private readonly IEventAggregator events;
        /// <summary>
        /// Rotor diameter in mm from the last DiameterChanged; zero before the first one.
        /// </summary>
        private int rotorDiameter;
        private bool hasHousing;
        private bool hasPurge;
        /// <summary>
        /// Starts at RightFront, so turning HasPurge on first shows a real position, not NoPurge.
        /// </summary>
        private PurgeType purgeType = PurgeType.RightFront;
        private bool housingVertical;
        private DrivePosition drivePosition;
        private int selectedCasingIndex;
        private bool customDimensions;
        private int casingWidth;
        private int casingHeight;
        private int casingDepth;
        /// <summary>
        /// Starts empty so the view can bind before any diameter arrives.
        /// </summary>
        private List<string> driveType = new List<string>();
        private string selectedDriveType;
        private bool isCoated;

        /// <summary>
        /// MEF supplies the single aggregator that AppBootstrapper exports.
        /// </summary>
        [ImportingConstructor]
        public HousingViewModel(IEventAggregator events)
        {
            this.events = events;
            // HandleAsync then runs on the thread that published the message.
            this.events.SubscribeOnPublishedThread(this);
        }

        [DataMember]
        public bool HasHousing
        {
            get { return hasHousing; }
            set
            {
                hasHousing = value;
                NotifyOfPropertyChange(() => HasHousing);
            }
        }

        [DataMember]
        public bool HasPurge
        {
            get { return hasPurge; }
            set
            {
                hasPurge = value;
                NotifyOfPropertyChange(() => HasPurge);
                // The PurgeType getter reads HasPurge, so its binding must refresh as well.
                NotifyOfPropertyChange(() => PurgeType);
            }
        }

        /// <summary>
        /// NoPurge unless HasPurge; the purge position chosen is kept while HasPurge is off.
        /// </summary>
        [DataMember]
        public PurgeType PurgeType
        {
            get { return HasPurge ? purgeType : PurgeType.NoPurge; }
            set
            {
                // NoPurge is dropped so the last real position survives. A view writing NoPurge
                // while purge is off does not erase it, and turning HasPurge back on restores it.
                if (value != PurgeType.NoPurge)
                    purgeType = value;
                NotifyOfPropertyChange(() => PurgeType);
            }
        }

        [DataMember]
        public bool HousingVertical
        {
            get { return housingVertical; }
            set
            {
                housingVertical = value;
                NotifyOfPropertyChange(() => HousingVertical);
                // HousingType is derived from this flag and raises no notification of its own.
                NotifyOfPropertyChange(() => HousingType);
            }
        }

        public HousingType HousingType => HousingVertical ? HousingType.Vertical : HousingType.Horizontal;

        [DataMember]
        public DrivePosition DrivePosition
        {
            get { return drivePosition; }
            set
            {
                drivePosition = value;
                NotifyOfPropertyChange(() => DrivePosition);
            }
        }

        /// <summary>
        /// Index of the standard casing (see CasingDepths); unless CustomDimensions it sets the
        /// casing depth.
        /// </summary>
        [DataMember]
        public int SelectedCasingIndex
        {
            get { return selectedCasingIndex; }
            set
            {
                selectedCasingIndex = value;
                NotifyOfPropertyChange(() => SelectedCasingIndex);
                // An index outside 0–2, such as -1, leaves the depth as it is; index 1 gives 310.
                if (!CustomDimensions && value >= 0 && value < CasingDepths.Length)
                    CasingDepth = CasingDepths[value];
            }
        }

        /// <summary>
        /// With custom dimensions the casing sizes are entered; without, the next diameter sets them.
        /// </summary>
        [DataMember]
        public bool CustomDimensions
        {
            get { return customDimensions; }
            set
            {
                customDimensions = value;
                // Switching back off changes no size here; the sizes change only at the next
                // DiameterChanged.
                NotifyOfPropertyChange(() => CustomDimensions);
            }
        }

        [DataMember]
        public int CasingWidth
        {
            get { return casingWidth; }
            set
            {
                casingWidth = value;
                NotifyOfPropertyChange(() => CasingWidth);
            }
        }

        [DataMember]
        public int CasingHeight
        {
            get { return casingHeight; }
            set
            {
                casingHeight = value;
                NotifyOfPropertyChange(() => CasingHeight);
            }
        }

        [DataMember]
        public int CasingDepth
        {
            get { return casingDepth; }
            set
            {
                casingDepth = value;
                NotifyOfPropertyChange(() => CasingDepth);
            }
        }

        /// <summary>
        /// Descriptions of the drives allowed for the diameter.
        /// </summary>
        [DataMember]
        public List<string> DriveType
        {
            get { return driveType; }
            set
            {
                driveType = value;
                NotifyOfPropertyChange(() => DriveType);
            }
        }

        [DataMember]
        public string SelectedDriveType
        {
            get { return selectedDriveType; }
            set
            {
                selectedDriveType = value;
                NotifyOfPropertyChange(() => SelectedDriveType);
            }
        }

        [DataMember]
        public bool IsCoated
        {
            get { return isCoated; }
            set
            {
                isCoated = value;
                NotifyOfPropertyChange(() => IsCoated);
            }
        }

        public Task HandleAsync(DiameterChanged message, CancellationToken cancellationToken)
        {
            rotorDiameter = message.RotorDiameter;

            // The drive windows of ExportInterface: ST from 1000, VM 600 to 2599, MM from 2600,
            // SZ up to 610, SP and SPT 500 to 999.
            var drives = new List<string>();
            // The bands overlap, and every int diameter lands in at least one: 400 gives SZ, 550
            // gives SZ, SP and SPT, 800 gives VM, SP and SPT, 1000 gives ST and VM, 2600 gives ST
            // and MM.
            if (rotorDiameter >= 1000)
                drives.Add(Extensions.GetDescription(ARotor.DriveType.ST));
            if (rotorDiameter >= 600 && rotorDiameter < 2600)
                drives.Add(Extensions.GetDescription(ARotor.DriveType.VM));
            if (rotorDiameter >= 2600)
                drives.Add(Extensions.GetDescription(ARotor.DriveType.MM));
            if (rotorDiameter <= 610)
                drives.Add(Extensions.GetDescription(ARotor.DriveType.SZ));
            if (rotorDiameter >= 500 && rotorDiameter < 1000)
            {
                drives.Add(Extensions.GetDescription(ARotor.DriveType.SP));
                drives.Add(Extensions.GetDescription(ARotor.DriveType.SPT));
            }
            // Assigning a new list goes through the setter, which raises the change notification;
            // editing the old list in place would not.
            DriveType = drives;
            // On the first message the selection is null and so not found. When VM is selected and
            // the diameter drops to 550, the list is SZ, SP, SPT and SZ is chosen. The list is
            // never empty, so the result is never null.
            if (!DriveType.Contains(SelectedDriveType))
                SelectedDriveType = DriveType.FirstOrDefault();

            if (!CustomDimensions)
                SetStandardCasing();
            // All the work is synchronous, so a completed task is returned.
            return Task.FromResult(false);
        }

        /// <summary>
        /// D + 100 × D + 100, and the depth of Calculation's band: 290 below 1300, 310 below 2200,
        /// else 330.
        /// </summary>
        private void SetStandardCasing()
        {
            // For D = 1500 this gives 1600 × 1600, index 1 and a depth of 310.
            CasingWidth = rotorDiameter + 100;
            CasingHeight = rotorDiameter + 100;
            // The caller has already checked that CustomDimensions is off, so the index setter
            // also writes the depth.
            SelectedCasingIndex = rotorDiameter < 1300 ? 0 : (rotorDiameter < 2200 ? 1 : 2);
        }
    }
}
