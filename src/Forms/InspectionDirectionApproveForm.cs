/*
 * Lists map shapes whose inspection direction needs review and sends the user's choices to an
 * InspectionDirectionApproveHandler. Each row keeps its shape in the hidden first column, and rows
 * are matched to incoming shapes by the Id of the Section in the shape's TagPointer. For each row
 * the user must click View first, which zooms the map to that shape and enables that row's Invert
 * and Approve buttons. Invert marks the row as flipped and asks the handler to invert the
 * inspection. Approve removes the row, and the form closes once no rows are left. The handler is
 * also told when the form closes.
 */
using CDLAB.Core;
using CDLAB.WinCan.CommonBase.DataGridViewButtonCellExtension;
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PeldeVex.Integration.VX;
using PeldeVex.Properties;

namespace PeldeVex.Forms
{
    public partial class InspectionDirectionApproveForm : Form
    {
        /// <summary>
        /// Passed as the first argument to every Translation.Txt call here, along with a key and
        /// the default English text.
        /// </summary>
        private const string CLASS_NAME = "CDLAB.App.WinCanMap.VX." + nameof(InspectionDirectionApproveForm);

        /// <summary>
        /// Assigned only by the second constructor and called for zooming, inverting, approving and
        /// closing.
        /// </summary>
        private InspectionDirectionApproveHandler _inspDirHandler;
        /// <summary>
        /// Index of the one row whose Invert and Approve buttons are enabled; -1 means no row has
        /// been viewed yet.
        /// </summary>
        private int _lastViewedRow = -1;

