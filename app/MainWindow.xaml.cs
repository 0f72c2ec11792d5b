/*
 * Hosts the splash until ShowLauncher replaces it with a new LauncherView, then runs the session
 * through the shared state in VisualProperties.Instance and GlobalSettings.Instance. Application
 * events from the aggregator start a process on the UI thread and set AppLaunched, and the
 * process's exit clears it. A one-second timer, started by ShowLauncher, compares machine-wide
 * idle time with the settings. It brings back the start screen and, after a further wait there,
 * starts the default application. The locked menu shows its actions only after the typed password
 * matches the stored one, and closing the settings reloads the configuration before a new launcher
 * is built.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Launcher.Core.DataManagers;
using Launcher.Core.Events;
using Launcher.Core.Helpers;
using Launcher.Core.Models;
using Launcher.Core.ViewModels;
using Launcher.Core.ViewModels.MainScreens;
using Launcher.Core.Views.MainScreens;
using Norbezo.Extensions;
using Norbezo.Utils;

namespace Launcher
{
    /// <summary>
    /// The launcher's window: the splash, then the launcher with its settings, start screen, locked
    /// menu, popup, loading cover and keyboard, each bound to its view model. It starts the
    /// applications and watches the idle time.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Fields

        /// <summary>
        /// One start screen view model lives as long as the window; its Enter button only clears
        /// IsStartScreenVisible, and the idle tick sets it again.
        /// </summary>
        private readonly StartScreenViewModel _startScreenViewModel = new StartScreenViewModel();
        /// <summary>
        /// OnIdleTick counts these ticks as seconds, so DefaultAppTimer is measured in ticks of
        /// this timer.
        /// </summary>
        private readonly DispatcherTimer _idleTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };

        /// <summary>
        /// Overwritten by each successful Launch and never cleared on exit; AppLaunched, not this
        /// field, tells whether an application still runs.
        /// </summary>
        private Process _runningProcess;
        private ApplicationModel _runningApplication;
        /// <summary>
        /// Ticks spent on the start screen with a default application waiting; reset when the start
        /// screen is shown again, while an application runs, and when the default starts.
        /// </summary>
        private int _startScreenSeconds;

        #endregion Fields

        #region Constructor

        public MainWindow(SplashScreenViewModel splashScreenViewModel)
        {
            InitializeComponent();

            Splash.DataContext = splashScreenViewModel;
            StartScreen.ViewModel = _startScreenViewModel;
            _startScreenViewModel.EnterButtonTouched += (sender, args) => VisualProperties.Instance.IsStartScreenVisible = false;

            // OnApplicationEvent runs Launch through the dispatcher, so the process fields and
            // shared state are changed on the UI thread whatever thread publishes.
            LauncherAggregator.Instance.GetEvent<ApplicationEvent>().Subscribe(OnApplicationEvent);

            // The timer is not started here: ShowLauncher starts it, so idle handling begins only
            // once a launcher is shown, and the handler is attached once however often
            // ShowLauncher runs.
            _idleTimer.Tick += OnIdleTick;
        }

        #endregion Constructor

        #region Launcher

        /// <summary>
        /// Shows a new launcher over the configuration that DataWrapper holds.
        /// </summary>
        public void ShowLauncher()
        {
            Splash.Visibility = Visibility.Collapsed;
            // Each call drops the previous launcher and builds a new view model, so it shows
            // whatever the last LoadConfiguration produced.
            LauncherHost.Content = new LauncherView { ViewModel = new LauncherViewModel() };
            _idleTimer.Start();
        }

        /// <summary>
        /// A finger released on a Grid tile runs its GridTouchUpCommand. The canvas that takes the
        /// manipulation captures the touch, so the release comes to it, not to the tile: the tile
        /// is found under the touch point.
        /// </summary>
        private void OnLauncherTouchUp(object sender, TouchEventArgs e)
        {
            // In any other state the release is left to the launcher's own handling.
            if (VisualProperties.Instance.VisualState != EVisualState.Grid)
                return;
            // The hit is the innermost visual under the point, such as an image inside a tile; its
            // DataContext is normally inherited from the tile, so the tile's ApplicationViewModel
            // is still found, while blank space or a non-FrameworkElement hit runs nothing.
            var hit = VisualTreeHelper.HitTest(LauncherHost, e.GetTouchPoint(LauncherHost).Position);
            var element = hit == null ? null : hit.VisualHit as FrameworkElement;
            var application = element == null ? null : element.DataContext as ApplicationViewModel;
            if (application != null)
                application.GridTouchUpCommand.Execute(null);
        }

        private void OnModeSwitch(object sender, RoutedEventArgs e)
        {
            // Any state other than Line becomes Line.
            VisualProperties.Instance.VisualState = VisualProperties.Instance.VisualState == EVisualState.Line
                ? EVisualState.Grid
                : EVisualState.Line;
        }

        #endregion Launcher

        #region Locked menu

        private void OnSettingsButton(object sender, RoutedEventArgs e)
        {
            // Each opening clears the typed password and hides the error, so an earlier attempt
            // does not carry over.
            LockedPassword.ResetPassword();
            WrongPassword.Visibility = Visibility.Collapsed;
            PasswordPanel.Visibility = Visibility.Visible;
            ActionPanel.Visibility = Visibility.Collapsed;
            // LockBackground stays set until the menu closes or an action runs.
            VisualProperties.Instance.LockBackground = true;
        }

        private void OnPasswordValidated(object sender, RoutedEventArgs e)
        {
            // On a mismatch only the error appears and the password panel stays open for another
            // try.
            if (PasswordHashing.SequenceEquals(LockedPassword.SecurePassword.ToByteArray(), GlobalSettings.Instance.Password))
            {
                PasswordPanel.Visibility = Visibility.Collapsed;
                ActionPanel.Visibility = Visibility.Visible;
            }
            else
            {
                WrongPassword.Visibility = Visibility.Visible;
            }
        }

        private void OnLockedMenuClosed(object sender, RoutedEventArgs e)
        {
            VisualProperties.Instance.LockBackground = false;
        }

        private void OnAction(object sender, RoutedEventArgs e)
        {
            VisualProperties.Instance.LockBackground = false;
            // The button's Tag must hold an EAction: a Tag of another type throws
            // InvalidCastException, and an action with no case here only unlocks the background.
            switch ((EAction)((Button)sender).Tag)
            {
                case EAction.OpenSetting:
                    // The settings change the categories the launcher shows; a new launcher is
                    // shown when they close.
                    LauncherHost.Content = null;
                    var settingsViewModel = new SettingsViewModel();
                    // Each settings view model gets its own handler; OnCloseSettingRequested
                    // brings the launcher back.
                    settingsViewModel.CloseSettingRequested += OnCloseSettingRequested;
                    SettingsHost.Content = new SettingsView { DataContext = settingsViewModel };
                    VisualProperties.Instance.IsSettingsVisible = true;
                    break;
                case EAction.CloseApp:
                    // Ends the launcher only; an application it started is a separate process and
                    // keeps running.
                    Application.Current.Shutdown();
                    break;
                case EAction.Reboot:
                    // Restarts Windows at once through shutdown.exe; /t 0 means no delay.
                    Process.Start("shutdown", "/r /t 0");
                    break;
                case EAction.Shutdown:
                    Process.Start("shutdown", "/s /t 0");
                    break;
            }
        }

        /// <summary>
        /// The settings were saved: hide them and show the launcher over the saved configuration.
        /// </summary>
        private void OnCloseSettingRequested(object sender, EventArgs e)
        {
            VisualProperties.Instance.IsSettingsVisible = false;
            SettingsHost.Content = null;
            // Must come before ShowLauncher, because the new LauncherViewModel is built over what
            // DataWrapper holds at that moment.
            DataWrapper.LoadConfiguration();
            ShowLauncher();
        }

        #endregion Locked menu

        #region Applications and idle time

        private void OnApplicationEvent(ApplicationEventArgs args)
        {
            // Events with Closed set are ignored here.
            if (!args.Closed)
                Dispatcher.Invoke(() => Launch(args.App));
        }

        private void Launch(ApplicationModel application)
        {
            try
            {
                // Environment variables in AppPath are expanded first, for example %ProgramFiles%
                // in a path; Process.Start may return null when no new process is started, which
                // is handled below.
                _runningProcess = Process.Start(Environment.ExpandEnvironmentVariables(application.AppPath));
            }
            catch (Exception exception)
            {
                // A failed start is logged, and the previous process and application fields stay
                // as they were.
                NLog.LogManager.GetCurrentClassLogger().Error(exception);
                return;
            }
            if (_runningProcess == null)
                return;

            _runningApplication = application;
            VisualProperties.Instance.AppLaunched = true;
            // Exited is raised only with EnableRaisingEvents on; it comes on a worker thread,
            // hence the dispatcher call.
            _runningProcess.EnableRaisingEvents = true;
            _runningProcess.Exited += (sender, args) => Dispatcher.Invoke(() => VisualProperties.Instance.AppLaunched = false);
        }

        /// <summary>
        /// After IdleTimer seconds without input the start screen comes back, closing a running
        /// application that may be closed; after DefaultAppTimer seconds on the start screen, the
        /// default application starts.
        /// </summary>
        private void OnIdleTick(object sender, EventArgs e)
        {
            // While settings are open the tick does nothing, and the start screen count keeps its
            // value.
            if (VisualProperties.Instance.IsSettingsVisible)
                return;

            if (!VisualProperties.Instance.IsStartScreenVisible)
            {
                // IdleSeconds counts input anywhere on the machine, so use of a launched
                // application also holds off the start screen; with IdleTimer 60, a tick at 59 s
                // returns and one at 60 s shows the start screen.
                if (IdleSeconds() < GlobalSettings.Instance.IdleTimer)
                    return;

                // Only a closable application is asked to close; CloseMainWindow only requests it,
                // and AppLaunched stays true until the process really exits, while a non-closable
                // one keeps running behind the start screen.
                if (VisualProperties.Instance.AppLaunched && _runningApplication.IsClosable)
                    _runningProcess.CloseMainWindow();
                _startScreenSeconds = 0;
                VisualProperties.Instance.IsStartScreenVisible = true;
                return;
            }

            // The count restarts on every tick while an application runs or no default application
            // is set.
            if (VisualProperties.Instance.AppLaunched || string.IsNullOrEmpty(GlobalSettings.Instance.DefaultApp))
            {
                _startScreenSeconds = 0;
                return;
            }

            // Pre-increment: with DefaultAppTimer 10, ticks 1 to 9 return and the tenth starts the
            // default, while 0 or 1 start it on the first tick.
            if (++_startScreenSeconds < GlobalSettings.Instance.DefaultAppTimer)
                return;

            _startScreenSeconds = 0;
            // DefaultApp is matched exactly against the unexpanded AppPath of each configured
            // application; with no match nothing starts, and the count starts over for another
            // try.
            var defaultApplication = DataWrapper.CategoryViewModels.SelectMany(c => c.Applications)
                .Select(a => a.Model).FirstOrDefault(m => m.AppPath == GlobalSettings.Instance.DefaultApp);
            if (defaultApplication != null)
                Launch(defaultApplication);
        }

        private void OnPopupTouched(object sender, RoutedEventArgs e)
        {
            VisualProperties.Instance.IsPopupVisible = false;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LastInputInfo
        {
            public uint Size;
            /// <summary>
            /// Tick count in milliseconds of the last input event, the same clock as
            /// Environment.TickCount.
            /// </summary>
            public uint Time;
        }

        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LastInputInfo lastInputInfo);

        /// <summary>
        /// Seconds since the last input on the machine, in this window or in a launched application.
        /// </summary>
        private static int IdleSeconds()
        {
            // GetLastInputInfo requires Size to be set to the structure's size before the call.
            var lastInput = new LastInputInfo { Size = (uint)Marshal.SizeOf(typeof(LastInputInfo)) };
            GetLastInputInfo(ref lastInput);
            // The unsigned subtraction stays right when TickCount wraps: last input at 4294967000
            // and now 200 give 496 ms, so 0 s; integer division truncates, so 59999 ms gives 59.
            return (int)(((uint)Environment.TickCount - lastInput.Time) / 1000);
        }

        #endregion Applications and idle time
    }
}
