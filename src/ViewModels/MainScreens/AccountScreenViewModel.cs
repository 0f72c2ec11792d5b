/*
 * Drives the account and licence panel by asking LicenseManager to check, subscribe or unsubscribe
 * the launcher rights, then storing each result in DataWrapper.LauncherRights. It switches the
 * view between a demo mode and a full mode. SetDemoVersion and SetFullVersion set the status and
 * button texts and DataWrapper.LicenseActive, and they rebind the two panel commands. In demo mode
 * the two buttons validate a key or reset; in full mode they unsubscribe or cancel. The stored key
 * is saved, read and deleted through Utils, and OnLocaleChanged rebuilds the texts from
 * DataWrapper alone.
 */
using Norbezo.Localization;
using Launcher.Core.Models;
using Launcher.Core.Resources;
using Prism.Commands;
using System;
using System.Windows.Input;
using Bellabex.LicenseCheck;
using Bellabex.LicenseCheck.Models;
using Bellabex.LicenseCheck.Rights;
using Launcher.Core.DataManagers;

namespace Launcher.Core.ViewModels.MainScreens
{
    public class AccountScreenViewModel : AbstractRegion, ILicenseManagement
    {
        private string _licenseStatus;
        private string _licenseKey;
        private string _buttonContent;
        private string _validContent;
        private string _cancelContent;
        private bool _licenceVisible;
        private ICommand _licValCommand;
        private ICommand _licDemCommand;

        public string LicenseStatus
        {
            get => _licenseStatus;
            set
            {
                _licenseStatus = value;
                OnPropertyChanged(nameof(LicenseStatus));
            }
        }

        public string LicenseKey
        {
            get => _licenseKey;
            set
            {
                _licenseKey = value;
                OnPropertyChanged(nameof(LicenseKey));
            }
        }

        /// <summary>
        /// Has no backing field and raises no change notification; the mode that OnLicense and
        /// OnLocaleChanged read is DataWrapper.LicenseActive.
        /// </summary>
        public bool LicenseActive { get; set; }

        public string ButtonContent
        {
            get => _buttonContent;
            set
            {
                _buttonContent = value;
                OnPropertyChanged(nameof(ButtonContent));
            }
        }

        public string ValidContent
        {
            get => _validContent;
            set
            {
                _validContent = value;
                OnPropertyChanged(nameof(ValidContent));
            }
        }

        public string CancelContent
        {
            get => _cancelContent;
            set
            {
                _cancelContent = value;
                OnPropertyChanged(nameof(CancelContent));
            }
        }

        /// <summary>
        /// Shows the key entry panel: OnLicense sets it true, while both mode setters, cancel and
        /// demo set it false.
        /// </summary>
        public bool LicenceVisible
        {
            get => _licenceVisible;
            set
            {
                _licenceVisible = value;
                OnPropertyChanged(nameof(LicenceVisible));
            }
        }

        /// <summary>
        /// Bound to the confirm button; it holds LicOnValidate in demo mode and LicOnUnSubscribe in
        /// full mode, and it stays null until a mode has been set.
        /// </summary>
        public ICommand LicValCommand
        {
            get => _licValCommand;
            set
            {
                _licValCommand = value;
                OnPropertyChanged(nameof(LicValCommand));
            }
        }

        /// <summary>
        /// Bound to the second button; it holds LicOnDemo in demo mode and LicOnCancel in full
        /// mode.
        /// </summary>
        public ICommand LicDemCommand
        {
            get => _licDemCommand;
            set
            {
                _licDemCommand = value;
                OnPropertyChanged(nameof(LicDemCommand));
            }
        }

        /// <summary>
        /// Opens the panel; unlike the two mode commands it is set once here and never rebound.
        /// </summary>
        public ICommand LicenceCommand { get; set; }

        /// <summary>
        /// Sets only the name and the panel command; the mode, its texts and its commands come
        /// later from CheckLicense or from the subscribe and unsubscribe paths.
        /// </summary>
        public AccountScreenViewModel()
        {
            Name = LocalizableStrings.Settings_Compte.ToUpper();
            LicenceCommand = new DelegateCommand(OnLicense);
            ResourceManagerService.LocaleChanged += OnLocaleChanged;
        }

