/*
 * Data model for one category: directory, order, id, a flag and per-language names. Name is an
 * XML-ignored view onto LocalizedName for the current language, and locale changes refresh all
 * bindings once Initialize has subscribed. Validation covers the name only.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Norbezo.Localization;
using Norbezo.Models;
using Launcher.Core.DataManagers;
using Launcher.Core.Resources;

namespace Launcher.Core.Models
{
    public class CategoryModel : BaseModel, IDataErrorInfo
    {
        #region Fields

        private string _directory;
        private bool _isDymension;
        private int _order;
        private string _categoryId;
        private Dictionary<ELanguage, string> _localizedName;
        #endregion


        #region Properties

        public string Directory
        {
            get { return _directory; }
            set
            {
                _directory = value;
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

        /// <summary>
        /// The Order and CategoryId setters raise no notification, unlike the other properties.
        /// </summary>
        public int Order
        {
            get { return _order; }
            set
            {
                _order = value;
            }
        }

        public string CategoryId
        {
            get { return _categoryId; }
            set
            {
                _categoryId = value;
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

        [XmlIgnore]
        public string Name
        {
            get
            {
                // Null when the current language has no entry, which the indexer reports as a
                // missing name.
                if (!LocalizedName.ContainsKey(GlobalSettings.Instance.CurrentLanguage))
                    return null;
                return LocalizedName[GlobalSettings.Instance.CurrentLanguage];
            }
            set
            {
                // Writes only the current language; SaveHelper's category check later copies the
                // default-language name into the languages that are still empty.
                LocalizedName[GlobalSettings.Instance.CurrentLanguage] = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Constructors
        public CategoryModel()
        {
            _localizedName = new Dictionary<ELanguage, string>();
        }
        #endregion

        #region Initialize
        void OnLocaleChanged(object sender, LocaleChangedEventArgs e)
        {
            // An empty name refreshes every binding, so Name shows the text for the new language.
            OnPropertyChanged("");
        }

        public void Initialize()
        {
            ResourceManagerService.LocaleChanged += OnLocaleChanged;
        }

        public void Dispose()
        {
            ResourceManagerService.LocaleChanged -= OnLocaleChanged;
        }
        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// Defines the indexer for this class (required by IDataErrorInfo interface)            
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                // Only "Name" is validated; every other column returns null.
                if (columnName == "Name")
                {
                    if (string.IsNullOrEmpty(Name))
                    {
                        result = LocalizableStrings.CatDataVal_Name;
                    }
                }
                return result;
            }
        }

        public string Error
        {
            // Always null, so no object-level error is shown.
            get { return null; }
        }

        #endregion
    }
}
