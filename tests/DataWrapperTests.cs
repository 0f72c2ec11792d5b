/*
 * Runs DataWrapper's configuration round trip against the real data folder. A load on an empty
 * folder writes defaults, and categories and applications built in memory are saved and then
 * loaded back. The tests then check names, flags, paths and copied pictures after the trip.
 * Picture, program and shortcut files are written to a temporary source folder, so the saved paths
 * point outside the data folder. The constructor and Dispose clear both folders and the shared
 * static settings, because DataWrapper and GlobalSettings keep their state from one test to the
 * next.
 */
using System;
using System.IO;
using System.Linq;
using Launcher.Core.DataManagers;
using Launcher.Core.ViewModels;
using Norbezo.Extensions;
using Norbezo.Models;
using Xunit;

namespace Launcher.Core.Tests
{
    /// <summary>
    /// The data folder's job: defaults on a fresh machine, then the save and load round trip.
    /// </summary>
    public class DataWrapperTests : IDisposable
    {
        /// <summary>
        /// Temporary folder for the source files that the applications point at; it is created for
        /// each test and deleted with all its contents in Dispose.
        /// </summary>
        private readonly string _source = Path.Combine(Path.GetTempPath(), "LauncherTests");

        public DataWrapperTests()
        {
            DataFolder.Clean();
            Directory.CreateDirectory(_source);
        }

        public void Dispose()
        {
            DataFolder.Clean();
            Directory.Delete(_source, true);
        }

        [Fact]
        public void LoadConfigurationOnAFreshMachineWritesTheDefaultSettings()
        {
            // On an empty folder the first load is expected to write config.xml and to start with
            // no categories.
            DataWrapper.LoadConfiguration();
            Assert.True(File.Exists(Path.Combine(DataFolder.Launcher, "config.xml")));
            Assert.Empty(DataWrapper.CategoryViewModels);

            // The settings are spoiled in memory and then loaded again, so the values asserted
            // below must have been read back from the file that the first load wrote.
            GlobalSettings.Instance.IdleTimer = 0;
            GlobalSettings.Instance.Password = null;
            DataWrapper.LoadConfiguration();

            // The default password is the bytes of the one-letter string "a", as produced by the
            // same ToSecureString and ToByteArray conversion.
            Assert.Equal("a".ToSecureString().ToByteArray(), GlobalSettings.Instance.Password);
            Assert.Equal(90, GlobalSettings.Instance.IdleTimer);
            Assert.Equal(new[] { ELanguage.FR }, GlobalSettings.Instance.AvailableLanguages.ToArray());
            Assert.Equal(ELanguage.FR, GlobalSettings.Instance.CurrentLanguage);
        }

        [Fact]
        public void ApplicationsComeBackInTheirOwnCategoriesAfterTheFirstSave()
        {
            DataWrapper.LoadConfiguration();
            string picture = WriteSourceFile("chess.png", "picture");
            string program = WriteSourceFile("chess.exe", "program");
            // Two categories with three applications, in this order; the first application is the
            // only one that is not closable.
            DataWrapper.CategoryViewModels.Add(Category("20260101000000", "Jeux",
                Application("100", "Echecs", "Chess", "Jeu d'échecs", "Chess game", false, picture, program),
                Application("101", "Dames", "Draughts", "Jeu de dames", "Draughts game", true, picture, program)));
            DataWrapper.CategoryViewModels.Add(Category("20260101000001", "Outils",
                Application("102", "Notes", "Notes", "Bloc-notes", "Notepad", true, picture, program)));

            DataWrapper.SaveConfiguration();
            DataWrapper.LoadConfiguration();

            var categories = DataWrapper.CategoryViewModels;
            // The category order and each category's application order survive the round trip.
            Assert.Equal(new[] { "Jeux", "Outils" }, categories.Select(c => c.Model.LocalizedName[ELanguage.FR]));
            Assert.Equal(new[] { "100", "101" }, categories[0].Applications.Select(a => a.Model.NameFolder));
            Assert.Equal(new[] { "102" }, categories[1].Applications.Select(a => a.Model.NameFolder));

            var chess = categories[0].Applications[0].Model;
            Assert.Equal("Echecs", chess.LocalizedName[ELanguage.FR]);
            Assert.Equal("Chess", chess.LocalizedName[ELanguage.EN]);
            Assert.Equal("Jeu d'échecs", chess.LocalizedDescription[ELanguage.FR]);
            Assert.Equal("Chess game", chess.LocalizedDescription[ELanguage.EN]);
            Assert.False(chess.IsClosable);
            Assert.True(categories[0].Applications[1].Model.IsClosable);
            // The program path is kept exactly as given, while the picture is expected as a copy
            // inside the data folder.
            Assert.Equal(program, chess.AppPath);
            // The picture is copied to a folder named after the application's NameFolder, as
            // image_l.png; GetFullPath is used because the stored path need not be written in the
            // same form.
            Assert.Equal(Path.Combine(DataFolder.Launcher, "100", "image_l.png"), Path.GetFullPath(chess.PictureLinePath));
            // Reading "picture" shows that the copy holds the source file's content.
            Assert.Equal("picture", File.ReadAllText(chess.PictureLinePath));

            // With category.xml gone, the next load still has to rebuild both categories from the
            // rest of the saved data; their order is not asserted after that, so they are sorted
            // by id before comparing.
            File.Delete(Path.Combine(DataFolder.Launcher, "category.xml"));
            DataWrapper.LoadConfiguration();
            var byId = DataWrapper.CategoryViewModels.OrderBy(c => c.Model.CategoryId).ToList();
            Assert.Equal(new[] { "20260101000000", "20260101000001" }, byId.Select(c => c.Model.CategoryId));
            Assert.Equal(new[] { "100", "101" }, byId[0].Applications.Select(a => a.Model.NameFolder));
        }