        /// <summary>
        /// Re-applies the texts in the new language from DataWrapper rather than from the last call
        /// made here, and it leaves the commands as they are. Full-mode texts need rights that are
        /// present, Success true and LicenseActive true; anything else, including a stored failed
        /// subscribe result, shows the inactive texts.
        /// </summary>
        void OnLocaleChanged(object s, LocaleChangedEventArgs e)
        {
            Name = LocalizableStrings.Settings_Compte.ToUpper();

            if (DataWrapper.LauncherRights != null && DataWrapper.LauncherRights.Success && DataWrapper.LicenseActive)
            {
                LicenseStatus = LocalizableStrings.Licence_Actif;
                // A successful result with error -2 or -1 is shown as active but offline, the same
                // rule SetFullVersion uses.
                if (DataWrapper.LauncherRights.ErrorNumber == -2 || DataWrapper.LauncherRights.ErrorNumber == -1)
                {
                    LicenseStatus = LocalizableStrings.Licence_ActifOffLine;
                }
                LicenseKey = Utils.DecryptAndGetLauncherV2Key();
                ButtonContent = LocalizableStrings.Bouton_Licence_Unsub;
                CancelContent = LocalizableStrings.Bouton_Licence_Can;
                ValidContent = LocalizableStrings.Bouton_Licence_Conf;
            }
            else
            {
                LicenseStatus = LocalizableStrings.Licence_Inactif;
                LicenseKey = LocalizableStrings.Licence_Demo;
                ButtonContent = LocalizableStrings.Bouton_Licence_Save;
                CancelContent = LocalizableStrings.Bouton_Licence_Dem;
                ValidContent = LocalizableStrings.Bouton_Licence_Val;
            }
 
        }

        /// <summary>
        /// Shows a checking status first, which the chosen mode then replaces. A failed check
        /// deletes any stored key, ignoring whether that worked, before switching to demo. The
        /// result is stored even when it failed.
        /// </summary>
        public void CheckLicense()
        {
            LicenseStatus = LocalizableStrings.Licence_Check;
            LauncherV2Rights res = LicenseManager.CheckRights<LauncherV2Rights>();
            if (res.Success)
            {
                SetFullVersion(res);
            }
            else
            {
                Utils.CheckAndDeleteLauncherV2Key();
                SetDemoVersion();
            }
            DataWrapper.LauncherRights = res;
        }

