/*
 * Holds the launcher's shared UI state in one lazily created instance: visual state, loading,
 * launch, settings, keyboard, lock background, start screen and popup flags. Each flag's setter
 * stores the value, raises a typed event carrying the new value, then raises a property change
 * notification with the property name, so both event handlers and bindings see the change.
 * Creating the instance subscribes it to popup events on LauncherAggregator and to keyboard events
 * on both LauncherAggregator and ScreenMenuViewModel.EventAggregator. Popup events set the popup
 * text and brush and may start a timer that hides the popup again, while keyboard events toggle
 * keyboard visibility.
 */
using Launcher.Core.Events;
using Launcher.Core.Models;
using System;
using System.Windows.Media;
using Bellabex.Modules.LockedMenu.ViewModel;
using Bellabex.Modules.LockedMenu.Events;
using Bellabex.Modules.LockedMenu.View;
using Launcher.Core.DataManagers;
using System.Windows.Threading;
using Norbezo.ViewModels;

namespace Launcher.Core.Helpers
{
    public class VisualProperties : BaseViewModel
    {
        /// <summary>
        /// Raised by the matching setters with the value just stored, on every assignment, even
        /// when the value did not change.
        /// </summary>
        public event EventHandler<EVisualState> VisualStateChanged;
        public event EventHandler<Boolean> LoadingStateChanged;
        public event EventHandler<Boolean> AppLaunchedStateChanged;
        public event EventHandler<Boolean> SettingsVisibilityChanged;
        public event EventHandler<Boolean> KeyboardVisibilityChanged;
        public event EventHandler<Boolean> LockBackgroundVisibilityChanged;
        public event EventHandler<Boolean> StartScreenVisibilityChanged;
        public event EventHandler<Boolean> PopupVisibilityChanged;

        /// <summary>
        /// The delegate is copied to a local before the null check so that a subscriber removed in
        /// between cannot leave a null delegate to invoke; the other On methods below follow the
        /// same pattern.
        /// </summary>
        protected virtual void OnVisualStateChanged()
        {
            EventHandler<EVisualState> handler = VisualStateChanged;
            if (handler != null)
            {
                handler(this, VisualState);
            }
        }

        protected virtual void OnLoadingStateChanged()
        {
            EventHandler<Boolean> handler = LoadingStateChanged;
            if (handler != null)
            {
                handler(this, IsLoading);
            }
        }

        protected virtual void OnAppLaunchedStateChanged()
        {
            EventHandler<Boolean> handler = AppLaunchedStateChanged;
            if (handler != null)
            {
                handler(this, AppLaunched);
            }
        }

        protected virtual void OnSettingsVisibilityChanged()
        {
            EventHandler<Boolean> handler = SettingsVisibilityChanged;
            if (handler != null)
            {
                handler(this, IsSettingsVisible);
            }
        }

        protected virtual void OnKeyboardVisibilityChanged()
        {
            EventHandler<Boolean> handler = KeyboardVisibilityChanged;
            if (handler != null)
            {
                handler(this, IsKeyboardVisible);
            }
        }

        protected virtual void OnLockBackgroundVisibilityChanged()
        {
            EventHandler<Boolean> handler = LockBackgroundVisibilityChanged;
            if (handler != null)
            {
                handler(this, LockBackground);
            }
        }

        protected virtual void OnStartScreenVisibilityChanged()
        {
            EventHandler<Boolean> handler = StartScreenVisibilityChanged;
            if (handler != null)
            {
                handler(this, IsStartScreenVisible);
            }
        }

        protected virtual void OnPopupVisibilityChanged()
        {
            EventHandler<Boolean> handler = PopupVisibilityChanged;
            if (handler != null)
            {
                handler(this, IsPopupVisible);
            }
        }

        /// <summary>
        /// The constructor is private and only Instance calls it, so all readers share the one
        /// object created on first access.
        /// </summary>
        private static VisualProperties _instance;

        public static VisualProperties Instance
        {
            get { return _instance ?? (_instance = new VisualProperties()); }
        }

        private VisualProperties()
        {
            // Subscribing in the constructor means events published before Instance is first read
            // are not seen here.
            LauncherAggregator.Instance.GetEvent<PopupEvent>().Subscribe(OnPopupEvent);

            LauncherAggregator.Instance.GetEvent<KeyboardEvent>().Subscribe(OnFocusChanged);
            // Keyboard events can arrive on either aggregator, so both feed the same handler.
            ScreenMenuViewModel.EventAggregator.GetEvent<KeyboardEvent>().Subscribe(OnFocusChanged);
        }

