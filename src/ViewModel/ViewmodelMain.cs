/*
 * Backs the main view through data binding: the constructor loads system information, available
 * monitors, tuning controls and profiles into lists, and wires each command to a method here.
 * Choosing a monitor or tuning control in the view fans out into detail properties (value, id,
 * range, units), each raising PropertyChanged so bound controls refresh. Import and Apply are used
 * in turn, with their button visibilities swapping after each successful step. Start and Stop
 * control monitoring on a MonitorInfo of its own and set the shared
 * SampleAppCommon.IsMonitorStarted flag that the benchmark window checks before a run. Command
 * handlers catch every exception, so a failed step leaves the bound values as they were.
 */
using Intel.Overclocking.SDK.Monitoring;
using Intel.Overclocking.SDK.Profile;
using Intel.Overclocking.SDK.ServiceInfo;
using Intel.Overclocking.SDK.Tuning;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using XtuCLI.Helpers;
using XtuCLI.Model;

namespace XtuCLI.ViewModel
{
    /// <summary>
    /// Derives from ViewModelBase for RaisePropertyChanged; every setter with a notification raises
    /// it with the property's own name so bindings match.
    /// </summary>
    public class ViewModelMain : ViewModelBase
    {
        private readonly MonitorInfo monitor;
        private readonly TuningInfo tuningInfo;
        private readonly ProfileInfo profileInfo;
        private IServiceInfoLibrary serviceInfoLibrary = ServiceInfoLibrary.Instance;
        private string selectedTuneControlUnits;
        private ClientMonitor selectedMonitor;
        private string selectedMonitorValue;
        private string selectedUnit;
        private ClientTuningControl selectedTuneControl;
        private decimal selectedTuneControlValue;
        private uint selectedTuneControlId;
        private string selectedTuneControlMin;
        private string selectedTuneControlMax;
        private uint selectedMonitorControlId;
        private decimal selectedMonitorControlMin;
        private decimal selectedMonitorControlMax;
        private XtuTuningProfile selectedprofile;
        private Visibility enableApplyButton;
        private string importProfileFilePath;
        private Visibility enableImportButton;
        private List<XtuTuningProfile> proflieList;

        public ViewModelMain()
        {
            // Initialize is called before ServiceInfo is read, since the system information list
            // is taken from it right after.
            serviceInfoLibrary.Initialize();
            NewServiceInfo = serviceInfoLibrary.ServiceInfo.GetAvailableSystemInfo();
            ServiceInfo = new List<ServiceInfoData>();
            // Each item becomes a display row with Name as Id, Value as Data and an automation id
            // made from a prefix and the item's Id, e.g. Id 5 gives "SystemInfo:5".
            NewServiceInfo.ForEach(item => ServiceInfo.Add(new ServiceInfoData { Id = item.Name, Data = item.Value, AutomationId = "SystemInfo:" + item.Id }));

            monitor = new MonitorInfo();
            MonitorControls = monitor.GetAvailableMonitors();

            tuningInfo = new TuningInfo();
            TuningControls = tuningInfo.GetAvailableControls();

            profileInfo = new ProfileInfo();
            ProflieList = profileInfo.GetAvailableProfiles();
            // Only the import button is shown at first; Apply appears after a successful import
            // and the two swap back after apply or export.
            EnableApplyButton = Visibility.Hidden;
            EnableImportButton = Visibility.Visible;


            // Each RelayCommand wraps a method taking the command parameter as object; only Tune
            // reads that parameter.
            UpdateCommand = new RelayCommand(Update);
            TuneCommand = new RelayCommand(Tune);
            ImportCommand = new RelayCommand(Import);
            ApplyCommand = new RelayCommand(Apply);
            ExportCommand = new RelayCommand(Export);
            StopCommand = new RelayCommand(Stop);
            StartCommand = new RelayCommand(Start);
        }

        #region Properties

        public List<ServiceInfoData> ServiceInfo { get; set; }

        public List<ClientSystemInfoItem> NewServiceInfo { get; set; }

        public List<ClientMonitor> MonitorControls { get; set; }

        public List<ClientTuningControl> TuningControls { get; set; }

        
        // Commands
        public RelayCommand UpdateCommand { get; set; } // Monitor

        public RelayCommand TuneCommand { get; set; } // Tuning

        public RelayCommand ImportCommand { get; set; } // Import and Apply

        public RelayCommand ApplyCommand { get; set; }

        public RelayCommand ExportCommand { get; set; } // Export

        public RelayCommand StopCommand { get; set; }

        public RelayCommand StartCommand { get; set; }