        /// <summary>
        /// On success the stored key must be deleted before the view goes to demo. If deletion
        /// fails, only the status shows the error, and the full mode and DataWrapper.LicenseActive
        /// stay as they were. A null result changes only the status and keeps the previous
        /// LauncherRights.
        /// </summary>
        public void UnSubscribeLicense()
        {
            LauncherV2Rights res = LicenseManager.UnSubscribeTo<LauncherV2Rights>();
            if (res != null)
            {
                if (res.Success)
                {
                    if (Utils.CheckAndDeleteLauncherV2Key())
                    {
                        SetDemoVersion();
                    }
                    else
                    {
                        LicenseStatus = LocalizableStrings.Licence_ErrorSuppr;
                    }
                }
                else
                {
                    SetLicenseStatus(res);
                    // Error 5 also deletes the local key, but the mode is not switched to demo
                    // here.
                    if (res.ErrorNumber == 5)
                    {
                        Utils.CheckAndDeleteLauncherV2Key();
                    }
                }
                DataWrapper.LauncherRights = res;
            }
            else
            {
                LicenseStatus = LocalizableStrings.Licence_ServerIssue;
            }
        }
        /// <summary>
        /// On success the key is saved locally together with the program and category limits from
        /// the result, and only then is full mode set; SetFullVersion reads the key back from
        /// storage. Unlike unsubscribe, LauncherRights is overwritten even by a null result. For
        /// example, Success false with ErrorNumber 2 sets the invalid-key status, keeps the current
        /// mode and stores the failed result.
        /// </summary>
        public void SubscribeLicense(string licenseKey)
        {
            LauncherV2Rights res = LicenseManager.SubscribeTo<LauncherV2Rights>(licenseKey);
            if (res != null)
            {
                if (res.Success)
                {
                    if (Utils.SaveAndEncryptLauncherV2Key(licenseKey, (res.RightDetail.ProgramLimit), (res.RightDetail.CategoryLimit)))
                    {
                        SetFullVersion(res);
                    }
                    else
                    {
                        LicenseStatus = LocalizableStrings.Licence_ErrorEcriture;
                    }
                }
                else
                {
                    SetLicenseStatus(res);
                }
            }
            else
            {
                LicenseStatus = LocalizableStrings.Licence_ServerIssue;
            }
            DataWrapper.LauncherRights = res;
        }
        /// <summary>
        /// Maps an error number to a status text; 0, 4 and any number not listed leave the previous
        /// status in place.
        /// </summary>
        private void SetLicenseStatus(LauncherV2Rights res)
        {
            switch (res.ErrorNumber)
            {
                case -2:
                    LicenseStatus = LocalizableStrings.Licence_ErrorLogToWebsite;
                    break;
                case -1:
                    LicenseStatus = LocalizableStrings.Licence_Demo;
                    break;
                case 1:
                    LicenseStatus = LocalizableStrings.Licence_Error1;
                    break;
                case 2:
                    LicenseStatus = LocalizableStrings.Licence_ErrorInvalide;
                    break;
                case 3:
                    LicenseStatus = LocalizableStrings.Licence_ErrorApp;
                    break;
                case 5:
                    LicenseStatus = LocalizableStrings.Licence_ErrorAlreadyUse;
                    break;
                case 0:
                case 4:
                    break;
            }
        }
        /// <summary>
        /// In demo mode the confirm button subscribes with the typed key, the second button
        /// re-applies demo mode, and the key field holds the demo text instead of a key.
        /// </summary>
        private void SetDemoVersion()
        {
            LicValCommand = new DelegateCommand(LicOnValidate);
            LicDemCommand = new DelegateCommand(LicOnDemo);

            LicenseStatus = LocalizableStrings.Licence_Inactif;
            LicenseKey = LocalizableStrings.Licence_Demo;
            ButtonContent = LocalizableStrings.Bouton_Licence_Save;
            CancelContent = LocalizableStrings.Bouton_Licence_Dem;
            ValidContent = LocalizableStrings.Bouton_Licence_Val;

            LicenceVisible = false;
            DataWrapper.LicenseActive = false;
        }
        /// <summary>
        /// The key shown is the one decrypted from storage, not the text the user typed.
        /// </summary>
        private void SetFullVersion(LauncherV2Rights res)
        {
            LicValCommand = new DelegateCommand(LicOnUnSubscribe);
            LicDemCommand = new DelegateCommand(LicOnCancel);

            LicenseStatus = LocalizableStrings.Licence_Actif;
            if (res.ErrorNumber == -2 || res.ErrorNumber == -1)
            {
                LicenseStatus = LocalizableStrings.Licence_ActifOffLine;
            }
            LicenseKey = Utils.DecryptAndGetLauncherV2Key();
            ButtonContent = LocalizableStrings.Bouton_Licence_Unsub;
            CancelContent = LocalizableStrings.Bouton_Licence_Can;
            ValidContent = LocalizableStrings.Bouton_Licence_Conf;
            LicenceVisible = false;
            DataWrapper.LicenseActive = true;
        }
        /// <summary>
        /// In demo mode the field holds the demo text, so it is emptied before the panel opens; in
        /// full mode the stored key stays visible.
        /// </summary>
        private void OnLicense()
        {
            if (!DataWrapper.LicenseActive)
            {
                LicenseKey = "";
            }
            LicenceVisible = true;
        }
        private void LicOnUnSubscribe()
        {
            UnSubscribeLicense();
        }
        /// <summary>
        /// Closes the panel and restores the stored key, which discards any edits made to the
        /// field.
        /// </summary>
        private void LicOnCancel()
        {
            LicenceVisible = false;
            LicenseKey = Utils.DecryptAndGetLauncherV2Key();
        }
        private void LicOnDemo()
        {
            SetDemoVersion();
            LicenceVisible = false;
        }
        /// <summary>
        /// Subscribes with whatever the field holds at the moment the button is pressed.
        /// </summary>
        private void LicOnValidate()
        {
            SubscribeLicense(LicenseKey);
        }
        /// <summary>
        /// Nothing is released here, and the LocaleChanged handler stays attached.
        /// </summary>
        public override void Close()
        {
        }
    }
}
