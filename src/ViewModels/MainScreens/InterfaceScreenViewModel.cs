/*
 * Backs the interface settings screen. It edits the logo and background paths, the default
 * language and the default application, and it handles a password change. GetData copies those
 * values out of GlobalSettings.Instance into bindable properties. The user edits them through the
 * commands, and Close writes them back, so GetData is expected before editing and Close after it.
 * The password change uses an IDataErrorInfo indexer that reports errors only while
 * AskForValidation is set, plus CheckSave, which decides whether the stored password is replaced.
 * Results are shown through a PopupEvent published on LauncherAggregator.
 */
using Norbezo;
using Launcher.Core.DataManagers;
using Launcher.Core.Events;
using Launcher.Core.Helpers;
using Launcher.Core.Models;
using Launcher.Core.Resources;
using Microsoft.Win32;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Norbezo.Localization;
using Norbezo.Extensions;
using Norbezo.Models;
using Norbezo.Utils;

namespace Launcher.Core.ViewModels.MainScreens
{
    public class InterfaceScreenViewModel : AbstractRegion, IDataErrorInfo
    {
        #region Events

        /// <summary>
        /// Raised after a successful password change, once the three password properties have been
        /// reset to empty strings.
        /// </summary>
        public event EventHandler ResetPasswordRequested;
        protected virtual void OnResetPasswordRequested()
        {
            if (ResetPasswordRequested != null)
            {
                ResetPasswordRequested(this, new EventArgs());
            }
        }

        #endregion Events

        #region Fields

        /// <summary>
        /// The three password inputs are kept as SecureString and are only turned into byte arrays
        /// when they are compared or stored.
        /// </summary>
        private SecureString _oldPass;
        private SecureString _newPass;
        private SecureString _confPass;

        private string _logoPath;
        private ELanguage _defaultLanguage;
        private ApplicationViewModel _defaultApp;

        /// <summary>
        /// Gate for the indexer: while it is false every column reports no error, so the form shows
        /// no messages until OnValidatePassword turns it on briefly.
        /// </summary>
        public bool AskForValidation;

        private string _backgroundPath;

        #endregion Fields

        #region Properties

        public SecureString OldPass
        {
            get { return _oldPass; }
            set
            {
                _oldPass = value;
                OnPropertyChanged("OldPass");
            }
        }

        public SecureString NewPass
        {
            get { return _newPass; }
            set
            {
                _newPass = value;
                OnPropertyChanged("NewPass");
            }
        }

