/*
 * Hosts the editor for one application. After its template is applied, it schedules the view
 * model's GetData at Loaded priority. It wires two template rectangles so that a left click flips
 * the current application model's IsOmnitapps or IsClosable flag. On Unloaded it disposes itself:
 * it walks the MainCanvas children, disposes the stream behind any BitmapImage shown in an Image,
 * clears each Image source, and sets the view model, and so DataContext, to null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Launcher.Core.ViewModels.UiElements;

namespace Launcher.Core.Views.UiElements
{
	public class ApplicationEditor : Control, IDisposable
	{
		/// <summary>
		/// The getter returns null whenever DataContext is not an ApplicationEditorViewModel.
		/// </summary>
		public ApplicationEditorViewModel ViewModel
		{
			get { return DataContext as ApplicationEditorViewModel; }
			set { DataContext = value; }
		}

		private System.Windows.Controls.Canvas _mainCanvas;
		private System.Windows.Shapes.Rectangle _isClosableHitTest;
		private System.Windows.Shapes.Rectangle _omniHitTest;

		static ApplicationEditor()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ApplicationEditor), new FrameworkPropertyMetadata(typeof(ApplicationEditor)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Yield the GetData() method does not block the rest of the UI hence some weird bugs if executed right away
			Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => { ViewModel.GetData(); }));
			Unloaded += OnUnloaded;

			_mainCanvas = Template.FindName("MainCanvas", this) as Canvas;
			_isClosableHitTest = Template.FindName("IsClosableHitTest", this) as System.Windows.Shapes.Rectangle;
			_omniHitTest = Template.FindName("OmniHitTest", this) as System.Windows.Shapes.Rectangle;


			// Both parts are optional; a template without a rectangle of that name simply gets no
			// toggle for that flag.
			if (_omniHitTest != null)
			{
				_omniHitTest.MouseLeftButtonDown += OnOmniHitTestTouchDown;
			}			

			if (_isClosableHitTest != null)
			{
				_isClosableHitTest.MouseLeftButtonDown += OnIsClosableTouchDown;	
			}

		}

		private void OnOmniHitTestTouchDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
		{
			// Each click inverts the flag, so a second click restores the first value.
			ViewModel.CurrentApplication.Model.IsOmnitapps = !ViewModel.CurrentApplication.Model.IsOmnitapps;
		}

		private void OnIsClosableTouchDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
		{
			ViewModel.CurrentApplication.Model.IsClosable = !ViewModel.CurrentApplication.Model.IsClosable;
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			Dispose();
		}

		public void Dispose()
		{
			// Cleanup runs only when called on the control's dispatcher thread; called from any
			// other thread, such as the finalizer's, it does nothing.
			if (Dispatcher.CheckAccess())
			{
				Dispatcher.Invoke(() =>
				{
					Unloaded -= OnUnloaded;
					foreach (UIElement element in _mainCanvas.Children)
					{
						var image = element as Image;
						if (image != null)
						{
							if (image.Source is System.Windows.Media.Imaging.BitmapImage)
							{
								// Disposing StreamSource releases the stream the bitmap was
								// decoded from, and clearing Source below makes the Image drop the
								// bitmap.
								var stream = (image.Source as System.Windows.Media.Imaging.BitmapImage).StreamSource;
								if (stream != null)
									stream.Dispose();
							}
							image.Source = null;
						}
					}

					ViewModel = null;

				});
			}
		}

		~ApplicationEditor()
		{
			Dispose();
		}
	}
}
