/*
 * These are the ribbon form's handlers for menu clicks, context menu openings, docking events,
 * undo and redo state changes, and form closing. Most handlers pass the request straight on to the
 * map viewer (MAPVXGisViewer), the VX layer handler, or WinCanLayer. Others enable, hide or insert
 * menu items based on the current selection layer, the active measurement tool or the map's
 * coordinate system. The handlers share the viewer's selection and ActionTool, the tlbrManager
 * tools looked up by key, and m_WinCanSettings. Closing runs a fixed order: save the layout, ask
 * to save the project, then shut down the connector, layers and settings.
 */
using CDLAB.Core;
using CDLAB.Core.Logs;
using CDLAB.Core.UI.MessageDialogs;
using CDLAB.Net;
using CDLAB.WinCan;
using CDLAB.WinCan.Database;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;
using ExportDwgModels;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using PeldeVex.Classes;
using PeldeVex.Features.DDMSCleanup;
using PeldeVex.Features.Measure;
using PeldeVex.Features.Measurement;
using PeldeVex.Features.PRILAVEXExport;
using PeldeVex.Forms;

namespace PeldeVex
{
    public partial class MainForm_Ribbon : Form
    {
        /// <summary>
        /// Shows measurements only when the selection layer is named "WinCan_Sections". A different
        /// layer returns silently, and any selection count other than 1 shows a warning. The
        /// measurement manager is then rebuilt from the selection and VxConnector.
        /// </summary>
        void showSectionMeasurementsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MAPVXGisViewer.SelectionLayer?.Name != "WinCan_Sections")
            {
                return;
            }

