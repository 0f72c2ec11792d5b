/*
 * A templated control that writes the DataWrapper version into its template's "VersionRun" text.
 * Once the visual tree is loaded, it asks its AccountScreenViewModel to check the license. The
 * view model is read from DataContext, so it must be set before the queued call runs.
 */
namespace Launcher.Core.Views.MainScreens
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Threading;
    using DataManagers;
    using ViewModels.MainScreens;

    public class AccountScreenView : Control
    {

        private Run _versionRun;

        public AccountScreenViewModel ViewModel
        {
            get { return (AccountScreenViewModel)DataContext; }
            set { DataContext = value; }
        }

        static AccountScreenView()
        {
            // Makes the control look up the default style keyed by its own type, which supplies
            // its template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(AccountScreenView),
                new FrameworkPropertyMetadata(typeof(AccountScreenView)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _versionRun = Template.FindName("VersionRun", this) as Run;

            if (_versionRun != null)
            {
                // Prefixes the version with "V ", so a version of 3.1 shows as "V 3.1".
                _versionRun.Text = "V " + DataWrapper.Version;
            }
            // Queued at Loaded priority so the check runs after layout. ViewModel is a direct
            // cast, so a null DataContext throws on the call and a DataContext of another type
            // throws on the cast.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() =>
                                                                                     {
                                                                                         ViewModel.CheckLicense();
                                                                                     }));
        }
    }
}
