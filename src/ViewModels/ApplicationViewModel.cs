/*
 * Wraps one ApplicationModel as a launcher item. A touch-up on its grid publishes an
 * ApplicationEvent through the LauncherAggregator singleton, unless the touch was a manipulation
 * or the item is disabled. IsManipulated is a public flag that nothing here sets to true, and
 * every touch-up clears it. Dispose first raises DeleteRequested, then disposes and drops the
 * model. Initialize calls Model.Initialize only once until Dispose clears the flag.
 */
namespace Launcher.Core.ViewModels
{
    using System;
    using System.Windows.Input;
    using Norbezo.Models;
    using Norbezo.ViewModels;
    using Helpers;
    using Launcher.Core.Events;
    using Models;
    using Prism.Commands;

    public class ApplicationViewModel : BaseViewModel
    {
        /// <summary>
        /// Must be true when the last gesture was a drag, so that OnTouchUp skips the launch.
        /// OnTouchUp clears it each time, so it covers a single gesture.
        /// </summary>
        public bool IsManipulated = false;
        #region Events

        public event EventHandler DeleteRequested;

        /// <summary>
        /// The delegate is copied to a local first, so a handler that unsubscribes between the null
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnDeleteRequested()
        {
            var handler = DeleteRequested;
            if (handler != null) handler(this, new EventArgs());
        }

        #endregion //Events


        private ApplicationModel _model;
        public ApplicationModel Model
        {
            get { return _model; }
            set { _model = value; }

        }

        private bool _isInitialized = false;

        private ICommand _lineTouchUpCommand = null;
        public ICommand LineTouchUpCommand
        {
            get { return _lineTouchUpCommand; }
            set
            {
                _lineTouchUpCommand = value;
                OnPropertyChanged("LineTouchUpCommand");
            }
        }

        private bool _isEnabled;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public ICommand GridTouchUpCommand { get; set; }

        public ApplicationViewModel()
        {
            this.Model = new ApplicationModel();

            this.GridTouchUpCommand = new DelegateCommand(this.OnTouchUp);
        }

        public void OnTouchUp()
        {
            // Both conditions must hold: a drag that ends on the item, or a touch on a disabled
            // item, publishes nothing.
            if (!IsManipulated && IsEnabled)
            {
                // The user was not manipulating the owner and did release it (touch up) inside the item so raise event.
                System.Console.WriteLine(this.Model.NameFolder + " : Je fais semblant de lancer une application. Lalala...");
                // Subscribers receive this view model as Sender and its model as App.
                LauncherAggregator.Instance.GetEvent<ApplicationEvent>().Publish(new ApplicationEventArgs {Sender = this, App = this.Model});
            }
            // Reset whether or not the event was published, so the next touch starts
            // unmanipulated.
            IsManipulated = false;
        }

        public void Dispose()
        {
            // Raised before the model is released, so handlers still see a live Model.
            OnDeleteRequested();

            if (Model != null)
            {
                Model.Dispose();

            }
            Model = null;
            // Clearing the flag lets Initialize run again, but only after a new Model is assigned,
            // because Model is now null.
            _isInitialized = false;
        }

        public void Initialize()
        {
            // Repeat calls do nothing. The flag is set only after Model.Initialize returns, so a
            // throw leaves it false and the next call retries.
            if (!_isInitialized)
            {

                Model.Initialize();
                _isInitialized = true;
            }
        }
    }
}
