/*
 * A side-panel user control that lets the user create a new TAB draw layer, pick a point style for
 * new points, and choose manhole or section items that have no shape. Selecting in either list,
 * switching tabs, or calling UpdateSelectedItemWithoutShape all end by writing
 * Gis.SelectedItemWithMissingShape. Only the list on the visible tab is used, and the Draw tab or
 * a hidden control clears the selection. The owner must assign Gis before the user interacts with
 * the control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CDLAB.Core;
using PeldeVex.Forms.Draw;

using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Shared;
using System.IO;
using TatukGIS.NDK;

namespace PeldeVex.Forms
{
    public partial class WinCanDrawControl : UserControl
    {
        #region CONSTANTS
        /// <summary>
        /// Scope key for Translation.Txt; its text names ValvaRiaDrawControl rather than
        /// WinCanDrawControl, so changing it changes which translation entries are found.
        /// </summary>
        private const string CLASS_NAME = "PeldeVex.Forms.ValvaRiaDrawControl";
        #endregion

        /// <summary>
        /// Dereferenced without a null check by every handler; only the hidden branch of
        /// UpdateSelectedItemWithoutShape tests it.
        /// </summary>
        public MAPVXGisViewer Gis;

        public WinCanDrawControl()
        {
            InitializeComponent();
            InitializeTranslations();
        }

        private void InitializeTranslations()
        {
            addDrawLayerFileBtn.Text = Translation.Txt(CLASS_NAME, "addDrawLayerFileBtn", "Add New Draw Layer File");
            // Tab pages are looked up by their designer Name, so renaming a page there makes this
            // indexer return null and the assignment throw.
            mainTabControl.TabPages["drawTab"].Text = Translation.Txt(CLASS_NAME, "drawTab", "Draw");
            mainTabControl.TabPages["manholeTab"].Text = Translation.Txt(CLASS_NAME, "manholeTab", "Manholes");
            mainTabControl.TabPages["sectionTab"].Text = Translation.Txt(CLASS_NAME, "sectionTab", "Sections");
            pointStylesTab.Text = Translation.Txt(CLASS_NAME, "pointStylesTab", "Point Styles");
            lineStylesTab.Text = Translation.Txt(CLASS_NAME, "lineStylesTab", "Line Styles");
            StyleOptionsGroupBox.Text = Translation.Txt(CLASS_NAME, "StyleOptionsGroupBox", "Style Options");
        }

        public void Clearlists()
        {
            lbsections.Items.Clear();
            lbManholes.Items.Clear();
        }

        private void BtnAddDrawLayer_Click(object sender, EventArgs e)
        {
            // The extension test is case-sensitive, so a name ending in ".TAB" closes the dialog
            // without creating a layer.
            if (saveFileDialog.ShowDialog() == DialogResult.OK && Path.GetExtension(saveFileDialog.FileName) == ".tab")
            {
                var drawLayer = new TGIS_LayerTAB
                {
                    Path = saveFileDialog.FileName,
                };

                // Attribute schema for drawn items; the numbers are field width and decimals, e.g.
                // ItemAngle holds up to 16 digits with none after the point.
                drawLayer.AddField("ItemName", TGIS_FieldType.String, 32, 0);
                drawLayer.AddField("ItemStyle", TGIS_FieldType.String, 32, 0);
                drawLayer.AddField("ItemAngle", TGIS_FieldType.Number, 16, 0);
                drawLayer.AddField("LabelText", TGIS_FieldType.String, 256, 0);

                // Save layer
                drawLayer.SaveAll();
                // The file is written before the layer joins the viewer, then its display
                // parameters are reset to defaults.
                Gis.GISViewer.Add(drawLayer);
                drawLayer.ParamsList.Clear();
                drawLayer.ParamsList.ClearAndSetDefaults();
                Gis.Update();
                // Resets the active point style to "Demo1" whatever is selected in the style list.
                Gis.NewPointStyle = "Demo1";
            }
        }

        private void PointStylesListView_Click(object sender, EventArgs e)
        {
            if (pointStylesListView.SelectedItems.Count != 0)
            {
                Gis.NewPointStyle = pointStylesListView.SelectedItems[0].Text;
                label1.Text = pointStylesListView.SelectedItems[0].Text;
                // Takes the image by the item's index, so styleImagesList must be filled in the
                // same order as the list view.
                pictureBox1.Image = styleImagesList.Images[pointStylesListView.SelectedIndices[0]];
            }
        }
       
        private void lbManholes_Click(object sender, EventArgs e)
        {
            if (lbManholes.SelectedItems.Count != 0)
            {
                // Uses a direct cast, whereas the change handlers use "as" and pass null for other
                // item types.
                Gis.SelectedItemWithMissingShape = (MissingShapeItem)lbManholes.SelectedItems[0];
            }
        }


        private void LbManholes_SelectedValueChanged(object sender, EventArgs e)
        {
            // Ignored when the Manholes tab is not showing, so a data source change there keeps
            // the other tab's selection.
            if (mainTabControl.SelectedTab == manholeTab)
            {
                Gis.SelectedItemWithMissingShape = lbManholes.SelectedItem as MissingShapeItem;
            }
        }

        private void LbSections_SelectedValueChanged(object sender, EventArgs e)
        {
            if (mainTabControl.SelectedTab == sectionTab)
            {
                // An empty list clears the selection instead of leaving the previous item.
                if (lbsections.Items.Count == 0)
                {
                    Gis.SelectedItemWithMissingShape = null;
                    return;
                }

                Gis.SelectedItemWithMissingShape = lbsections.SelectedItem as MissingShapeItem;
            }
        }

        private void Lbsections_Click(object sender, EventArgs e)
        {
            if (lbsections.SelectedItems.Count != 0)
            {
                Gis.SelectedItemWithMissingShape = (MissingShapeItem)lbsections.SelectedItems[0];
            }
        }

        /// <summary>
        /// Also called directly by UpdateSelectedItemWithoutShape with a null sender; selecting the
        /// Draw tab clears the selection.
        /// </summary>
        private void MainTabControl_TabIndexChanged(object sender, EventArgs e)
        {
            if (mainTabControl.SelectedTab == manholeTab)
            {
                LbManholes_SelectedValueChanged(sender, e);
            }
            else if (mainTabControl.SelectedTab == sectionTab)
            {
                LbSections_SelectedValueChanged(sender, e);
            }
            else
            {
                Gis.SelectedItemWithMissingShape = null;
            }
        }

        public void UpdateSelectedItemWithoutShape()
        {
            // A visible control re-applies the current tab's choice; a hidden one clears it when
            // Gis is set.
            if (Visible)
            {
                MainTabControl_TabIndexChanged(null, EventArgs.Empty);
            }
            else
            {
                if (Gis != null)
                {
                    Gis.SelectedItemWithMissingShape = null;
                }
            }
        }
    }
}
