/*
 * Drives the launcher's splash screen. Initialize reads the stored license key and checks for an
 * internet connection, then a worker task walks a decision tree. That tree either requests the
 * launch at once or first downloads and installs missing content packages. A package counts as
 * missing when its folder under the common application data directory is absent. GetData downloads
 * the archives one after another into a temp folder with a single WebClient, and ExtractData then
 * unpacks them and moves them into place before launch is requested. After launch completes, a
 * special-effects package is fetched the same way. The license methods subscribe, unsubscribe or
 * check rights through the license manager and publish the result to DataWrapper.LauncherRights.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using Norbezo.Archive;
using Norbezo.Models;
using Norbezo.Utils;
using Bellabex.LicenseCheck;
using Bellabex.LicenseCheck.Rights;
using Bellabex.Modules.SplashScreen.Models;
using Bellabex.Modules.SplashScreen.ViewModels;
using Launcher.Core.DataManagers;
using Launcher.Core.Resources;
using NLog;

namespace Launcher.Core.ViewModels
{
    public class SplashScreenViewModel : AbstractSplashScreenViewModel
    {
        /// <summary>
        /// Error number from an unsubscribe attempt that still leads to the stored key being
        /// deleted.
        /// </summary>
        private const int InactiveSubscriptionOnDifferentMachine = 5;

        #region Properties
        /// <summary>
        /// Name of the subfolder under the system temp path where archives are downloaded and
        /// extracted.
        /// </summary>
        public static string PackageId = "Launcher";
        /// <summary>
        /// Install root under Program Files; it already ends with a backslash, so names are
        /// appended to it directly.
        /// </summary>
        public static string DefaultDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Bellabex\\";

        #endregion

        public SplashScreenViewModel()
        {
            _welcomeText = "Bonjour";

            ButtonCollection = new ObservableCollection<ButtonViewModel>();

            IconSource = "/Launcher.Core;component/Resources/Images/icon.ico";
            BackgroundSource = "/Launcher.Core;component/Resources/Images/SplashScreenLauncher.png";
        }

        public override void Initialize()
        {
            LicenseKey = Utils.DecryptAndGetLauncherV2Key();

            // The result is kept in Connected, which ProcessDecisionTree reads instead of checking
            // again.
            Connected = Common.CheckInternetConnection(10);

            KeyNeeded = false;
            DownloadPossible = false;
            IsLoading = false;
            TimerVisible = false;

            ButtonCollection.Clear();

            WelcomeText = "Launcher";


            LicenseStatus = "Nous lançons votre application";

            // The decision tree runs off the UI thread; if it throws, the continuation still
            // requests the launch, so a failed check does not leave the splash screen waiting.
            Task.Run(() => { ProcessDecisionTree(); }

                ).ContinueWith((Task a) => { if (a.IsFaulted) OnLaunchRequested(); WelcomeText = WelcomeText; Task.Delay(500).ContinueWith(c => { }); });
        }

        private void DownloadSpecialEffectIfNeeded()
        {
            // Without a connection nothing is downloaded, and the folder check below runs again on
            // the next call.
            if (!Common.CheckInternetConnection(10))
            {

                return;
            }

            // The SpecialEffects folder under the Program Files root is the marker; once it
            // exists, this method does nothing.
            if (!Directory.Exists(DefaultDirectory + "SpecialEffects"))
            {
                string tempFolder = Path.Combine(Path.GetTempPath(), PackageId);
                Tuple<Uri, string> specialUri = new Tuple<Uri, string>
                    (new Uri("https://downloads.contentpacks.example/specialeffects.dym"),
                        tempFolder + "\\specialeffects.dym");

                using (WebClient client = new WebClient())
                {
                    // When the download finishes, the archive is extracted into a specialeffects
                    // subfolder of the temp folder. Its data subfolder moves to the launcher's
                    // application-data area only when that target is absent. Its app subfolder
                    // moves under the Program Files root, and any exception from that move is
                    // swallowed.
                    client.DownloadFileCompleted += (sender, args) =>
                    {
                        if (File.Exists(tempFolder + "\\specialeffects.dym"))
                        {
                            Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), PackageId) + "\\specialeffects");
                            GzipManager.ExtractZipFile(tempFolder + "\\specialeffects.dym", tempFolder + "\\specialeffects\\", null);

                            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\SpecialEffects"))
                            {
                                    Directory.Move(tempFolder + "\\specialeffects\\data\\",
                                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\SpecialEffects");
                            }
                            try
                            {
                                Directory.Move(tempFolder + "\\specialeffects\\app\\", DefaultDirectory + "\\SpecialEffects");
                            }
                            catch (Exception)
                            {
                            }
                        }
                    };

                    // The temp folder must exist before DownloadFileAsync writes the archive into
                    // it.
                    if (!Directory.Exists(tempFolder))
                    {
                        Directory.CreateDirectory(tempFolder);
                    }
                    client.DownloadFileAsync(specialUri.Item1, specialUri.Item2);
                }
            }
        }

        private void ProcessDecisionTree()
        {
            // A download happens only when the machine is online, the license is inactive and at
            // least one package folder is missing; in every other case the launch is requested at
            // once.
            if (Connected)
            {
                CheckLicense();

                int needed;
                if (!LicenseActive && DataNeeded(out needed))
                {
                    GetData(needed);
                }
                else
                {
                    OnLaunchRequested();
                }
            }
            else
            {
                OnLaunchRequested();
            }
        }

        /// <summary>
        /// Counts how many of the three package folders are missing; this count becomes the needed
        /// value that GetData's progress formula divides by.
        /// </summary>
        private bool DataNeeded(out int needed)
        {
            needed = 0;

            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Weather"))
            {
                needed++;
            }

            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\BookReader"))
            {
                needed++;
            }

            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\ImageViewer"))
            {
                needed++;
            }

            return needed > 0;
        }

        public void GetData(int needed)
        {
            // Queues one archive per missing folder, using the same three checks as DataNeeded, so
            // the queue length starts out equal to needed when nothing changed in between.
            Queue<Tuple<Uri, string>> items = new Queue<Tuple<Uri, string>>();
            
            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Weather"))
            {
                items.Enqueue(new Tuple<Uri, string> (new Uri("https://downloads.contentpacks.example/weather.dym"), Path.Combine(Path.GetTempPath(), PackageId) + "\\weather.dym"));
            }

            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\BookReader"))
            {
                items.Enqueue(new Tuple<Uri, string>(new Uri("https://downloads.contentpacks.example/bookreader.dym"), Path.Combine(Path.GetTempPath(), PackageId) + "\\bookreader.dym"));
            }

            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\ImageViewer"))
            {
                items.Enqueue(new Tuple<Uri, string>(new Uri("https://downloads.contentpacks.example/imageviewer.dym"), Path.Combine(Path.GetTempPath(), PackageId) + "\\imageviewer.dym"));
            }

            using (WebClient client = new WebClient())
            {
                client.DownloadProgressChanged += (sender, args) =>
                {
                    // Overall percent across all files. Each item is dequeued before its download
                    // starts, so items.Count is one lower than the remaining work. With needed 3,
                    // the first file at 50% gives (100*(3-2-1)+50)/3 = 16, and the second at 50%
                    // gives (100*(3-1-1)+50)/3 = 50.
                    DownloadProgress = ((100 * (needed - items.Count - 1)) + args.ProgressPercentage) / needed;
                };

                client.DownloadFileCompleted += (sender, args) =>
                {
                    // Downloads are chained: each completion starts the next queued archive, so
                    // only one transfer runs on the client at a time.
                    if (items.Count > 0)
                    {
                        var item = items.Dequeue();
                        client.DownloadFileAsync(item.Item1, item.Item2);
                    }
                    else
                    {
                        // Progress holds at 99 while extraction runs; the launch is requested from
                        // a further task once ExtractData finishes, whether or not it threw.
                        DownloadProgress = 99;

                        Task.Run(() => { ExtractData(); }).ContinueWith(task =>
                            Task.Run(() => { OnLaunchRequested(); }));
                    }
                };


                if (!Directory.Exists(Path.Combine(Path.GetTempPath(), PackageId)))
                {
                    Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), PackageId));
                }

                DownloadProgress = 0;
                DownloadPossible = true;
                IsLoading = true;

                // The button list and status text are bound to the view, so they change on the UI
                // thread; Invoke blocks until that is done.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ButtonCollection.Clear();
                    LicenseStatus = SplashScreenMessage.Update_Download;
                }
                    );

                // Starts the chain with the first queued archive; the completion handler dequeues
                // the rest.
                var firstItem = items.Dequeue();
                client.DownloadFileAsync(firstItem.Item1, firstItem.Item2);
            }
        }

        /// <summary>
        /// Unpacks tempFolder\archiveName into tempFolder\folderName. Its data subfolder then moves
        /// into the launcher's application-data folder, and its app subfolder moves into the
        /// application-data folder that DataNeeded checks; each move happens only when its target
        /// does not exist yet. If the archive file is absent, the call does nothing.
        /// </summary>
        private void InstallApp(string tempFolder, string archiveName, string folderName)
        {
            if (File.Exists(tempFolder + "\\" + archiveName))
            {
                LogManager.GetCurrentClassLogger().Info("CreateDirectory");
                Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), PackageId) + "\\" + folderName);
                GzipManager.ExtractZipFile(tempFolder + "\\" + archiveName, tempFolder + "\\" + folderName + "\\", null);
                    LogManager.GetCurrentClassLogger().Info("extrtait");

                    if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\" + folderName))
                    {
                        Directory.Move(tempFolder + "\\" + folderName + "\\data",
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\" + folderName);
                    }

                if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\" + folderName))
                {
                    try
                    {
                        // A failed move of the app subfolder is logged and the remaining packages
                        // still install.
                        Directory.Move(tempFolder + "\\" + folderName + "\\app",
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\" + folderName);
                    }
                    catch (Exception e)
                    {
                        LogManager.GetCurrentClassLogger().Error(e);
                    }
                }
            }
        }

        private void ExtractData()
        { 
            // Creates the launcher's application-data folder first, since InstallApp moves data
            // subfolders into it.
            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher"))
            {
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher");
            }

            string tempFolder = Path.Combine(Path.GetTempPath(), PackageId);

            // Each call checks for its own archive, so packages that were not downloaded are
            // skipped.
            InstallApp(tempFolder, "weather.dym", "Weather");
            InstallApp(tempFolder, "bookreader.dym", "BookReader");
            InstallApp(tempFolder, "imageviewer.dym", "ImageViewer");

            // Resets the download indicators once all three installs have run.
            DownloadProgress = 0;
            DownloadPossible = false;
            IsLoading = false;
        }

        public override void OnLaunchCompleted()
        {
            // Runs the special-effects download on a worker task without awaiting it, so this
            // override returns immediately.
            Task.Run(() => { DownloadSpecialEffectIfNeeded(); });
        }

        public override void SubscribeLicense(string licenseKey)
        {
            // A null result leaves LicenseActive and the key untouched, but still stores null in
            // DataWrapper.LauncherRights.
            LauncherV2Rights rights = LicenseManager.SubscribeTo<LauncherV2Rights>(licenseKey);

            if (rights != null)
            {
                LicenseActive = rights.Success;

                if (rights.Success)
                {
                    // On success the key is saved together with the program and category limits
                    // from the rights; if saving fails, only the status text reports it and
                    // LicenseActive stays true.
                    if (!Utils.SaveAndEncryptLauncherV2Key(licenseKey, rights.RightDetail.ProgramLimit, rights.RightDetail.CategoryLimit))
                    {
                        LicenseStatus = LocalizableStrings.Licence_ErrorEcriture;
                    }
                }
                else
                {
                    LicenseKey = string.Empty;
                }
            }

            DataWrapper.LauncherRights = rights;
        }

        public override void UnSubscribeLicense()
        {
            LauncherV2Rights rights = LicenseManager.UnSubscribeTo<LauncherV2Rights>();

            // Only a non-null result changes anything. The stored key is deleted on success or on
            // the specific error number. Any other failure keeps the stored key but still clears
            // the in-memory key and marks the license inactive.
            if (rights != null)
            {
                if (rights.Success)
                {
                    Utils.CheckAndDeleteLauncherV2Key();
                }
                else if (rights.ErrorNumber == InactiveSubscriptionOnDifferentMachine)
                {
                    Utils.CheckAndDeleteLauncherV2Key();
                }

                LicenseKey = string.Empty;
                LicenseActive = false;

                DataWrapper.LauncherRights = rights;
            }
        }

        public override void CheckLicense()
        {
            LauncherV2Rights rights = LicenseManager.CheckRights<LauncherV2Rights>();

            // The rights result is read without a null check, unlike in the other two license
            // methods.
            LicenseActive = rights.Success;

            // A failed check deletes the stored key and clears the in-memory one, so both agree
            // that no license is active.
            if (!rights.Success)
            {
                Utils.CheckAndDeleteLauncherV2Key();
                LicenseKey = string.Empty;
            }

            DataWrapper.LauncherRights = rights;
        }
    }
}
