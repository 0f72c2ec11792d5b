using System;
using System.Windows;
using Launcher.Core.DataManagers;
using Launcher.Core.ViewModels;

namespace Launcher
{
    /// <summary>
    /// The start: shows the splash, then the launcher once the splash asks for it.
    /// </summary>
    public partial class App : Application
    {
        private SplashScreenViewModel _splashScreenViewModel;
        private MainWindow _mainWindow;

        private void OnStartup(object sender, StartupEventArgs e)
        {
            _splashScreenViewModel = new SplashScreenViewModel();
            _splashScreenViewModel.LaunchRequested += OnLaunchRequested;

            _mainWindow = new MainWindow(_splashScreenViewModel);
            _mainWindow.Show();

            _splashScreenViewModel.Initialize();
        }

        /// <summary>
        /// The splash asks from a worker thread, so the launch goes through the dispatcher.
        /// </summary>
        private void OnLaunchRequested(object sender, EventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                DataWrapper.LoadConfiguration();
                _mainWindow.ShowLauncher();
                _splashScreenViewModel.OnLaunchCompleted();
            });
        }
    }
}
