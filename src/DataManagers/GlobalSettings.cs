/*
 * Holds launcher-wide settings in one shared object, created on the first read of Instance because
 * the constructor is private. Most setters raise OnPropertyChanged so bound views refresh.
 * DefaultApp, Password, AvailableLanguages and DefaultLanguage do not. The language and default
 * app live in static fields. This lets SetCurrentLanguage set the language without an instance and
 * without the culture switch and notification that the CurrentLanguage setter performs.
 */
using System;
using System.Collections.ObjectModel;
using Norbezo.ViewModels;
using Norbezo.Models;
using Norbezo.Localization;
using System.Globalization;

namespace Launcher.Core.DataManagers
{
    public class GlobalSettings : BaseViewModel
    {
        #region Fields

        private static GlobalSettings _globalSettingsInstance;
        /// <summary>
        /// Static, so the CurrentLanguage setter and SetCurrentLanguage both write this one value.
        /// </summary>
        private static ELanguage _currentLanguage;
        private static string _defaultApp;

        private ObservableCollection<ELanguage> _availableLanguages;
        /// <summary>
        /// Kept as raw bytes exactly as assigned, with no change notification.
        /// </summary>
        private byte[] _password;
        private string _logoPath;

        private int _idleTimer;
        private int _defaultAppTimer;
        private string _backgroundPath;
        
        #endregion
        #region Static Properties & Methods

        public static GlobalSettings Instance
        {
            get
            {
                // Built on the first read and the same object returned on every later read.
                if (_globalSettingsInstance == null)
                {
                    _globalSettingsInstance = new GlobalSettings();
                }

                return _globalSettingsInstance;
            }
        }
        #endregion
        #region Constructor

        private GlobalSettings() 
        {
            // Starts empty, so callers must fill it or replace it through AvailableLanguages
            // before offering any language.
            _availableLanguages = new ObservableCollection<ELanguage>();
        }

        #endregion
        #region Public Properties

        public string DefaultApp
        {
            get { return _defaultApp; }
            set { _defaultApp = value; }
        }

        public int DefaultAppTimer
        {
            get { return _defaultAppTimer; }
            set
            {
                _defaultAppTimer = value;
                OnPropertyChanged("DefaultAppTimer");
            }
        }

        public byte[] Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string LogoPath
        {
            get { return _logoPath; }
            set
            {
                _logoPath = value;
                OnPropertyChanged("LogoPath");
            }
        }

        public string BackgroundPath
        {
            get { return _backgroundPath; }
            set
            {
                _backgroundPath = value;
                OnPropertyChanged("BackgroundPath");
            }
        }

        public int IdleTimer
        {
            get { return _idleTimer; }
            set
            {
                _idleTimer = value;
                OnPropertyChanged("IdleTimer");
            }
        }

        public ELanguage CurrentLanguage
        {
            get
            {
                return _currentLanguage;
            }
            set
            {
                _currentLanguage = value;

                // The enum name is lowercased and used as a culture name, so a member named De
                // gives "de". If the name is not a known culture, CultureInfo throws. The field is
                // already updated at that point, but no notification is raised.
                Resources.LocalizableStrings.Culture = new CultureInfo(value.ToString().ToLower());
                // Passes the same lowercased name to the localization service after the resource
                // culture has been set.
                ResourceManagerService.ChangeLocale(value.ToString().ToLower());

                // Raised last, so listeners that reload text already see the new culture.
                OnPropertyChanged("CurrentLanguage");
            }
        }

        public ObservableCollection<ELanguage> AvailableLanguages
        {
            get { return _availableLanguages; }
            set { _availableLanguages = value; }
        }

        public ELanguage DefaultLanguage { get; set; }

        
        #endregion

        /// <summary>
        /// Sets only the static field, with no culture change or notification, and does not create
        /// the instance.
        /// </summary>
        public static void SetCurrentLanguage(ELanguage value)
        {
            _currentLanguage = value;
        }
    }
}
