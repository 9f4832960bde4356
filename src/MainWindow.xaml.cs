/*
 * Drives the benchmark window: the constructor sets up logging, registers for display-state power
 * notifications, initialises the benchmark library, subscribes to its start, completion and
 * failure events, and starts hardware monitoring. Clicking run starts a benchmark only when
 * monitoring is running, and the library's events then switch the spinner on and fill in or clear
 * the score, frequency and temperature fields. Every UI change from those events is queued with
 * Dispatcher.BeginInvoke, so the handlers can be raised from any thread. Display-off and
 * display-on power broadcasts reach a window hook and are passed to the monitor as Modern Standby
 * entry and exit, and the registration is undone when the window is closed through the exit
 * handler.
 */
using Intel.Benchmark.SDK.Profile;
using IronCity.Common;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using XtuCLI.Helpers;
using XtuCLI.Model;

using SystemWindows = System.Windows;

namespace XtuCLI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : SystemWindows.Window
    {
        /// <summary>
        /// Receives the score, maximum frequency and highest temperature of the last completed run,
        /// copied field by field in CaptureBenchResults.
        /// </summary>
        private static XtuBenchmarkData benchmarkRunResult = default(XtuBenchmarkData);
        /// <summary>
        /// Cleared by the first MONITOR_ON report in ModernStandbyCallback, so that first
        /// display-on report is not passed to the monitor as a resume from Modern Standby.
        /// </summary>
        private bool ignoreFirstCallback = true;

        private MonitorInfo monitor;
        private IBenchmarkLibrary benchLib;
        private INativeMethodsWrapper wrapper;

        /// <summary>
        /// These flags are written only by the focus handlers below, where benchmarkRunValid is
        /// recomputed as controlFocus OR benchmarkRunning; since only true is ever assigned to
        /// benchmarkRunning here, benchmarkRunValid stays true once the control has had focus.
        /// </summary>
        private static bool controlFocus = false;
        private static bool benchmarkRunValid = false;
        private static bool benchmarkRunning = false;



        /// <summary>
        /// Matched against the Data field of a display-state power broadcast; only OFF and ON have
        /// cases in the callback, so a DIMMED report does nothing.
        /// </summary>
        private enum MonitorDisplayState
        {
            MONITOR_OFF = 0,
            MONITOR_ON = 1,
            MONITOR_DIMMED = 2
        };

        /// <summary>
        /// Handle from RegisterPowerSettingNotification; it stays Zero when the system lacks Modern
        /// Standby or registration throws, and then unregistering is skipped.
        /// </summary>
        private IntPtr _ModernStandyNotify = IntPtr.Zero;
        /// <summary>
        /// Passed by ref to the registration call and compared with the PowerSetting of each
        /// incoming broadcast to pick out display-state changes.
        /// </summary>
        static Guid GUID_CONSOLE_DISPLAY_STATE = new Guid(0x6fe69556, 0x704a, 0x47a0, 0x8f, 0x24, 0xc2, 0x8d, 0x93, 0x6f, 0xda, 0x47);



        /// <summary>
        /// Constructor
        /// </summary>
        public MainWindow()
        {
            Log.Initialize("XtuCLI", FileSystemCommon.XtuLogDataDirectory);
            InitializeComponent();
            // Runs after InitializeComponent; the registration looks up
            // Application.Current.MainWindow and forces its native handle to exist.
            RegisterForModernStandbyNotification();
            benchLib = BenchmarkLibrary.Instance;
            benchLib.Initialize(true);
            RunBenchmark.IsEnabled = true;
            StopBenchmark.Visibility = Visibility.Collapsed;
            CompareButton.IsEnabled = false;
            ScoreGrid.Visibility = Visibility.Visible;
            SpinnerGrid.Visibility = Visibility.Hidden;
            // Each handler queues its UI work on the dispatcher rather than touching controls
            // directly.
            benchLib.BenchmarkfullRunCompleted += CaptureBenchResults;
            benchLib.BenchmarkRunStarted += OnBenchControlStart;
            benchLib.BenchmarkRunFailed += OnBenchmarkingRunningFail;
            monitor = new MonitorInfo();
            // A successful start sets SampleAppCommon.IsMonitorStarted, which RunBenchmark_Click
            // checks before any run may begin.
            StartMonitors();
        }

        private void OnBenchControlStart()
        {
            UpdateSpinnerVisibility(true);
        }

        /// <summary>
        /// The two grids are always toggled opposite each other, so exactly one of score or spinner
        /// is shown once the queued delegate runs.
        /// </summary>
        private void UpdateSpinnerVisibility(bool spinnerVisible)
        {
            if (spinnerVisible)
            {
                Dispatcher.BeginInvoke((ThreadStart)delegate { ScoreGrid.Visibility = Visibility.Hidden; SpinnerGrid.Visibility = Visibility.Visible; });
            }
            else
            {
                Dispatcher.BeginInvoke((ThreadStart)delegate { ScoreGrid.Visibility = Visibility.Visible; SpinnerGrid.Visibility = Visibility.Hidden; });
            }
        }

        /// <summary>
        /// Cancelled and any unlisted status show "--" in all three fields, Failed shows "Error",
        /// and in every case the spinner is then hidden.
        /// </summary>
        private void OnBenchmarkingRunningFail(BenchMarkStatus failure)
        {
            if (failure == BenchMarkStatus.Cancelled)
            {
                Dispatcher.BeginInvoke((ThreadStart)delegate { benchmarkingScore.Text = "--"; maximumFrequency.Text = "--"; highestCpuFrequency.Text = "--"; });
            }
            else if (failure == BenchMarkStatus.Failed)
            {
                Dispatcher.BeginInvoke((ThreadStart)delegate { benchmarkingScore.Text = "Error"; maximumFrequency.Text = "Error"; highestCpuFrequency.Text = "Error"; });
            }
            else
            {
                Dispatcher.BeginInvoke((ThreadStart)delegate { benchmarkingScore.Text = "--"; maximumFrequency.Text = "--"; highestCpuFrequency.Text = "--"; });
            }

            UpdateSpinnerVisibility(false);
        }

        // Capture ther Benchmark results
        private void CaptureBenchResults(XtuBenchmarkData benchResultsList)
        {
            // Run in the UI thread
            Dispatcher.BeginInvoke((ThreadStart)delegate
            {
                // Frequency and temperature are rounded to two places, e.g. a MaxCpuFrequency of
                // 4699.456 is shown as "4699.46 MHz".
                benchmarkingScore.Text = benchResultsList.BenchmarkScore + " Marks";
                maximumFrequency.Text = Math.Round(benchResultsList.MaxCpuFrequency, 2) + " MHz";
                highestCpuFrequency.Text = Math.Round(benchResultsList.HighestCpuTemperature, 2) + " °C";

                // Restores the idle button state that RunBenchmark_Click changed, and enables
                // comparison now that a result exists.
                RunBenchmark.IsEnabled = true;
                StopBenchmark.Visibility = Visibility.Hidden;
                CompareButton.IsEnabled = true;
            });

            // These copies run on the calling thread, outside the queued delegate, so they may
            // happen before the text fields are updated.
            benchmarkRunResult.BenchmarkScore = benchResultsList.BenchmarkScore;
            benchmarkRunResult.MaxCpuFrequency = benchResultsList.MaxCpuFrequency;
            benchmarkRunResult.HighestCpuTemperature = benchResultsList.HighestCpuTemperature;
            // Queued after the text-update delegate, so the dispatcher shows the score grid only
            // after the new values are in place.
            UpdateSpinnerVisibility(false);
        }

        private void Exit_onClick(object sender, RoutedEventArgs e)
        {
            // Unregisters before closing so the power notification handle is released while the
            // window still exists.
            UnRegisterFromModernStandbyNotification();
            Close();
        }

        private void ImportTextBlock_OnClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.AutoUpgradeEnabled = false;
            // Several files may be picked, but each pass of the loop below overwrites the text, so
            // it ends up showing the full path of the last one.
            openFileDialog1.Multiselect = true;
            openFileDialog1.DefaultExt = ".xtu";
            openFileDialog1.InitialDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Intel XTU Profiles");

            System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.None;
            // If ShowDialog throws, dialogResult stays None and the text box is cleared by the
            // else branch.
            try
            {
                dialogResult = openFileDialog1.ShowDialog();
            }
            catch (Exception anyException)
            {
            }

            if (dialogResult == System.Windows.Forms.DialogResult.OK || dialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                // Read the files
                foreach (String file in openFileDialog1.FileNames)
                {
                    ImportTextBlock.Text = Path.GetFullPath(file);
                }
            }
            else
            {
                ImportTextBlock.Text = string.Empty;
            }
        }

        private void BenchMarkControl_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Focus sets both flags, so benchmarkRunValid becomes true here.
            controlFocus = true;
            benchmarkRunning = true;
            benchmarkRunValid = controlFocus || benchmarkRunning;
        }

        private void BenchMarkControl_OnLostFocus(object sender, RoutedEventArgs e)
        {
            controlFocus = false;
            // With benchmarkRunning still true from the focus handler, this leaves
            // benchmarkRunValid true.
            benchmarkRunValid = controlFocus || benchmarkRunning;
        }

        private void RunBenchmark_OnPreviewKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            e.Handled = true; // mark event as handled, so TextBox's native Up/Down handling are blocked
        }

        private void RunBenchmark_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set by StartMonitors or the view model's Start and Stop commands;
            // without it no run is started and only an error box is shown.
            if (SampleAppCommon.IsMonitorStarted)
            {
                Dispatcher.BeginInvoke((ThreadStart)delegate
                {
                    // Run and Compare are disabled until CaptureBenchResults re-enables them; Stop
                    // is shown so the run can be ended early.
                    RunBenchmark.IsEnabled = false;
                    StopBenchmark.Visibility = Visibility.Visible;
                    CompareButton.IsEnabled = false;
                });

                benchLib.StartBenchmarkRun();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("The benchmark process has failed and no score was generated as a result or Monitoring process is stopped.", "Error Message");
            }
        }

        private void StopBenchmark_Click(object sender, RoutedEventArgs e)
        {
            // This click already runs on the UI thread, so the buttons are changed directly rather
            // than through the dispatcher.
            RunBenchmark.IsEnabled = true;
            StopBenchmark.Visibility = Visibility.Hidden;
            benchLib.StopBenchmarkRun(true);
        }

        private void CompareOnline(object sender, RoutedEventArgs e)
        {
            benchLib.CompareOnline(string.Empty);
        }

        private void StartMonitors()
        {
            try
            {
                // IsMonitorStarted is set only if Start returns without throwing; on an exception
                // the flag keeps its previous value.
                monitor.Start();
                SampleAppCommon.IsMonitorStarted = true;
            }
            catch (Exception anyException)
            {
            }
        }

        public void RegisterForModernStandbyNotification()
        {
            NativeMethods.SYSTEM_POWER_CAPABILITIES pwrCap = new NativeMethods.SYSTEM_POWER_CAPABILITIES();

            try
            {
                wrapper = new NativeMethodsWrapper();
                // Fills pwrCap; AoAc reports support for Modern Standby, and without it nothing is
                // registered.
                wrapper.GetPwrCapabilities(ref pwrCap);

                if (pwrCap.AoAc == true)  // that means System supports Modern Standby
                {
                    Console.WriteLine("This System supports Modern Standby. Registering for Modern Standby entry and exit notifications");
                    WindowInteropHelper wih = new WindowInteropHelper(Application.Current.MainWindow);
                    // EnsureHandle creates the Win32 handle even though the window has not been
                    // shown yet, which both the registration and the hook need.
                    IntPtr windowHandle = wih.EnsureHandle();
                    _ModernStandyNotify = wrapper.RegisterPowerSettingNotification(windowHandle, ref GUID_CONSOLE_DISPLAY_STATE, NativeMethods.DEVICE_NOTIFY_WINDOW_HANDLE);
                    HwndSource targetSource = HwndSource.FromHwnd(windowHandle);
                    // The hook routes the window's messages, including WM_POWERBROADCAST, to
                    // ModernStandbyCallback.
                    targetSource.AddHook(ModernStandbyCallback);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("RegisterForModernStandbyNotification: Exception while registering for Modern Standby notifications :" + e);
            }
        }

        private IntPtr ModernStandbyCallback(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Returned for every message; handled is never set, so WPF still processes each
            // message normally after this hook.
            IntPtr retVal = (IntPtr)1; // retVal should be non-zero to accept the Modern Standby entry/exit notifications
            try
            {
                const int WM_POWERBROADCAST = 0x0218;
                const int PBT_POWERSETTINGCHANGE = 0x8013;
                if (msg == WM_POWERBROADCAST && wParam.ToInt32() == PBT_POWERSETTINGCHANGE)
                {
                    // For a power setting change, lParam points to a POWERBROADCAST_SETTING, which
                    // is copied into a managed struct before reading.
                    NativeMethods.POWERBROADCAST_SETTING ps = (NativeMethods.POWERBROADCAST_SETTING)Marshal.PtrToStructure(lParam, typeof(NativeMethods.POWERBROADCAST_SETTING));
                    if (ps.PowerSetting == GUID_CONSOLE_DISPLAY_STATE)
                    {
                        // Data is cast to MonitorDisplayState; values without a case fall through
                        // the switch unhandled.
                        switch ((MonitorDisplayState)ps.Data)
                        {
                            case MonitorDisplayState.MONITOR_OFF:
                                Console.WriteLine("System has entered Modern Standby. Send Notification to Intel XTU SDK");
                                // Display off is passed to the monitor as entering Modern Standby.
                                monitor.UpdateModernStandbyState(true);
                                break;

                            case MonitorDisplayState.MONITOR_ON:
                                if (!ignoreFirstCallback)
                                {
                                    Console.WriteLine("System has resumed from Modern Standby. Send Notification to Intel XTU SDK");
                                    monitor.UpdateModernStandbyState(false);
                                }
                                ignoreFirstCallback = false;
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ModernStandbyCallback: Exception in MonitorStandby Callback :" + e);
            }
            return retVal;
        }

        public void UnRegisterFromModernStandbyNotification()
        {
            try
            {
                // Zero means registration never happened or failed, so there is nothing to
                // release.
                if (_ModernStandyNotify != IntPtr.Zero)
                {
                    wrapper.UnregisterPowerSettingNotification(_ModernStandyNotify);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("UnRegisterFromModernStandbyNotification: Exception while unregistering from Modern Standby :" + e);
            }
        }
    }
}
