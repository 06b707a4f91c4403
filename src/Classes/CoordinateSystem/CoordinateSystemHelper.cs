/*
 * Wraps the TatukGIS coordinate system dialog, adding extra controls to it at runtime, and stores
 * one default coordinate system as a WKT file in the shared documents folder. Each dialog method
 * builds a TGIS_ControlCSSystem inside a using block and places a checkbox, a destination combo or
 * both at fixed coordinates. It then calls Execute and copies the chosen system and the extra
 * control states into a result object before the form is disposed. CoordinateSystemHelper reads,
 * writes and deletes the default file through a single computed path.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using System.IO;

namespace PeldeVex.Classes.CoordinateSystem
{
    class CoordinateSystemDialogWrapper
    {
        

        /// <summary>
        /// Passed as the scope argument to every Translation.Txt call in this class, along with a
        /// key and an English fallback text.
        /// </summary>
        private const string CLASS_NAME = "TORLATIX.App.ValvaRiaMap.VX.Classes.CoordinateSystem.CoordinateSystemDialogWrapper";
        /// <summary>
        /// Adds a "save as default" checkbox. On OK it returns the chosen system and the checkbox
        /// state. Any other dialog result becomes Cancel, and Destination is always left at its
        /// enum default, MainView.
        /// </summary>
        public static CoordinateSystemDialogWrapperResult ShowCoordinateSystemDialog(TGIS_CSCoordinateSystem coordSystem, string formTitle = null, MainForm_Ribbon mainForm = null)
        {
            // The return statements run inside the using block, so CS and the control states are
            // read before the form is disposed.
            using (TGIS_ControlCSSystem controlCsSystem = new TGIS_ControlCSSystem())
            {
                controlCsSystem.Owner = mainForm;

                // A null title keeps the dialog's own caption. An empty string would blank it.
                if (formTitle != null)
                {
                    controlCsSystem.Text = formTitle;
                }

                //settings
                System.Windows.Forms.CheckBox saveAsDefaultProjection = new System.Windows.Forms.CheckBox();

                saveAsDefaultProjection.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "cbSetAsDefaultCS", "Save as default coordiante system");
                // Fixed pixel position inside the dialog. ChangeCoordinateSystem puts its combo at
                // this spot and moves the checkbox to the right.
                saveAsDefaultProjection.Location = new System.Drawing.Point(8, 126);
                saveAsDefaultProjection.Size = new System.Drawing.Size(230, 23);

                controlCsSystem.Controls.Add(saveAsDefaultProjection);

                controlCsSystem.StartPosition = FormStartPosition.CenterParent;

                
                // Only OK yields a system. Closing the window or any other result falls through to
                // the Cancel branch.
                if (controlCsSystem.Execute(coordSystem, null) == System.Windows.Forms.DialogResult.OK)
                {
                    return new CoordinateSystemDialogWrapperResult() { DialogResult = DialogResult.OK, CoordinateSystem = controlCsSystem.CS, SetAsDefaultCoordinateSystem  = saveAsDefaultProjection.Checked };
                }
                else
                {
                    return new CoordinateSystemDialogWrapperResult() { DialogResult = DialogResult.Cancel };
                }
            }
        }

        /// <summary>
        /// Offers a destination combo instead of the checkbox, so SetAsDefaultCoordinateSystem is
        /// always false in this result. No Owner is set here.
        /// </summary>
        public static CoordinateSystemDialogWrapperResult ShowChangeViewerCoordinateDialog(TGIS_CSCoordinateSystem coordSystem, string formTitle = null)
        {
            using (TGIS_ControlCSSystem controlCsSystem = new TGIS_ControlCSSystem())
            {
                controlCsSystem.StartPosition = FormStartPosition.CenterParent;

                if (formTitle != null)
                {
                    controlCsSystem.Text = formTitle;
                }

                // The order of this list is the order of the combo entries.
                var dropDownItems = new List<KeyValuePair<CoordinateSystemDialogDestination, string>>();
                dropDownItems.Add(new KeyValuePair<CoordinateSystemDialogDestination, string>(CoordinateSystemDialogDestination.MainView,
                    CDLAB.Core.Translation.Txt(CLASS_NAME, "cdApplyToMainView", "Apply to main view (not directly to layers)")));
                dropDownItems.Add(new KeyValuePair<CoordinateSystemDialogDestination, string>(CoordinateSystemDialogDestination.VxLayers,
                    CDLAB.Core.Translation.Txt(CLASS_NAME, "cdApplyToVxLayers", "Apply to ValvaRia VX layers")));
                dropDownItems.Add(new KeyValuePair<CoordinateSystemDialogDestination, string>(CoordinateSystemDialogDestination.NotVxLayers,
                    CDLAB.Core.Translation.Txt(CLASS_NAME, "cdApplyToNonVxLayers", "Apply to non ValvaRia VX layers")));
                dropDownItems.Add(new KeyValuePair<CoordinateSystemDialogDestination, string>(CoordinateSystemDialogDestination.All,
                    CDLAB.Core.Translation.Txt(CLASS_NAME, "cdApplyToAll", "Apply to All")));
                
                System.Windows.Forms.ComboBox destinationCombo = new System.Windows.Forms.ComboBox();
                // DisplayMember and ValueMember must match the KeyValuePair property names.
                // "Value" shows the translated text, and "Key" makes SelectedValue the enum value
                // that is cast when building the result.
                destinationCombo.DataSource = dropDownItems;
                destinationCombo.DisplayMember = "Value";
                destinationCombo.ValueMember = "Key";
                destinationCombo.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "cbSetAsDefaultCS", "Save as default coordiante system");
                destinationCombo.Location = new System.Drawing.Point(8, 126);
                destinationCombo.Size = new System.Drawing.Size(230, 23);

                controlCsSystem.Controls.Add(destinationCombo);
                // Controls.Add places the combo at the back of the z-order. BringToFront keeps it
                // from being hidden behind the dialog's own controls at the same position.
                destinationCombo.BringToFront();

                
                if (controlCsSystem.Execute(coordSystem) == System.Windows.Forms.DialogResult.OK)
                {
                    return new CoordinateSystemDialogWrapperResult() {
                        DialogResult = DialogResult.OK,
                        CoordinateSystem = controlCsSystem.CS,
                        Destination = (CoordinateSystemDialogDestination) destinationCombo.SelectedValue
                    };
                }
                else
                {
                    return new CoordinateSystemDialogWrapperResult() { DialogResult = DialogResult.Cancel };
                }
            }
        }
    }

    /// <summary>
    /// On Cancel only DialogResult is set. CoordinateSystem is then null,
    /// SetAsDefaultCoordinateSystem is false and Destination is MainView.
    /// </summary>
    class CoordinateSystemDialogWrapperResult
    {
        public DialogResult DialogResult { get; set; }
        public TGIS_CSCoordinateSystem CoordinateSystem { get; set; }
        public bool SetAsDefaultCoordinateSystem { get; set; }
        public CoordinateSystemDialogDestination Destination { get; set; }
    }

    /// <summary>
    /// MainView is the first member (value 0), so it is also the Destination of any result that
    /// never sets it.
    /// </summary>
    enum CoordinateSystemDialogDestination
    {
        MainView,
        VxLayers,
        NotVxLayers,
        All
    }

    class CoordinateSystemHelper
    {
        /// <summary>
        /// Returns null when no default has been saved. Otherwise it parses the stored WKT file,
        /// which SetDefaultCoordinateSystem writes.
        /// </summary>
        public static TGIS_CSCoordinateSystem GetDefaultCoordinateSystem()
        {
            if (File.Exists(DefaultProjectionPath))
            {
                return TGIS_CSFactory.ByWKTFile(DefaultProjectionPath);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Passing null removes the stored default, so later calls to GetDefaultCoordinateSystem
        /// return null. Otherwise the file is overwritten with the system's FullWKT.
        /// </summary>
        public static void SetDefaultCoordinateSystem(TGIS_CSCoordinateSystem coordinateSystem)
        {
            if (coordinateSystem == null)
            {
                DeleteDefaultCoordinateSystem();
            }
            else
            {
                // WriteAllText fails if the folder is missing. CreateDirectory creates it first
                // and does nothing when it already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(DefaultProjectionPath));
                File.WriteAllText(DefaultProjectionPath, coordinateSystem.FullWKT);
            }
        }

        private const string CLASS_NAME = "TORLATIX.App.ValvaRiaMap.VX.Classes.CoordinateSystem.CoordinateSystemHelper";

        /// <summary>
        /// Shows the coordinate system dialog seeded with the project's system (data.SystemCoordinate,
        /// "WKT:" followed by the WKT, or an EPSG code), with a choice of where the new system
        /// applies and whether it becomes the default. Cancel gives a result with DialogResult Cancel.
        /// This dialog offers no temporary systems, so the two temporary switches change nothing.
        /// </summary>
        public static CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.TGisCoordinateSystemDialogWrapperResult ChangeCoordinateSystem(
            Form owner, CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemData data, bool disableTemporary, bool enableTemporary)
        {
            // As elsewhere in the program, a layer that is never added carries the coordinate system.
            var csCarrier = new TGIS_LayerVector();
            // A null data or SystemCoordinate becomes an empty string, which matches neither
            // branch, so the carrier keeps its initial system. For example, "WKT:PROJCS[...]"
            // drops its four-character prefix, "4326" goes to SetCSByEPSG(4326), and any other
            // text is ignored.
            var systemCoordinate = data?.SystemCoordinate ?? string.Empty;
            if (systemCoordinate.StartsWith("WKT:"))
                csCarrier.SetCSByWKT(systemCoordinate.Substring(4));
            else if (int.TryParse(systemCoordinate, out int epsg))
                csCarrier.SetCSByEPSG(epsg);

            using (TGIS_ControlCSSystem controlCsSystem = new TGIS_ControlCSSystem())
            {
                controlCsSystem.Owner = owner;
                controlCsSystem.StartPosition = FormStartPosition.CenterParent;

                // Three destinations, listed in combo order with Project first.
                var dropDownItems = new List<KeyValuePair<CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemDialogDestination, string>>
                {
                    new KeyValuePair<CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemDialogDestination, string>(
                        CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemDialogDestination.Project,
                        CDLAB.Core.Translation.Txt(CLASS_NAME, "cdApplyToProject", "Apply to project")),
                    new KeyValuePair<CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemDialogDestination, string>(
                        CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemDialogDestination.ProjectAndVxLayers,
                        CDLAB.Core.Translation.Txt(CLASS_NAME, "cdApplyToProjectAndVxLayers", "Apply to project and layers")),
                    new KeyValuePair<CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemDialogDestination, string>(
                        CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemDialogDestination.AllLayers,
                        CDLAB.Core.Translation.Txt(CLASS_NAME, "cdApplyToAllLayers", "Apply to all layers"))
                };
                // DropDownList stops the user from typing free text, so SelectedValue can only
                // come from one of the three keys above.
                System.Windows.Forms.ComboBox destinationCombo = new System.Windows.Forms.ComboBox
                {
                    DataSource = dropDownItems,
                    DisplayMember = "Value",
                    ValueMember = "Key",
                    DropDownStyle = ComboBoxStyle.DropDownList,
                    Location = new System.Drawing.Point(8, 126),
                    Size = new System.Drawing.Size(230, 23)
                };
                // x = 244 places the checkbox just right of the combo, which spans x 8 to 238.
                System.Windows.Forms.CheckBox saveAsDefaultProjection = new System.Windows.Forms.CheckBox
                {
                    Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "cbSetAsDefaultCS", "Save as default coordiante system"),
                    Location = new System.Drawing.Point(244, 126),
                    Size = new System.Drawing.Size(230, 23)
                };
                // Both controls are added and then brought to front so they draw above the
                // dialog's existing controls.
                controlCsSystem.Controls.Add(destinationCombo);
                controlCsSystem.Controls.Add(saveAsDefaultProjection);
                destinationCombo.BringToFront();
                saveAsDefaultProjection.BringToFront();

                // The dialog is seeded with the carrier layer's system, which is the parsed
                // project system or the layer's initial one.
                if (controlCsSystem.Execute(csCarrier.CS, null) != DialogResult.OK)
                {
                    return new CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.TGisCoordinateSystemDialogWrapperResult { DialogResult = DialogResult.Cancel };
                }

                // These values are read after the dialog closes but before the using block
                // disposes the form and its controls.
                return new CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.TGisCoordinateSystemDialogWrapperResult
                {
                    DialogResult = DialogResult.OK,
                    CoordinateSystem = controlCsSystem.CS,
                    Destination = (CDLAB.TatukWrapper.CoordinateSystem.CoordinateSystemHandling.Models.CoordinateSystemDialogDestination)destinationCombo.SelectedValue,
                    SetAsDefaultCoordinateSystem = saveAsDefaultProjection.Checked
                };
            }
        }

        /// <summary>
        /// The Exists check means an absent default needs no handling.
        /// </summary>
        private static void DeleteDefaultCoordinateSystem()
        {
            if (File.Exists(DefaultProjectionPath))
            {
                File.Delete(DefaultProjectionPath);
            }
        }

        /// <summary>
        /// Computed on every access from the CommonDocuments folder, which is shared by all users.
        /// GetFolderPath returns the folder without a trailing separator, so the literal starts
        /// with a backslash.
        /// </summary>
        private static string DefaultProjectionPath =>
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments) +
            $"\\TORLATIX\\PeldeVex\\DefaultProjection.prj";
    }
}
