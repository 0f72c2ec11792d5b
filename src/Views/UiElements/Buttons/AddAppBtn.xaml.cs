/*
 * Templated control with no behavior of its own; overriding the default style key makes WPF apply
 * the style keyed on AddAppBtn.
 */
using System.Windows;
using System.Windows.Controls;

namespace Launcher.Core.Views.UiElements.Buttons
{
	/// <summary>
	/// Interaction logic for AddAppBtn.xaml
	/// </summary>
	public class AddAppBtn : Control
	{
		static AddAppBtn()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AddAppBtn), new FrameworkPropertyMetadata(typeof(AddAppBtn)));
		}
	}
}
