/*
 * Data model for one launcher application: per-language names and descriptions, image and
 * executable paths, and flags. Name and Description are XML-ignored views onto the dictionaries
 * for GlobalSettings' current language, so only the dictionaries are serialized. Initialize
 * subscribes to locale changes so that bindings reread everything, and Dispose removes that
 * subscription again. The IDataErrorInfo indexer gives per-field messages for the UI, with checks
 * like SaveHelper's but against the current language instead of the default one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Norbezo.Localization;
using Norbezo.Models;
using Launcher.Core.DataManagers;
using Launcher.Core.Resources;

namespace Launcher.Core.Models
{
    public class ApplicationModel : BaseModel, IDataErrorInfo
    {
        #region Fields
        private Dictionary<ELanguage, string> _localizedDescription;
        private Dictionary<ELanguage, string> _localizedName;
        private int _order;
        private string _nameFolder;
        private string _pictureLinePath;
        private string _pictureGridPath;
        private string _appPath;
        private string _productName;
        private bool _isClosable;
        private bool _isOmnitapps;
        private string _omnitappsConfigurationName;
        private bool _isDymension;
        #endregion


        #region Properties

        public Dictionary<ELanguage, string> LocalizedDescription
        {
            get { return _localizedDescription; }
            set
            {
                _localizedDescription = value;
                OnPropertyChanged();
            }
        }

        public Dictionary<ELanguage, string> LocalizedName
        {
            get { return _localizedName; }
            set
            {
                _localizedName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The Order and NameFolder setters raise no change notification, so bindings to them do
        /// not refresh when they change.
        /// </summary>
        public int Order
        {
            get { return _order; }
            set
            {
                _order = value;
            }
        }

        public string NameFolder
        {
            get { return _nameFolder; }
            set
            {
                _nameFolder = value;
            }
        }

        public string PictureLinePath
        {
            get { return _pictureLinePath; }
            set
            {
                _pictureLinePath = value;
                OnPropertyChanged();
            }
        }

        public string PictureGridPath
        {
            get { return _pictureGridPath; }
            set
            {
                _pictureGridPath = value;
                OnPropertyChanged();
            }
        }

        public string AppPath
        {
            get { return _appPath; }
            set
            {
                _appPath = value;
                OnPropertyChanged();
            }
        }

        public string ProductName
        {
            get { return _productName; }
            set
            {
                _productName = value;
                OnPropertyChanged();
            }
        }

        public bool IsClosable
        {
            get { return _isClosable; }
            set
            {
                _isClosable = value;
                OnPropertyChanged();
            }
        }

        public bool IsOmnitapps
        {
            get { return _isOmnitapps; }
            set
            {
                _isOmnitapps = value;
                OnPropertyChanged();
            }
        }

        public string OmnitappsConfigurationName
        {
            get { return _omnitappsConfigurationName; }
            set
            {
                _omnitappsConfigurationName = value;
                OnPropertyChanged();
            }
        }

        public bool IsDymension
        {
            get { return _isDymension; }
            set
            {
                _isDymension = value;
                OnPropertyChanged();
            }
        }

        [XmlIgnore]
        public string Description
        {
            get
            {
                // Returns null instead of throwing when the current language has no entry.
                // Example: the current language is EN and only FR is stored, so Name is null and
                // the indexer reports AppDataVal_Name.
                if (!LocalizedDescription.ContainsKey(GlobalSettings.Instance.CurrentLanguage))
                    return null;
                return LocalizedDescription[GlobalSettings.Instance.CurrentLanguage];
            }
            set
            {
                // Adds or overwrites only the current-language entry and notifies "Description";
                // LocalizedDescription itself raises no notification here.
                LocalizedDescription[GlobalSettings.Instance.CurrentLanguage] = value;
                OnPropertyChanged();
            }
        }

        [XmlIgnore]
        public string Name
        {
            get
            {
                if (!LocalizedName.ContainsKey(GlobalSettings.Instance.CurrentLanguage))
                    return null;
                return LocalizedName[GlobalSettings.Instance.CurrentLanguage];
            }
            set
            {
                LocalizedName[GlobalSettings.Instance.CurrentLanguage] = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Constructors
        public ApplicationModel()
        {
            _localizedDescription = new Dictionary<ELanguage, string>();
            _localizedName = new Dictionary<ELanguage, string>();
        }
        #endregion

        #region Initialize

        void InitializeLocalization()
        {

        }

        void OnLocaleChanged(object sender, LocaleChangedEventArgs e)
        {
            // An empty property name tells WPF that every property changed, so Name and
            // Description rebind to the new language.
            OnPropertyChanged("");
        }

        public void Initialize()
        {
            // Each call adds another handler, so calling Initialize twice needs Dispose twice to
            // detach fully.
            ResourceManagerService.LocaleChanged += OnLocaleChanged;
        }

        public void Dispose()
        {
            ResourceManagerService.LocaleChanged -= OnLocaleChanged;
        }
        #endregion

        #region IDataElementError
        /// <summary>
        /// Defines the indexer for this class (required by IDataErrorInfo interface)            
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Null means no error, both for valid fields and for any column not listed below.
                string result = null;
                switch (columnName)
                {
                    case "Description":
                        {
                            if (string.IsNullOrEmpty(Description))
                            {
                                result = LocalizableStrings.AppDataVal_Descr;
                            }
                        }
                        break;
                    case "Name":
                        {
                            if (string.IsNullOrEmpty(Name))
                            {
                                result = LocalizableStrings.AppDataVal_Name;
                            }
                        }
                        break;
                    case "PictureLinePath":
                        {
                            // Reads the field directly. An empty path gives the "missing" message;
                            // a path set to a file that does not exist gives the second message.
                            if (string.IsNullOrEmpty(_pictureLinePath))
                            {
                                result = LocalizableStrings.AppDataVal_Pic;
                            }
                            else
                                if (!File.Exists(_pictureLinePath))
                            {
                                result = LocalizableStrings.AppDataVal_Pic2;
                            }
                        }
                        break;
                    case "AppPath":
                        {
                            if (string.IsNullOrEmpty(_appPath))
                            {
                                result = LocalizableStrings.AppDataVal_Path;
                            }
                            else
                                if (!DataWrapper.IsAppPathAvailable(_appPath))
                            {
                                result = LocalizableStrings.AppDataVal_Path2;
                            }
                        }
                        break;
                }
                return result;
            }
        }

        public string Error
        {
            // No object-level error is ever reported; only the per-column indexer validates.
            get { return null; }
        }
        #endregion
    }
}
