// Stand-in for the maker's splash module (Bellabex.Modules.SplashScreen, not available here): the
// splash view model's state for binding, and the launch request that the start answers.
using System;
using System.Collections.ObjectModel;
using Bellabex.LicenseCheck.Models;
using Norbezo.ViewModels;

namespace Bellabex.Modules.SplashScreen.Models
{
    public class ButtonViewModel : BaseViewModel
    {
    }
}

namespace Bellabex.Modules.SplashScreen.ViewModels
{
    using Bellabex.Modules.SplashScreen.Models;

    public abstract class AbstractSplashScreenViewModel : BaseViewModel, ILicenseManagement
    {
        protected string _welcomeText;
        private string _licenseStatus;
        private string _licenseKey;
        private int _downloadProgress;
        private bool _isLoading;
        private bool _downloadPossible;

        /// <summary>
        /// Raised, from any thread, when the launcher can be shown.
        /// </summary>
        public event EventHandler LaunchRequested;

        public string WelcomeText
        {
            get { return _welcomeText; }
            set
            {
                _welcomeText = value;
                OnPropertyChanged("WelcomeText");
            }
        }

        public string LicenseStatus
        {
            get { return _licenseStatus; }
            set
            {
                _licenseStatus = value;
                OnPropertyChanged("LicenseStatus");
            }
        }

        public string LicenseKey
        {
            get { return _licenseKey; }
            set
            {
                _licenseKey = value;
                OnPropertyChanged("LicenseKey");
            }
        }

        public int DownloadProgress
        {
            get { return _downloadProgress; }
            set
            {
                _downloadProgress = value;
                OnPropertyChanged("DownloadProgress");
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        public bool DownloadPossible
        {
            get { return _downloadPossible; }
            set
            {
                _downloadPossible = value;
                OnPropertyChanged("DownloadPossible");
            }
        }

        public bool LicenseActive { get; set; }
        public bool Connected { get; set; }
        public bool KeyNeeded { get; set; }
        public bool TimerVisible { get; set; }
        public string IconSource { get; set; }
        public string BackgroundSource { get; set; }
        public ObservableCollection<ButtonViewModel> ButtonCollection { get; set; }

        public abstract void Initialize();
        public abstract void OnLaunchCompleted();
        public abstract void CheckLicense();
        public abstract void SubscribeLicense(string licenseKey);
        public abstract void UnSubscribeLicense();

        protected void OnLaunchRequested()
        {
            EventHandler handler = LaunchRequested;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
