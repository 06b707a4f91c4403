/*
 * Carries the outcome of a theme name check: whether the name may be used, plus an error or
 * warning text.
 */
namespace PeldeVex.Forms.Themes
{
    public class ThemeNameValidationResult
    {
        public bool Valid { get; private set; }

        public string Error { get; private set; }

        /// <summary>
        /// Warning leaves possibility to proceed with progress
        /// </summary>
        public string Warning { get; private set; }

        /// <summary>
        /// Omitted texts default to empty, which callers test with IsNullOrWhiteSpace.
        /// </summary>
        public ThemeNameValidationResult(bool valid, string error = "", string warning = "")
        {
            Valid = valid;
            Error = error;
            Warning = warning;
        }
    }
}
