/*
 * Validates an application or category view model before it is saved, and fills in missing
 * translations as a side effect. Each CanSave first requires a non-empty text in the default
 * language, then copies that text into every available language whose entry is missing or empty.
 * The model is therefore changed even when a later check fails. The application overload also
 * requires both paths, checks that the picture file exists and asks DataWrapper whether the
 * executable path is usable. errorMsg holds a localized message on failure and "" on success.
 */
using System.IO;
using Norbezo.Localization;
using Norbezo.Models;
using Launcher.Core.DataManagers;
using Launcher.Core.Resources;
using Launcher.Core.ViewModels;

namespace Launcher.Core.Helpers
{
    public static class SaveHelper
    {
        #region Static Method
        public static bool CanSave(ApplicationViewModel app, out string errorMsg)
        {
            var model = app.Model;
            //Check Localized Name
            if (model.LocalizedName.ContainsKey(GlobalSettings.Instance.DefaultLanguage)
                && !string.IsNullOrEmpty(model.LocalizedName[GlobalSettings.Instance.DefaultLanguage]))
            {
                //Check if all language have a name in case of new application
                foreach (ELanguage eLanguage in GlobalSettings.Instance.AvailableLanguages)
                {
                    // Example: default FR is "Paint", EN is missing and ES is empty, so EN and ES
                    // both get "Paint"; an existing non-empty entry keeps its own text.
                    if (!model.LocalizedName.ContainsKey(eLanguage) || string.IsNullOrEmpty(model.LocalizedName[eLanguage]))
                    {
                        //Add the default name to this application
                        model.LocalizedName[eLanguage] = model.LocalizedName[GlobalSettings.Instance.DefaultLanguage];
                    }
                }
            }
            else
            {
                // An empty default-language name stops here, so the description is neither checked
                // nor filled in.
                errorMsg = LocalizableStrings.AppSave_ErrorField;
                return false;
            }
            //Check Localized Description
            if (model.LocalizedDescription.ContainsKey(GlobalSettings.Instance.DefaultLanguage)
               && !string.IsNullOrEmpty(model.LocalizedDescription[GlobalSettings.Instance.DefaultLanguage]))
            {
                //Check if all language have a description in case of new application
                foreach (ELanguage eLanguage in GlobalSettings.Instance.AvailableLanguages)
                {
                    if (!model.LocalizedDescription.ContainsKey(eLanguage) || string.IsNullOrEmpty(model.LocalizedDescription[eLanguage]))
                    {
                        //Add the default description to this application
                        model.LocalizedDescription[eLanguage] = model.LocalizedDescription[GlobalSettings.Instance.DefaultLanguage];
                    }
                }
            }
            else
            {
                // Same generic field message as for a missing name, so the caller cannot tell
                // which text was empty.
                errorMsg = LocalizableStrings.AppSave_ErrorField;
                return false;
            }
            //Check About others value
            if (string.IsNullOrEmpty(model.PictureLinePath) || string.IsNullOrEmpty(model.AppPath))
            {
                // Both paths are tested for emptiness before either is tested on disk, so an empty
                // AppPath gives the generic field error rather than the executable error.
                errorMsg = LocalizableStrings.AppSave_ErrorField;
                return false;
            }
            else
            {
                // The picture is checked before the executable, so when both are wrong only the
                // picture message is reported.
                if (!File.Exists(model.PictureLinePath))
                {
                    errorMsg = LocalizableStrings.AppSave_ErrorPicture;
                    return false;
                }
                if (!DataWrapper.IsAppPathAvailable(model.AppPath))
                {
                    errorMsg = LocalizableStrings.AppSave_ErrorExe;
                    return false;
                }
            }
            errorMsg = "";
            return true;
        }

        public static bool CanSave(CategoryViewModel cat, out string errorMsg)
        {
            //Check Localized Name
            var currentlang = GlobalSettings.Instance.DefaultLanguage;
            // The category overload checks only the name, against the default language held in
            // currentlang.
            var model = cat.Model;
            if (model.LocalizedName.ContainsKey(currentlang)
              && !string.IsNullOrEmpty(model.LocalizedName[currentlang]))
            {
                //Check if all language have a name in case of new category
                foreach (ELanguage eLanguage in GlobalSettings.Instance.AvailableLanguages)
                {
                    if (!model.LocalizedName.ContainsKey(eLanguage) || string.IsNullOrEmpty(model.LocalizedName[eLanguage]))
                    {
                        //Add the default name to this category
                        model.LocalizedName[eLanguage] = model.LocalizedName[currentlang];
                    }
                }
            }
            else
            {
                errorMsg = LocalizableStrings.CatSave_Error;
                return false;
            }
            errorMsg = "";
            return true;
        }
        #endregion
    }
}
