/*
 * Groups the interface screen and the account screen into one container region, starting on the
 * interface screen, with a name that follows locale changes. Close closes every child region and
 * goes back to the first one.
 */
using System.Collections.ObjectModel;
using Norbezo.Localization;
using Launcher.Core.Models;
using Launcher.Core.Resources;

namespace Launcher.Core.ViewModels.MainScreens
{
    public class GeneralSettingViewModel : AbstractContainer, IRegion 
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public GeneralSettingViewModel()
        {
            Regions = new ObservableCollection<IRegion>()
            {
                new InterfaceScreenViewModel(), 
                new AccountScreenViewModel()  
            };
            CurrentRegion = Regions[0];

            Name = LocalizableStrings.Settings_General.ToUpper();

            ResourceManagerService.LocaleChanged += OnLocaleChanged;
        }

        void OnLocaleChanged(object s, LocaleChangedEventArgs e)
        {
            Name = LocalizableStrings.Settings_General.ToUpper();
        }

        public void Close()
        {

            foreach (IRegion region in Regions)
            {
                region.Close();
            }
            // Resets the selection so the interface screen shows when the container is opened
            // again.
            CurrentRegion = Regions[0];
        }
    }
}