            if (MAPVXGisViewer.Selection.Count != 1)
            {
                VXMessageBox.Show(Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "PleaseSelectSectionToShowMeasurements", "Please select single section"));
                return;
            }

            var manager_ = Map3DMeasurementHandler.Reinitialize(MAPVXGisViewer.Selection, VxConnector);
            try
            {
                // The dialog's control is detached from its dock pane group and from
                // dockableWindow4 before reinitializing. Afterwards Instance is read again rather
                // than reusing control_, and that fresh instance is attached to the same pane and
                // window.
                var control_ = SectionMeasurementsDialog.Instance;

                var oldPane_ = dockManager.PaneFromControl(control_);
                var oldGroup_ = oldPane_.Parent;
                oldGroup_.Panes.Remove(oldPane_);
                dockableWindow4.Controls.Remove(control_);

                // The one manager object is passed for all eight provider parameters, and null for
                // the last.
                SectionMeasurementsDialog.ReinitializeControl(manager_, manager_, manager_, manager_, manager_, manager_, manager_, manager_, null);

                // The section data is loaded into the reinitialized dialog before the delete
                // column is hidden and the pane is shown again.
                manager_.UpdateSection();
                SectionMeasurementsDialog.Instance.HideDeleteColumn();

                if (oldPane_ != null)
                {
                    oldPane_.Control = SectionMeasurementsDialog.Instance;
                    oldGroup_.Panes.Add(oldPane_);
                }

                dockableWindow4.Controls.Add(SectionMeasurementsDialog.Instance);
                ToggleDockablePane(oldPane_);
            }
            catch (Exception exception_)
            {
                // A failure in any of the steps above is only logged and is not shown to the user.
                Logger.Get<MainForm_Ribbon>().Exception(exception_, "Reinitialization of measurements manager failed.");
            }
        }

        private void PuMenuMainPlaceStartNode_Click(object sender, EventArgs e)
        {
            MAPVXGisViewer.PlaceStartNode();
        }

        private void PuMenuMainScaleImage_Click(object sender, EventArgs e)
        {
            MAPVXGisViewer.ScaleImage();
        }

        private void puMenuMainExplodeSections_Click(object sender, EventArgs e)
        {
            MAPVXGisViewer.ExplodeSections();
        }

        private void lengthToWinCanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolClick("LENGTH_TO_WINCAN");
        }

        private void PuMenuMainJoinSections_Click(object sender, EventArgs e)
        {
            MAPVXGisViewer.JoinSections();
        }

        private void PuMenuMainRotateAll_Click(object sender, EventArgs e)
        {
            // Only the viewer's mode flag changes here. The rotation itself is left to how the
            // viewer handles gisRotateAll.
            MAPVXGisViewer.m_ExtendedMode = ExtendedViewerMode.gisRotateAll;
        }

        private void PuMenuMainShiftAll_Click(object sender, EventArgs e)
        {
            // As with rotation, only the mode flag is set, here to gisMoveAll.
            MAPVXGisViewer.m_ExtendedMode = ExtendedViewerMode.gisMoveAll;
        }

        private void RibbonFormClosing(object sender, FormClosingEventArgs e)
        {
            // Ribbon customization is ended before anything else is saved or closed.
            ribbonCustomization.TerminateRibbonCustomization();

            // save GUI
            try
            {
                // The dock layout is written to the layout path plus binaryPostfix. Errors are
                // swallowed so that a failed write never blocks closing.
                dockManager.SaveAsBinary(WinCan_Settings.DockManagerLayout + binaryPostfix);
            }
            catch
            {
            }

            // When the project has unsaved changes, the save dialog decides. Cancel sets e.Cancel
            // and returns before any shutdown step, so the connector, layers and settings stay as
            // they were.
            if (MAPVXGisViewer.MustSaveEx())
            {
                using (var saveForm = new SaveProjectForm(MAPVXGisViewer))
                {
                    if (saveForm.ShowDialog() == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }

            // Communication is stopped only while connected, and always before the connector is
            // disposed.
            if (VxConnector.IsConnected)
            {
                VxConnector.StopCommunication();
            }

            gpsControl1.SaveSettings();
            VxConnector.Dispose();

            // Data links are removed before the layers they refer to are closed.
            GISDataLinker.RemoveAllLinks();
            MAPVXGisViewer.CloseAllLayers();

            // Screen placement and WinCan settings are saved last, after every layer is closed.
            clsScreenSettingsHelper.SaveScreenSettings(this, WinCan_Settings.ScreenSettingsPath);
            m_WinCanSettings.SaveSettings();
        }

        private void themeToWinCanToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MAPVXGisViewer.ThemetoWinCan();
        }

        private void resetManholesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The legend item's checked state decides whether the original manhole layer is
            // switched on or off.
            _vxLayersHandler.SwitchManholeOriginalLayer(puLegendResetManholes.Checked);
        }
        private void ultraDockManager1_PaneHidden(object sender, PaneHiddenEventArgs e)
        {
            // Only a pane that ended up closed updates its state button. Other hides leave the
            // button as it is.
            if (e.Pane.Closed)
            {
                UpdatePaneStateButton(e.Pane);
            }
        }

        /// <summary>
        /// Closing the about dialog unchecks the WINCANMAP popup tool in the Home tab's WinCan
        /// group.
        /// </summary>
        private void aboutDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            ((PopupMenuTool)tlbrManager.Ribbon.Tabs["Home"].Groups["WinCan"].Tools["WINCANMAP"]).InitializeChecked(false);
        }
        private void _templatesVieModelBuilder_TemplatesChanged(object sender, EventArgs e)
        {
            UpdateTemplates();
        }

        /// <summary>
        /// Changed templates may define other custom fields, so they are read again with the
        /// next VX data.
        /// </summary>
        private void UpdateTemplates()
        {
            VxConnector.LayerFieldsPovider.ClearCustomFields();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // The inclination plot follows the first selected VX object.
            _staticMap_SelectedObjectChanged(sender, e);
        }

        private void _vxLayersHandler_SectionMeasurementAdded(object sender, CDLAB.WinCan.MQ.Model.ReceivedSectionMeasurementEventArgs e)
        {
            // A measurement that arrives is shown at once as the newest one.
            _3dConnector_NewestMeasurementsReceived(sender, e);
        }

        private void puMenuMainFilterinWinCan_Click(object sender, EventArgs e)
        {
            _vxLayersHandler.FilterInWinCan();
        }

        private void ResetThemeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clearing the theme directory and saving it means later loads no longer use a custom
            // theme path. Layer properties are then reloaded from the settings directory.
            m_WinCanSettings.ThemeDirectoryPath = string.Empty;
            m_WinCanSettings.SaveSettings();
            WinCanLayer.LoadPropertiesFromDirectory(WinCan_Settings.SettingsDirectoryPath);
        }

        private void saveAsDefaultThemeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The current layer properties are stored under the theme name "default".
            WinCanLayer.SaveProperties("default");
        }

        private void saveThemeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A theme can only be saved for a chosen layer, so a null m_Layer shows an information
            // box instead of the dialog.
            if (WinCanLayer.m_Layer == null)
            {
                var caption_ = Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "saveThemeToolStripMenuItem_ClickTitle", "Layer not selected");
                var marker_ = Translation.Txt("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "saveThemeToolStripMenuItem_ClickMessage", "Please select layer which you want save first.");
                VXMessageBox.Show(this, marker_, caption_, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The dialog starts with the layer caption as its first argument and an empty
                // string as its second.
                using (var dialog = new Forms.Themes.SaveThemeDialog(WinCanLayer.m_Layer.Caption, ""))
                {
                    dialog.Layer = WinCanLayer;
                    dialog.ShowDialog();
                }
            }
        }

        private void loadThemeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (var dialog = new Forms.Themes.ThemeManagerForm())
            {
                dialog.Layer = WinCanLayer;
                dialog.ShowDialog();
            }
        }

        private void saveThemeForAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only layers whose name starts with "WinCan_" are offered for saving a shared theme.
            using (var dialog_ = new Forms.Themes.SaveThemesForAllDialog(GISViewer.Items.Cast<TGIS_Layer>().Where(f => f.Name.StartsWith("WinCan_")).ToList(), m_WinCanSettings))
            {
                if (dialog_.ShowDialog() == DialogResult.OK)
                {
                    VXMessageBox.Show(this, "Theme has been saved");
                }
            }
        }

        private void loadThemeForAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (var dialog_ = new Forms.Themes.LoadThemesForAllDialog(WinCanLayer, m_WinCanSettings))
            {
                if (dialog_.ShowDialog() == DialogResult.OK)
                {
                    // ProjectTheme changes only when the dialog returns OK; any other result keeps
                    // the previous theme path.
                    ProjectTheme = dialog_.ProjectThemeFullPath;
                }
            }
        }

        private void RegisterCustomMenuTools()
        {
            // Registers two extra ribbon tools, each given this form.
            _customMenuTools.Add(new DdmsCleanUpMenuTool(this));
            _customMenuTools.Add(new PrilavexExportMenuTool(this));
        }

        private void RibbonCustomizationsAfterCustomizationDialogClosed(object sender, AfterRibbonCustomizationDialogClosedEventArgs e)
        {
            // The ribbon is refreshed whatever the dialog result. Only on OK is customization
            // ended, and errors from that are ignored.
            UpdateRibbonAfterCustomization();
            if (e.DialogResult == DialogResult.OK)
            {
                try
                {
                    ribbonCustomization.TerminateRibbonCustomization();
                }
                catch
                {
                }
            }
        }

        private void LoadRibbonCustomization()
        {
            // The user name comes from the argument after "/user". For example, "app.exe /user
            // tech1" loads "tech1.xml". When "/user" is the last argument, or absent, the file is
            // "default.xml".
            var commandLineArgs = Environment.GetCommandLineArgs();
            string userName = "default";
            for (int i = 0; i < commandLineArgs.Length; i++)
            {
                if (commandLineArgs[i] == "/user")
                {
                    if (commandLineArgs.Length <= i + 1)
                    {
                        break;
                    }
                    userName = commandLineArgs[i + 1];
                    break;
                }
            }

            ribbonCustomization.FileName = userName + ".xml";
            ribbonCustomization.UpdateRibbonCustomization();

            // After the customization is loaded, both snap buttons are unchecked, so snapping
            // starts off. A missing tool, or one that is not a StateButtonTool, is skipped through
            // the null checks.
            var snapNodeButton_ = tlbrManager.Tools.All.Cast<ToolBase>().FirstOrDefault(t => t.Key == "SNAP_NODE") as StateButtonTool;
            if (snapNodeButton_?.Checked == true)
            {
                snapNodeButton_.Checked = false;
            }

            var snapNodeAdvButton_ = tlbrManager.Tools.All.Cast<ToolBase>().FirstOrDefault(t => t.Key == SnapNodeAdvKey) as StateButtonTool;
            if (snapNodeAdvButton_?.Checked == true)
            {
                snapNodeAdvButton_.Checked = false;
            }
        }

        private void MainForm_Ribbon_Activated(object sender, EventArgs e)
        {
            // For each visible toolbar docked at the top whose parent container is not visible,
            // that container is brought to the front when the form is activated.
            foreach (var bar in tlbrManager.Toolbars.Where(x => x.VisibleResolved && x.DockedPosition == DockedPosition.Top))
            {
                if (!bar.UIElement.Control.Parent.Visible)
                {
                    bar.UIElement.Control.Parent.BringToFront();
                }
            }
        }

        private void OnCsChanged()
        {
            // The ruler tools need a coordinate system with a nonzero EPSG code. A null CS or an
            // EPSG of 0 disables all four tools.
            bool enabled = GISViewer.CS != null && GISViewer.CS.EPSG != 0;
            RootToolsCollection tools = this.tlbrManager.Tools;
            tools["TOOLS_RULER"].SharedProps.Enabled = enabled;
            tools["TOOLS_RULER_MEASURE_RECTANGLE"].SharedProps.Enabled = enabled;
            tools["TOOLS_RULER_MEASURE_CIRCLE"].SharedProps.Enabled = enabled;
            tools["TOOLS_RULER_MEASURE_POLYGON"].SharedProps.Enabled = enabled;
        }
        private void statusBarMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The cast assumes a measurement tool is active. The Opening handler below cancels the
            // menu when it is not, so these items are only reachable in that case.
            var menuItem = e.ClickedItem.Name;
            switch (menuItem)
            {
                case "tsmCopyLength":
                    Clipboard.SetText(((BaseMeasurementTool)MAPVXGisViewer.ActionTool).Length);
                    break;
                case "tsmCopyArea":
                    Clipboard.SetText(((BaseMeasurementTool)MAPVXGisViewer.ActionTool).Area);
                    break;
                // Any other item does nothing.
                default:
                    return;
            }
        }

        private void statusBarMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu opens only while a measurement tool is active. Each copy item is enabled
            // only when its text is not blank, so a length with no area enables just Copy Length.
            var tool = MAPVXGisViewer.ActionTool as BaseMeasurementTool;
            if (tool != null)
            {
                tsmCopyLength.Enabled = !String.IsNullOrWhiteSpace(tool.Length);
                tsmCopyArea.Enabled = !String.IsNullOrWhiteSpace(tool.Area);
            }
            else
            {
                e.Cancel  = true;
            }
        }

        private void PuLegendReimportLayer_Click(object sender, EventArgs e)
        {
            // Reimports the selected layer into the VX coordinate system as a new shapefile beside
            // the old one. For example, "pipes.shp" with EPSG 2056 becomes "pipes_2056.shp". The
            // new layer replaces the old one, snapping layers are reset, and the map is redrawn.
            TGIS_Layer layer = MAPVXGisViewer.SelectionLayer;

            try
            {
                // A null or non-vector layer throws here. The catch below logs the error and shows
                // a message, and no layer is changed.
                TGIS_Shape shp = ((TGIS_LayerVector)layer).FindFirst();
                int vxEpsgCode = _vxLayersHandler.VxCoordinateSystem.EPSG;

                string newLayerPath = Path.Combine(Path.GetDirectoryName(layer.Path), $"{Path.GetFileNameWithoutExtension(layer.Path)}_{vxEpsgCode}.shp");
                // The export is given a lookup that fetches each GIS object from VxConnector by
                // the key passed in.
                WinCanLayer.ExportLayer(shp, newLayerPath, _vxLayersHandler.VxCoordinateSystem, layer, pk => VxConnector.GetGisObject(pk));
                WinCanLayer.AddLayer(newLayerPath);
                WinCanLayer.RemoveLayer(layer);
                SetSnappingLayers();
                GISViewer.InvalidateWholeMap();
                // The project is saved only when the viewer's ProductName is not empty.
                if (!String.IsNullOrEmpty(GISViewer.ProductName))
                {
                    MAPVXGisViewer.SaveProject();
                }
            }
            catch (Exception exception)
            {
                Logger.Get("CDLAB.App.WinCanMap.VX.MainForm_Ribbon").Exception(exception, "Cannot reimport layer with VX coordinate system");
                VXMessageBox.Show(Translation.Msg("CDLAB.App.WinCanMap.VX.MainForm_Ribbon", "CannotConvertCoordinateSystem", "Cannot reimport layer with VX coordinate system"));
            }
        }
        private void LegendContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With no layer path the reimport item keeps whatever visibility it had before.
            if (MAPVXGisViewer.SelectionLayer?.Path != null)
            {
                // Web tile layers can never be reimported, so the item is hidden and the rest of
                // the menu setup is skipped.
                if (MAPVXGisViewer.SelectionLayer.Path.ToLower().Contains("webtiles")) {
                    this.puLegendReimportLayer.Visible = false;
                    return;
                }
                string extension_ = null;
                try
                {
                    extension_ = Path.GetExtension(MAPVXGisViewer.SelectionLayer.Path);
                }
                catch (ArgumentException argumentException_)
                {
                    // If the path is invalid, extension_ stays null, and the check below then
                    // hides the reimport item.
                    Logger.Get<MainForm_Ribbon>().Exception(argumentException_, $"Cannot get extension of layer path. Path: {MAPVXGisViewer.SelectionLayer.Path}");
                }

                // Reimport is offered only for a shapefile whose coordinate system differs from
                // the VX one.
                puLegendReimportLayer.Visible = !MAPVXGisViewer.SelectionLayer.CS.IsSame(_vxLayersHandler.VxCoordinateSystem) && (extension_?.EndsWith("shp") ?? false);
            }
            if (GISLegend.GIS_Layer?.Name == "WinCan_Manholes")
            {
                // The reset manholes item is inserted at index 2 for the WinCan_Manholes layer and
                // removed for all others.
                puLegend.Items.Insert(2, puLegendResetManholes);
            }
            else
            {
                puLegend.Items.Remove(puLegendResetManholes);
            }

            if (GISLegend.GIS_Layer?.Name == "WinCan_OriginalManholes")
            {
                // Show Data is removed for the original manholes layer and inserted at index 1 for
                // every other layer.
                puLegend.Items.Remove(puLegendShowData);
            }
            else
            {
                puLegend.Items.Insert(1, puLegendShowData);
            }
        }

        private void UndoManagerUndoEmptyStateChanged(object sender, EventArgs e)
        {
            // The UNDO button is enabled only while the undo stack is not empty. A missing tool is
            // skipped.
            var tool_ = tlbrManager.Tools["UNDO"];
            if (tool_ != null)
            {
                var tag_ = (ButtonToolTag)tool_.SharedProps.Tag;
                tool_.SharedProps.Enabled = !UndoManager.IsUndoEmpty;
            }
        }

        private void UndoManagerRedoEmptyStateChanged(object sender, EventArgs e)
        {
            // The REDO button mirrors the redo stack in the same way.
            var tool_ = tlbrManager.Tools["REDO"];
            if (tool_ != null)
            {
                var tag_ = (ButtonToolTag)tool_.SharedProps.Tag;
                tool_.SharedProps.Enabled = !UndoManager.IsRedoEmpty;
            }
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose call, not when
            // finalizing.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion
    }
}
