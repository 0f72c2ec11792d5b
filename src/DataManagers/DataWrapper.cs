/*
 * Loads and saves the launcher's on-disk configuration under the common application data folder.
 * It reads a global config.xml (password, idle timers, default app, languages), a category.xml
 * listing categories, a logo and a background image, and one subfolder per application holding an
 * XML description plus line and grid images. LoadConfiguration builds category view models from
 * these, attaches each application folder to its category, drops empty categories and sorts both
 * levels by Order into the shared CategoryViewModels collection. SaveConfiguration walks that same
 * collection, renumbers Order from list positions, and rewrites every application folder, then
 * category.xml, then config.xml. Most stored text goes through the license library's Encrypt on
 * write and DecryptString on read with the same second argument, so each reader must stay paired
 * with its writer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Norbezo.Extensions;
using Norbezo.Models;
using Norbezo.VirtualKeyboard.ViewModel;
using Bellabex.LicenseCheck;
using Bellabex.LicenseCheck.Rights;
using IWshRuntimeLibrary;
using Launcher.Core.Models;
using Launcher.Core.ViewModels;
using NLog;
using File = System.IO.File;

namespace Launcher.Core.DataManagers
{
    /// <summary>
    /// Static holder for the launcher's configuration; GlobalSettings.Instance and
    /// CategoryViewModels are the state that loading fills and saving reads back, so
    /// DeleteApplication and SaveConfiguration act on whatever the last LoadConfiguration produced.
    /// </summary>
    public static class DataWrapper
    {
        /// <summary>
        /// Appended directly to the CommonApplicationData path, so it needs both its leading and
        /// trailing backslash; the trailing one is also what the later Path.GetDirectoryName(...) +
        /// "\\" comparisons rely on to detect a file that already lives in the data folder.
        /// </summary>
        private const string PathDataFolder = "\\Bellabex\\Launcher\\";
        private const string NameFile = "settings.xml";
        private const string ConfigNameFile = "config.xml";
        /// <summary>
        /// Logo, background, grid and line names are base names without extension; files are
        /// matched with Path.GetFileNameWithoutExtension, so "logo.png" and "logo.jpg" both count
        /// as the logo.
        /// </summary>
        private const string LogoNamePath = "logo";
        private const string BackgroundNamePath = "background";
        private const string GridNamePath = "image_g";
        private const string LineNamePath = "image_l";
        private const string CategoryFile = "category.xml";
        /// <summary>
        /// Fallback product name used when a file carries no ProductName in its version info;
        /// IsAppPathAvailable accepts a stored name equal to this value without comparing it to the
        /// file.
        /// </summary>
        private const string DefaultSecurity = "Bellabex";

        #region Tags

        /// <summary>
        /// Element and attribute names of the three XML formats; renaming any of them makes files
        /// written earlier unreadable by the matching loader.
        /// </summary>
        private const string InfoTag = "Info";
        private const string DescriptionTag = "Description";
        private const string NameTag = "Name";
        private const string ClosableTag = "IsClosable";
        private const string CategoryTag = "Category";
        private const string OrderAppTag = "Order";
        private const string CategoryIdTag = "Id";
        /// <summary>
        /// Root element of category.xml; each category is written beneath it as an element named by
        /// CategoryIdTag.
        /// </summary>
        private const string CategoriesTag = "Names";
        /// <summary>
        /// Used both as an empty presence-only element in an application's settings.xml and as a
        /// boolean attribute on category elements in category.xml.
        /// </summary>
        private const string IsBellabexTag = "IsBellabex";
        private const string IsOmnitappsTag = "IsOmnitapps";
        private const string ConfigurationNameTag = "Configuration";
        private const string LinkTag = "Link";
        private const string AppPathTag = "Path";
        private const string AppNameTag = "ProductName";
        private const string SettingsTag = "Settings";
        private const string PasswordTag = "Password";
        private const string IdleTag = "Idle";
        private const string IdleDefaultAppTag = "IdleDefaultApp";
        private const string DefaultAppTag = "DefaultApp";
        private const string DefaultLanguageTag = "Default";
        private const string AvailableLanguagesTag = "AvailableLanguages";
        private const string AvailableLanguageTag = "AvailableLanguage";

        #endregion

        public static readonly int TapTolerance = 12;
        /// <summary>
        /// Subtracted from the assembly build number when Version is composed; it is not used
        /// anywhere else in this class.
        /// </summary>
        public static readonly int FirstDay = 5735;

        public static readonly string Version = Assembly.GetExecutingAssembly().GetName().Version.Major + "."
                                                + Assembly.GetExecutingAssembly().GetName().Version.Minor + "."
                                                + (Assembly.GetExecutingAssembly().GetName().Version.Build - FirstDay) +
                                                "."
                                                + Assembly.GetExecutingAssembly().GetName().Version.Revision;

        /// <summary>
        /// Replaced by a new collection at the end of each LoadConfiguration, so code holding the
        /// previous instance will not see a reload. It stays null until the first load, and
        /// DeleteApplication and SaveCategories enumerate it without a null check.
        /// </summary>
        public static ObservableCollection<CategoryViewModel> CategoryViewModels;

        /// <summary>
        /// Set by GetLicenceRights on every load; when the check fails it holds the library's
        /// default rights instead.
        /// </summary>
        public static LauncherV2Rights LauncherRights { get; set; }
        /// <summary>
        /// Only ever set to true here, in GetLicenceRights; nothing in this class sets it back to
        /// false.
        /// </summary>
        public static bool LicenseActive { get; set; }

        /// <summary>
        /// Shared keyboard view model created when the type initializes; the KeyBoardViewModel
        /// setter can swap in another instance for all users of this class.
        /// </summary>
        private static VirtualKeyBoardViewModel _virtualKeyBoardViewModel = new VirtualKeyBoardViewModel();

        #region Methods

        public static VirtualKeyBoardViewModel KeyBoardViewModel
        {
            get { return _virtualKeyBoardViewModel; }
            set { _virtualKeyBoardViewModel = value; }
        }

        //#################### Methodes chargement / Ecriture des fichiers ####################
        public static void LoadConfiguration()
        {
            // License rights are resolved first so LauncherRights is set even on a first run.
            // Nothing in this method catches exceptions, so a malformed XML file or an unreadable
            // folder propagates to the caller.
            GetLicenceRights();

            ObservableCollection<CategoryViewModel> o = new ObservableCollection<CategoryViewModel>();
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + PathDataFolder;
            // First run: with no data folder, defaults are placed in GlobalSettings and
            // WriteGlobalSettings creates the folder and config.xml; the category list is left
            // empty because there are no application folders yet.
            if (!Directory.Exists(path))
            {
                GlobalSettings.Instance.Password = "a".ToSecureString().ToByteArray();
                GlobalSettings.Instance.IdleTimer = 90;
                GlobalSettings.Instance.DefaultAppTimer = 15;
                GlobalSettings.Instance.AvailableLanguages.Add(ELanguage.FR);
                GlobalSettings.Instance.CurrentLanguage = ELanguage.FR;
            
                WriteGlobalSettings();
            
                
                CategoryViewModels = o;
                return;
            }

            // Matched case-insensitively by lowering the file name; FirstOrDefault yields null
            // when absent, and LoadGlobalSettings then sees File.Exists(null) as false and writes
            // fresh defaults.
            string configFile = Directory.GetFiles(path).FirstOrDefault(f => Path.GetFileName(f).ToLower().Equals(ConfigNameFile));
            LoadGlobalSettings(configFile);
                
            // Categories are loaded before the application folders so AddInMyCategory can attach
            // each application to an existing category by id. Without category.xml, categories are
            // created on demand and carry only their id.
            string catFile = Directory.GetFiles(path).FirstOrDefault(f => Path.GetFileName(f).ToLower().Equals(CategoryFile));
            if (catFile != null)
            {
                LoadCategories(o, XElement.Load(catFile));
            }

            // One listing serves both the logo and the background scan.
            string[] files = Directory.GetFiles(path);

            string logo = null;
            string background = null;

            // The base-name test is case-sensitive while the extension test is not: "logo.PNG" is
            // accepted, "Logo.png" is not. Only .bmp, .jpg, .jpeg and .png count, and the first
            // match in listing order wins.
            foreach (string s in files)
            {
                if (Path.GetFileNameWithoutExtension(s) == LogoNamePath)
                    if (s.ToLower().EndsWith(".bmp") || s.ToLower().EndsWith(".jpg") || s.ToLower().EndsWith(".jpeg")
                        || s.ToLower().EndsWith(".png"))
                    {
                        logo = s;
                        break;
                    }
            }
            // Null when no file matched, which WriteGlobalSettings later treats as no logo to
            // copy.
            GlobalSettings.Instance.LogoPath = logo;

            foreach (string s in files)
            {
                // Same matching rules as the logo scan, applied to the background base name.
                if (Path.GetFileNameWithoutExtension(s) == BackgroundNamePath)
                    if (s.ToLower().EndsWith(".bmp") || s.ToLower().EndsWith(".jpg") || s.ToLower().EndsWith(".jpeg")
                        || s.ToLower().EndsWith(".png"))
                    {
                        background = s;
                        break;
                    }
            }
            GlobalSettings.Instance.BackgroundPath = background;

            // Each subdirectory is a candidate application; one without any .xml file is skipped
            // entirely and does not appear in any category.
            string[] folders = Directory.GetDirectories(path);
            for (int i = 0; i < folders.Length; ++i)
            {
                ApplicationViewModel item = new ApplicationViewModel();
                // Takes the first file with an .xml extension in listing order as the
                // application's description, whatever its name.
                string filePath = Directory.GetFiles(folders[i]).FirstOrDefault(f =>
                {
                    var ext = Path.GetExtension(f);
                    return ext != null && ext.ToLower() == ".xml";
                });

                if (filePath != null)
                {
                    XElement xElement = XElement.Load(filePath);
                    ApplicationModel applicationModel = GetApplicationDatas(xElement);

                    // Matched by suffix and case-insensitively, so a file like "Xyz_IMAGE_L.PNG"
                    // counts as the line image too; null when none exists.
                    string smallpictureLine =
                        Directory.GetFiles(folders[i]).FirstOrDefault(f => (f.ToLower().EndsWith("image_l.jpg") || f.ToLower().EndsWith("image_l.png") || f.ToLower().EndsWith("image_l.bmp") || f.ToLower().EndsWith("image_l.jpeg")));
                    if (smallpictureLine != null)
                    {
                        applicationModel.PictureLinePath = smallpictureLine;
                    }
                    String smallPictureGrid =
                        Directory.GetFiles(folders[i]).FirstOrDefault(f => (f.ToLower().EndsWith("image_g.jpg") || f.ToLower().EndsWith("image_g.png") || f.ToLower().EndsWith("image_g.bmp") || f.ToLower().EndsWith("image_g.jpeg")));
                    // Falls back to the line image when the folder has no grid image, so both
                    // paths may point to the same file; WriteApplicationInfo checks for that case
                    // and skips copying the grid image.
                    applicationModel.PictureGridPath = smallPictureGrid ?? smallpictureLine;
                    // The folder name is the application's key: WriteApplicationInfo writes back
                    // into this folder and DeleteApplication finds and deletes applications by it.
                    applicationModel.NameFolder = Path.GetFileName(folders[i]);

                    // The model the new view model created for itself is disposed before it is
                    // replaced by the loaded one.
                    item.Model.Dispose();
                    item.Model = null;
                    item.Model = applicationModel;

                    // A missing or empty category tag falls back to the current time formatted as
                    // 14 digits (yyyyMMddHHmmss), giving the application a new category id.
                    // Applications read within the same second get the same id and so end up in
                    // one shared category.
                    string category = GetSettingValue(xElement, CategoryTag, DateTime.Now.ToString("yyyyMMddHHmmss"));
                    AddInMyCategory(o, item, category);
                }
            }

            // Empty categories are collected first and removed afterwards because removing from o
            // inside its own foreach would throw.
            List<CategoryViewModel> categoryToRemove = new List<CategoryViewModel>();

            foreach (var category in o)
            {
                if (category.Applications != null && category.Applications.Count > 0)
                {
                    // Applications are reordered by their stored Order; OrderBy is stable, so
                    // equal Order values keep folder-listing order. The Applications collection is
                    // replaced, not sorted in place.
                    category.Applications = new ObservableCollection<ApplicationViewModel>(category.Applications.OrderBy(vm =>
                    {
                        return vm.Model.Order;
                    }));
                }
                else
                {
                    // A category listed in category.xml with no application folder pointing to it
                    // is dropped here.
                    categoryToRemove.Add(category);
                }
            }
            foreach (CategoryViewModel category in categoryToRemove)
            {
                o.Remove(category);
            }
            categoryToRemove.Clear();
            // Categories are sorted by Order into a new collection that becomes the shared
            // CategoryViewModels.
            CategoryViewModels = new ObservableCollection<CategoryViewModel>(o.OrderBy(cat =>
            {
                return cat.Model.Order;
            }));
        }

        private static void LoadCategories(ObservableCollection<CategoryViewModel> categoriesViewModel, XElement load)
        {
            // Reads each category element under the root. The Order and Value attributes are
            // required: a missing one throws a NullReferenceException, and a non-numeric Order
            // throws from Convert.ToInt32. Values here are read as plain text, matching
            // SaveCategories, which writes them unencrypted.
            foreach (XElement element in load.Elements(CategoryIdTag))
            {
                CategoryViewModel currentCategoryViewModel = new CategoryViewModel();
                currentCategoryViewModel.Model.Order = Convert.ToInt32(element.Attribute(OrderAppTag).Value);
                currentCategoryViewModel.Model.CategoryId = element.Attribute("Value").Value;

                bool bellabex;
                // The flag attribute is optional; when it is missing or not "true"/"false", the
                // model keeps its default.
                if (element.Attribute(IsBellabexTag) != null && bool.TryParse(element.Attribute(IsBellabexTag).Value, out bellabex))
                {
                    currentCategoryViewModel.Model.IsDymension = bellabex;
                }

                currentCategoryViewModel.GetLocalizedName(element);
                categoriesViewModel.Add(currentCategoryViewModel);
            }
        }

        private static void AddInMyCategory(ObservableCollection<CategoryViewModel> categoriesViewModel, ApplicationViewModel currentApplicationViewModel,
            string category)
        {
            // Linear search with an exact, case-sensitive string comparison of ids.
            var currentCategorieViewModel =
                categoriesViewModel.FirstOrDefault(model => model.Model.CategoryId == category);
            if (currentCategorieViewModel != null)
            {
                currentCategorieViewModel.Applications.Add(currentApplicationViewModel);
            }
            else
            {
                // An unknown id produces a new category holding just this application; it has no
                // localized names or order of its own.
                CategoryViewModel categoryViewModel = new CategoryViewModel();
                categoryViewModel.Model.CategoryId = category;
                categoryViewModel.Applications.Add(currentApplicationViewModel);
                categoriesViewModel.Add(categoryViewModel);
            }
        }

        //Get All Datas (Name, Description, AppPath, ...) of the XML
        private static ApplicationModel GetApplicationDatas(XElement xElement)
        {
            // Builds the model field by field from one application's XML. Each lookup searches
            // descendants at any depth, and most values are decrypted before use.
            ApplicationModel currentApp = new ApplicationModel();

            // Defaults to closable when the tag is absent; see the bool GetSettingValue for how
            // present values are read.
            currentApp.IsClosable = GetSettingValue(xElement, ClosableTag, true);

            GetDescriptions(currentApp, xElement);
            GetNames(currentApp, xElement);
            bool result;
            // Only the presence of the tag matters: WriteApplicationInfo writes it as an empty
            // element when the flag is set, and omits it otherwise.
            GetXmlTagValue(xElement, IsBellabexTag, out result);
            currentApp.IsDymension = result;

            // This element holds a child with an encrypted configuration name, so its text never
            // parses as a boolean and the bool GetSettingValue returns true whenever the element
            // exists. An absent element gives false.
            currentApp.IsOmnitapps = GetSettingValue(xElement, IsOmnitappsTag, defaultValue: false);

            // The decrypted text must be an integer; "0" is the default only when the tag is
            // missing or empty, and other non-numeric text throws FormatException.
            currentApp.Order = Convert.ToInt32(GetSettingValue(xElement, OrderAppTag, "0"));

            // Récupérer les informations du lien vers l'application
            var links = xElement.Descendants(LinkTag);
            // Materialized once so the sequence can be queried several times without re-walking
            // the XML.
            var appLinks = links as IList<XElement> ?? links.ToList();

            if (appLinks.Any())
            {
                // If Link exists but lacks a Path or ProductName child, the [0] index throws
                // ArgumentOutOfRangeException, which escapes LoadConfiguration.
                string appPath = appLinks.Descendants(AppPathTag).ToList()[0].Value;
                string appName = Bellabex.LicenseCheck.Utils.DecryptString(appLinks.Descendants(AppNameTag).ToList()[0].Value, "=");

                // Si l'application n'est pas accessible, on efface les deux champs
                if (IsAppPathAvailable(appPath, appName))
                {
                    currentApp.AppPath = appLinks.Descendants(AppPathTag).ToList()[0].Value;
                    currentApp.ProductName = appName;
                }
                else
                {
                    currentApp.AppPath = "";
                    currentApp.ProductName = "";
                }

            }

            if (currentApp.IsOmnitapps)
            {
                var links2 = xElement.Descendants(IsOmnitappsTag);
                var omnitappsLink = links2 as IList<XElement> ?? links2.ToList();

                if (omnitappsLink.Any())
                {
                    // The first ConfigurationName under the element is decrypted; it is only read
                    // when the presence check above already reported the element.
                    currentApp.OmnitappsConfigurationName = Bellabex.LicenseCheck.Utils.DecryptString(omnitappsLink.Descendants(ConfigurationNameTag).ToList()[0].Value, "=");
                }
            }

            return currentApp;
        }

        private static void GetNames(ApplicationModel applicationModel, XElement xElement)
        {
            // Every descendant of the Name element is one language: its element name maps to the
            // language key, and its text is decrypted. Add is called per element, so a repeated
            // language is handled however LocalizedName's Add handles it.
            foreach (var element in xElement.Elements(NameTag).Descendants())
            {
                applicationModel.LocalizedName.Add(element.Name.ToString().GetLanguage(), Bellabex.LicenseCheck.Utils.DecryptString(element.Value, "="));
            }
        }

        private static bool IsAppPathAvailable(string appPath, string productName)
        {
            // Every failure, including an unset environment variable, is caught, logged and
            // reported as false.
            try
            {
                //Si l'appPath contient %
                if (appPath.Contains("%"))
                {
                    // Splitting on '%' expands one leading variable. Example:
                    // "%ProgramFiles%\App\app.exe" splits into "", "ProgramFiles", "\App\app.exe",
                    // giving the variable's full path + "\App\app.exe". Text before the first '%'
                    // and any segments after the third are dropped.
                    string[] vs = appPath.Split('%', '%');
                    String pathBeginning = new DirectoryInfo(Environment.GetEnvironmentVariable(vs[1])).FullName;
                    appPath = pathBeginning + vs[2];
                }
                string productNameFromPath;

                // A missing file gives false without logging.
                if (!File.Exists(appPath))
                {
                    return false;
                }

                // For a shortcut the product name comes from the shortcut's target via
                // GetLnkTarget; for other files it comes from the file's own version info.
                productNameFromPath = appPath.ToLower().EndsWith(".lnk") ? GetLnkTarget(appPath) : FileVersionInfo.GetVersionInfo(appPath).ProductName;


                // The stored name must equal the trimmed product name. A stored name equal to
                // DefaultSecurity passes regardless, which is what WriteApplicationInfo stores for
                // files without a product name.
                if ((productNameFromPath != null && productName == productNameFromPath.Trim()) || productName == DefaultSecurity)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error(e);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Public variant that checks only that the expanded path can be read, not its product
        /// name. FileVersionInfo.GetVersionInfo throws for a missing file, and the catch turns that
        /// into false, so the null check after it does not decide the result.
        /// </summary>
        public static bool IsAppPathAvailable(string appPath)
        {

            try
            {


                //Si l'appPath contient %
                if (appPath.Contains("%"))
                {
                    // Same single-variable expansion as the private overload.
                    string[] vs = appPath.Split('%', '%');
                    String pathBeginning = new DirectoryInfo(Environment.GetEnvironmentVariable(vs[1])).FullName;
                    appPath = pathBeginning + vs[2];
                }
                var productName = FileVersionInfo.GetVersionInfo(appPath);

                if (productName != null)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error(e);
                return false;
            }
            return false;
        }

        private static void GetDescriptions(ApplicationModel applicationModel, XElement xElement)
        {
            // Same scheme as GetNames: each child of Description is one language, named by its
            // element and holding encrypted text.
            var descr = xElement.Elements(DescriptionTag).Descendants();

            IList<XElement> appDescriptions = descr as IList<XElement> ?? descr.ToList();
            foreach (var element in appDescriptions)
            {
                applicationModel.LocalizedDescription.Add(element.Name.ToString().GetLanguage(), Bellabex.LicenseCheck.Utils.DecryptString(element.Value, "="));
            }

        }

        /// <summary>
        /// Trace: tag absent gives defaultValue; tag present but empty gives true; present and
        /// decrypting to "True" or "False" gives that value; present with any other text also gives
        /// true. The default therefore applies only when the tag is missing.
        /// </summary>
        private static bool GetSettingValue(XElement xElement, string tag, bool defaultValue = true)
        {
            bool result;
            string value = GetXmlTagValue(xElement, tag, out result);
            if (result)
            {
                if (!String.IsNullOrEmpty(value))
                {
                    bool val;
                    if (Boolean.TryParse(Bellabex.LicenseCheck.Utils.DecryptString(value, "="), out val))
                    {
                        return val;
                    }
                    return true;
                }
                return true;
            }
            return defaultValue;
        }

        /// <summary>
        /// Tag present and non-empty gives the decrypted text; tag present but empty gives
        /// defaultValue silently; tag absent gives defaultValue and logs a warning.
        /// </summary>
        private static string GetSettingValue(XElement xElement, string tag, string defaultValue = "")
        {
            bool result;
            string value = GetXmlTagValue(xElement, tag, out result);
            if (result)
            {
                return String.IsNullOrEmpty(value) ? defaultValue : Bellabex.LicenseCheck.Utils.DecryptString(value, "=");
            }
            LogManager.GetCurrentClassLogger().Warn("Erreur de chargement lors de la lecture du fichier. Impossible de récupérer la balise " + tag);
            return defaultValue;
        }

        /// <summary>
        /// Finds the first matching element at any depth in document order. Its Value concatenates
        /// all descendant text, so an element with children returns their combined text.
        /// </summary>
        private static string GetXmlTagValue(XElement xelement, string tag, out bool result)
        {
            var elements = xelement.Descendants(tag);
            var elems = elements as IList<XElement> ?? elements.ToList();
            if (elems.Any())
            {
                // result tells callers whether the tag existed; the returned string is empty for
                // both a missing tag and an empty one.
                result = true; return elems[0].Value;
            }
            result = false;
            return String.Empty;
        }

        private static void LoadGlobalSettings(string xmlFile)
        {
            // The language collection is locked while it is cleared and refilled, so other code
            // that locks the same collection will not see it half-built.
            lock (GlobalSettings.Instance.AvailableLanguages)
            {
                GlobalSettings.Instance.AvailableLanguages.Clear();

                if (File.Exists(xmlFile))
                {
                    XElement globalSettings = XElement.Load(xmlFile);

                    XElement password = globalSettings.Descendants(PasswordTag).FirstOrDefault();
                    // The password is stored as plain Base64 bytes, not through the Encrypt
                    // helper; a missing element falls back to the same default password used on a
                    // first run.
                    GlobalSettings.Instance.Password = password != null ? Convert.FromBase64String(password.Value) : "a".ToSecureString().ToByteArray();

                    XElement idle = globalSettings.Descendants(IdleTag).FirstOrDefault();
                    // A malformed decrypted number makes Int32.Parse throw, and nothing in this
                    // method catches it. The defaults 90 and 15 apply only when the element is
                    // missing.
                    GlobalSettings.Instance.IdleTimer = idle != null ? Int32.Parse(Bellabex.LicenseCheck.Utils.DecryptString(idle.Value, "=")) : 90;

                    XElement idleApp = globalSettings.Descendants(IdleDefaultAppTag).FirstOrDefault();
                    GlobalSettings.Instance.DefaultAppTimer = idleApp != null ? Int32.Parse(Bellabex.LicenseCheck.Utils.DecryptString(idleApp.Value, "=")) : 15;

                    XElement defaultApp = globalSettings.Descendants(DefaultAppTag).FirstOrDefault();
                    // Stored and read as plain text. WriteGlobalSettings always writes this
                    // element, so after a save a null DefaultApp comes back as an empty string
                    // rather than null.
                    GlobalSettings.Instance.DefaultApp = defaultApp != null ? defaultApp.Value : null;

                    // Each descendant of AvailableLanguages is decrypted and mapped to a language.
                    // An entry carrying any attribute becomes both the current and the default
                    // language; only the presence of an attribute is checked, and when several
                    // have one, the last wins. With no such entry, CurrentLanguage keeps its
                    // earlier value.
                    int count = globalSettings.Descendants(AvailableLanguagesTag).Descendants().Count();
                    for (int i = 0; i < count; ++i)
                    {
                        GlobalSettings.Instance.AvailableLanguages.Add(Bellabex.LicenseCheck.Utils.DecryptString(globalSettings.Descendants(AvailableLanguagesTag).Descendants().ElementAt(i).Value, "=").GetLanguage());
                        if (globalSettings.Descendants(AvailableLanguagesTag).Descendants().ElementAt(i).HasAttributes)
                        {
                            GlobalSettings.Instance.CurrentLanguage =
                                Bellabex.LicenseCheck.Utils.DecryptString(globalSettings.Descendants(AvailableLanguagesTag).Descendants().ElementAt(i).Value, "=").GetLanguage();
                            GlobalSettings.Instance.DefaultLanguage = GlobalSettings.Instance.CurrentLanguage;
                        }
                    }

                    // A file with no language entries still ends up with French as the only and
                    // current language.
                    if (GlobalSettings.Instance.AvailableLanguages.Count == 0)
                    {
                        GlobalSettings.Instance.AvailableLanguages.Add(ELanguage.FR);
                        GlobalSettings.Instance.CurrentLanguage = ELanguage.FR;
                    }
                }
                else
                {
                    // Missing config.xml: defaults are set and written immediately, while still
                    // holding the lock; the lock is reentrant on this thread, so
                    // WriteGlobalSettings can enumerate the languages.
                    GlobalSettings.Instance.Password = "a".ToSecureString().ToByteArray();
                    GlobalSettings.Instance.IdleTimer = 90;
                    GlobalSettings.Instance.AvailableLanguages.Add(ELanguage.FR);
                    GlobalSettings.Instance.CurrentLanguage = ELanguage.FR;

                    WriteGlobalSettings();
                }
            }
        }

        public static void WriteApplicationInfo(ApplicationModel applicationModel, CategoryModel category)
        {
            // Writes one application's settings.xml and images into its folder. Any exception is
            // printed and rethrown, which stops SaveConfiguration before it reaches the remaining
            // applications, category.xml and config.xml.
            try
            {
                String appPath, fullPath;

                //Si l'appPath contient %
                if (applicationModel.AppPath.Contains("%"))
                {
                    // Only the path used to read version info is expanded; the settings file keeps
                    // the original AppPath with its %VAR% form, and the load side expands it
                    // again.
                    string[] vs = applicationModel.AppPath.Split('%', '%');
                    String pathBeginning = new DirectoryInfo(Environment.GetEnvironmentVariable(vs[1])).FullName;
                    fullPath = pathBeginning + vs[2];
                }
                else
                {
                    fullPath = applicationModel.AppPath;
                }

                if (fullPath.ToLower().EndsWith(".lnk"))
                {
                    // The product name stored here is what IsAppPathAvailable compares against on
                    // the next load; it must come from the same source (shortcut target or file
                    // version info) or the application's path is blanked.
                    appPath = GetLnkTarget(fullPath);
                }
                else
                {
                    appPath = FileVersionInfo.GetVersionInfo(fullPath).ProductName;
                    // A file without a product name is recorded as DefaultSecurity, which the
                    // load-time check accepts unconditionally.
                    appPath = appPath != null ? appPath.Trim() : DefaultSecurity;
                }
                string securedAppPath = Bellabex.LicenseCheck.Utils.Encrypt(appPath, "=");

                // An empty category id becomes "0" only when category.xml does not exist yet; once
                // that file exists, an empty id is written as-is.
                if (string.IsNullOrEmpty(category.CategoryId) && Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + PathDataFolder).FirstOrDefault(f => Path.GetFileName(f).ToLower().Equals(CategoryFile)) == null)
                {
                    category.CategoryId = "0";
                }

                // The fields written here line up with what GetApplicationDatas reads back: the
                // closable flag, category and order are encrypted, the path is plain, and the
                // product name is encrypted.
                XElement xmlXelem = new XElement(InfoTag,
                    new XElement(ClosableTag, Bellabex.LicenseCheck.Utils.Encrypt(applicationModel.IsClosable.ToString(), "=")),
                    new XElement(CategoryTag, Bellabex.LicenseCheck.Utils.Encrypt(category.CategoryId, "=")),
                    new XElement(OrderAppTag, Bellabex.LicenseCheck.Utils.Encrypt(applicationModel.Order.ToString(), "=")),
                    new XElement(LinkTag,
                        new XElement(AppPathTag, applicationModel.AppPath),
                        new XElement(AppNameTag, securedAppPath)));

                // The document wraps xmlXelem without copying it, because the element has no
                // parent yet, so the description, name and flag elements added to xmlXelem below
                // still end up in the saved document.
                XDocument currentDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null), xmlXelem);

                // Only FR, EN, ES and NL are written, in that order; other languages in the
                // dictionary and null texts are not saved.
                if (applicationModel.LocalizedDescription != null && applicationModel.LocalizedDescription.Any())
                {
                    XElement descriptionXmlXElement = new XElement(DescriptionTag);

                    if (applicationModel.LocalizedDescription.ContainsKey(ELanguage.FR) && applicationModel.LocalizedDescription[ELanguage.FR] != null)
                    {
                        descriptionXmlXElement.Add(new XElement(ELanguage.FR.ToString(), Bellabex.LicenseCheck.Utils.Encrypt(applicationModel.LocalizedDescription[ELanguage.FR], "=")));
                    }
                    if (applicationModel.LocalizedDescription.ContainsKey(ELanguage.EN) && applicationModel.LocalizedDescription[ELanguage.EN] != null)
                    {
                        descriptionXmlXElement.Add(new XElement(ELanguage.EN.ToString(), Bellabex.LicenseCheck.Utils.Encrypt(applicationModel.LocalizedDescription[ELanguage.EN], "=")));
                    }
                    if (applicationModel.LocalizedDescription.ContainsKey(ELanguage.ES) && applicationModel.LocalizedDescription[ELanguage.ES] != null)
                    {
                        descriptionXmlXElement.Add(new XElement(ELanguage.ES.ToString(), Bellabex.LicenseCheck.Utils.Encrypt(applicationModel.LocalizedDescription[ELanguage.ES], "=")));
                    }
                    if (applicationModel.LocalizedDescription.ContainsKey(ELanguage.NL) && applicationModel.LocalizedDescription[ELanguage.NL] != null)
                    {
                        descriptionXmlXElement.Add(new XElement(ELanguage.NL.ToString(), Bellabex.LicenseCheck.Utils.Encrypt(applicationModel.LocalizedDescription[ELanguage.NL], "=")));
                    }

                    xmlXelem.Add(descriptionXmlXElement);
                }

                if (applicationModel.LocalizedName != null && applicationModel.LocalizedName.Any())
                {
                    XElement nameXmlXElement = new XElement(NameTag);
                    if (applicationModel.LocalizedName.ContainsKey(ELanguage.FR) && applicationModel.LocalizedName[ELanguage.FR] != null)
                    {
                        nameXmlXElement.Add(new XElement(ELanguage.FR.ToString(), Bellabex.LicenseCheck.Utils.Encrypt(applicationModel.LocalizedName[ELanguage.FR], "=")));
                    }
                    if (applicationModel.LocalizedName.ContainsKey(ELanguage.EN) && applicationModel.LocalizedName[ELanguage.EN] != null)
                    {
                        nameXmlXElement.Add(new XElement(ELanguage.EN.ToString(), Bellabex.LicenseCheck.Utils.Encrypt(applicationModel.LocalizedName[ELanguage.EN], "=")));
                    }
                    if (applicationModel.LocalizedName.ContainsKey(ELanguage.ES) && applicationModel.LocalizedName[ELanguage.ES] != null)
                    {
                        nameXmlXElement.Add(new XElement(ELanguage.ES.ToString(), Bellabex.LicenseCheck.Utils.Encrypt(applicationModel.LocalizedName[ELanguage.ES], "=")));
                    }
                    if (applicationModel.LocalizedName.ContainsKey(ELanguage.NL) && applicationModel.LocalizedName[ELanguage.NL] != null)
                    {
                        nameXmlXElement.Add(new XElement(ELanguage.NL.ToString(), Bellabex.LicenseCheck.Utils.Encrypt(applicationModel.LocalizedName[ELanguage.NL], "=")));
                    }

                    xmlXelem.Add(nameXmlXElement);
                }


                // Written as an empty element because the loader tests only for its presence.
                if (applicationModel.IsDymension)
                {
                    xmlXelem.Add(new XElement(IsBellabexTag));
                }

                // The configuration name sits in a child element, so its encrypted text is the
                // only content of this element, which the bool GetSettingValue then reads as true.
                if (applicationModel.IsOmnitapps)
                {
                    var omnitappsXmlElement = new XElement(IsOmnitappsTag, new XElement(ConfigurationNameTag, Bellabex.LicenseCheck.Utils.Encrypt(applicationModel.OmnitappsConfigurationName, "=")));
                    xmlXelem.Add(omnitappsXmlElement);
                }

                Console.WriteLine("XDoc written");

                // Folder already exists: an image is replaced only when its source lies outside
                // the application's folder. Example: a grid image chosen from a user folder
                // deletes the old image_g.* and copies the new file as image_g plus its own
                // extension. A path already in the folder, or a grid path that fell back to the
                // line image, is left alone.
                if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" + applicationModel.NameFolder))
                {
                    if (applicationModel.PictureGridPath != null && File.Exists(applicationModel.PictureGridPath))
                    {
                        String imagePathGrid = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" + applicationModel.NameFolder + "\\").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == GridNamePath);
                        if (imagePathGrid != null)
                        {
                            if (Path.GetDirectoryName(applicationModel.PictureGridPath) + "\\" !=
                                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + PathDataFolder +
                                applicationModel.NameFolder + "\\")
                            {
                                // The old image is deleted first so that an old and a new image
                                // with the same extension do not collide; File.Copy does not
                                // overwrite.
                                File.Delete(imagePathGrid);
                                Console.WriteLine("grid Path deleted");
                                File.Copy(applicationModel.PictureGridPath,
                                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" +
                                    applicationModel.NameFolder + "\\image_g" +
                                    Path.GetExtension(applicationModel.PictureGridPath));
                            }
                        }
                        else
                        {
                            File.Copy(applicationModel.PictureGridPath,
                                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" +
                                applicationModel.NameFolder + "\\image_g" +
                                Path.GetExtension(applicationModel.PictureGridPath));
                        }
                    }

                    // The line image is not checked with File.Exists, so a non-null
                    // PictureLinePath that no longer exists makes File.Copy throw.
                    String imagePathLine = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" + applicationModel.NameFolder + "\\").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == LineNamePath);
                    if (imagePathLine != null)
                    {
                        if (applicationModel.PictureLinePath != null && Path.GetDirectoryName(applicationModel.PictureLinePath) + "\\" !=
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + PathDataFolder +
                            applicationModel.NameFolder + "\\")
                        {
                            File.Delete(imagePathLine);
                            File.Copy(applicationModel.PictureLinePath,
                                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" +
                                applicationModel.NameFolder + "\\image_l" +
                                Path.GetExtension(applicationModel.PictureLinePath));
                        }
                    }
                    else if (applicationModel.PictureLinePath != null)
                    {
                        File.Copy(applicationModel.PictureLinePath,
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" +
                            applicationModel.NameFolder + "\\image_l" +
                            Path.GetExtension(applicationModel.PictureLinePath));
                    }

                }
                else
                {
                    // New application folder: the folder is created and the line image copied
                    // unconditionally, so PictureLinePath must be set here or File.Copy throws.
                    // The grid image is copied only when it differs from the line image, leaving
                    // the load-time fallback to supply it otherwise.
                    Console.WriteLine(applicationModel.NameFolder + " exist : " + Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" + applicationModel.NameFolder));
                    if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" + applicationModel.NameFolder))
                    {
                        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" + applicationModel.NameFolder);
                        Console.WriteLine("Directory applicationModel.NameFolder created");
                    }
                    File.Copy(applicationModel.PictureLinePath,
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" +
                        applicationModel.NameFolder + "\\image_l" +
                        Path.GetExtension(applicationModel.PictureLinePath));

                    if (applicationModel.PictureGridPath != null && applicationModel.PictureGridPath != applicationModel.PictureLinePath)
                    {
                        File.Copy(applicationModel.PictureGridPath,
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" +
                            applicationModel.NameFolder + "\\image_g" +
                            Path.GetExtension(applicationModel.PictureGridPath));
                    }
                }


                // Ensures the folder exists for the path form used by the settings save, then
                // replaces any previous settings.xml with the new document.
                if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\\\" + applicationModel.NameFolder))
                {
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\\\" + applicationModel.NameFolder);
                    Console.WriteLine("Directory applicationModel.NameFolder2 created");
                }
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\\\" + applicationModel.NameFolder + "\\settings.xml"))
                {
                    File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\\\" + applicationModel.NameFolder + "\\settings.xml");
                    Console.WriteLine("File settings.xml deleted");

                }
                currentDoc.Save(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\\\" + applicationModel.NameFolder + "\\settings.xml");
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        public static String GetLnkTarget(String lnkPath)
        {
            // Loads an existing .lnk through the Windows Script Host shortcut object and returns
            // the trimmed product name of the file it points to, not the target path. A target
            // without a product name yields DefaultSecurity, and a missing target makes
            // GetVersionInfo throw.
            WshShell shell = new WshShell();
            IWshShortcut link = (IWshShortcut)shell.CreateShortcut(lnkPath);
            return FileVersionInfo.GetVersionInfo(link.TargetPath).ProductName != null ? FileVersionInfo.GetVersionInfo(link.TargetPath).ProductName.Trim() : DefaultSecurity;
        }

        public static void DeleteApplication(ApplicationViewModel applicationViewModel)
        {
            // Needs CategoryViewModels loaded. Stops after the first application whose folder name
            // matches; the category is left in place even if it becomes empty, since
            // SaveCategories skips empty categories and loading drops them anyway.
            foreach (CategoryViewModel categorieViewModel in CategoryViewModels)
            {
                ApplicationViewModel currentApp = categorieViewModel.Applications.FirstOrDefault(c => c.Model.NameFolder == applicationViewModel.Model.NameFolder);
                if (currentApp != null)
                {
                    categorieViewModel.Applications.Remove(currentApp);

                    if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" + currentApp.Model.NameFolder))
                    {
                        // Deletes the application's whole folder recursively, removing its
                        // settings.xml and images before the view model is disposed.
                        Directory.Delete(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" + currentApp.Model.NameFolder, true);
                    }

                    currentApp.Dispose();
                    return;
                }
            }
        }

        public static void DeleteApplication(CategoryViewModel categoryViewModel, ApplicationViewModel applicationViewModel)
        {
            // Any error while deleting the folder, including a folder that is already gone, is
            // ignored so the application is still removed from the given category. Unlike the
            // other overload, this one does not dispose the view model.
            try
            { Directory.Delete(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\" + applicationViewModel.Model.NameFolder, true); }
            catch (Exception) { }
            categoryViewModel.Applications.Remove(applicationViewModel);
        }

        public static void SaveConfiguration()
        {
            // Order values are rewritten from current list positions, so the on-screen arrangement
            // is what gets persisted. Example: the third category gets Order 2, and its first
            // application gets Order 0.
            if (CategoryViewModels != null)
            {
                for (int i = 0; i < CategoryViewModels.Count; ++i)
                {
                    Console.WriteLine("Saving category " + i);
                    var model = CategoryViewModels[i];
                    model.Model.Order = i;

                    for (int j = 0; j < model.Applications.Count; ++j)
                    {
                        Console.WriteLine("Saving app " + j + " from category " + i);
                        var applicationModel = model.Applications[j];
                        applicationModel.Model.Order = j;
                        WriteApplicationInfo(applicationModel.Model, model.Model);
                    }
                }
            }
            // Runs even when CategoryViewModels is null; SaveCategories then fails on the null
            // collection and rethrows, so WriteGlobalSettings is not reached in that case.
            SaveCategories();
            WriteGlobalSettings();
        }

        private static void SaveCategories()
        {
            try
            {
                // The data folder is created if needed before category.xml is saved.
                string pathxml = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + PathDataFolder;
                if (!Directory.Exists(pathxml))
                {
                    Directory.CreateDirectory(pathxml);
                }

                XElement xmlXelem = new XElement(CategoriesTag);
                // Only categories with at least one application are written, so a category emptied
                // by a delete disappears from category.xml.
                var cats = from cat in CategoryViewModels where cat.Applications.Any() select cat;
                foreach (var category in cats)
                {
                    // Same rule as in WriteApplicationInfo: an empty id becomes "0" only while
                    // category.xml is absent.
                    if (string.IsNullOrEmpty(category.Model.CategoryId) && Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + PathDataFolder).FirstOrDefault(f => Path.GetFileName(f).ToLower().Equals(CategoryFile)) == null)
                    {
                        category.Model.CategoryId = "0";
                    }
                    XElement xmlElem = new XElement(CategoryIdTag);
                    AddLocalizedName(category, ELanguage.FR, xmlElem);
                    AddLocalizedName(category, ELanguage.EN, xmlElem);
                    AddLocalizedName(category, ELanguage.ES, xmlElem);
                    AddLocalizedName(category, ELanguage.NL, xmlElem);

                    // Attributes are the ones LoadCategories reads: Value for the id, Order, and
                    // the boolean flag; names are child elements in plain text.
                    xmlElem.Add(new XAttribute("Value", category.Model.CategoryId),
                                                                            new XAttribute(OrderAppTag, category.Model.Order),
                                                                            new XAttribute(IsBellabexTag,category.Model.IsDymension));
                    xmlXelem.Add(xmlElem);
                }
                XDocument currentDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null), xmlXelem);
                currentDoc.Save(pathxml + "\\category.xml");

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        private static void AddLocalizedName(CategoryViewModel currentCategoryViewModel, ELanguage tag,
            XElement currentXelement)
        {
            // A language is written only when the category has a name for it, and the name is
            // stored unencrypted, matching how category.xml is read.
            if (currentCategoryViewModel.Model.LocalizedName.ContainsKey(tag))
            {
                currentXelement.Add(new XElement(tag.ToString(), currentCategoryViewModel.Model.LocalizedName[tag]));
            }
        }

        public static void WriteGlobalSettings()
        {
            // Errors anywhere in this method are only printed, unlike WriteApplicationInfo and
            // SaveCategories, which rethrow.
            try
            {
                XElement xmlXelem =
                    new XElement(SettingsTag,
                        new XElement(PasswordTag, Convert.ToBase64String(GlobalSettings.Instance.Password)));

                // The lower bounds are applied to GlobalSettings itself as well as to the file: an
                // idle timer of 10 becomes 15 in memory too, and a default-app timer of 3 becomes
                // 5.
                if (GlobalSettings.Instance.IdleTimer < 15)
                {
                    GlobalSettings.Instance.IdleTimer = 15;
                }
                xmlXelem.Add(new XElement(IdleTag, Bellabex.LicenseCheck.Utils.Encrypt(GlobalSettings.Instance.IdleTimer.ToString(), "=")));

                if (GlobalSettings.Instance.DefaultAppTimer < 5)
                {
                    GlobalSettings.Instance.DefaultAppTimer = 5;
                }
                xmlXelem.Add(new XElement(IdleDefaultAppTag, Bellabex.LicenseCheck.Utils.Encrypt(GlobalSettings.Instance.DefaultAppTimer.ToString(), "=")));
                // Written without encryption, matching LoadGlobalSettings; a null DefaultApp
                // produces an empty element.
                xmlXelem.Add(new XElement(DefaultAppTag, GlobalSettings.Instance.DefaultApp));
                if (GlobalSettings.Instance.AvailableLanguages.Count > 0)
                {
                    XElement availableLanguagesXml = new XElement(AvailableLanguagesTag);
                    foreach (var item in GlobalSettings.Instance.AvailableLanguages)
                    {
                        // Only the current language gets the Default attribute, and the loader
                        // turns any entry with an attribute back into the current and default
                        // language.
                        if (item == GlobalSettings.Instance.CurrentLanguage)
                        {
                            availableLanguagesXml.Add(new XElement(AvailableLanguageTag, Bellabex.LicenseCheck.Utils.Encrypt(item.ToString(), "="), new XAttribute(DefaultLanguageTag, true)));
                        }
                        else
                        {
                            availableLanguagesXml.Add(new XElement(AvailableLanguageTag, Bellabex.LicenseCheck.Utils.Encrypt(item.ToString(), "=")));
                        }
                    }

                    xmlXelem.Add(availableLanguagesXml);
                }
                XDocument currentDoc = new XDocument(new XDeclaration("1.0", "UTF-8", null), xmlXelem);
                if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\\\config.xml"))
                {
                    // CreateDirectory does nothing when the folder already exists, so this
                    // guarantees the data folder before the save.
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + PathDataFolder);
                }

                LogManager.GetCurrentClassLogger().Warn("Verification");

                // The old file is deleted before the new one is saved, and each step logs and
                // swallows its own error. If the delete succeeds and the save fails, no config.xml
                // remains, and the next load writes defaults.
                if (File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\\\config.xml"))
                {
                    LogManager.GetCurrentClassLogger().Warn("Fichier existe");
                    try
                    {
                        File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\\\config.xml");
                    }
                    catch (Exception e)
                    {
                        LogManager.GetCurrentClassLogger().Error(e);
                    }
                }

                try
                {
                    currentDoc.Save(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Bellabex\\Launcher\\\\config.xml");
                }
                catch (Exception e)
                {
                    LogManager.GetCurrentClassLogger().Error(e);
                }

                //Si on est pas en train de modifier le logo actuel
                bool isThesame = false;
                // The logo is copied only when LogoPath points outside the data folder. A path
                // already in the data folder means it is the stored logo itself, which must not be
                // deleted before it is copied. Otherwise any existing logo.* is deleted and the
                // new file is copied as "logo" plus its own extension.
                if (!String.IsNullOrEmpty(GlobalSettings.Instance.LogoPath))
                {
                    if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\"))
                    {
                        String imagePath = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == LogoNamePath);
                        if (imagePath != null)
                        {
                            if (Path.GetDirectoryName(GlobalSettings.Instance.LogoPath) + "\\" ==
                                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + PathDataFolder)
                            {
                                isThesame = true;
                            }

                            if (!isThesame)
                            {
                                File.Delete(imagePath);
                            }
                        }
                    }
                    if (!isThesame)
                    { File.Copy(GlobalSettings.Instance.LogoPath, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\\\logo" + Path.GetExtension(GlobalSettings.Instance.LogoPath)); }
                }
                // Same replacement rule as the logo, except that finding the stored background
                // already in place returns from the whole method; the background is the last step,
                // so nothing is skipped.
                if (!String.IsNullOrEmpty(GlobalSettings.Instance.BackgroundPath))
                {
                    if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\"))
                    {
                        String imagePath = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == BackgroundNamePath);
                        if (imagePath != null)
                        {
                            if (Path.GetDirectoryName(GlobalSettings.Instance.BackgroundPath) + "\\" ==
                                                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + PathDataFolder)
                            {
                                return;
                            }
                            File.Delete(imagePath);
                        }


                    }
                    File.Copy(GlobalSettings.Instance.BackgroundPath, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\\\background" + Path.GetExtension(GlobalSettings.Instance.BackgroundPath));
                }
                else
                {
                    // With BackgroundPath empty or null, Path.GetDirectoryName(null) is null, so
                    // the comparison uses "\\" and never matches; any stored background file is
                    // therefore deleted, so clearing the setting removes the image.
                    String imagePath = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\\\Bellabex\\Launcher\\").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == BackgroundNamePath);
                    if (imagePath != null)
                    {
                        if (Path.GetDirectoryName(GlobalSettings.Instance.BackgroundPath) + "\\" ==
                            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + PathDataFolder)
                        {
                            return;
                        }
                        File.Delete(imagePath);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        private static void GetLicenceRights()
        {
            // On failure, the library's key check-and-delete is called and the default rights are
            // used; LicenseActive is left unchanged. On success it is set to true.
            LauncherRights = LicenseManager.CheckRights<LauncherV2Rights>();
            if (!LauncherRights.Success)
            {
                Bellabex.LicenseCheck.Utils.CheckAndDeleteLauncherV2Key();
                LauncherRights = LauncherV2Rights.GetDefault();
                return;
            }
            LicenseActive = true;
        }

        #endregion
    }
}
