// Stand-in for the maker's locked-menu module (Bellabex.Modules.LockedMenu, not available here):
// its event aggregator, the keyboard focus event, and a password box fed by the on-screen keyboard.
using System;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using Bellabex.Modules.LockedMenu.Events;
using Bellabex.Modules.LockedMenu.ViewModel;
using Norbezo.VirtualKeyboard;
using Norbezo.VirtualKeyboard.Event;
using Norbezo.VirtualKeyboard.ViewModel;
using Prism.Events;

namespace Bellabex.Modules.LockedMenu.ViewModel
{
    public class ScreenMenuViewModel
    {
        public static readonly IEventAggregator EventAggregator = new EventAggregator();
    }
}

namespace Bellabex.Modules.LockedMenu.Events
{
    public class CustomKeyboardEventArgs : EventArgs
    {
        public object Sender { get; set; }
        public bool GotFocus { get; set; }
    }

    public class KeyboardEvent : PubSubEvent<CustomKeyboardEventArgs>
    {
    }
}

namespace Bellabex.Modules.LockedMenu.View
{
    /// <summary>
    /// A PasswordBox whose secret is exposed as SecurePassword for binding; while it has the focus
    /// it takes the keys of KeyBoardViewModel, and it publishes KeyboardEvent when the focus moves.
    /// </summary>
    public class PasswordBoxKeyboard : UserControl
    {
        public static readonly DependencyProperty SecurePasswordProperty =
            DependencyProperty.Register("SecurePassword", typeof(SecureString), typeof(PasswordBoxKeyboard),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty KeyBoardViewModelProperty =
            DependencyProperty.Register("KeyBoardViewModel", typeof(VirtualKeyBoardViewModel), typeof(PasswordBoxKeyboard),
                new PropertyMetadata(null));

        private readonly PasswordBox _passwordBox = new PasswordBox();

        public SecureString SecurePassword
        {
            get { return (SecureString)GetValue(SecurePasswordProperty); }
            set { SetValue(SecurePasswordProperty, value); }
        }

        public VirtualKeyBoardViewModel KeyBoardViewModel
        {
            get { return (VirtualKeyBoardViewModel)GetValue(KeyBoardViewModelProperty); }
            set { SetValue(KeyBoardViewModelProperty, value); }
        }

        public PasswordBoxKeyboard()
        {
            Content = _passwordBox;
            _passwordBox.PasswordChanged += (sender, args) => SecurePassword = _passwordBox.SecurePassword;
            _passwordBox.GotKeyboardFocus += (sender, args) => OnFocusChanged(true);
            _passwordBox.LostKeyboardFocus += (sender, args) => OnFocusChanged(false);
        }

        public void ResetPassword()
        {
            _passwordBox.Clear();
        }

        private void OnFocusChanged(bool gotFocus)
        {
            if (KeyBoardViewModel != null)
            {
                KeyBoardViewModel.OnVirtualKeyboardEvent -= OnVirtualKeyboardEvent;
                if (gotFocus)
                    KeyBoardViewModel.OnVirtualKeyboardEvent += OnVirtualKeyboardEvent;
            }
            ScreenMenuViewModel.EventAggregator.GetEvent<KeyboardEvent>().Publish(new CustomKeyboardEventArgs { Sender = this, GotFocus = gotFocus });
        }

        private void OnVirtualKeyboardEvent(object sender, IVirtualKeyboardEvent virtualKeyboardEvent)
        {
            if (!virtualKeyboardEvent.IsCommandKey)
            {
                _passwordBox.Password += virtualKeyboardEvent.GetValue();
                return;
            }
            switch (KeyHelper.GetSpecialKey(virtualKeyboardEvent))
            {
                case ESpecialKey.Remove:
                    if (_passwordBox.Password.Length > 0)
                        _passwordBox.Password = _passwordBox.Password.Substring(0, _passwordBox.Password.Length - 1);
                    break;
                case ESpecialKey.Validation:
                case ESpecialKey.Back:
                    ScreenMenuViewModel.EventAggregator.GetEvent<KeyboardEvent>().Publish(new CustomKeyboardEventArgs { Sender = this, GotFocus = false });
                    break;
            }
        }
    }
}
