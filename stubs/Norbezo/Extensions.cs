// Stand-in for the maker's UI library (Norbezo, not available here): string, SecureString and
// touch extensions.
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Input;
using Norbezo.Models;

namespace Norbezo.Extensions
{
    public static class StringExtensions
    {
        public static ELanguage GetLanguage(this string value)
        {
            return (ELanguage)Enum.Parse(typeof(ELanguage), value, true);
        }

        public static SecureString ToSecureString(this string value)
        {
            SecureString secure = new SecureString();
            foreach (char c in value)
                secure.AppendChar(c);
            secure.MakeReadOnly();
            return secure;
        }
    }

    public static class SecureStringExtensions
    {
        /// <summary>
        /// The UTF-16 bytes of the secret; null for a null SecureString.
        /// </summary>
        public static byte[] ToByteArray(this SecureString value)
        {
            if (value == null)
                return null;

            byte[] bytes = new byte[value.Length * 2];
            IntPtr unmanaged = Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                Marshal.Copy(unmanaged, bytes, 0, bytes.Length);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanaged);
            }
            return bytes;
        }

        public static bool IsNullOrEmpty(this SecureString value)
        {
            return value == null || value.Length == 0;
        }
    }

    public static class ManipulationExtensions
    {
        private const double TapTolerance = 10;

        /// <summary>
        /// A manipulation that moved no further than a small tolerance on either axis.
        /// </summary>
        public static bool IsTap(this ManipulationDelta delta)
        {
            return Math.Abs(delta.Translation.X) <= TapTolerance && Math.Abs(delta.Translation.Y) <= TapTolerance;
        }
    }
}
