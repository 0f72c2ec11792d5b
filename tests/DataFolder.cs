using System;
using System.IO;
using System.Reflection;
using System.Resources;
using Launcher.Core.DataManagers;
using Launcher.Core.Resources;

namespace Launcher.Core.Tests
{
    /// <summary>
    /// The launcher's data folder (under Mono, CommonApplicationData is /usr/share) and the shared
    /// state that each test starts from.
    /// </summary>
    internal static class DataFolder
    {
        public static readonly string Root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Bellabex");
        public static readonly string Launcher = Path.Combine(Root, "Launcher");

        static DataFolder()
        {
            ShippedStrings.Install(typeof(LocalizableStrings));
            ShippedStrings.Install(typeof(SplashScreenMessage));
        }

        public static void Clean()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            GlobalSettings.Instance.AvailableLanguages.Clear();
            GlobalSettings.Instance.LogoPath = null;
            GlobalSettings.Instance.BackgroundPath = null;
            GlobalSettings.Instance.DefaultApp = null;
            DataWrapper.CategoryViewModels = null;
        }
    }

    /// <summary>
    /// Mono's ResourceManager reads every assembly attribute of Launcher.Core, and its ThemeInfo
    /// attribute names WPF, which Mono lacks. So the tests read the strings that the assembly ships
    /// (its embedded .resources) through a file-based ResourceManager instead.
    /// </summary>
    internal static class ShippedStrings
    {
        public static void Install(Type resourceClass)
        {
            string folder = Path.Combine(Path.GetTempPath(), "LauncherResources");
            Directory.CreateDirectory(folder);
            using (Stream shipped = resourceClass.Assembly.GetManifestResourceStream(resourceClass.FullName + ".resources"))
            using (Stream copy = File.Create(Path.Combine(folder, resourceClass.FullName + ".resources")))
            {
                shipped.CopyTo(copy);
            }
            resourceClass.GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, ResourceManager.CreateFileBasedResourceManager(resourceClass.FullName, folder, null));
        }
    }
}