        [Fact]
        public void AnApplicationWhoseFolderLostItsLineImageIsStillSaved()
        {
            DataWrapper.LoadConfiguration();
            string picture = WriteSourceFile("chess.png", "picture");
            string program = WriteSourceFile("chess.exe", "program");
            DataWrapper.CategoryViewModels.Add(Category("20260101000000", "Jeux",
                Application("100", "Echecs", "Chess", "Jeu d'échecs", "Chess game", true, picture, program)));
            DataWrapper.SaveConfiguration();
            // The copied line image is removed, leaving an application folder without it.
            File.Delete(Path.Combine(DataFolder.Launcher, "100", "image_l.png"));
            DataWrapper.LoadConfiguration();

            // Renaming and saving again must still succeed for that application, and the new name
            // must be the one that is read back.
            DataWrapper.CategoryViewModels.Single().Applications.Single().Model.LocalizedName[ELanguage.FR] = "Echecs 2";
            DataWrapper.SaveConfiguration();
            DataWrapper.LoadConfiguration();

            Assert.Equal("Echecs 2", DataWrapper.CategoryViewModels.Single().Applications.Single().Model.LocalizedName[ELanguage.FR]);
        }

        [Fact]
        public void TheDefaultLanguageIsReadBackFromItsElement()
        {
            DataWrapper.LoadConfiguration();
            // Spanish is added and made current; after the round trip it is expected as both the
            // current and the default language, with French still listed first.
            GlobalSettings.Instance.AvailableLanguages.Add(ELanguage.ES);
            GlobalSettings.Instance.CurrentLanguage = ELanguage.ES;

            DataWrapper.SaveConfiguration();
            DataWrapper.LoadConfiguration();

            Assert.Equal(new[] { ELanguage.FR, ELanguage.ES }, GlobalSettings.Instance.AvailableLanguages.ToArray());
            Assert.Equal(ELanguage.ES, GlobalSettings.Instance.CurrentLanguage);
            Assert.Equal(ELanguage.ES, GlobalSettings.Instance.DefaultLanguage);
        }

        [Fact]
        public void CategoryNamesComeBackInEveryWrittenLanguage()
        {
            DataWrapper.LoadConfiguration();
            string picture = WriteSourceFile("notes.png", "picture");
            string program = WriteSourceFile("notes.exe", "program");
            var category = Category("20260101000000", "Outils",
                Application("100", "Notes", "Notes", "Bloc-notes", "Notepad", true, picture, program));
            // The names are given in four languages, not only the two that the Application helper
            // fills, to check that every written language is read back.
            category.Model.LocalizedName[ELanguage.EN] = "Tools";
            category.Model.LocalizedName[ELanguage.ES] = "Herramientas";
            category.Model.LocalizedName[ELanguage.NL] = "Gereedschap";
            DataWrapper.CategoryViewModels.Add(category);

            DataWrapper.SaveConfiguration();
            DataWrapper.LoadConfiguration();

            var names = DataWrapper.CategoryViewModels.Single().Model.LocalizedName;
            Assert.Equal("Outils", names[ELanguage.FR]);
            Assert.Equal("Tools", names[ELanguage.EN]);
            Assert.Equal("Herramientas", names[ELanguage.ES]);
            Assert.Equal("Gereedschap", names[ELanguage.NL]);
        }

