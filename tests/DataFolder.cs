using System;
using System.IO;
using Launcher.Core.DataManagers;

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
}
