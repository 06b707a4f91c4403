/*
 * Asks for one theme name and acts on it in one of two ways. With a Layer set, it saves that
 * layer's properties into ThemeFolder as <name>.ini. With no Layer and a non-blank old name, it
 * renames that existing file instead. The name is checked by ThemeManager.ValidateThemeNameForSave
 * before anything is written.
 */
using CDLAB.Core;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PeldeVex.Forms.Themes
{
    public partial class SaveThemeDialog : Form
    {
        private const string CLASS_NAME = "WinCanMapVX.Forms.Themes.SaveThemeDialog";
        /// <summary>
        /// A non-blank value switches the title to rename mode and is passed on, so an unchanged
        /// name passes validation.
        /// </summary>
        private string _oldName;

        public SaveThemeDialog(string newName = "", string oldName = "")
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            tbThemeName.Text = newName;
            _oldName = oldName;
            Initialize();
        }

        /// <summary>
        /// Must be set before Save to save a layer; left null, SaveTheme falls back to renaming
        /// _oldName or throws.
        /// </summary>
        public WinCan_Layer Layer { get; set; }

        private void Initialize()
        {
            if (string.IsNullOrWhiteSpace(_oldName))
            {
                this.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "SaveThemeTitle", "Save Theme");
            }
            else
            {
                this.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "RenameThemeTitle", "Rename Theme");
            }

            btnClose.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "ButtonClose", "Close");
            btnSave.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "ButtonSave", "Save");
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            var newName = tbThemeName.Text;
            var validationResult = ThemeManager.ValidateThemeNameForSave(newName, _oldName);

            //abort operation
            if(!validationResult.Valid)
            {
                MessageBox.Show(validationResult.Error);
                return;
            }

            //if there is warning show warning
            if(!string.IsNullOrWhiteSpace(validationResult.Warning))
            {
                // A warning, such as an existing theme of the same name, needs OK before the save
                // goes on.
                var dialogResult = MessageBox.Show(validationResult.Warning, this.Text, MessageBoxButtons.OKCancel);
                if (dialogResult != DialogResult.OK)
                {
                    return;
                }
            }

            try
            {
                ThemeManager.SaveTheme(Layer,newName, _oldName);

                Close();
            }
            catch
            {
                // Any exception from SaveTheme, including the one for neither Layer nor old name,
                // ends here and leaves the dialog open.
                MessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "MessageFailedToSaveTheme", "Failed to save theme"));
            }
        }

    }
}
