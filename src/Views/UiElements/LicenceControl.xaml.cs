using System.Windows;
using System.Windows.Controls;
using Launcher.Core.DataManagers;
using Launcher.Core.Helpers;
using Launcher.Core.ViewModels;

namespace Launcher.Core.Views.UiElements
{
	/// <summary>
	/// A style-only control; its template comes from the theme style keyed on this type.
	/// </summary>
	public class LicenceControl : Control
	{
		static LicenceControl()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(LicenceControl), new FrameworkPropertyMetadata(typeof(LicenceControl)));
		}
	}
}
