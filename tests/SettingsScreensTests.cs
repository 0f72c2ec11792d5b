/*
 * Tests the settings view models against the shared singleton GlobalSettings.Instance and the
 * static DataWrapper, so each test depends on the constructor's reset and on tests running one at
 * a time. The first test changes the current language and checks how the view models and an
 * application model react. The others drive InterfaceScreenViewModel through its commands,
 * properties and indexer, with values flowing in through GetData and back out through Close.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Launcher.Core.DataManagers;
using Launcher.Core.Models;
using Launcher.Core.Resources;
using Launcher.Core.ViewModels;
using Launcher.Core.ViewModels.MainScreens;
using Norbezo.Extensions;
using Norbezo.Localization;
using Norbezo.Models;
using Xunit;

namespace Launcher.Core.Tests
{
    /// <summary>
    /// The settings screens: the language switch and the interface screen.
    /// </summary>
    public class SettingsScreensTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one and makes
        /// French both available and current; the French texts and the FR starting language
        /// asserted later depend on it.
        /// </summary>
        public SettingsScreensTests()
        {
            DataFolder.Clean();
            GlobalSettings.Instance.AvailableLanguages.Add(ELanguage.FR);
            GlobalSettings.Instance.CurrentLanguage = ELanguage.FR;
        }

        [Fact]
        public void SwitchingTheLanguageRenamesTheTabsAndTheApplications()
        {
            var settings = new SettingsViewModel();
            var general = (GeneralSettingViewModel)settings.Regions[0];
            var applications = (ApplicationSettingViewModel)settings.Regions[1];
            Assert.Equal(new[] { "PERSONNALISATION", "COMPTE" }, general.Regions.Select(r => r.Name).ToArray());
            Assert.Equal("GÉNÉRAL", general.Name);
            // Clearing every name first makes the later assertions show that the language change
            // filled them in again.
            general.Name = applications.Name = general.Regions[0].Name = general.Regions[1].Name = null;

            var model = new ApplicationModel();
            model.LocalizedName[ELanguage.FR] = "Echecs";
            model.LocalizedName[ELanguage.EN] = "Chess";
            model.LocalizedDescription[ELanguage.EN] = "Chess game";
            model.Initialize();
            var changed = new List<string>();
            // Recording property names lets the test look for an empty name, which under
            // INotifyPropertyChanged means that all properties changed.
            model.PropertyChanged += (sender, args) => changed.Add(args.PropertyName);
            int localeChanges = 0;
            ResourceManagerService.LocaleChanged += (sender, args) => localeChanges++;

            // The assertions below expect this one assignment to update the resource culture and
            // the thread UI culture and to raise LocaleChanged exactly once.
            GlobalSettings.Instance.CurrentLanguage = ELanguage.EN;

            Assert.Equal("en", LocalizableStrings.Culture.Name);
            Assert.Equal("en", Thread.CurrentThread.CurrentUICulture.Name);
            Assert.Equal(1, localeChanges);
            Assert.Equal("GÉNÉRAL", general.Name);
            Assert.Equal("APPLICATIONS", applications.Name);
            Assert.Equal(new[] { "PERSONNALISATION", "COMPTE" }, general.Regions.Select(r => r.Name).ToArray());
            Assert.Contains("", changed);
            Assert.Equal("Chess", model.Name);
            Assert.Equal("Chess game", model.Description);
            model.Dispose();
        }

        [Fact]
        public void TouchingALanguageAddsItOrRemovesItAndMovesTheCurrentLanguage()
        {
            var screen = new InterfaceScreenViewModel();

            // Touching a language that is not available appends it, and the current language stays
            // FR.
            screen.LanguageTouchedCommand.Execute(ELanguage.EN);
            Assert.Equal(new[] { ELanguage.FR, ELanguage.EN }, GlobalSettings.Instance.AvailableLanguages.ToArray());
            Assert.Equal(ELanguage.FR, GlobalSettings.Instance.CurrentLanguage);

            // Removing the current language moves the current language to the one that remains,
            // EN.
            screen.LanguageTouchedCommand.Execute(ELanguage.FR);
            Assert.Equal(new[] { ELanguage.EN }, GlobalSettings.Instance.AvailableLanguages.ToArray());
            Assert.Equal(ELanguage.EN, GlobalSettings.Instance.CurrentLanguage);

            // Two touches of the same language add it and then remove it, so the list and the
            // current language end where they started.
            screen.LanguageTouchedCommand.Execute(ELanguage.ES);
            screen.LanguageTouchedCommand.Execute(ELanguage.ES);
            Assert.Equal(new[] { ELanguage.EN }, GlobalSettings.Instance.AvailableLanguages.ToArray());
            Assert.Equal(ELanguage.EN, GlobalSettings.Instance.CurrentLanguage);
        }

        [Fact]
        public void TheInterfaceScreenCarriesItsChoicesToAndFromTheSettings()
        {
            var application = new ApplicationViewModel();
            application.Model.AppPath = "C:\\Games\\chess.exe";
            var category = new CategoryViewModel();
            category.Applications.Add(application);
            DataWrapper.CategoryViewModels = new ObservableCollection<CategoryViewModel> { category };
            GlobalSettings.Instance.LogoPath = "logo.png";
            GlobalSettings.Instance.BackgroundPath = "background.png";
            GlobalSettings.Instance.DefaultApp = "C:\\Games\\chess.exe";
            var screen = new InterfaceScreenViewModel();

            // The assertions expect GetData to copy the paths and language from GlobalSettings and
            // to pick as DefaultApp the application in DataWrapper whose AppPath equals the stored
            // path.
            screen.GetData();

            Assert.Equal("logo.png", screen.LogoPath);
            Assert.Equal("background.png", screen.BackgroundPath);
            Assert.Equal(ELanguage.FR, screen.DefaultLanguage);
            Assert.Same(application, screen.DefaultApp);
            Assert.Equal(new[] { application }, screen.Applications.ToArray());

            screen.LogoPath = "new-logo.png";
            screen.DeleteBackgroundCommand.Execute(null);
            screen.DefaultLanguage = ELanguage.ES;
            screen.DefaultApp = null;
            // Close writes the edits back: the deleted background becomes null and a null default
            // application is stored as an empty string.
            screen.Close();

            Assert.Equal("new-logo.png", GlobalSettings.Instance.LogoPath);
            Assert.Null(GlobalSettings.Instance.BackgroundPath);
            Assert.Equal(ELanguage.ES, GlobalSettings.Instance.CurrentLanguage);
            Assert.Equal("", GlobalSettings.Instance.DefaultApp);
        }

        [Fact]
        public void ThePasswordFieldsNameWhatIsMissingOrWrong()
        {
            GlobalSettings.Instance.Password = "secret".ToSecureString().ToByteArray();
            var screen = new InterfaceScreenViewModel();
            // Before AskForValidation is set, the indexer reports no error.
            Assert.Null(screen["OldPass"]);

            screen.AskForValidation = true;
            screen.OldPass = "wrong".ToSecureString();
            screen.NewPass = "".ToSecureString();
            screen.ConfPass = "other".ToSecureString();
            // Each field gets its own message: the old password is checked against the stored one,
            // the new one for being empty, and the confirmation against the new one.
            Assert.Equal("Ancien mot de passe incorrecte. Le mot de passe n'a pas été changé.", screen["OldPass"]);
            Assert.Equal("Le nouveau mot de passe est obligatoire.", screen["NewPass"]);
            Assert.Equal("Les nouveaux mots de passe ne correspondent pas.", screen["ConfPass"]);

            screen.OldPass = "secret".ToSecureString();
            screen.NewPass = "new".ToSecureString();
            screen.ConfPass = "new".ToSecureString();
            Assert.Null(screen["OldPass"]);
            Assert.Null(screen["NewPass"]);
            Assert.Null(screen["ConfPass"]);
        }
    }
}