        public InspectionDirectionApproveForm()
        {
            InitializeComponent();
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            InitGrid();
            if (!DesignMode)
            {
                InitTranslations();
            }
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the grid and translations are set up before
        /// the handler is stored.
        /// </summary>
        public InspectionDirectionApproveForm(InspectionDirectionApproveHandler inspDirHandler)
            : this()
        {
            _inspDirHandler = inspDirHandler;
        }

        private void InspectionDirectionApproveForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool forceClose = false;
            // The user is asked only while rows are still pending; answering No cancels the close
            // and keeps the form open.
            if (dgvSectionsToCheck.Rows.Count > 0)
            {
                if (MessageBox.Show(Translation.Txt(CLASS_NAME, "ApproveFormClosing",
                    "You have sections to approve. Closing this window now, will close Map also. Do you want to exit?"),
                        Translation.Txt(CLASS_NAME, "ApproveFormClosingTitle", "Sections not approved"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                forceClose = true;
                // Unsubscribing means any further FormClosing on this form will not show the
                // prompt or notify the handler again.
                this.FormClosing -= InspectionDirectionApproveForm_FormClosing;
            }
            // forceClose is true only when the user confirmed closing with rows still pending; it
            // is false when the grid is already empty.
            _inspDirHandler.FormClosing(forceClose);
        }

        /// <summary>
        /// A non-null empty list closes the form only if the grid is also empty. For example, an
        /// empty list while two rows are pending changes nothing.
        /// </summary>
        internal void UpdateGridWithShapes(IEnumerable<TatukGIS.NDK.TGIS_Shape> shapes)
        {
            // Should not review anymore
            if (shapes != null && !shapes.Any() && this.dgvSectionsToCheck.Rows.Count == 0)
            {
                Close();
                return;
            }
            // Shapes that match an existing row replace the shape stored there, and shapes with no
            // match are added as new rows.
            shapes.ForEach(shape => AddOrUpdateObject(shape));
        }
        private void InitTranslations()
        {
            Text = Translation.Txt(CLASS_NAME, "InspectionDirectionApproveFormName", "Suspicious laterals found");

            colObjectName.HeaderText = Translation.Txt(CLASS_NAME, "colObjectNameText", "Object name");
            colViewButton.HeaderText = Translation.Txt(CLASS_NAME, "colViewButtonText", "View");
            colInvertButton.HeaderText = Translation.Txt(CLASS_NAME, "colInvertButtonText", "Invert");
            colApproveButton.HeaderText = Translation.Txt(CLASS_NAME, "colApproveButtonText", "Approve");
        }

        private void InitGrid()
        {
            dgvSectionsToCheck.Rows.Clear();
            _lastViewedRow = -1;
        }

        private void AddOrUpdateObject(TatukGIS.NDK.TGIS_Shape shape)
        {
            var rows = dgvSectionsToCheck.Rows.Cast<DataGridViewRow>();
            Guid shapeId = ((shape.TagPointer as Section).Id);
            // Compares Section Ids rather than shape objects, so a new shape instance for the same
            // section updates its row instead of duplicating it.
            var shapeRow = rows.FirstOrDefault(row => (((row.Cells[colShape.Index].Value as TatukGIS.NDK.TGIS_Shape).TagPointer as Section).Id == shapeId));

            if (shapeRow != null)
            {
                // Only the stored shape changes, so the row keeps its button states and flipped
                // flag.
                shapeRow.Cells[colShape.Index].Value = shape;
            }
            else
            {
                SelectionRow selRow = new SelectionRow(shape);
                // ToGridRow fills only the shape and object name cells, and the button and flag
                // cells are set below.
                int index = dgvSectionsToCheck.Rows.Add(selRow.ToGridRow());

                (dgvSectionsToCheck[colViewButton.Index, index] as DataGridViewDisableButtonCell).Enabled = true;
                (dgvSectionsToCheck[colViewButton.Index, index] as DataGridViewDisableButtonCell).Value = Resources.general_zoom_16x16;

                (dgvSectionsToCheck[colInvertButton.Index, index] as DataGridViewDisableButtonCell).Enabled = false;
                (dgvSectionsToCheck[colInvertButton.Index, index] as DataGridViewDisableButtonCell).Value = Resources.icon_map_invert_direction_16x16;

                (dgvSectionsToCheck[colApproveButton.Index, index] as DataGridViewDisableButtonCell).Enabled = false;
                (dgvSectionsToCheck[colApproveButton.Index, index] as DataGridViewDisableButtonCell).Value = Resources.general_ok_16x16;

                dgvSectionsToCheck[colHasBeenFlipped.Index, index].Value = false;
            }
        }

        private void dgvSectionsToCheck_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            var dgv = sender as DataGridView;
            // Row -1 is the header and column 0 is the hidden shape column; only button cells that
            // are currently enabled react to a click.
            if (e.RowIndex >= 0 && e.ColumnIndex > 0 && dgv[e.ColumnIndex, e.RowIndex] is DataGridViewDisableButtonCell && (dgv[e.ColumnIndex, e.RowIndex] as DataGridViewDisableButtonCell).Enabled)
            {
                var shape = dgv.Rows[e.RowIndex].Cells[colShape.Index].Value as TatukGIS.NDK.TGIS_Shape;

                int colIndex = e.ColumnIndex;
                if (colIndex == this.colViewButton.Index)
                {
                    ViewSection(shape, e.RowIndex);
                }
                else if (colIndex == this.colInvertButton.Index)
                {
                    InvertSection(shape, e.RowIndex);
                }
                else if (colIndex == this.colApproveButton.Index)
                {
                    ApproveSection(e.RowIndex);
                }
            }
        }

        private void InvertSection(TatukGIS.NDK.TGIS_Shape shape, int index)
        {
            // Setting the flag here lets ApproveSection skip its warning for this row.
            dgvSectionsToCheck[this.colHasBeenFlipped.Index, index].Value = true;
            _inspDirHandler.InvertInspection(shape);
        }

        private void ViewSection(TatukGIS.NDK.TGIS_Shape shape, int index)
        {
            // Rows removed by approval are not reflected in _lastViewedRow, so this bound check
            // skips an index that is now past the end.
            if (_lastViewedRow >= 0 && _lastViewedRow < dgvSectionsToCheck.RowCount)
            {
                (dgvSectionsToCheck[colInvertButton.Index, _lastViewedRow] as DataGridViewDisableButtonCell).Enabled = false;
                (dgvSectionsToCheck[colApproveButton.Index, _lastViewedRow] as DataGridViewDisableButtonCell).Enabled = false;
            }
            (dgvSectionsToCheck[colInvertButton.Index, index] as DataGridViewDisableButtonCell).Enabled = true;
            (dgvSectionsToCheck[colApproveButton.Index, index] as DataGridViewDisableButtonCell).Enabled = true;

            // After this, only this row has Invert and Approve enabled. For example, viewing row 2
            // and then row 0 disables row 2's buttons and enables row 0's.
            _lastViewedRow = index;
            // Repaints the grid so the changed Enabled states show at once.
            dgvSectionsToCheck.Refresh();

            // Show the current section on the map
            _inspDirHandler.SelectAndZoom(shape);
        }

        private void ApproveSection(int rowIndex)
        {
            var hasBeenFlipped = dgvSectionsToCheck[this.colHasBeenFlipped.Index, rowIndex].Value;
            // If the user has not inverted this row, a confirmation is shown, and answering No
            // leaves the row in place.
            if(hasBeenFlipped is bool)
            {
                bool flipIsChecked = (bool)hasBeenFlipped;
                if(!flipIsChecked)
                {
                    if (MessageBox.Show(Translation.Txt(CLASS_NAME, "ApproveSectionFlipNotReviewed",
                                "Are you sure you want to approve the geometry without reviewing the opposite inspection direction?"),
                                Translation.Txt(CLASS_NAME, "ApproveSectionFlipNotReviewedTitle", "Warning"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                }

            }

            var shape = dgvSectionsToCheck[colShape.Index, rowIndex].Value as TatukGIS.NDK.TGIS_Shape;
            if (shape != null)
            {
                var section = shape.TagPointer as Section;
                if (section != null)
                {
                    // The handler approves the section's latest inspection by its Id, not the
                    // section itself.
                    _inspDirHandler.ApproveSection(section.LatestInspection.Id);
                }
            }
            // The row is removed even when the shape or section could not be read.
            dgvSectionsToCheck.Rows.RemoveAt(rowIndex);

            if (dgvSectionsToCheck.Rows.Count == 0)
            {
                // Closing with an empty grid goes through FormClosing without a prompt, so the
                // handler receives forceClose as false.
                this.Close();
            }
        }

        #region Model helper classes

        /// <summary>
        /// Reads the values for a new grid row from a shape, and ToGridRow returns them in grid
        /// column order: the shape for colShape, then ObjKey for colObjectName.
        /// </summary>
        private class SelectionRow
        {
            public TatukGIS.NDK.TGIS_Shape Shape { get; private set; }
            public Guid UID { get; private set; }
            public string ObjKey { get; private set; }
            public double Length { get; private set; }

            public SelectionRow(TatukGIS.NDK.TGIS_Shape shape)
            {
                Shape = shape;
                UID = (shape.TagPointer as Section).Id;
                // The object name shown in the grid is the shape's OBJ_Key field converted with
                // ToString.
                ObjKey = shape.GetField("OBJ_Key").ToString();
                Length = shape.Length();
            }

            internal object[] ToGridRow()
            {
                return new object[]
                {
                    this.Shape,
                    this.ObjKey
                };
            }
        }

        #endregion //Model helper classes
    }
}
