// Stand-in for the maker's UI library (Norbezo, not available here): password comparison, time,
// connectivity and visual-tree helpers.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Norbezo.Utils
{
    public static class PasswordHashing
    {
        /// <summary>
        /// Byte-by-byte comparison; two nulls are equal, a null and an array are not.
        /// </summary>
        public static bool SequenceEquals(byte[] first, byte[] second)
        {
            if (first == null || second == null)
                return first == second;
            return first.SequenceEqual(second);
        }
    }

    public static class Common
    {
        /// <summary>
        /// The host that serves the content packs; the connection check is whether it can be reached.
        /// </summary>
        private const string ContentHost = "downloads.contentpacks.example";

        public static long UnixTimeNow()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>
        /// Whether the content host resolves and accepts an HTTPS connection within the given seconds.
        /// </summary>
        public static bool CheckInternetConnection(int seconds)
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    Task connect = Dns.GetHostAddressesAsync(ContentHost)
                        .ContinueWith(t => client.ConnectAsync(t.Result, 443)).Unwrap();
                    return connect.Wait(TimeSpan.FromSeconds(seconds)) && client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public static class UI
    {
        /// <summary>
        /// First descendant of the given type, depth first, or null.
        /// </summary>
        public static T GetChildOfType<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj == null)
                return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                T result = child as T ?? GetChildOfType<T>(child);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Animates the new transform from the old one's position to its own, then calls back.
        /// The animations stop holding the transform when they end, so it keeps its own value and
        /// later changes by hand show.
        /// </summary>
        public static void AnimateTranslation(TranslateTransform oldTranslate, TranslateTransform newTranslate, double seconds,
            IEasingFunction easing, UIElement element, Action callback)
        {
            Duration duration = new Duration(TimeSpan.FromSeconds(seconds));
            DoubleAnimation animationX = new DoubleAnimation(oldTranslate.X, newTranslate.X, duration)
                { EasingFunction = easing, FillBehavior = FillBehavior.Stop };
            DoubleAnimation animationY = new DoubleAnimation(oldTranslate.Y, newTranslate.Y, duration)
                { EasingFunction = easing, FillBehavior = FillBehavior.Stop };
            animationY.Completed += (sender, args) =>
            {
                if (callback != null)
                    callback();
            };
            newTranslate.BeginAnimation(TranslateTransform.XProperty, animationX);
            newTranslate.BeginAnimation(TranslateTransform.YProperty, animationY);
        }
    }
}
