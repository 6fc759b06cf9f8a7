/*
 * Main shell view model that owns the input, results and printout tabs and the child view models
 * behind them. On creation it fills in default inputs, then loads a project from the first
 * command-line argument or from the last session file, which OnClose writes back. Moving to the
 * results tab builds a new MainModel from the usage, rotor and housing inputs and publishes the
 * first rotor's price through the event aggregator. Projects are read and written with
 * DataContractSerializer by way of RotorProjectSaver.
 */
using ZalmeVia.Events;
using ZalmeVia.Models;
using ZalmeVia.Printout;
using ZalmeVia.Views;
using Caliburn.Micro;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;

namespace ZalmeVia.ViewModels
{
    /// <summary>
    /// Exported to MEF as IShell, so the host resolves this class as the application shell.
    /// </summary>
    [Export(typeof(IShell))]
    class MainViewModel : PropertyChangedBase,
        IShell
    {
        private readonly IEventAggregator events;
        /// <summary>
        /// Busy flag: true while ShowPrintoutPdf builds the PDF.
        /// </summary>
        private bool isActive;
        private bool inputTabIsSelected;
        private bool resultsTabIsSelected;
        private bool printoutTabIsSelected;
        private Visibility resultsTabVisibility;
        private Visibility printoutTabVisibility;
        private bool settingsFlyout;
        private bool historyFlyout;
        /// <summary>
        /// Seeded from the change-log resource; the AppHistory getter reads the resource directly
        /// and does not use this field.
        /// </summary>
        private string appHistory = Properties.Resources.ChangeLog;
        // The session file lives in the user's own folder, since the program's folder may be
        // read-only.
        private static readonly string lastProject = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EvveVio", "last.rot2");

        public UsageDataViewModel UsageDataView { get; private set; }
        public RotorParametersViewModel RotorParametersView { get; private set; }
        public HousingViewModel HousingView { get; private set; }
        public ProjectInfoViewModel ProjectInfoView { get; private set; }
        public PriceViewModel PriceView { get; private set; }
        public ResultsViewModel ResultsView { get; private set; }

        /// <summary>
        /// MEF supplies the six child view models and the aggregator, so each child here is the
        /// shared instance its own view binds to.
        /// </summary>
        [ImportingConstructor]
        public MainViewModel(
            UsageDataViewModel usageDataViewModel,
            RotorParametersViewModel rotorParametersViewModel,
            ProjectInfoViewModel projectInfoViewModel,
            HousingViewModel housingViewModel,
            ResultsViewModel resultsViewModel,
            PriceViewModel priceViewModel,
            IEventAggregator events)
        {
            this.events = events;
            // Registers this instance for any handlers it implements; they run on whichever thread
            // publishes.
            events.SubscribeOnPublishedThread(this);

            UsageDataView = usageDataViewModel;
            RotorParametersView = rotorParametersViewModel;
            HousingView = housingViewModel;
            ProjectInfoView = projectInfoViewModel;
            ResultsView = resultsViewModel;
            PriceView = priceViewModel;

            // Defaults are set before loading, so a missing or unreadable project file still
            // leaves a complete set of inputs.
            InitialValues();

            // if application started with path to saved project file load it
            // if no project file load last saved
            if (Environment.GetCommandLineArgs().Length > 1)
            {
                // Element 0 is the executable's own path, so element 1 is the first real argument,
                // such as a .rot2 file opened from Explorer.
                NuskaitomFaila(Environment.GetCommandLineArgs()[1]);
            }
            else
            {
                // Read from where OnClose writes it, whatever the working directory.
                NuskaitomFaila(lastProject);
            }
        }

        public void OnClose(CancelEventArgs e)
        {
            // save to the user's EvveVio folder as "last.rot2"
            Directory.CreateDirectory(Path.GetDirectoryName(lastProject));
            // Any exception from the write is not caught here and reaches the close handler.
            IssaugomFaila(lastProject);
        }

        public void ShowResults()
        {
            // An empty diameter list means no rotor fits the entered flows; the tab stays
            // unchanged and the dialog is shown without being awaited.
            if (RotorParametersView.RotorDiameter.Count == 0)
                DialogManager.ShowMessageAsync((MainView)Application.Current.MainWindow, "Error", "Bad flowrates!!!");
            else
                ResultsTabIsSelected = true;
        }

        public void BackToInput()
        {
            InputTabIsSelected = true;
        }

        public void ShowPrintout()
        {
            // Prices are shown on the printout only when the slaptas user setting is on; otherwise
            // they are hidden but keep their space.
            PriceView.PriceVisibility = Properties.Settings.Default.slaptas ? Visibility.Visible : Visibility.Hidden;
            PrintoutTabIsSelected = true;
            // The printout date is reset to the current time each time the printout tab is opened.
            ProjectInfoView.ProjectDate = DateTime.Now;
        }

        public void BackToResults()
        {
            ResultsTabIsSelected = true;
        }

        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                NotifyOfPropertyChange(() => IsActive);
            }
        }

        public bool InputTabIsSelected
        {
            get { return inputTabIsSelected; }
            set
            {
                inputTabIsSelected = value;
                NotifyOfPropertyChange(() => InputTabIsSelected);
                // Returning to input hides both later tabs, so results and printout can only be
                // reached again through ShowResults.
                if (value)
                {
                    ResultsTabVisibility = Visibility.Hidden;
                    PrintoutTabVisibility = Visibility.Hidden;
                }
            }
        }

        public bool ResultsTabIsSelected
        {
            get { return resultsTabIsSelected; }
            set
            {
                if (value)
                {
                    // IsSummer is copied first because the next line passes ResultsView.IsSummer
                    // into the MainModel constructor.
                    ResultsView.IsSummer = UsageDataView.SummerMode;
                    // A new model is built on every selection, so results always reflect the
                    // current inputs rather than a cached run.
                    ResultsView.MainModel = new MainModel(UsageDataView, RotorParametersView, HousingView, ResultsView.IsSummer);
                    // This must follow the model build, since the price is read from the new
                    // model's RotorOutputData.
                    PublishPriceChanged();   
                }
                resultsTabIsSelected = value;
                NotifyOfPropertyChange(() => ResultsTabIsSelected);
                if (value)
                {
                    ResultsTabVisibility = Visibility.Visible;
                    // The printout tab is hidden again whenever results are shown, so it stays
                    // visible only after ShowPrintout.
                    PrintoutTabVisibility = Visibility.Hidden;
                }
            }
        }

        public bool PrintoutTabIsSelected
        {
            get { return printoutTabIsSelected; }
            set
            {
                printoutTabIsSelected = value;
                NotifyOfPropertyChange(() => PrintoutTabIsSelected);
                // Only shows the printout tab; deselecting leaves visibility to the other tab
                // setters.
                if (value)
                {
                    PrintoutTabVisibility = Visibility.Visible;
                }
            }
        }

        public Visibility ResultsTabVisibility
        {
            get { return resultsTabVisibility; }
            set
            {
                resultsTabVisibility = value;
                NotifyOfPropertyChange(() => ResultsTabVisibility);
            }
        }

        public Visibility PrintoutTabVisibility
        {
            get { return printoutTabVisibility; }
            set
            {
                printoutTabVisibility = value;
                NotifyOfPropertyChange(() => PrintoutTabVisibility);
            }
        }

        public async void ShowPrintoutPdf()
        {
            IsActive = true;
            // The task is scheduled on the current synchronization context, so CreatePdf runs on
            // the UI thread and may touch the view models directly.
            await Task.Factory.StartNew(() =>
                {
                    ResultsView.MainModel.CreatePdf(ProjectInfoView, HousingView, ResultsView.IsSummer, PriceView.ShowPrice);
                    Application.Current.Dispatcher.Invoke(() => { IsActive = true; });
                }, CancellationToken.None, TaskCreationOptions.None,
                    TaskScheduler.FromCurrentSynchronizationContext());

            // Clears the busy flag once the PDF task has finished.
            IsActive = false;
        }

        private void InitialValues()
        {
            InputTabIsSelected = true;

            // Winter and summer start with equal supply and extract flows of 1500.0.
            UsageDataView.SupplyFlowWinter = 1500.0;
            UsageDataView.ExtractFlowWinter = 1500.0;
            UsageDataView.OutdoorTemperatureWinter = -15;
            UsageDataView.IndoorTemperatureWinter = 20;
            UsageDataView.OutdoorRelHumWinter = 95;
            UsageDataView.IndoorRelHumWinter = 40;

            UsageDataView.SupplyFlowSummer = 1500.0;
            UsageDataView.ExtractFlowSummer = 1500.0;
            UsageDataView.OutdoorTemperatureSummer = 30;
            UsageDataView.IndoorTemperatureSummer = 23;
            UsageDataView.OutdoorRelHumSummer = 40;
            UsageDataView.IndoorRelHumSummer = 45;

            // Starts in winter mode, so the first results use the winter values.
            UsageDataView.SummerMode = false;

            // 101325 is standard sea-level atmospheric pressure in pascals.
            UsageDataView.AtmPressure = 101325;
        }

        public void SetSettings()
        {
            // Each call flips the settings flyout between open and closed.
            SettingsFlyout = !SettingsFlyout;
        }

        public bool SettingsFlyout
        {
            get { return settingsFlyout; }
            set
            {
                settingsFlyout = value;
                NotifyOfPropertyChange(() => SettingsFlyout);
            }
        }

        public bool HistoryFlyout
        {
            get { return historyFlyout; }
            set
            {
                historyFlyout = value;
                NotifyOfPropertyChange(() => HistoryFlyout);
            }
        }

        public void OpenFile()
        {
            var openFileDialog = new OpenFileDialog
            {
                Filter = "EvveVio2 Files|*.rot2",
                Title = "Open EvveVio project"
            };

            // ShowDialog returns a nullable bool, so comparing with true treats both cancel and
            // null as no choice.
            if (openFileDialog.ShowDialog() == true && openFileDialog.FileName != string.Empty)
            {
                NuskaitomFaila(openFileDialog.FileName);
            }
        }

        private void NuskaitomFaila(string failas)
        {
            // A missing file is silent, which is the normal case on first start before any session
            // has been saved.
            if (!File.Exists(failas)) return;
            // Any read, cast or property error is swallowed; values assigned before the failure
            // stay, and the rest keep their earlier values.
            try
            {
                var serializer = new DataContractSerializer(typeof(RotorProjectSaver));
                RotorProjectSaver project;
                using (Stream stream = File.OpenRead(failas))
                {
                    project = (RotorProjectSaver)serializer.ReadObject(stream);
                }

                // Values are copied into the existing view models instead of replacing them, so
                // the views stay bound to the same instances.
                RotorParametersView.RotorDiameter = project.RotorParametersViewModel.RotorDiameter;
                RotorParametersView.SelectedRotorDiameter = project.RotorParametersViewModel.SelectedRotorDiameter;
                RotorParametersView.SelectedFoilIndex = project.RotorParametersViewModel.SelectedFoilIndex;
                RotorParametersView.SelectedWaveIndex = project.RotorParametersViewModel.SelectedWaveIndex;

                UsageDataView.AtmPressure = project.UsageDataViewModel.AtmPressure;
                UsageDataView.Dp2211 = project.UsageDataViewModel.Dp2211;
                UsageDataView.SupplyFlowWinter = project.UsageDataViewModel.SupplyFlowWinter;
                UsageDataView.ExtractFlowWinter = project.UsageDataViewModel.ExtractFlowWinter;
                UsageDataView.OutdoorTemperatureWinter = project.UsageDataViewModel.OutdoorTemperatureWinter;
                UsageDataView.OutdoorRelHumWinter = project.UsageDataViewModel.OutdoorRelHumWinter;
                UsageDataView.IndoorTemperatureWinter = project.UsageDataViewModel.IndoorTemperatureWinter;
                UsageDataView.IndoorRelHumWinter = project.UsageDataViewModel.IndoorRelHumWinter;

                UsageDataView.SupplyFlowSummer = project.UsageDataViewModel.SupplyFlowSummer;
                UsageDataView.ExtractFlowSummer = project.UsageDataViewModel.ExtractFlowSummer;
                UsageDataView.OutdoorTemperatureSummer = project.UsageDataViewModel.OutdoorTemperatureSummer;
                UsageDataView.OutdoorRelHumSummer = project.UsageDataViewModel.OutdoorRelHumSummer;
                UsageDataView.IndoorTemperatureSummer = project.UsageDataViewModel.IndoorTemperatureSummer;
                UsageDataView.IndoorRelHumSummer = project.UsageDataViewModel.IndoorRelHumSummer;
                UsageDataView.SummerMode = project.UsageDataViewModel.SummerMode;

                // Project info and price settings are not restored; RotorProjectSaver is built
                // only from usage, rotor and housing data.
                HousingView.HasHousing = project.HousingViewModel.HasHousing;
                HousingView.HasPurge = project.HousingViewModel.HasPurge;
                HousingView.PurgeType = project.HousingViewModel.PurgeType;
                HousingView.HousingVertical = project.HousingViewModel.HousingVertical;
                HousingView.DrivePosition = project.HousingViewModel.DrivePosition;
                HousingView.SelectedCasingIndex = project.HousingViewModel.SelectedCasingIndex;
                HousingView.CustomDimensions = project.HousingViewModel.CustomDimensions;
                HousingView.CasingDepth = project.HousingViewModel.CasingDepth;
                HousingView.CasingHeight = project.HousingViewModel.CasingHeight;
                HousingView.CasingWidth = project.HousingViewModel.CasingWidth;
                HousingView.DriveType = project.HousingViewModel.DriveType;
                HousingView.SelectedDriveType = project.HousingViewModel.SelectedDriveType;
                HousingView.IsCoated = project.HousingViewModel.IsCoated;
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public void SaveFile()
        {
            var saveFileDialog = new SaveFileDialog
            {
                Filter = "EvveVio2 Files|*.rot2",
                Title = "Save EvveVio project"
            };
            if (saveFileDialog.ShowDialog() == true && saveFileDialog.FileName != string.Empty)
            {
                IssaugomFaila(saveFileDialog.FileName);
            }
        }

        private void IssaugomFaila(string filename)
        {
            // Only the usage, rotor and housing view models are passed in, so the saved project
            // holds just those inputs.
            var project = new RotorProjectSaver(UsageDataView, RotorParametersView, HousingView);
            var serializer = new DataContractSerializer(typeof(RotorProjectSaver));
            // File.Create truncates any existing file, so saving over a project replaces it
            // completely.
            using (Stream stream = File.Create(filename))
            {
                serializer.WriteObject(stream, project);
            }
        }

        public void OpenHelp()
        {
            // The relative name resolves against the current working directory, not the program
            // folder.
            if (File.Exists("How to use.pdf"))
            {
                Process.Start("How to use.pdf");
            }        
        }

        public void ShowInstructions()
        {
            try
            {
                // Takes the two characters just before the last five of the first merged
                // dictionary's source, so "Lang/EN.xaml" gives "EN"; a source shorter than seven
                // characters throws and is ignored below.
                var instruction = Application.Current.Resources.MergedDictionaries[0].Source.OriginalString.Substring(Application.Current.Resources.MergedDictionaries[0].Source.OriginalString.Length - 7, 2);
                // Any other code opens nothing.
                if (instruction == "EN")
                {
                    Process.Start("InstrukcijaEN.pdf");
                }
                else if (instruction == "LT")
                {
                    Process.Start("InstrukcijaLT.pdf");
                }
                else if (instruction == "RU")
                {
                    Process.Start("InstrukcijaRU.pdf");
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public void ShowHistory()
        {
            // Each call flips the history flyout between open and closed.
            HistoryFlyout = !HistoryFlyout;
        }

        public string AppVersion
        {
            get
            {
                // Reads the product version from the running assembly's file.
                return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
            }
        }

        public string AppHistory
        {
            get { return Properties.Resources.ChangeLog;}
            set
            {
                appHistory = value;
                NotifyOfPropertyChange(() => AppHistory);
            }
        }

        public void PublishPriceChanged()
        {
            // Returns without publishing when no aggregator was injected.
            if (events == null) return;
            // Needs a built MainModel with at least one rotor output entry; only the first entry's
            // price is sent.
            events.PublishOnUIThreadAsync(new PriceChanged {Price = ResultsView.MainModel.RotorOutputData[0].Price});
        }
    }
}