        public ClientTuningControl SelectedTuneControl
        {
            get { return selectedTuneControl; }
            set
            {
                selectedTuneControl = value;
                // The value must not be null, since its members are read at once; the detail
                // properties raise their notifications before SelectedTuneControl itself.
                SelectedTuneControlValue = value.ActiveValue;
                SelectedTuneControlId = value.Id;
                SelectedTuneControlMin = value.GetMinPossibleValue();
                SelectedTuneControlMax = value.GetMaxPossibleValue();
                SelectedTuneControlUnits = value.Units;
                RaisePropertyChanged("SelectedTuneControl");
            }
        }

        public decimal SelectedTuneControlValue
        {
            get { return selectedTuneControlValue; }
            set
            {
                selectedTuneControlValue = value;
                RaisePropertyChanged("SelectedTuneControlValue");
            }
        }

        public uint SelectedTuneControlId
        {
            get { return selectedTuneControlId; }
            set
            {
                selectedTuneControlId = value;
                RaisePropertyChanged("SelectedTuneControlId");
            }
        }

        public string SelectedTuneControlMin
        {
            get { return selectedTuneControlMin; }
            set
            {
                try
                {
                    // Convert.ToDecimal turns null into 0; for text that does not convert, the
                    // catch below keeps the old minimum and raises no notification.
                    decimal min = Convert.ToDecimal(value);
                    // Rounded to three places, then shown with up to four and no trailing zeros,
                    // e.g. "12.34567" becomes "12.346" and "0.5000" becomes "0.5".
                    selectedTuneControlMin = Math.Round(min, 3).ToString("#0.####");
                    RaisePropertyChanged("SelectedTuneControlMin");

                }
                catch (Exception e)
                { }
            }
        }

        public string SelectedTuneControlMax
        {
            get { return selectedTuneControlMax; }
            set
            {
                // Unlike the minimum, a value that does not convert throws out of this setter, and
                // the SelectedTuneControl setter then stops before setting the units or raising
                // its own notification.
                decimal max = Convert.ToDecimal(value);
                selectedTuneControlMax = Math.Round(max, 3).ToString("#0.####");
                RaisePropertyChanged("SelectedTuneControlMax");

            }
        }

        public string SelectedTuneControlUnits
        {
            get
            {
                return selectedTuneControlUnits;
            }
            set
            {
                selectedTuneControlUnits = value;
                RaisePropertyChanged("SelectedTuneControlUnits");
            }
        }

        public ClientMonitor SelectedMonitor
        {
            get { return selectedMonitor; }
            set
            {
                try
                {
                    selectedMonitor = value;
                    // A null selection only clears the field; the value, id, range and units keep
                    // showing the last selected monitor.
                    if (value != null)
                    {
                        // The unit is set first because the value text below is built from it,
                        // e.g. Value 45 and Units "°C" give "45 °C".
                        SelectedUnit = value.Units;
                        SelectedMonitorValue = value.Value + " " + SelectedUnit;
                        SelectedMonitorControlId = value.Id;
                        SelectedMonitorControlMin = value.Minimum;
                        SelectedMonitorControlMax = value.Maximum;
                    }
                    RaisePropertyChanged("SelectedMonitor");
                }
                catch (Exception e)
                { }
            }
        }

        public string SelectedMonitorValue
        {
            get { return selectedMonitorValue; }
            set
            {
                selectedMonitorValue = value;
                RaisePropertyChanged("SelectedMonitorValue");
            }
        }

        public uint SelectedMonitorControlId
        {
            get { return selectedMonitorControlId; }
            set
            {
                selectedMonitorControlId = value;
                RaisePropertyChanged("SelectedMonitorControlId");
            }
        }

        public decimal SelectedMonitorControlMin
        {
            get { return selectedMonitorControlMin; }
            set
            {
                // Rounded to three decimal places, e.g. 1.23456 is stored as 1.235; the maximum
                // below is rounded the same way.
                this.selectedMonitorControlMin = Math.Round(value, 3);
                RaisePropertyChanged("SelectedMonitorControlMin");
            }
        }

        public decimal SelectedMonitorControlMax
        {
            get { return selectedMonitorControlMax; }
            set
            {
                this.selectedMonitorControlMax = Math.Round(value, 3);
                RaisePropertyChanged("SelectedMonitorControlMax");
            }
        }

        public string SelectedUnit
        {
            get { return selectedUnit; }
            set
            {
                selectedUnit = value;
                RaisePropertyChanged("SelectedUnit");
            }
        }

        public List<XtuTuningProfile> ProflieList
        {
            get { return proflieList; }
            set
            {
                // Replaced with a fresh list after each successful import so the bound list shows
                // the new profile.
                proflieList = value;
                RaisePropertyChanged("ProflieList");
            }
        }

        public string ImportProfileFilePath
        {
            get { return importProfileFilePath; }
            set
            {
                importProfileFilePath = value;
                RaisePropertyChanged("ImportProfileFilePath");
            }
        }