        [Fact]
        public void AShortcutStaysTheProgramWhileItsTargetExists()
        {
            DataWrapper.LoadConfiguration();
            string picture = WriteSourceFile("chess.png", "picture");
            string program = WriteSourceFile("chess.exe", "program");
            // A Shell Link file placed next to the program and pointing at it.
            string shortcut = Path.Combine(_source, "chess.lnk");
            File.WriteAllBytes(shortcut, ShellLink(program));
            DataWrapper.CategoryViewModels.Add(Category("20260101000000", "Jeux",
                Application("100", "Echecs", "Chess", "Jeu d'échecs", "Chess game", true, picture, shortcut)));

            DataWrapper.SaveConfiguration();
            DataWrapper.LoadConfiguration();
            // While the target exists, the saved path stays the shortcut itself rather than the
            // program it points to.
            Assert.Equal(shortcut, DataWrapper.CategoryViewModels.Single().Applications.Single().Model.AppPath);

            // Once the target is gone, the next load is expected to empty the application's path.
            File.Delete(program);
            DataWrapper.LoadConfiguration();
            Assert.Equal("", DataWrapper.CategoryViewModels.Single().Applications.Single().Model.AppPath);
        }

        /// <summary>
        /// A Shell Link file whose LinkInfo holds the target as its local base path.
        /// </summary>
        private static byte[] ShellLink(string target)
        {
            // Follows the Shell Link binary format: a 76-byte header, then a LinkInfo block
            // holding a VolumeID and the local base path; BinaryWriter writes each int as 4
            // little-endian bytes.
            var link = new MemoryStream();
            var writer = new BinaryWriter(link);
            // HeaderSize, which is always 0x4C (76).
            writer.Write(0x4C);
            // The 16-byte class identifier, left as zeros.
            writer.Write(new byte[16]);
            // LinkFlags with only HasLinkInfo (0x2) set, so a reader goes straight from the header
            // to LinkInfo.
            writer.Write(0x2);
            // The remaining header fields are zero: 76 bytes minus the 24 written so far.
            writer.Write(new byte[0x4C - 24]);
            // The target in the system default encoding, with a closing null; for C:\a.exe that
            // makes 9 bytes.
            byte[] path = System.Text.Encoding.Default.GetBytes(target + "\0");
            // LinkInfo's header is 28 bytes (seven ints). The VolumeID is 17 bytes: its size int,
            // 12 zero bytes for drive type, serial number and label offset, and one more zero
            // byte.
            const int headerSize = 0x1C, volumeIdSize = 0x11;
            // LinkInfoSize counts the header, the VolumeID, the path and a one-byte empty suffix:
            // 28 + 17 + 9 + 1 = 55 for C:\a.exe.
            writer.Write(headerSize + volumeIdSize + path.Length + 1);
            writer.Write(headerSize);
            // Flags set to VolumeIDAndLocalBasePath, so the VolumeID and the local base path
            // offsets are the ones that count.
            writer.Write(0x1);
            // The VolumeID starts right after the header, at 28.
            writer.Write(headerSize);
            // The local base path starts after the VolumeID, at 45.
            writer.Write(headerSize + volumeIdSize);
            // No network share part.
            writer.Write(0);
            // The common path suffix follows the path: 45 + 9 = 54 in the example, which is the
            // last byte of the block.
            writer.Write(headerSize + volumeIdSize + path.Length);
            // Start of the VolumeID: its size.
            writer.Write(volumeIdSize);
            writer.Write(new byte[12]);
            writer.Write((byte)0);
            writer.Write(path);
            // The common path suffix, an empty string.
            writer.Write((byte)0);
            return link.ToArray();
        }

        /// <summary>
        /// Writes a file under the source folder and returns its full path, for use as a picture or
        /// program path.
        /// </summary>
        private string WriteSourceFile(string name, string content)
        {
            string path = Path.Combine(_source, name);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Builds a category that has only its French name, with the given applications in order.
        /// </summary>
        private static CategoryViewModel Category(string id, string frenchName, params ApplicationViewModel[] applications)
        {
            var category = new CategoryViewModel();
            category.Model.CategoryId = id;
            category.Model.LocalizedName[ELanguage.FR] = frenchName;
            foreach (var application in applications)
                category.Applications.Add(application);
            return category;
        }

        /// <summary>
        /// Fills an application's names and descriptions in French and English only; the picture
        /// and program are paths to files that already exist.
        /// </summary>
        private static ApplicationViewModel Application(string folder, string frenchName, string englishName,
            string frenchDescription, string englishDescription, bool closable, string picture, string program)
        {
            var application = new ApplicationViewModel();
            var model = application.Model;
            model.NameFolder = folder;
            model.LocalizedName[ELanguage.FR] = frenchName;
            model.LocalizedName[ELanguage.EN] = englishName;
            model.LocalizedDescription[ELanguage.FR] = frenchDescription;
            model.LocalizedDescription[ELanguage.EN] = englishDescription;
            model.IsClosable = closable;
            model.PictureLinePath = picture;
            model.AppPath = program;
            return application;
        }
    }
}
