/*
 * Displays one application tile whose visual state follows the view model's IsEnabled flag. Once
 * loaded outside the designer, it goes to the Enabled or Disabled state and does so again on each
 * IsEnabled change notification. Unloading disposes the tile: it releases the AppImage bitmap
 * stream, unhooks the change handler and clears the local DataContext.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Launcher.Core.ViewModels;

namespace Launcher.Core.Views.UiElements
{
	public class ApplicationView : Control, IDisposable
	{
		public ApplicationViewModel ViewModel
		{
			get { return DataContext as ApplicationViewModel; }
			set { DataContext = value; }
		}

		private System.Windows.Controls.Image _appImage;

		static ApplicationView()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ApplicationView), new FrameworkPropertyMetadata(typeof(ApplicationView)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			Unloaded += OnUnloaded;
			_appImage = Template.FindName("AppImage", this) as System.Windows.Controls.Image;

			Loaded += OnLoaded;
			Unloaded += OnUnloaded;
		}

		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
		{
			// The view model is left untouched in design mode; the true argument lets the state
			// change play its transitions.
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
				VisualStateManager.GoToState(this, ViewModel.IsEnabled ? "Enabled" : "Disabled", true);
			}
		}

		private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			// Other property changes are ignored; only IsEnabled moves the tile between the two
			// states.
			if (propertyChangedEventArgs.PropertyName == "IsEnabled")
				VisualStateManager.GoToState(this, ViewModel.IsEnabled ? "Enabled" : "Disabled", true);
		}

		private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
		{
			Dispose();
		}


		public void Dispose()
		{
			if (Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(() =>
				{
					if (_appImage != null)
					{
						// The source is cleared only when it is a BitmapImage built from a stream;
						// any other image stays set while the field itself is dropped.
						if (_appImage.Source is System.Windows.Media.Imaging.BitmapImage && (((_appImage.Source as System.Windows.Media.Imaging.BitmapImage).StreamSource != null)))
						{
							(_appImage.Source as System.Windows.Media.Imaging.BitmapImage).StreamSource.Dispose();
							_appImage.Source = null;
						}
						_appImage = null;
					}

					if (ViewModel != null)
					{
						ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
					}
					// Clearing the local value, not setting null, lets a tile loaded again take its
					// item's view model back.
					ClearValue(DataContextProperty);

				});
			}
		}

		~ApplicationView()
		{
			Dispose();
		}
	}
}