        /// <summary>
        /// Has no change notification, and Export works with the path from its own dialog rather
        /// than this property.
        /// </summary>
        public string ExportProfileFilePath { get; set; }

        public Visibility EnableApplyButton
        {
            get { return enableApplyButton; }
            set
            {
                enableApplyButton = value;
                RaisePropertyChanged("EnableApplyButton");
            }
        }

        public Visibility EnableImportButton
        {
            get { return enableImportButton; }
            set
            {
                enableImportButton = value;
                RaisePropertyChanged("EnableImportButton");
            }
        }

        public XtuTuningProfile SelectedProfile
        {
            get { return selectedprofile; }
            set
            {
                selectedprofile = value;
                RaisePropertyChanged("SelectedProfile");
            }
        }
        #endregion

        #region Monitor
        public void Update(object id)
        {
            try
            {
                // Reads the live value by the selected monitor's id and shows up to two decimals,
                // e.g. 3.456 with unit "V" gives "3.46 V"; with no monitor selected the exception
                // is swallowed and the text is unchanged.
                SelectedMonitorValue = Convert.ToDecimal(monitor.GetMonitorValue(SelectedMonitor.Id)).ToString("#0.##") + " " + SelectedUnit;
            }
            catch (Exception e) { }
        }

        public void Stop(object id)
        {
            try
            {
                // The shared flag is cleared only if Stop succeeds; while it is false the
                // benchmark window refuses to start a run.
                monitor.Stop();
                SampleAppCommon.IsMonitorStarted = false;
            }
            catch (Exception e1) { }
        }

        public void Start(object id)
        {
            try
            {
                // Sets the shared flag only after Start returns, matching
                // MainWindow.StartMonitors.
                monitor.Start();
                SampleAppCommon.IsMonitorStarted = true;
            }
            catch (Exception e1) { }
        }
        #endregion


        #region Profile
        public void Import(object id)
        {
            try
            {
                // A null path skips the import; any state other than Imported leaves the buttons
                // and profile list unchanged.
                if (ImportProfileFilePath != null)
                {
                    Intel.Overclocking.SDK.Profile.ImportState result = profileInfo.AddProfile(ImportProfileFilePath);
                    if (result == Intel.Overclocking.SDK.Profile.ImportState.Imported)
                    {
                        EnableApplyButton = Visibility.Visible;
                        EnableImportButton = Visibility.Hidden;
                        ProflieList = profileInfo.GetAvailableProfiles();
                    }
                }
            }
            catch (Exception e) { }
        }
        // Apply imported profile
        public void Apply(object id)
        {
            try
            {
                // The profile is proposed by the file name part of the import path, e.g.
                // "C:\p\fast.xtu" gives "fast.xtu"; the && stops ApplyProposedChanges from running
                // when the proposal fails, and the buttons swap back only when both succeed.
                if (profileInfo.ProposeProfile(Path.GetFileName(ImportProfileFilePath)) && tuningInfo.ApplyProposedChanges())
                {
                    EnableApplyButton = Visibility.Hidden;
                    EnableImportButton = Visibility.Visible;
                }
            }
            catch (Exception e) { }
        }

        public void Export(object id)
        {
            try
            {
                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.DefaultExt = ".xtu";
                String exportFilepath = null;
                // When the dialog is cancelled or returns no file name, exportFilepath stays null
                // and is passed to ExportProfile as is.
                if (fileDialog.ShowDialog() == true)
                {
                    if (fileDialog.FileName != null)
                    {
                        exportFilepath = Path.GetFullPath(fileDialog.FileName);
                    }
                }
                // With no selected profile, reading ProfileName throws and the catch leaves the
                // buttons as they are.
                if (profileInfo.ExportProfile(SelectedProfile.ProfileName, exportFilepath))
                {
                    EnableApplyButton = Visibility.Hidden;
                    EnableImportButton = Visibility.Visible;
                }
            }
            catch (Exception e) { }
        }
        #endregion

        #region Tune
        public void Tune(object value)
        {
            try
            {
                decimal tuneValue;
                // The value is the TuneValueBox text passed as CommandParameter and converted with
                // the current culture. If it does not convert or the tune is rejected, the box is
                // reset to the control's active value, read through the id stored when the control
                // was selected.
                if (!decimal.TryParse(Convert.ToString(value), out tuneValue) || !tuningInfo.Tune(SelectedTuneControl.Id, tuneValue, false))
                {
                    // Assigning through the property raises PropertyChanged, so the bound box
                    // shows the active value again.
                    SelectedTuneControlValue = tuningInfo.GetClientTuningControl(selectedTuneControlId).ActiveValue;
                }
            }
            catch (Exception e) { }
        }
        #endregion
    }
}
