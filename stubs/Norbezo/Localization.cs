// Stand-in for the maker's UI library (Norbezo, not available here): switches the UI culture and
// tells every listener that the locale changed.
using System;
using System.Globalization;
using System.Threading;

namespace Norbezo.Localization
{
    public class LocaleChangedEventArgs : EventArgs
    {
    }

    public static class ResourceManagerService
    {
        public static event EventHandler<LocaleChangedEventArgs> LocaleChanged;

        public static void ChangeLocale(string newLocaleName)
        {
            CultureInfo culture = new CultureInfo(newLocaleName);
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;

            EventHandler<LocaleChangedEventArgs> handler = LocaleChanged;
            if (handler != null)
                handler(null, new LocaleChangedEventArgs());
        }
    }
}
