/*
 * Shows an application's setting button with a Logo image from its template. Unloaded is
 * subscribed in the constructor, so it holds even before a template is applied. Its handler
 * disposes the control: it unsubscribes itself, releases the Logo's bitmap stream and clears the
 * view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Launcher.Core.ViewModels;

namespace Launcher.Core.Views.UiElements.Buttons
{
	public class ApplicationSettingButtonView : Control, IDisposable
	{
		public ApplicationViewModel ViewModel
		{
			get { return DataContext as ApplicationViewModel; }
			set { DataContext = value; }
		}

		private System.Windows.Controls.Image _logo;

		static ApplicationSettingButtonView()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ApplicationSettingButtonView), new FrameworkPropertyMetadata(typeof(ApplicationSettingButtonView)));
		}

		public ApplicationSettingButtonView()
		{
			Unloaded += OnUnloaded;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_logo = Template.FindName("Logo", this) as System.Windows.Controls.Image;
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			Dispose();
		}

		public void Dispose()
		{
			Unloaded -= OnUnloaded;
			// Unsubscribing happens on any thread, but the image and view model cleanup happens
			// only on the dispatcher thread.
			if (Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(() =>
				{
					if (_logo != null)
					{
						if (_logo.Source is System.Windows.Media.Imaging.BitmapImage && (((_logo.Source as System.Windows.Media.Imaging.BitmapImage).StreamSource != null)))
						{
							(_logo.Source as System.Windows.Media.Imaging.BitmapImage).StreamSource.Dispose();
							_logo.Source = null;
						}
						_logo = null;
					}
					ViewModel = null;

				});
			}
		}
	}

}
