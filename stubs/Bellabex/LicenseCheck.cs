// Stand-in for the maker's licence module (Bellabex.LicenseCheck; its licence server cannot be
// reached here). The licence server always refuses: no right is ever granted, and the launcher keeps
// the demo limits. Utils encodes the settings values and keeps the launcher key file.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Bellabex.LicenseCheck.Rights;

namespace Bellabex.LicenseCheck
{
    public static class LicenseManager
    {
        /// <summary>
        /// The error number of a refused licence: "licence not valid" on the account screen.
        /// </summary>
        private const int RefusedErrorNumber = 2;

        public static T CheckRights<T>() where T : LauncherV2Rights, new()
        {
            return Refuse<T>();
        }

        public static T SubscribeTo<T>(string licenseKey) where T : LauncherV2Rights, new()
        {
            return Refuse<T>();
        }

        public static T UnSubscribeTo<T>() where T : LauncherV2Rights, new()
        {
            return Refuse<T>();
        }

        private static T Refuse<T>() where T : LauncherV2Rights, new()
        {
            T rights = new T();
            rights.Success = false;
            rights.ErrorNumber = RefusedErrorNumber;
            rights.RightDetail = LauncherV2Rights.GetDefault().RightDetail;
            return rights;
        }
    }

    public static class Utils
    {
        private static readonly string LauncherKeyFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Bellabex", "Licence", "launcher.key");

        private const string LauncherKeySecret = "LauncherV2";

        /// <summary>
        /// Reversible encoding of a settings value with the given key: the UTF-8 bytes are mixed
        /// with the key's SHA-256 digest, then written as Base64.
        /// </summary>
        public static string Encrypt(string value, string key)
        {
            return Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(value ?? ""), key));
        }

        public static string DecryptString(string value, string key)
        {
            return Encoding.UTF8.GetString(Mix(Convert.FromBase64String(value), key));
        }

        private static byte[] Mix(byte[] data, string key)
        {
            byte[] digest;
            using (SHA256 sha = SHA256.Create())
            {
                digest = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            byte[] result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++)
                result[i] = (byte)(data[i] ^ digest[i % digest.Length]);
            return result;
        }

        public static bool SaveAndEncryptLauncherV2Key(string licenseKey, int programLimit, int categoryLimit)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LauncherKeyFile));
                File.WriteAllText(LauncherKeyFile, Encrypt(licenseKey + "|" + programLimit + "|" + categoryLimit, LauncherKeySecret));
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// The stored key, or an empty string when none is stored.
        /// </summary>
        public static string DecryptAndGetLauncherV2Key()
        {
            if (!File.Exists(LauncherKeyFile))
                return string.Empty;
            return DecryptString(File.ReadAllText(LauncherKeyFile), LauncherKeySecret).Split('|')[0];
        }

        /// <summary>
        /// Deletes the stored key; true when no key file is left.
        /// </summary>
        public static bool CheckAndDeleteLauncherV2Key()
        {
            try
            {
                if (File.Exists(LauncherKeyFile))
                    File.Delete(LauncherKeyFile);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}

namespace Bellabex.LicenseCheck.Rights
{
    public class RightDetail
    {
        public int ProgramLimit { get; set; }
        public int CategoryLimit { get; set; }
    }

    public class LauncherV2Rights
    {
        public bool Success { get; set; }
        public int ErrorNumber { get; set; }
        public RightDetail RightDetail { get; set; }

        /// <summary>
        /// The demo rights: no licence, three categories of five applications each.
        /// </summary>
        public static LauncherV2Rights GetDefault()
        {
            return new LauncherV2Rights
            {
                Success = false,
                ErrorNumber = -1,
                RightDetail = new RightDetail { ProgramLimit = 5, CategoryLimit = 3 }
            };
        }
    }
}

namespace Bellabex.LicenseCheck.Models
{
    public interface ILicenseManagement
    {
        void CheckLicense();
        void SubscribeLicense(string licenseKey);
        void UnSubscribeLicense();
    }
}
