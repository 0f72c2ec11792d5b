namespace Launcher.Core.Views.MainScreens
{
    using System.Windows;
    using System.Windows.Controls;

    public class SettingsView : Control
    {

        static SettingsView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SettingsView),
                new FrameworkPropertyMetadata(typeof(SettingsView)));
        }
    }
}