        private void OnFocusChanged(CustomKeyboardEventArgs obj)
        {
            // A focus event from a PasswordBoxKeyboard is dropped unless its KeyBoardViewModel is
            // the one held by DataWrapper; every other sender passes straight through.
            if (obj.Sender is PasswordBoxKeyboard &&
                (obj.Sender as PasswordBoxKeyboard).KeyBoardViewModel !=
                DataWrapper.KeyBoardViewModel)
                return;
            IsKeyboardVisible = obj.GotFocus;
        }

        private DispatcherTimer _popupTimer;

        private void OnPopupEvent(PopupEventArgs obj)
        {
            // A new popup stops the previous popup's timer, so that timer cannot hide the new one.
            if (_popupTimer != null)
                _popupTimer.Stop();

            IsPopupVisible = true;
            PopupMessage = obj.Message;
            PopupBackground = obj.Background;

            // An ActiveTime of zero or less leaves the popup shown with no timer, until other code
            // sets IsPopupVisible to false.
            if (obj.ActiveTime <= 0) return;
           
            // The field lets the next popup stop this timer; the local lets the Tick handler stop
            // this timer even after the field points to a newer one.
            var timer = _popupTimer = new DispatcherTimer();
            // The four-argument TimeSpan is days, hours, minutes, seconds, so an ActiveTime of 5
            // gives a 5 second interval.
            timer.Interval = new TimeSpan(0, 0, 0, obj.ActiveTime);
            // Hiding and then stopping makes each timer fire only once.
            timer.Tick += (sender, args) =>
            {
                IsPopupVisible = false;
                timer.Stop();
            };
            timer.Start();
        }

        private EVisualState _visualState;

        /// <summary>
        /// Like the other flags, the typed event fires before the property change notification, and
        /// its handlers read the new value through the getter.
        /// </summary>
        public EVisualState VisualState
        {
            get { return _visualState; }
            set
            {
                _visualState = value;
                OnVisualStateChanged();
                OnPropertyChanged("VisualState");
            }
        }

        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnLoadingStateChanged();
                OnPropertyChanged("IsLoading");
            }
        }

        private bool _appLaunched;

        public bool AppLaunched
        {
            get { return _appLaunched; }
            set
            {
                _appLaunched = value;
                OnAppLaunchedStateChanged();
                OnPropertyChanged("AppLaunched");
            }
        }

        private bool _settingsVisible;

        public bool IsSettingsVisible
        {
            get { return _settingsVisible; }
            set
            {
                _settingsVisible = value;
                OnSettingsVisibilityChanged();
                OnPropertyChanged("IsSettingsVisible");
            }
        }

        private bool _isKeyboardVisible;

        public bool IsKeyboardVisible
        {
            get { return _isKeyboardVisible; }
            set
            {
                _isKeyboardVisible = value;
                OnKeyboardVisibilityChanged();
                OnPropertyChanged("IsKeyboardVisible");
            }
        }

        /// <summary>
        /// ErrorMsg, PopupMessage and PopupBackground raise only the property change notification
        /// and have no typed event.
        /// </summary>
        private string _errorMsg;

        public string ErrorMsg
        {
            get { return _errorMsg; }
            set
            {
                _errorMsg = value;
                OnPropertyChanged("ErrorMsg");
            }
        }

        private bool _lockBackground;

        public bool LockBackground
        {
            get { return _lockBackground; }
            set
            {
                _lockBackground = value;
                OnLockBackgroundVisibilityChanged();
                OnPropertyChanged("LockBackground");
            }
        }

        private bool _startScreenVisible;

        public bool IsStartScreenVisible
        {
            get { return _startScreenVisible; }
            set
            {
                _startScreenVisible = value;
                OnStartScreenVisibilityChanged();
                OnPropertyChanged("IsStartScreenVisible");
            }
        }

        private bool _popupIsOpen;
        /// <summary>
        /// Set to true by each popup event and back to false by that popup's timer, if it has one.
        /// </summary>
        public bool IsPopupVisible
        {
            get { return _popupIsOpen; }
            set
            {
                _popupIsOpen = value;
                OnPopupVisibilityChanged();
                OnPropertyChanged("IsPopupVisible");
            }
        }

        private string _popupMessage;
        public string PopupMessage
        {
            get { return _popupMessage; }
            set
            {
                _popupMessage = value;
                OnPropertyChanged("PopupMessage");
            }
        }

        private SolidColorBrush _popupBackground;
        public SolidColorBrush PopupBackground
        {
            get { return _popupBackground; }
            set
            {
                _popupBackground = value;
                OnPropertyChanged("PopupBackground");
            }
        }
    }
}
