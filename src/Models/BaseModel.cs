/*
 * Minimal INotifyPropertyChanged base. CallerMemberName fills in the calling property's name, so
 * setters can call OnPropertyChanged() with no argument.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Launcher.Core.Models
{
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the event to a local means a handler that unsubscribes between the null
            // check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
