/*
 * Templated control for category tips with no code of its own; everything shown comes from the
 * default style keyed on CategoryTips.
 */
using System.Windows;
using System.Windows.Controls;
using Launcher.Core.Helpers;
using Launcher.Core.ViewModels;

namespace Launcher.Core.Views.UiElements
{
	/// <summary>
	/// Interaction logic for CategoryTips.xaml
	/// </summary>
	public class CategoryTips : Control
	{
		static CategoryTips()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CategoryTips), new FrameworkPropertyMetadata(typeof(CategoryTips)));
		}
	}
}
