/*
 * Runs a union of the shapes selected in a MAPVXGisViewer from a small option dialog. The
 * constructor and every Activated event pick a preview picture from the first selected shape's
 * type, and Activated resets all options to their defaults. The radio buttons switch between
 * writing into the selection layer and a named output layer. Clicking OK calls ShapeUnion, which
 * merges the selection, stores the result and optionally deletes the source shapes.
 */
using System;
using TatukGIS.NDK;

namespace PeldeVex
{
    public partial class ShapeUnionForm : System.Windows.Forms.Form
    {
        #region Constants

        private const string CLASS_NAME = "TORLATIX.App.ValvaRiaMap.VX.ShapeUnionForm";

        #endregion

        MAPVXGisViewer m_MAPVXGISViewer;

        public ShapeUnionForm(MAPVXGisViewer p_viewer)
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(
                System.Windows.Forms.Application.ExecutablePath);
            // The viewer must be stored before CheckGeomtryType, which reads its selection.
            m_MAPVXGISViewer = p_viewer;


            CheckGeomtryType();

            // Translated texts replace the captions set by the designer code.
            Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "frmTitle", "Union Shapes");

            gbSettings.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "gbSettings", "Settings");
            gbOutputOptions.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "gbOutputOptions", "Output Options");
            rbCurrentLayer.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "rbCurrentLayer", "Save Result in Current Layer");
            rbNewLayer.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "rbNewLayer", "Save Result in New Layer");
            lbNewLayerName.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lbNewLayerName", "New Layer Name");
            cbCopyAttributes.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "cbCopyAttributes", "Copy Fields from First Object");
            cbKeepOldObjects.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "cbKeepOldObjects", "Keep old Objects");
        }
        /// <summary>
        /// Check the Selection GeometryType
        /// </summary>
        public void CheckGeomtryType()
        {
            // Point and MultiPoint share image 5; shape types not listed leave the current picture
            // unchanged.
            switch (m_MAPVXGISViewer.Selection.GetFirstSelected().ShapeType)
            {
                case TGIS_ShapeType.Point:
                    pbImage.Image = imageList1.Images[5];
                    break;

                case TGIS_ShapeType.MultiPoint:
                    pbImage.Image = imageList1.Images[5];
                    break;

                case TGIS_ShapeType.Arc:
                    pbImage.Image = imageList1.Images[1];
                    break;

                case TGIS_ShapeType.Polygon:
                    pbImage.Image = imageList1.Images[8];
                    break;
            }
        }
        /// <summary>
        /// Union Methode
        /// </summary>
        public void ShapeUnion()
        {
            TGIS_LayerAbstract selectionLayer = m_MAPVXGISViewer.SelectionLayer;
            if (selectionLayer == null)
                return;
            // The topology object is disposed only at the end of this method, after the viewer
            // update.
            TGIS_Topology m_Topology = new TGIS_Topology();
            // With the current layer chosen, the selection layer is cast to a vector layer;
            // otherwise the viewer supplies a layer named by the text box.
            TGIS_LayerVector m_OutputLayer = (this.rbCurrentLayer.Checked ? (TGIS_LayerVector)selectionLayer : m_MAPVXGISViewer.GetOutputLayer(this.tbNewLayerName.Text));

            TGIS_ShapeList m_Selection = new TGIS_ShapeList(CanSelect);
            m_Selection.AddRange(m_MAPVXGISViewer.Selection.SelectedShapesEnumerator);
            TGIS_Shape SelectedShape = m_Topology.UnionOnList(m_Selection, true);
            if (SelectedShape != null)
            {
                // Fields come from the first shape in the list built from the selection.
                if (this.cbCopyAttributes.Checked)
                {
                    TGIS_Shape FirstSelectedShape = m_Selection[0];
                    SelectedShape.CopyFields(FirstSelectedShape);
                }
                // The merged shape is deselected before it is added, so it does not join the
                // current selection.
                SelectedShape.IsSelected = false;
                m_OutputLayer.AddShape(SelectedShape, true);
            }

            // The selected source shapes are deleted unless the user chose to keep them.
            if (!cbKeepOldObjects.Checked)
            {
                m_MAPVXGISViewer.Selection.DeleteSelection();
            }

            m_MAPVXGISViewer.Update();
            m_Topology.Dispose();
        }

        /// <summary>
        /// Options are reset on each activation, so earlier choices do not carry over when the
        /// dialog is shown again.
        /// </summary>
        private void ShapeUnionForm_Activated(object sender, EventArgs e)
        {
            CheckGeomtryType();
            tbNewLayerName.Text = "";
            tbNewLayerName.Enabled = false;
            cbCopyAttributes.Checked = true;
            cbKeepOldObjects.Checked = false;
            rbCurrentLayer.Checked = true;
            rbNewLayer.Checked = false;
        }

        /// <summary>
        /// btnOk also has DialogResult.OK, so the form closes after the union runs.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            ShapeUnion();
        }

        /// <summary>
        /// Shared by both radio buttons. Saving to a new layer also checks Keep old objects and
        /// enables the name box; saving to the current layer clears both.
        /// </summary>
        private void rbClick(object sender, EventArgs e)
        {
            cbKeepOldObjects.Checked = rbNewLayer.Checked;
            tbNewLayerName.Enabled = rbNewLayer.Checked;
            // A name the user already typed is kept; an empty box gets a default, e.g. selection
            // layer "Roads" gives "Roads_union".
            if (rbNewLayer.Checked && tbNewLayerName.Text == "")
            {
                tbNewLayerName.Text = m_MAPVXGISViewer.SelectionLayer.Name + "_union";
            }
        }
    }
}
