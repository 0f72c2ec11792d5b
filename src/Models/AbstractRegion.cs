/*
 * Base view model for a region with a bindable Name that notifies on every set; subclasses must
 * supply Close.
 */
using Norbezo.ViewModels;

namespace Launcher.Core.Models
{
    public abstract class AbstractRegion : BaseViewModel, IRegion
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

        public abstract void Close();
    }
}
