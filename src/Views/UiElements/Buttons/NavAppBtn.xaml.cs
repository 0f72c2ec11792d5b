/*
 * Navigation button holding no logic; its template is supplied by the default style keyed on
 * NavAppBtn.
 */
using System.Windows;
using System.Windows.Controls;

namespace Launcher.Core.Views.UiElements.Buttons
{
	/// <summary>
	/// Interaction logic for NavAppBtn.xaml
	/// </summary>
	public class NavAppBtn : Control
	{
		static NavAppBtn()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(NavAppBtn), new FrameworkPropertyMetadata(typeof(NavAppBtn)));
		}
	}
}
