/*
 * Base view model for something that holds a collection of regions and one current region. Each
 * setter replaces the stored reference and raises a change notification, and nothing ties
 * CurrentRegion to a member of Regions.
 */
using System.Collections.ObjectModel;
using Norbezo.ViewModels;

namespace Launcher.Core.Models
{
    public abstract class AbstractContainer : BaseViewModel, IContainer
    {
        private IRegion _currentRegion;
        private ObservableCollection<IRegion> _regions;

        public IRegion CurrentRegion
        {
            get { return _currentRegion; }
            set
            {
                _currentRegion = value;
                OnPropertyChanged("CurrentRegion");
            }
        }

        public ObservableCollection<IRegion> Regions
        {
            get { return _regions; }
            set
            {
                _regions = value;
                // This fires only when the whole collection is replaced; adding or removing items
                // is reported by the ObservableCollection itself.
                OnPropertyChanged("Regions");
            }
        }
    }
}
