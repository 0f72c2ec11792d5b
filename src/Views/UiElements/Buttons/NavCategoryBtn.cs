/*
 * A control used by the launcher screen as a category navigation arrow; it has no logic and takes
 * its look from the default style for its type.
 */
namespace Launcher.Core.Views.UiElements.Buttons
{
    using System.Windows;
    using System.Windows.Controls;

    public class NavCategoryBtn : Control
    {
        static NavCategoryBtn()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NavCategoryBtn),
                new FrameworkPropertyMetadata(typeof(NavCategoryBtn)));
        }
    }
}
