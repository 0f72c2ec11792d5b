/*
 * Templated button whose only state is the ButtonLabel text, which the default style keyed on this
 * type can bind to.
 */
using System.Windows;
using System.Windows.Controls;

namespace Launcher.Core.Views.UiElements.Buttons
{
    /// <summary>
	/// Interaction logic for GenericButtonControl.xaml
	/// </summary>
    public class GenericButtonControl : Control
    {
        /// <summary>
        /// Registered as a dependency property so the label can be set in XAML, bound or styled;
        /// while unset it stays null.
        /// </summary>
        public static readonly DependencyProperty ButtonLabelProperty =
            DependencyProperty.Register("ButtonLabel", typeof (string), typeof (GenericButtonControl),
                new PropertyMetadata(null));
        public string ButtonLabel
        {
            get { return (string)GetValue(ButtonLabelProperty); }
			set { SetValue(ButtonLabelProperty, value); }
        }

        static GenericButtonControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GenericButtonControl), new FrameworkPropertyMetadata(typeof(GenericButtonControl)));
        }
    }
}
