/*
 * Bare templated control whose look comes entirely from the default style keyed on its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Launcher.Core.Views.UiElements.Buttons
{
	public class AddButtonControl : Control
	{
		static AddButtonControl()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(AddButtonControl), new FrameworkPropertyMetadata(typeof(AddButtonControl)));
		}
	}
}
