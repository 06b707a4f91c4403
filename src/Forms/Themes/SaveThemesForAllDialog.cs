/*
 * Saves the display parameters of several map layers as a theme package: a folder under
 * WinCan_Settings.ThemeFolder named after the text box, with one .ini file per recognised layer.
 * Clicking Save validates the name through ThemeManager, asks to confirm overwriting an existing
 * package, and records the outcome in IsStateValid. FormClosing reads that flag, so a rejected
 * name keeps the dialog open despite the save button's OK result, while Cancel resets it so the
 * dialog can still close. With the check box ticked, the new folder also becomes the default theme
 * path in the settings.
 */
using CDLAB.Core;
using Infragistics.Win;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

namespace PeldeVex.Forms.Themes
{
    public partial class SaveThemesForAllDialog : Form
    {
        private const string CLASS_NAME = "WinCanMapVX.Forms.Themes.SaveThemesForAllDialog";

        private List<TGIS_Layer> _viewerItems;
        private WinCan_Settings _settings;

        /// <summary>
        /// Starts true so the form can close before any save attempt; it turns false only after
        /// validation fails and stays so until the next save or cancel click.
        /// </summary>
        private bool IsStateValid = true;

        public SaveThemesForAllDialog(List<TGIS_Layer> viewerItems, WinCan_Settings settings)
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            InitializeTranslations();
            _viewerItems = viewerItems;
            _settings = settings;
        }

        private void InitializeTranslations()
        {
            Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "SaveThemesForAllDialog_Text", "Save theme as...");
            groupBoxThemeName.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "groupBoxThemeName_Text", "Theme name");
            cbxMarkAsDefault.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "cbxMarkAsDefault_Text", "Mark temes as default");
            btnSave.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnSave_Text", "Save");
            btnCancel.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnCancel_Text", "Cancel");
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            //isStateValid = false when validation error has occured
            IsStateValid = ValidateProvidedName();
            if (!IsStateValid)
            {
                return;
            }

            ExecuteSave();
        }

        private void ExecuteSave()
        {
            // Create Folder
            string path = GetThemeDirectory();

            //Store default theme
            if (cbxMarkAsDefault.Checked)
            {
                // The default is stored before any layer file is written, so it points at the
                // folder even if a later write fails.
                _settings.ThemeDirectoryPath = path;
                _settings.SaveSettings();
            }

            // store all layer settings
            foreach (var layer in _viewerItems)
            {
                // Layers are matched by exact name; each known layer writes its ParamsList to a
                // fixed file name in the package, and any other layer is skipped.
                switch (layer.Name)
                {
                    case "WinCan_Sections":
                        layer.ParamsList.SaveToFile(Path.Combine(path, "sections.ini"));
                        break;
                    case "WinCan_Manholes":
                        layer.ParamsList.SaveToFile(Path.Combine(path, "nodes.ini"));
                        break;
                    case "WinCan_OriginalManholes":
                        layer.ParamsList.SaveToFile(Path.Combine(path, "nodesoriginal.ini"));
                        break;
                    case "WinCan_Observations":
                        layer.ParamsList.SaveToFile(Path.Combine(path, "observations.ini"));
                        break;
                    case "WinCan_Inspections":
                        layer.ParamsList.SaveToFile(Path.Combine(path, "inspections.ini"));
                        break;
                    case "WinCan_Remediations":
                        // Remediations are written as separate files in a subfolder rather than as
                        // one .ini.
                        ExportRemediationLayers(path, layer);
                        break;
                }
            }
        }

        private void ExportRemediationLayers(string path, TGIS_Layer layer)
        {
            //Create internal directory for remediations
            var directoryPath = Path.Combine(path, "remediation_layers");
            Directory.CreateDirectory(directoryPath);

            //Export each layer into file
            foreach (TGIS_Layer compositeRemediation in layer.SubLayers)
            {
                // Only the second level of sublayers is written: each remediation inside each
                // composite goes to remediation_layers\<Name>.ini, so two remediations with the
                // same name share one file and the later one overwrites it.
                foreach (TGIS_Layer remediation in compositeRemediation.SubLayers)
                {
                    remediation.ParamsList.SaveToFile(directoryPath + "\\" + remediation.Name + ".ini");
                }
            }
        }

        private string GetThemeDirectory()
        {
            string path = Path.Combine(WinCan_Settings.ThemeFolder, tbxThemeName.Text);

            // CreateDirectory does nothing if the folder exists, so saving over an existing
            // package reuses it and only replaces the files written again.
            Directory.CreateDirectory(path);

            return path;
        }

        private bool ValidateProvidedName()
        {
            // package: true compares the name with existing package folders instead of single .ini
            // themes; with an empty old name, any duplicate raises the overwrite warning.
            var validationResult = ThemeManager.ValidateThemeNameForSave(tbxThemeName.Text, string.Empty, package: true);
            //not valid, can't proceed
            if(!validationResult.Valid)
            {
                MessageBox.Show(validationResult.Error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            //has warning and user didn't want to proceed
            if (!string.IsNullOrWhiteSpace(validationResult.Warning) 
                && MessageBox.Show(validationResult.Warning, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                // Declining the overwrite question counts as invalid, so the dialog also stays
                // open.
                return false;
            }

            return validationResult.Valid;
        }

        private void SaveThemesForAllDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            //can proceed with closing only when current state is valid
            e.Cancel = !IsStateValid;
        }

        /// <summary>
        /// Resets the flag so the close started by this button's Cancel result is not blocked by an
        /// earlier rejected name.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            //Always revert state to valid
            IsStateValid = true;
        }
    }
}
