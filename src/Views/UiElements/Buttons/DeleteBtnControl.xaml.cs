/*
 * Delete button that holds no logic; its appearance and template come from the default style keyed
 * on DeleteBtnControl.
 */
using System.Windows;
using System.Windows.Controls;

namespace Launcher.Core.Views.UiElements.Buttons
{
	/// <summary>
	/// Interaction logic for DeleteBtnControl.xaml
	/// </summary>
	public class DeleteBtnControl : Control
	{
		static DeleteBtnControl()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DeleteBtnControl), new FrameworkPropertyMetadata(typeof(DeleteBtnControl)));
		}
	}
}
