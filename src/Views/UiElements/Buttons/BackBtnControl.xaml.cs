/*
 * Templated back button without code; the static constructor points WPF to the default style
 * declared for BackBtnControl.
 */
using System.Windows;
using System.Windows.Controls;

namespace Launcher.Core.Views.UiElements.Buttons
{
	/// <summary>
	/// Interaction logic for BackBtnControl.xaml
	/// </summary>
	public class BackBtnControl : Control
	{
		static BackBtnControl()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(BackBtnControl), new FrameworkPropertyMetadata(typeof(BackBtnControl)));
		}
	}
}
