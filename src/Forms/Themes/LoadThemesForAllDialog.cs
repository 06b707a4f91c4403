/*
 * Lets the user pick a theme package, which is a subfolder of WinCan_Settings.ThemeFolder holding
 * .ini files. The chosen package can be loaded into the given WinCan_Layer, marked as the saved
 * default, or deleted. The list box is filled from ThemeManager.GetThemesPackage, and every action
 * rebuilds the package path by combining ThemeFolder with the selected item's text. After OK,
 * callers can read ProjectThemeFullPath for the folder that was loaded.
 */
using CDLAB.Core;
using Infragistics.Win;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PeldeVex.Forms.Themes
{
    public partial class LoadThemesForAllDialog : Form
    {
        private const string CLASS_NAME = "WinCanMapVX.Forms.Themes.LoadThemesForAllDialog";

        private WinCan_Layer _winCanLayer;

        private readonly WinCan_Settings _settings;

        /// <summary>
        /// Set only by btnOk_Click, so it stays null when the dialog is cancelled.
        /// </summary>
        public string ProjectThemeFullPath { get; private set; }

        public LoadThemesForAllDialog(WinCan_Layer winCanLayer, WinCan_Settings settings)
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            // BindData touches only the list box, so it can run before the fields below are
            // assigned.
            BindData();

            _winCanLayer = winCanLayer;
            _settings = settings;

            InitializeTranslations();
        }

        private void BindData()
        {
            lbxThemes.DataSource = ThemeManager.GetThemesPackage();
        }

        private void InitializeTranslations()
        {
            Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "LoadThemesForAllDialog_Text", "Load theme...");
            groupBoxThemes.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "groupBoxThemes_Text", "Choose themes package to load");
            groupBoxTools.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "groupBoxTools_Text", "Tools");
            btnSetAsDefault.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnSetAsDefault_Text", "Mark as default");
            btnDelete.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnDelete_Text", "Delete");

            btnOk.SetTooltip(CDLAB.Core.Translation.Txt(CLASS_NAME, "btnOk_Text", "Load"));
            btnCancel.SetTooltip(CDLAB.Core.Translation.Txt(CLASS_NAME, "btnCancel_Text", "Cancel"));
        }

        private void btnSetAsDefault_Click(object sender, EventArgs e)
        {
            var pakcagePath = Path.Combine(WinCan_Settings.ThemeFolder, lbxThemes.Text);
            _settings.ThemeDirectoryPath = pakcagePath;
            _settings.SaveSettings();

            string title = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnSetAsDefault_Title", "Done");
            string message = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnSetAsDefault_Message", "Selected themes has been set as default.");
            MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // For a selected item "Blue" this is ThemeFolder\Blue, and the whole folder is handed
            // to the layer rather than a single .ini file.
            ProjectThemeFullPath = Path.Combine(WinCan_Settings.ThemeFolder, lbxThemes.Text);
            LoadTheme(ProjectThemeFullPath);
        }

        private void LoadTheme(string fullPath)
        {
            _winCanLayer.LoadPropertiesFromDirectory(fullPath);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            var packagePath = Path.Combine(WinCan_Settings.ThemeFolder, lbxThemes.Text);
            // The empty-text check matters: Path.Combine with an empty name returns ThemeFolder
            // itself, which the recursive delete would otherwise remove.
            if (!string.IsNullOrEmpty(lbxThemes.Text) && Directory.Exists(packagePath))
            {
                Directory.Delete(packagePath, true);
            }

            // Rebinding re-reads the folders so a deleted package drops out of the list.
            BindData();
        }
    }
}
