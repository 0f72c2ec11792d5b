/*
 * List button with no code-behind logic; the override lets WPF find the default style keyed on
 * ListButton.
 */
using System.Windows;
using System.Windows.Controls;

namespace Launcher.Core.Views.UiElements.Buttons
{
	/// <summary>
	/// Interaction logic for ListButton.xaml
	/// </summary>
	public class ListButton : Control
	{
		static ListButton()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ListButton), new FrameworkPropertyMetadata(typeof(ListButton)));
		}
	}
}