        public SecureString ConfPass
        {
            get { return _confPass; }
            set
            {
                _confPass = value;
                OnPropertyChanged("ConfPass");
            }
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

        /// <summary>
        /// Rebuilt on every read by flattening each category's Applications in category order.
        /// Changes to the categories therefore show up only when the property is read again, and it
        /// raises no change notification of its own.
        /// </summary>
        public ObservableCollection<ApplicationViewModel> Applications
        {
            get
            {
                return new ObservableCollection<ApplicationViewModel>(DataWrapper.CategoryViewModels.SelectMany(c =>
                {
                    return c.Applications;
                }).ToList());
            }
        }

        public ApplicationViewModel DefaultApp
        {
            get { return _defaultApp; }
            set
            {
                _defaultApp = value;
                OnPropertyChanged("DefaultApp");
            }
        }

        public ELanguage DefaultLanguage
        {
            get { return _defaultLanguage; }
            set
            {
                _defaultLanguage = value;
                OnPropertyChanged("DefaultLanguage");
            }
        }

        #endregion Properties

        #region Commands

        public ICommand ValidePasswordCommand { get; set; }

        public ICommand SelectLogoCommand { get; set; }

        public ICommand LanguageTouchedCommand { get; set; }

        public ICommand DeleteBackgroundCommand { get; set; }

        #endregion Commands

        #region Constructor

        public InterfaceScreenViewModel()
        {
            // Name is set again in OnLocaleChanged, which the LocaleChanged subscription below
            // triggers, so the title follows the language.
            Name = LocalizableStrings.Settings_Interface.ToUpper();
            ValidePasswordCommand = new DelegateCommand(OnValidatePassword);
            SelectLogoCommand = new DelegateCommand<object>(OnSelectLogo);
            LanguageTouchedCommand = new DelegateCommand<object>(OnLanguageTouched);
            DeleteBackgroundCommand = new DelegateCommand(OnDeleteBackground);
            ResourceManagerService.LocaleChanged += OnLocaleChanged;
        }
        #endregion Constructor

        #region LocalValidingMembers

        /// <summary>
        /// Called once per property name, and any name other than the three passwords yields null.
        /// Within a case, a later check overwrites an earlier message. For OldPass, a mismatch with
        /// GlobalSettings.Instance.Password wins over the empty-field message when both apply, and
        /// for ConfPass a difference from NewPass wins the same way.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                String result = null;
                switch (columnName)
                {
                    case "OldPass":
                        if (AskForValidation && _oldPass.IsNullOrEmpty())
                            result = LocalizableStrings.PwdDataVal_OldPass;
                        if (AskForValidation && !PasswordHashing.SequenceEquals(OldPass.ToByteArray(), GlobalSettings.Instance.Password))
                            result = LocalizableStrings.Save_ErrorOldPass;
                        break;
                    case "NewPass":
                        if (AskForValidation && _newPass.IsNullOrEmpty())
                            result = LocalizableStrings.PwdDataVal_NewPass;
                        break;
                    case "ConfPass":
                        if (AskForValidation && _confPass.IsNullOrEmpty())
                            result = LocalizableStrings.PwdDataVal_ConfPass;
                        if (AskForValidation && !PasswordHashing.SequenceEquals(NewPass.ToByteArray(), ConfPass.ToByteArray()))
                            result = LocalizableStrings.PwdDataVal_ConfPass2;
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// No object-level error is reported; all messages come from the indexer.
        /// </summary>
        public string Error { get { return null; } }

        #endregion LocalValidingMembers

        #region Methods
        private void OnDeleteBackground()
        {
            BackgroundPath = null;
        }

        private void OnLanguageTouched(object obj)
        {
            // The command parameter must be a boxed ELanguage, or the cast throws.
            ELanguage lang = (ELanguage)obj;
            // Toggles the language in the available list, and adding appends it to the end.
            // Removing the current language falls back to the first remaining one, or to
            // default(ELanguage) when none remain. For example, with [A, B], current A and default
            // A, touching A leaves [B] with both current and default set to B.
            if (GlobalSettings.Instance.AvailableLanguages.Contains(lang))
            {
                GlobalSettings.Instance.AvailableLanguages.Remove(lang);
                if (lang == GlobalSettings.Instance.CurrentLanguage)
                    GlobalSettings.Instance.CurrentLanguage = GlobalSettings.Instance.AvailableLanguages.Count > 0 ? GlobalSettings.Instance.AvailableLanguages[0] : default(ELanguage);
                if (lang == DefaultLanguage)
                    DefaultLanguage = GlobalSettings.Instance.CurrentLanguage;
            }
            else
            {
                GlobalSettings.Instance.AvailableLanguages.Add(lang);
            }

        }

        private void OnLocaleChanged(object s, LocaleChangedEventArgs e)
        {
            Name = LocalizableStrings.Settings_Interface.ToUpper();
        }

        public override void Close()
        {
            // Persists the screen's values. DefaultLanguage becomes the current language, and a
            // missing default application is stored as an empty string rather than null.
            GlobalSettings.Instance.LogoPath = LogoPath;
            GlobalSettings.Instance.BackgroundPath = BackgroundPath;
            GlobalSettings.Instance.CurrentLanguage = DefaultLanguage;
            if (DefaultApp != null)
                GlobalSettings.Instance.DefaultApp = DefaultApp.Model.AppPath;
            else
                GlobalSettings.Instance.DefaultApp = "";
        }

        public void GetData()
        {
            LogoPath = GlobalSettings.Instance.LogoPath;
            BackgroundPath = GlobalSettings.Instance.BackgroundPath;
            DefaultLanguage = GlobalSettings.Instance.CurrentLanguage;
            // When the stored default is null, DefaultApp is left unchanged. Any other value,
            // including the empty string written by Close, goes through FindDefaultApp, which
            // yields null unless an application path matches.
            if (GlobalSettings.Instance.DefaultApp != null)
                DefaultApp = FindDefaultApp();
        }

        private ApplicationViewModel FindDefaultApp()
        {
            Console.WriteLine("finddefaultapp");
            // Returns the first application across all categories, in category order, whose model
            // AppPath equals the stored default, or null if none match.
            foreach (CategoryViewModel c in DataWrapper.CategoryViewModels)
            {
                foreach (ApplicationViewModel app in c.Applications)
                {
                    if (app.Model.AppPath == GlobalSettings.Instance.DefaultApp)
                    {
                        Console.WriteLine("on a une app");
                        return app;
                    }
                }
            }
            Console.WriteLine("on a pas d'app par defaut");
            return null;
        }

        private void OnSelectLogo(object o)
        {
            // The parameter picks the target, "Logo" or "Background". Any other value, or a
            // cancelled dialog, changes neither path.
            string type = o as string;

            OpenFileDialog dlg = new OpenFileDialog
            {
                DefaultExt = ".jpg",
                Filter = "Image files (*.jpg,*.jpeg,*.png,*.bmp)|*.jpg;*.jpeg;*.png;*.bmp|All files (*.*)|*.*"
            };

            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                if (type == "Logo")
                    LogoPath = dlg.FileName;
                if (type == "Background")
                    BackgroundPath = dlg.FileName;
            }

            // Focus is cleared on the dispatcher at Render priority whether or not a file was
            // chosen.
            Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Render,
                new Action(Keyboard.ClearFocus));
        }

