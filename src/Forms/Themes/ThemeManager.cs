/*
 * Works with the themes kept in WinCan_Settings.ThemeFolder, where a single theme is an .ini file
 * directly in the folder and a theme package is a subfolder containing .ini files. The static
 * methods list both kinds and validate a proposed name for either. They also save, rename, load or
 * delete single themes by building ThemeFolder\<name>.ini. The dialogs call
 * ValidateThemeNameForSave before writing, so a name has been checked for path characters before
 * it reaches Path.Combine there.
 */
using CDLAB.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PeldeVex.Forms.Themes
{
    public class ThemeManager
    {
        private const string CLASS_NAME = "WinCanMapVX.Forms.Themes.ThemeManager";

        private const string THEME_EXTENSION_FILTER = "*.ini";

        private const string THEME_EXTENSION= ".ini";

        public static List<string> GetThemes()
        {
            // The missing folder is created so the listing below returns an empty list instead of
            // throwing.
            if (!Directory.Exists(WinCan_Settings.ThemeFolder))
            {
                Directory.CreateDirectory(WinCan_Settings.ThemeFolder);
            }

            // Names are returned without extension, e.g. ThemeFolder\Blue.ini gives "Blue", which
            // is the form the duplicate check compares against.
            return Directory.GetFiles(WinCan_Settings.ThemeFolder,THEME_EXTENSION_FILTER)
                .Select(fullPath => Path.GetFileNameWithoutExtension(fullPath)).ToList();
        }

        public static List<string> GetThemesPackage()
        {
            if (!Directory.Exists(WinCan_Settings.ThemeFolder))
            {
                Directory.CreateDirectory(WinCan_Settings.ThemeFolder);
            }

            // Only .ini files directly inside a subfolder count; a folder that is empty or whose
            // files all sit deeper is left out.
            var packagePaths = Directory.GetDirectories(WinCan_Settings.ThemeFolder)
                .Where(path => Directory.GetFiles(path, THEME_EXTENSION_FILTER).Length > 0);

            return packagePaths.Select(packagePath => Path.GetFileName(packagePath)).ToList();
        }

        /// <summary>
        /// The checks run in a fixed order: empty, same as old, characters, existing. An empty name
        /// is the only error that skips the character check. With package set, the name is checked
        /// against the theme packages instead of the single themes.
        /// </summary>
        public static ThemeNameValidationResult ValidateThemeNameForSave(string newName, string oldName = "", bool package = false)
        {
            //Empty name
            if (string.IsNullOrWhiteSpace(newName))
            {
                return new ThemeNameValidationResult(false, CDLAB.Core.Translation.Txt(CLASS_NAME, "MessageMissingThemeName", "Please define theme name"));
            }

            //new name has same value as old one
            if (newName == oldName)
            {
                // Keeping the old name on rename is accepted at once, before the character and
                // duplicate checks.
                return new ThemeNameValidationResult(true);
            }

            //Cannot match any of invalid path characters and folder separator character as well as additional refusal of using ':' and '/'
            var invalidCharacters = Path.GetInvalidPathChars().ToList();
            invalidCharacters.Add('\\');
            invalidCharacters.Add(':');
            invalidCharacters.Add('/');

            // Matches follow the order of invalidCharacters, so "a/b:c" yields ':' then '/',
            // joined as ":,/", and takes the plural message; a single match takes the singular
            // one.
            var matchingCharacters = invalidCharacters.Where(x => newName.Contains(x)).ToList();
            if (matchingCharacters.Count > 0)
            {
                string charactersList = string.Join(",", matchingCharacters);
                return matchingCharacters.Count == 1
                    ? new ThemeNameValidationResult(false, CDLAB.Core.Translation.Txt(CLASS_NAME, "MessageInvalidCharacter", "Theme name contains invalid character '{0}'", charactersList))
                    : new ThemeNameValidationResult(false, CDLAB.Core.Translation.Txt(CLASS_NAME, "MessageInvalidCharacters", "Theme name contains invalid characters '{0}'", charactersList));
            }

            //Theme already exists
            if ((package ? GetThemesPackage() : GetThemes()).Any(x => x == newName))
            {
                // An existing name, found by exact case-sensitive equality, is still valid but
                // carries a warning that callers turn into an overwrite confirmation.
                return new ThemeNameValidationResult(true, warning: CDLAB.Core.Translation.Txt(CLASS_NAME,"MessageOverwritteTheme", "Saved theme with this name already exists. It will be overwritten."));
            }

            return new ThemeNameValidationResult(true);
        }

        public static void SaveTheme(WinCan_Layer layer, string newName, string oldName)
        {
            // The extension is appended here, so callers pass the bare name.
            var fullNewPath = Path.Combine(WinCan_Settings.ThemeFolder, newName + THEME_EXTENSION);
            if (layer != null)
            {
                layer.SaveProperties(fullNewPath);
            }
            else if (!string.IsNullOrWhiteSpace(oldName))
            {
                //Rename existing theme file
                var fullFilePath = Path.Combine(WinCan_Settings.ThemeFolder, oldName + THEME_EXTENSION);
                System.IO.File.Move(fullFilePath, fullNewPath);
            }
            else
            {
                // Reached when layer is null and oldName is blank; SaveThemeDialog catches this as
                // a failed save.
                throw new Exception("Either Layer or old theme name is required");
            }
        }

        public static void LoadTheme(WinCan_Layer layer, string themeName)
        {
            if (layer == null)
            {
                throw new Exception("Layer is not defined");
            }

            var fullLayerPath = Path.Combine(WinCan_Settings.ThemeFolder, themeName + THEME_EXTENSION);
            layer.LoadProperties(fullLayerPath);
        }

        public static void DeleteTheme(string themeName)
        {
            var fullFile = Path.Combine(WinCan_Settings.ThemeFolder, themeName + THEME_EXTENSION);

            // A theme that is not there is ignored rather than reported.
            if (File.Exists(fullFile))
            {
                File.Delete(fullFile);
            }
        }
    }
}
