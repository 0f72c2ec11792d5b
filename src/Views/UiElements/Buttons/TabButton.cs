/*
 * A templated tab button whose only state is the TabName dependency property, which defaults to
 * null.
 */
namespace Launcher.Core.Views.UiElements.Buttons
{
    using System.Windows;
    using System.Windows.Controls;

    public class TabButton : Control
    {
        /// <summary>
        /// Registered as a dependency property so it can be set in XAML, bound and styled; the CLR
        /// wrapper below only forwards to GetValue and SetValue.
        /// </summary>
        public static readonly DependencyProperty TabNameProperty = DependencyProperty.Register(
            "TabName", typeof (string), typeof (TabButton), new PropertyMetadata(null));

        public string TabName
        {
            get { return (string)GetValue(TabNameProperty); }
            set { SetValue(TabNameProperty, value); }
        }

        static TabButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (TabButton),
                new FrameworkPropertyMetadata(typeof (TabButton)));
        }
    }
}