        private void OnValidatePassword()
        {
            // Setting the flag and then raising PropertyChanged for the three passwords lets
            // bindings that consult the indexer re-query it while errors are reported. The flag is
            // reset right after, so later edits stay silent. Keyboard focus is cleared
            // synchronously before this pass.
            AskForValidation = true;
            Application.Current.Dispatcher.Invoke(Keyboard.ClearFocus);

            OnPropertyChanged("OldPass");
            OnPropertyChanged("NewPass");
            OnPropertyChanged("ConfPass");
            AskForValidation = false;

            string msg;
            // This brush and the message from CheckSave are used on failure; both are replaced on
            // success.
            SolidColorBrush background = (SolidColorBrush)(new BrushConverter().ConvertFrom("#FFff8f6c"));

            if (CheckSave(out msg))
            {
                // The confirmation's bytes become the stored password; CheckSave has already shown
                // that it equals NewPass.
                GlobalSettings.Instance.Password = ConfPass.ToByteArray();

                // The fields are emptied before ResetPasswordRequested is raised, so handlers see
                // empty inputs.
                OldPass = "".ToSecureString();
                NewPass = "".ToSecureString();
                ConfPass = "".ToSecureString();

                OnResetPasswordRequested();

                background = (SolidColorBrush)(new BrushConverter().ConvertFrom("#FF8bc24c"));
                msg = LocalizableStrings.Save_Success;
            }

            // One popup reports either outcome, with an ActiveTime of 5.
            LauncherAggregator.Instance.GetEvent<PopupEvent>().Publish(new PopupEventArgs() { Message = msg, Background = background, ActiveTime = 5 });
        }

        /// <summary>
        /// Checks in order and stops at the first failure: any empty field, then an old password
        /// that does not match the stored one, then a new password and confirmation that differ.
        /// errorMsg stays empty only when it returns true.
        /// </summary>
        private bool CheckSave(out string errorMsg)
        {
            errorMsg = string.Empty;
            if (OldPass.IsNullOrEmpty() || NewPass.IsNullOrEmpty() || ConfPass.IsNullOrEmpty())
            {
                errorMsg = LocalizableStrings.Save_ErrorField;
                return false;
            }

            if (!PasswordHashing.SequenceEquals(OldPass.ToByteArray(), GlobalSettings.Instance.Password))
            {
                errorMsg = LocalizableStrings.Save_ErrorOldPass;
                return false;
            }

            if (!PasswordHashing.SequenceEquals(NewPass.ToByteArray(), ConfPass.ToByteArray()))
            {
                errorMsg = LocalizableStrings.Save_ErrorConfPass;
                return false;
            }

            return true;
        }

        #endregion Methods
    }
}
