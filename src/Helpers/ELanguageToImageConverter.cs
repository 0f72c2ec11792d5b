/*
 * Maps an ELanguage value to the pack URI string of a flag image inside the Launcher.Core
 * assembly, for use as a WPF value converter. One shared object is created and exposed through
 * Instance, and ProvideValue returns the converter object itself when it is used as a markup
 * extension.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Norbezo.Models;

namespace Launcher.Core.Helpers
{
    public class ELanguageToImageConverter : MarkupExtension, IValueConverter
    {
        #region Singleton Pattern

        private static readonly ELanguageToImageConverter _instance =
                                                                  new ELanguageToImageConverter();

        public static ELanguageToImageConverter Instance
        {
            get { return _instance; }
        }

        private ELanguageToImageConverter()
        { }

        #endregion //Singleton Pattern

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if the bound value is null or is not an ELanguage, so the
            // binding source must always hold a language.
            var lang = (ELanguage)value;
            string ret;
            switch (lang)
            {
                case ELanguage.FR:
                    ret = "/Launcher.Core;component/Resources/Images/FR.png";
                    break;
                case ELanguage.ES:
                    ret = "/Launcher.Core;component/Resources/Images/ES.png";
                    break;
                case ELanguage.EN:
                    // EN uses the GB image, not an EN one.
                    ret = "/Launcher.Core;component/Resources/Images/GB.png";
                    break;
                default:
                    // Any language without its own case falls back to the FR image.
                    ret = "/Launcher.Core;component/Resources/Images/FR.png";
                    break;
            }
            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hands the path string back unchanged; it does not map an image path back to a
            // language.
            return value;
        }
        #endregion //IValueConverter Members

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }


    }
}
