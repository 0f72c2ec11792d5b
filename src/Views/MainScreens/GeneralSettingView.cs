/*
 * A templated control with no logic of its own; its look comes from the default style keyed by its
 * type.
 */
namespace Launcher.Core.Views.MainScreens
{
    using System.Windows;
    using System.Windows.Controls;

    public class GeneralSettingView : Control
    {

        static GeneralSettingView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GeneralSettingView),
                new FrameworkPropertyMetadata(typeof(GeneralSettingView)));
        }
    }
}
