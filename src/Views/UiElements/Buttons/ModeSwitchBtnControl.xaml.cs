/*
 * Mode switch button whose look and template come only from its type's default style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Launcher.Core.Views.UiElements.Buttons
{
	public class ModeSwitchBtnControl : Control
	{
		static ModeSwitchBtnControl()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ModeSwitchBtnControl), new FrameworkPropertyMetadata(typeof(ModeSwitchBtnControl)));
		}
	}
}
