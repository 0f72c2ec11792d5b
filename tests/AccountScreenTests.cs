/*
 * Drives the account screen's licence flow and checks what it leaves in DataWrapper's static state
 * when no licence call succeeds: the screen falls back to demo texts, and the shared rights keep
 * the demo limits of 5 programs and 3 categories. That state is static and shared between tests,
 * so each test starts from a cleaned data folder, and the last test cleans again after loading the
 * configuration.
 */
using Launcher.Core.DataManagers;
using Launcher.Core.ViewModels.MainScreens;
using Xunit;

namespace Launcher.Core.Tests
{
    /// <summary>
    /// The account screen against the licence server's stand-in, which refuses every call.
    /// </summary>
    public class AccountScreenTests
    {
        public AccountScreenTests()
        {
            // xUnit makes a new instance for each fact, so this runs before every test and clears
            // the data folder and the static settings that an earlier test may have filled.
            DataFolder.Clean();
        }

        [Fact]
        public void TheLicenceCheckShowsTheDemoStateAndKeepsTheDemoLimits()
        {
            var account = new AccountScreenViewModel();
            Assert.Equal("COMPTE", account.Name);

            account.CheckLicense();

            Assert.Equal("Omnitapps, activation en attente.", account.LicenseStatus);
            Assert.Equal("Omnitapps, démonstration.", account.LicenseKey);
            Assert.Equal("Sauvegarder", account.ButtonContent);
            Assert.False(account.LicenceVisible);
            Assert.False(DataWrapper.LicenseActive);
            Assert.False(DataWrapper.LauncherRights.Success);
            Assert.Equal(5, DataWrapper.LauncherRights.RightDetail.ProgramLimit);
            Assert.Equal(3, DataWrapper.LauncherRights.RightDetail.CategoryLimit);
        }

        [Fact]
        public void SubscribingAndReleasingAreRefusedWithTheServersStatus()
        {
            var account = new AccountScreenViewModel();
            // The licence is checked first so that the screen starts from the demo state asserted
            // in the previous test.
            account.CheckLicense();

            // Opening the licence field makes it visible and empties the key, which held the demo
            // text until now.
            account.LicenceCommand.Execute(null);
            Assert.True(account.LicenceVisible);
            Assert.Equal("", account.LicenseKey);
            account.LicenseKey = "ABCD-EFGH";
            // The typed key is submitted; after the refusal the status shows the invalid-licence
            // text and nothing is activated.
            account.LicValCommand.Execute(null);

            Assert.Equal("Licence non valide", account.LicenseStatus);
            Assert.False(DataWrapper.LauncherRights.Success);
            Assert.False(DataWrapper.LicenseActive);

            // The status is cleared first, so the next assertion proves that UnSubscribeLicense
            // wrote the invalid-licence text itself rather than leaving the old value in place.
            account.LicenseStatus = null;
            account.UnSubscribeLicense();

            Assert.Equal("Licence non valide", account.LicenseStatus);
            Assert.False(DataWrapper.LauncherRights.Success);
            Assert.Equal(5, DataWrapper.LauncherRights.RightDetail.ProgramLimit);
        }

        [Fact]
        public void LoadingTheConfigurationAlwaysKeepsTheDemoLimits()
        {
            // Loading alone, with no licence call at all, is expected to leave the demo state in
            // place.
            DataWrapper.LoadConfiguration();

            Assert.False(DataWrapper.LicenseActive);
            Assert.False(DataWrapper.LauncherRights.Success);
            Assert.Equal(3, DataWrapper.LauncherRights.RightDetail.CategoryLimit);
            // Loading can write files into the data folder, as DataWrapperTests checks for
            // config.xml, so the folder is cleared again at the end.
            DataFolder.Clean();
        }
    }
}
