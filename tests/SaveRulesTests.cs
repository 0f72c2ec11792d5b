/*
 * Checks SaveHelper.CanSave for applications and categories, and the per-field error texts of the
 * models' string indexers, against the French texts of the shipped resources. Each test starts
 * with the data folder cleaned and with French and English available, French being both the
 * default and the current language. The checks fill the other languages from the default one. One
 * empty temp file serves as an existing picture, and the Launcher.Core assembly file serves as an
 * existing program.
 */
using System;
using System.IO;
using Launcher.Core.DataManagers;
using Launcher.Core.Helpers;
using Launcher.Core.Models;
using Launcher.Core.ViewModels;
using Norbezo.Models;
using Xunit;

namespace Launcher.Core.Tests
{
    /// <summary>
    /// What an application or a category needs before it can be saved, and the editor's field messages.
    /// </summary>
    public class SaveRulesTests : IDisposable
    {
        /// <summary>
        /// An empty file that exists, created in the temp folder for each test and deleted in
        /// Dispose.
        /// </summary>
        private readonly string _picture = Path.GetTempFileName();
        /// <summary>
        /// The file of DataWrapper's assembly, used wherever an existing program path is needed.
        /// </summary>
        private readonly string _program = typeof(DataWrapper).Assembly.Location;

        public SaveRulesTests()
        {
            DataFolder.Clean();
            GlobalSettings.Instance.AvailableLanguages.Add(ELanguage.FR);
            GlobalSettings.Instance.AvailableLanguages.Add(ELanguage.EN);
            GlobalSettings.Instance.DefaultLanguage = ELanguage.FR;
            GlobalSettings.Instance.CurrentLanguage = ELanguage.FR;
        }

        public void Dispose()
        {
            File.Delete(_picture);
        }

        [Fact]
        public void AnApplicationNeedsNameDescriptionPictureAndAnAvailableProgram()
        {
            var application = new ApplicationViewModel();
            var model = application.Model;
            string message;

            // With nothing filled in, CanSave gives the generic message for missing fields.
            Assert.False(SaveHelper.CanSave(application, out message));
            Assert.Equal("Veuillez remplir tous les champs.", message);

            model.LocalizedName[ELanguage.FR] = "Echecs";
            Assert.False(SaveHelper.CanSave(application, out message));
            Assert.Equal("Veuillez remplir tous les champs.", message);

            model.LocalizedDescription[ELanguage.FR] = "Jeu d'échecs";
            model.AppPath = _program;
            // Name, description and program are set but the picture is not: the message is still
            // the generic one, so a missing picture counts as an empty field.
            Assert.False(SaveHelper.CanSave(application, out message));
            Assert.Equal("Veuillez remplir tous les champs.", message);

            // A picture path to a file that doesn't exist gets its own message.
            model.PictureLinePath = _picture + ".absent";
            Assert.False(SaveHelper.CanSave(application, out message));
            Assert.Equal("Choisir un chemin d'accès de fichier visuel (.jpg ou .png) valide.", message);

            model.PictureLinePath = _picture;
            // The same holds for a program path that doesn't exist, when the picture is valid.
            model.AppPath = _program + ".absent";
            Assert.False(SaveHelper.CanSave(application, out message));
            Assert.Equal("Choisir un chemin d'accès de fichier exécutable (.exe) valide.", message);

            model.AppPath = _program;
            // Once everything is valid the message is empty rather than null, and the English name
            // and description have been copied from the French ones.
            Assert.True(SaveHelper.CanSave(application, out message));
            Assert.Equal("", message);
            Assert.Equal("Echecs", model.LocalizedName[ELanguage.EN]);
            Assert.Equal("Jeu d'échecs", model.LocalizedDescription[ELanguage.EN]);
        }

        [Fact]
        public void ACategoryNeedsItsDefaultLanguageName()
        {
            var category = new CategoryViewModel();
            string message;

            Assert.False(SaveHelper.CanSave(category, out message));
            // A category without its default-language name fails with the category save error.
            Assert.Equal(LocalizableStringsText.CategorySaveError, message);

            category.Model.LocalizedName[ELanguage.FR] = "Jeux";
            Assert.True(SaveHelper.CanSave(category, out message));
            // A passing check also fills the English name from the French one.
            Assert.Equal("Jeux", category.Model.LocalizedName[ELanguage.EN]);
        }

        [Fact]
        public void TheModelsNameTheFieldsThatAreMissingOrWrong()
        {
            var model = new ApplicationModel();
            // An empty model names each required field.
            Assert.Equal("Le nom est obligatoire.", model["Name"]);
            Assert.Equal("La description est obligatoire.", model["Description"]);
            Assert.Equal("Le chemin d'accès vers le visuel est obligatoire.", model["PictureLinePath"]);
            Assert.Equal("Le chemin d'accès est obligatoire.", model["AppPath"]);

            model.Name = "Echecs";
            model.Description = "Jeu d'échecs";
            // Paths to files that don't exist give different texts from empty paths, as asserted
            // below.
            model.PictureLinePath = _picture + ".absent";
            model.AppPath = _program + ".absent";
            Assert.Null(model["Name"]);
            Assert.Null(model["Description"]);
            Assert.Equal("Le chemin d'accès vers le second visuel est obligatoire du fait de la présence des animations.", model["PictureLinePath"]);
            Assert.Equal("L'application est déjà enregistrée.", model["AppPath"]);

            // Existing files clear both path errors.
            model.PictureLinePath = _picture;
            model.AppPath = _program;
            Assert.Null(model["PictureLinePath"]);
            Assert.Null(model["AppPath"]);

            // CategoryModel's indexer checks the name in the same way.
            var category = new CategoryModel();
            Assert.Equal("Le nom est obligatoire.", category["Name"]);
            category.Name = "Jeux";
            Assert.Null(category["Name"]);
        }

        /// <summary>
        /// Holds the French text expected after a failed category save.
        /// </summary>
        private static class LocalizableStringsText
        {
            public const string CategorySaveError = "Une erreur est survenue lors de la sauvegarde de la catégorie.";
        }
    }
}
