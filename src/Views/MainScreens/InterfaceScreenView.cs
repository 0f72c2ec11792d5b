/*
 * A screen with three password boxes (old, new and repeated) and a logo image. Once loaded, it
 * loads its view model's data and clears all three boxes whenever the view model raises
 * ResetPasswordRequested. Both steps run in one Loaded-priority callback, and only if a view model
 * is set by then. Unloading and the finalizer call Dispose, which removes that handler, closes the
 * logo bitmap's stream and clears the DataContext. It does so only when called on the dispatcher's
 * thread.
 */
namespace Launcher.Core.Views.MainScreens
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
    using Bellabex.Modules.LockedMenu.View;
    using ViewModels.MainScreens;

    public class InterfaceScreenView : Control, System.IDisposable
    {

        /// <summary>
        /// Template parts kept so OnResetPassword can clear them; each is null if the template
        /// lacks it.
        /// </summary>
        private PasswordBoxKeyboard _oldPasswordBox;
        private PasswordBoxKeyboard _newPasswordBox;
        private PasswordBoxKeyboard _rePasswordBox;

        /// <summary>
        /// Kept so Dispose can close the stream behind the logo bitmap.
        /// </summary>
        private Image _logo;

        public InterfaceScreenViewModel ViewModel
        {
            get { return (InterfaceScreenViewModel)DataContext; }
            set { DataContext = value; }
        }

        static InterfaceScreenView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(InterfaceScreenView),
                new FrameworkPropertyMetadata(typeof(InterfaceScreenView)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _oldPasswordBox = Template.FindName("OldPasswordBox", this) as PasswordBoxKeyboard;
            _newPasswordBox = Template.FindName("NewPasswordBox", this) as PasswordBoxKeyboard;
            _rePasswordBox = Template.FindName("RePasswordBox", this) as PasswordBoxKeyboard;

            _logo = Template.FindName("Logo", this) as Image;
            // Runs at Loaded priority, after the template and DataContext are in place. With no
            // view model, the null check skips both the data load and the subscription.
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() =>
                                                                                    {
                                                                                        if (ViewModel != null)
                                                                                        {
                                                                                            ViewModel.GetData();
                                                                                            // Subscribed after GetData and removed in Dispose,
                                                                                            // before the DataContext is cleared.
                                                                                            ViewModel.ResetPasswordRequested += OnResetPassword;

                                                                                        }
                                                                                    }));
            Unloaded += OnUnloaded;
        }

        private void OnResetPassword(object sender, System.EventArgs e)
        {
            // All three boxes are cleared together. Each must have been found in the template,
            // since there is no null check here.
            _oldPasswordBox.ResetPassword();
            _newPasswordBox.ResetPassword();
            _rePasswordBox.ResetPassword();
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            Dispose();
        }

        public void Dispose()
        {
            if (Dispatcher.CheckAccess())
            {
                // CurrentThread == UI Thread
                Dispatcher.Invoke(new System.Action(() =>
                                                        {
                                                            // The unload handler is removed inside the
                                                            // dispatched action, so this happens only on the UI
                                                            // thread.
                                                            Unloaded -= OnUnloaded;
                                                            if (_logo != null)
                                                            {
                                                                // Only a BitmapImage loaded from a stream has that
                                                                // stream disposed and its Source cleared. Any other
                                                                // source is left on the image, though the field is
                                                                // still dropped.
                                                                var image = _logo.Source as BitmapImage;
                                                                if (image != null && image.StreamSource != null)
                                                                {
                                                                    image.StreamSource.Dispose();
                                                                    _logo.Source = null;
                                                                }
                                                                _logo = null;
                                                            }
                                                            if (ViewModel != null)
                                                            {
                                                                // Removed before the DataContext is cleared; once it
                                                                // is cleared, the view model can no longer be
                                                                // reached to unsubscribe.
                                                                ViewModel.ResetPasswordRequested -= OnResetPassword;
                                                            }
                                                            ViewModel = null;
                                                        }));
            }
        }

        ~InterfaceScreenView()
        {
            Dispose();
        }
    }
}
