/*
 * Shows the attributes, linked data, joined records and coordinates of the map shapes in a
 * selection, and lets the user edit them and commit the edits. ShowData copies the shapes into
 * m_currentSelection, lists their Uids and selects the first item; the list's selection handler
 * sets m_currentshape and calls RenderShape, which refills every grid and clears the
 * pending-change lists. Cell-change handlers record edited row indices in m_infoCommitModel and
 * m_linkedDataChangeList and enable Commit and Revert. OnCommitClick writes those rows back
 * through a VX command or a layer command, while Revert simply renders the shape again. The public
 * viewer, linker and VxConnector members are assigned from outside before the handlers that use
 * them run.
 */
using CDLAB.Core;
using CDLAB.Core.UI.MessageDialogs;
using CDLAB.WinCan;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Features.NodePoint;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Shapes;
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using PeldeVex.Features.Helpers;
using PeldeVex.Features.LinkData;
using PeldeVex.Features.ReversibleCommands.LayerShapeCommands;
using PeldeVex.Features.ReversibleCommands.VxShapeCommands;
using PeldeVex.Features.ShapeData;
using PeldeVex.Forms.ShapeInfo;
using PeldeVex.Integration.VX;
using Translation = CDLAB.Core.Translation;

namespace PeldeVex
{
    public partial class ShapeInfoControl : UserControl
    {
        /// <summary>
        /// Scope passed as the first argument to every Translation.Txt lookup in this class, so all
        /// the keys below are looked up under it.
        /// </summary>
        private const string CLASS_NAME = "TORLATIX.App.ValvaRiaMap.VX.ShapeInfoControl";

        #region private fields

        /// <summary>
        /// Localized column headers and node-point row names, looked up once when the instance is
        /// created.
        /// </summary>
        private readonly string COLUMN_NAME = Translation.Txt(CLASS_NAME, "columnName", "Name");
        private readonly string COLUMN_FIELD_NAME = Translation.Txt(CLASS_NAME, "columnFieldName", "Field Name");
        private readonly string COLUMN_VALUE = Translation.Txt(CLASS_NAME, "columnValue", "Value");
        private readonly string coverName = Translation.Txt(CLASS_NAME, "coverName", "Cover");
        private readonly string chamberName = Translation.Txt(CLASS_NAME, "chamberName", "Chamber");
        /// <summary>
        /// Read and restored only in RenderCurrentSelection, which holds it at dsNone while it
        /// selects the first list item from code.
        /// </summary>
        private DataShapeModeType m_ShapeMode;
        /// <summary>
        /// Holds the row indices of edited attribute rows and coordinate rows. It is built over the
        /// two grids' Rows collections, filled by the CellValueChanged handlers, and cleared by
        /// RenderShape, ShowData and a completed commit.
        /// </summary>
        private InfoCommitModel m_infoCommitModel;
        /// <summary>
        /// Row indices of edited linked-data rows, each index stored once; CommitLinkedDataChanges
        /// consumes the list and then clears it.
        /// </summary>
        private ArrayList m_linkedDataChangeList = new ArrayList();
        /// <summary>
        /// Checked together with m_linkedDataChangeList when deciding whether the linked-data grid
        /// may disable Commit and Revert.
        /// </summary>
        private bool _linkedDataChanged = false;
        /// <summary>
        /// The text-box editor that currently has EditCtr_KeyPress attached. It is kept so the
        /// handler can be detached before another editor is hooked, or when the control's handle is
        /// destroyed.
        /// </summary>
        private DataGridViewTextBoxEditingControl _tmpTextBoxEditCtr = null;
        /// <summary>
        /// Value type of the cell whose edit began most recently. The CellBeginEdit handlers set
        /// it, and EditingControlShowing reads it to decide whether to filter keys.
        /// </summary>
        private Type _tmpCellEditType = null;

        #endregion private fields

        /// <summary>
        /// Used to check the VX connection before commits and geometry resets, and to send select
        /// messages and update batches.
        /// </summary>
        public VxConnector VxConnector { get; internal set; }

        #region public fields

        /// <summary>
        /// The shape whose data the grids show. When it is null, RenderShape only clears the
        /// attribute grid and the list.
        /// </summary>
        public TGIS_Shape m_currentshape;
        /// <summary>
        /// Shapes of the current selection in list order. The list view's item index is used
        /// directly as an index into this list.
        /// </summary>
        public ArrayList m_currentSelection;
        /// <summary>
        /// Map viewer used for selection, zooming, centering and layer lookup, and as the owner
        /// form passed to the commands.
        /// </summary>
        public MAPVXGisViewer m_MAPVXGisViewer;
        /// <summary>
        /// Optional. When it is null, RenderFields skips the linked-data tab entirely.
        /// </summary>
        public GisDataLinker m_gisDataLinker;

        #endregion

        public ShapeInfoControl()
        {
            // Must run first, because UpdateTranslations and the commit model below use controls
            // created by the designer code.
            InitializeComponent();

            UpdateTranslations();

            // Handle destruction detaches the key filter from any editor that is still hooked.
            HandleDestroyed += ShapeInfoControl_HandleDestroyed;

            // The model receives the Rows collections of the attribute grid and the coordinate
            // grid. The linked-data grid is tracked separately in m_linkedDataChangeList.
            m_infoCommitModel = new InfoCommitModel(shapeDataGridView.Rows, dataGridViewGISData.Rows);
        }

        /// <summary>
        /// Detaches the key filter and then unsubscribes itself, so it runs only once.
        /// </summary>
        private void ShapeInfoControl_HandleDestroyed(object sender, EventArgs e)
        {
            ClearTmpTextBoxEditCtrEvents();
            HandleDestroyed -= ShapeInfoControl_HandleDestroyed;
        }

        /// <summary>
        /// Replaces the designer's button, tab and menu texts with localized ones. The three
        /// deselect entries share a single lookup.
        /// </summary>
        private void UpdateTranslations()
        {
            btnCenterOnShape.Text = Translation.Txt(
                CLASS_NAME,
                "btnCenterOnShape",
                "Center on Shape"
                );

            btnZoomToShape.Text = Translation.Txt(
                CLASS_NAME,
                "btnZoomToShape",
                "Zoom to Shape"
                );

            btnFlashShape.Text = Translation.Txt(
                CLASS_NAME,
                "btnFlashShape",
                "Flash Shape"
                );

            btnShowInVx.Text = Translation.Txt(
                CLASS_NAME,
                "btnShowInVx",
                "Show in VX"
                );

            tabPageLinkedData.Text = Translation.Txt(
                CLASS_NAME,
                "tabPageLinkedDataText",
                "Linked data"
                );

            tabPageGISData.Text = Translation.Txt(
                CLASS_NAME,
                "tabPageGISDataText",
                "GIS data"
                );
            tabPageObjectData.Text = Translation.Txt(
                CLASS_NAME,
                "tabPageObjectDataText",
                "Base data"
                );

            tsDeleteShape.Text = Translation.Txt(
                CLASS_NAME,
                "tsDeleteShape",
                "Delete shape"
                );

            var deseleteText = Translation.Txt(
                CLASS_NAME,
                "tsDeselectShape",
                "Deselect shape"
                );
            deselectToolStripMenuItem.Text = deseleteText;
            deselectToolStripMenuItem1.Text = deseleteText;
            btnDeselect.Text = deseleteText;
        }

        /// <summary>
        /// Fills the coordinate grid for one shape. A shape with no points, or one whose geometry
        /// can be neither taken from its model nor parsed from WKT, gets an empty list. For a node
        /// shape on a VX layer, the cover and chamber points become the first named rows. The same
        /// number of leading points is then skipped from GetGisDataRows so those points are not
        /// listed twice. Example: a cover and a chamber both present give two named rows, then
        /// points.Skip(2) supplies the rest.
        /// </summary>
        private void UpdateGisData(TGIS_Shape gisShape)
        {
            var gisDataRowItems = new List<GisDataRowItem>();
            var isCoverAndChamber = false;
            var isM = false;
            int nodepointCount = 0;
            bool allowEditByCursor = false;

            if (gisShape.PointsSize == 0)
            {
                dataGridViewGISData.DataSource = gisDataRowItems;
                return;
            }

            // Prefers the model geometry attached to the shape's TagPointer and falls back to
            // parsing the shape's own WKT.
            var modelShape = RenderedShapeGeometry.GetModelShape(gisShape.TagPointer as IGisObject);
            var wktShape = modelShape ?? ShapeWKT.Parse(gisShape.ToWKT());

            if(wktShape == null)
            {
                dataGridViewGISData.DataSource = gisDataRowItems;
                return;
            }

            if (wktShape is INodePointRetrievable nodePointRetrievable && VxLayersHandler.IsWinCanLayer((TGIS_LayerVector)gisShape.Layer))
            {
                var cover = NodeShapePointHelper.Cover.GetPoint(nodePointRetrievable);
                var chamber = NodeShapePointHelper.Chamber.GetPoint(nodePointRetrievable);

                // Only the cover row carries the measurement, truncated to an int.
                if (cover.HasValue)
                {
                    gisDataRowItems.Add(new GisDataRowItem
                    {
                        Name = coverName, X = cover.Value.X, Y = cover.Value.Y, Z = cover.Value.Z, M = (int)wktShape.Measurement,
                    });
                }

                if (chamber.HasValue)
                {
                    // True only when no cover row was added, which leaves the chamber as row 0.
                    // The value is later applied as row 0's ReadOnly flag.
                    allowEditByCursor = gisDataRowItems.Count == 0;
                    gisDataRowItems.Add(new GisDataRowItem
                    {
                        Name = chamberName, X = chamber.Value.X, Y = chamber.Value.Y, Z = chamber.Value.Z,
                    });
                }

                isCoverAndChamber = gisDataRowItems.Count > 0;

                // The number of named rows, used below to skip that many leading geometry points.
                nodepointCount = gisDataRowItems.Count;
                isM = (int)wktShape.Measurement != 0;
            }

            var points = GetGisDataRows(gisShape, modelShape);

            // With no node points, nodepointCount is 0 and every point is listed.
            foreach(var point in points.Skip(nodepointCount))
            {
                gisDataRowItems.Add(point);
                // The M column becomes visible if any listed point has a positive M or the node's
                // measurement is non-zero.
                isM |= point.M > 0;
            }

            dataGridViewGISData.DataSource = gisDataRowItems;

            // The Name column is shown only for ValvaRia node shapes that have a cover or chamber
            // row.
            dataGridViewGISData.Columns["NameColumn"].Visible = isCoverAndChamber;
            dataGridViewGISData.Columns["MColumn"].Visible = isM;

            // Row 0 ends up read-only only for a node that has a chamber and no cover. In every
            // other case it is set editable.
            if (dataGridViewGISData.Rows.Count > 0)
            {
                dataGridViewGISData.Rows[0].ReadOnly = allowEditByCursor;
            }
        }

        /// <summary>
        /// With a model shape, returns its points in order and puts the measurement on the first
        /// point only. Otherwise it reads every point of every part of the map shape into one flat
        /// list, so part boundaries are dropped. Example: parts of 3 and 2 points give 5 rows,
        /// indices 0–4.
        /// </summary>
        private static List<GisDataRowItem> GetGisDataRows(TGIS_Shape gisShape, ShapeWKT modelShape)
        {
            if (modelShape != null)
            {
                return modelShape.Points.Select((point, index) => new GisDataRowItem
                {
                    X = point.X, Y = point.Y, Z = point.Z, M = index == 0 ? (int)modelShape.Measurement : 0
                }).ToList();
            }

            var rows = new List<GisDataRowItem>();
            // Points are read between Lock(TGIS_Lock.Projection) and Unlock, and every path
            // through the loops reaches the Unlock below.
            gisShape.Lock(TGIS_Lock.Projection);

            for (var p = 0; p < gisShape.GetNumParts(); p++)
            {
                for (var i = 0; i < gisShape.GetPartSize(p); i++)
                {
                    var point = gisShape.GetPoint3D(p, i);
                    rows.Add(new GisDataRowItem { X = point.X, Y = point.Y, Z = point.Z, M = point.M });
                }
            }

            gisShape.Unlock();
            return rows;
        }

        /// <summary>
        /// Binds an empty list, just as UpdateGisData does for shapes without points.
        /// </summary>
        private void ClearGisData()
        {
            var gisDataItems = new List<GisDataRowItem>();
            dataGridViewGISData.DataSource = gisDataItems;
        }

        #region private methods

        /// <summary>
        /// Shows the linked-data tab only when the shape's layer has a link; otherwise it removes
        /// the tab and returns before touching the grid. Linked rows are matched by comparing the
        /// shape's primary field, and the additional field when one is configured, as strings
        /// against the linked table. Every column of every matching row becomes a name/value row.
        /// Example: 2 matches with 4 columns each give 8 rows.
        /// </summary>
        private void RenderLinkedField(TGIS_Shape myshape)
        {
            if (!m_gisDataLinker.CheckLayerLink(myshape.Layer))
            {
                if (tabControl1.Controls.Contains(tabPageLinkedData))
                {
                    tabControl1.Controls.Remove(tabPageLinkedData);
                }
                return;
            }
            else
            {
                if (!tabControl1.Controls.Contains(tabPageLinkedData))
                {
                    tabControl1.Controls.Add(tabPageLinkedData);
                }
            }

            // Clear the DataGridView
            linkedDataGridView.Columns.Clear();

            // Now we need to add the names and wew need to add the value
            // So, add the columns
            linkedDataGridView.Columns.Add("Name", COLUMN_NAME);
            linkedDataGridView.Columns.Add("Value", COLUMN_VALUE);
            // Hidden column that CommitLinkedDataChanges reads to split a qualified name. Rows
            // added here supply only the name and value cells.
            linkedDataGridView.Columns.Add("OriginalFieldName", string.Empty);
            linkedDataGridView.Columns["OriginalFieldName"].Visible = false;

            //Now add the rows
            //Retrieve the linked data
            var linkedData = m_gisDataLinker.GetLinkedData(myshape.Layer.Caption);
            var link = m_gisDataLinker.GetLink(myshape.Layer.Caption);

            // With no link entry, the columns are set but no rows are added.
            if (link == null)
                return;

            EnumerableRowCollection<DataRow> linkedRows;

            if (string.IsNullOrEmpty(link.AdditionalPrimaryField))
            {
                // The `as string` cast turns a non-string field value into null, which matches
                // only linked rows whose field is also null.
                string primarylookupValue = myshape.GetField(link.PrimaryField) as string;
                linkedRows = linkedData
                    .AsEnumerable()
                    .Where(r => r.Field<string>(link.LinkedField) == primarylookupValue);
            }
            else
            {
                string primarylookupValue = myshape.GetField(link.PrimaryField) as string;
                string secondarylookupValue = myshape.GetField(link.AdditionalPrimaryField) as string;
                linkedRows = linkedData
                    .AsEnumerable()
                    .Where(r => r.Field<string>(link.LinkedField) == primarylookupValue
                                && r.Field<string>(link.LinkedAdditionalField) == secondarylookupValue);
            }

            //So, now simply loop through the columns and dump it on the HDG
            foreach (DataRow linkedRow in linkedRows)
            {
                foreach (DataColumn colName in linkedData.Columns)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    row.Cells.AddRange(new DataGridViewTextBoxCell
                    {
                        Value = colName.ColumnName, ValueType = typeof(string)
                    },
                                       new DataGridViewTextBoxCell
                    {
                        Value = linkedRow[colName.ColumnName], ValueType = typeof(string)
                    });

                    linkedDataGridView.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Lists the shape's fields as name/value rows. The hidden third column keeps the field
        /// name for the commit; the linked-data tab follows the shape's layer.
        /// </summary>
        private void RenderFields(TGIS_Shape myshape)
        {
            shapeDataGridView.Columns.Clear();
            shapeDataGridView.Columns.Add("Name", COLUMN_FIELD_NAME);
            shapeDataGridView.Columns.Add("Value", COLUMN_VALUE);
            shapeDataGridView.Columns.Add("OriginalFieldName", string.Empty);
            shapeDataGridView.Columns["Name"].ReadOnly = true;
            shapeDataGridView.Columns["OriginalFieldName"].Visible = false;

            // Adds one row per layer field, in field order. The field's NewName is used for both
            // the visible name and the hidden name.
            for (int i = 0; i < myshape.Layer.Fields.Count; i++)
            {
                string fieldName = myshape.Layer.FieldInfo(i).NewName;
                shapeDataGridView.Rows.Add(fieldName, myshape.GetField(fieldName), fieldName);
            }

            if (m_gisDataLinker != null)
            {
                RenderLinkedField(myshape);
            }
        }

        /// <summary>
        /// Any previous hook is removed first, so the key filter is attached to at most one editor,
        /// and only while a cell typed as double is being edited.
        /// </summary>
        private void EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ClearTmpTextBoxEditCtrEvents();

            if(_tmpCellEditType != null && _tmpCellEditType == typeof(double) && e.Control is DataGridViewTextBoxEditingControl editCtr)
            {
                editCtr.KeyPress += EditCtr_KeyPress;
                _tmpTextBoxEditCtr = editCtr;
            }
        }

        private void ClearTmpTextBoxEditCtrEvents()
        {
            if(_tmpTextBoxEditCtr != null)
            {
                _tmpTextBoxEditCtr.KeyPress -= EditCtr_KeyPress;
                _tmpTextBoxEditCtr = null;
            }
        }

        /// <summary>
        /// Lets control keys, digits and the current culture's decimal separator through and
        /// swallows every other key. Example: with "," as the separator, both "." and "-" are
        /// swallowed.
        /// </summary>
        private void EditCtr_KeyPress(object sender, KeyPressEventArgs e)
        {
            if(Char.IsControl(e.KeyChar))
                return;

            if(Char.IsDigit(e.KeyChar))
                return;

            if (NumberFormatInfo.CurrentInfo.NumberDecimalSeparator == e.KeyChar.ToString())
                return;

            e.Handled = true;
        }

        /// <summary>
        /// Lists every shape of the detail layer whose key field equals the master value: one grid
        /// row per shape and one column per field. The filter is built as field='value' with single
        /// quotes doubled, so a value A'1 on field KEY becomes KEY='A''1'.
        /// </summary>
        private void RenderDetailFields(TGIS_LayerVector detaillayer, string detaillayerdetailfieldname,
                                        string masterfieldvalue)
        {
            // Clear the DataGridView
            gisDataGridView.Columns.Clear();

            for (int i = 0; i < detaillayer.Fields.Count; i++)
            {
                gisDataGridView.Columns.Add(detaillayer.FieldInfo(i).NewName, detaillayer.FieldInfo(i).NewName);
            }

            TGIS_Shape shape;
            TGIS_LayerVectorEnumerator enumerator =
                detaillayer.Loop(TGIS_Utils.GisWholeWorld(), detaillayerdetailfieldname + "='" + masterfieldvalue?.Replace("'", "''") + "'").GetEnumerator();
            while (enumerator.MoveNext())
            {
                shape = enumerator.GetCurrent();
                string[] structarray = new string[shape.Layer.Fields.Count];
                int j;
                for (j = 0; j < shape.Layer.Fields.Count; j++)
                {
                    // Each field value is converted with ToString, so the grid holds text only.
                    structarray[j] = shape.GetField(shape.Layer.FieldInfo(j).NewName).ToString();
                }
                gisDataGridView.Rows.Add(structarray);
            }
            gisDataGridView.AllowUserToAddRows = false;
        }

        /// <summary>
        /// Finds the first master shape whose key field equals the value and lists its fields as
        /// name/value rows. If nothing matches, the grid is left with no columns.
        /// </summary>
        private void renderMasterFields(TGIS_LayerVector masterlayer, string masterlayerfieldname,
                                        string masterfieldvalue)
        {
            // Clear the DataGridView
            gisDataGridView.Columns.Clear();
            // Now we need to add the names and wew need to add the value
            // So, add the columns

            TGIS_Shape shape = masterlayer.FindFirst(TGIS_Utils.GisWholeWorld(),
                                                     masterlayerfieldname + "='" + masterfieldvalue?.Replace("'", "''") + "'");

            if (shape != null)
            {
                gisDataGridView.Columns.Add("Name", COLUMN_NAME);
                gisDataGridView.Columns.Add("Value", COLUMN_VALUE);
                string[] structarray = null;
                for (int i = 0; i < shape.Layer.Fields.Count; i++)
                {
                    structarray = new[] { shape.Layer.FieldInfo(i).NewName, shape.GetField(shape.Layer.FieldInfo(i).NewName).ToString() };
                    gisDataGridView.Rows.Add(structarray);
                }
            }
            gisDataGridView.AllowUserToAddRows = false;
        }

        /// <summary>
        /// Rebuilds every view of m_currentshape: the attributes and linked data, then the join
        /// grid, then the coordinates. Clearing the change lists and disabling Commit and Revert
        /// comes last, so the freshly shown values become the new baseline. Revert depends on
        /// exactly this.
        /// </summary>
        private void RenderShape()
        {
            if (m_currentshape == null)
            {
                shapeDataGridView.Columns.Clear();
                selectedShapesList.Items.Clear();
                return;
            }

            RenderFields(m_currentshape);

            string[] joinpriarray;
            string joinprimary = "";
            string joinprimarykeyname = "";
            string lookupValue = "";
            string joinforeignname = "";
            string joinforeignkeyname = "";

            TGIS_LayerVector masterlayer = null;
            TGIS_LayerVector detaillayer = null;
            listBox1.Items.Clear();
            // JoinPrimary and JoinForeign are read as "layer.field" pairs. Example: "Pipes.ID" and
            // "Points.PIPE_ID" on the Pipes layer show the Points shapes whose PIPE_ID equals this
            // shape's ID, while on the Points layer they show the matching Pipes record.
            if (m_currentshape.Layer.JoinPrimary != "")
            {
                listBox1.Items.Add(m_currentshape.Layer.JoinPrimary);
                listBox1.Items.Add(m_currentshape.Layer.JoinForeign);
                joinpriarray = m_currentshape.Layer.JoinPrimary.Split('.');
                var joinforeinarray = m_currentshape.Layer.JoinForeign.Split('.');
                joinprimary = joinpriarray[0];
                joinprimarykeyname = joinpriarray[1];
                joinforeignname = joinforeinarray[0];
                joinforeignkeyname = joinforeinarray[1];
                if (m_currentshape.Layer.Name == joinprimary)
                {
                    lookupValue = m_currentshape.GetField(joinprimarykeyname).ToString();
                    detaillayer = (TGIS_LayerVector)m_MAPVXGisViewer.GISViewer.Get(joinforeignname);
                    if (detaillayer != null)
                    {
                        gisDataGridView.Visible = true;
                        RenderDetailFields(detaillayer, joinforeignkeyname, lookupValue);
                    }
                }
                else if (m_currentshape.Layer.Name == joinforeignname)
                {
                    lookupValue = m_currentshape.GetField(joinforeignkeyname).ToString();
                    masterlayer = (TGIS_LayerVector)m_MAPVXGisViewer.GISViewer.Get(joinprimary);
                    if (masterlayer != null)
                    {
                        gisDataGridView.Visible = true;
                        renderMasterFields(masterlayer, joinprimarykeyname, lookupValue);
                    }
                }
                else
                {
                    gisDataGridView.Visible = false;
                }
            }
            else
            {
                gisDataGridView.Visible = false;
            }

            UpdateGisData(m_currentshape);

            m_infoCommitModel.ShapeDataChangeList.Clear();
            m_infoCommitModel.GisChangeList.Clear();

            btnCommit.Enabled = false;
            btnRevert.Enabled = false;
        }

        /// <summary>
        /// Called only with a non-empty m_currentSelection. It fills the list, makes the first
        /// shape current and sets the caption from that shape's layer name.
        /// </summary>
        private void RenderCurrentSelection()
        {
            selectedShapesList.Items.Clear();
            for (int i = 0; i < m_currentSelection.Count; i++)
            {
                selectedShapesList.Items.Add(((TGIS_Shape)m_currentSelection[i]).Uid.ToString());
            }

            m_currentshape = (TGIS_Shape)m_currentSelection[0];

            Text = Translation.Txt(
                CLASS_NAME,
                "CaptionShapeInformation",
                "Shape Information - {0}",
                m_currentshape.Layer.Name);

            // Selecting item 0 from code raises SelectedIndexChanged, which updates the counter
            // and renders the shape. The mode stays at dsNone during that call and is restored
            // afterwards.
            DataShapeModeType ShapeMode = m_ShapeMode;
            m_ShapeMode = DataShapeModeType.dsNone;
            selectedShapesList.Items[0].Selected = true;
            m_ShapeMode = ShapeMode;
        }

        /// <summary>
        /// Acts only when exactly one item is selected, so an event fired by deselection changes
        /// nothing. Example: selecting the third of five items shows "3 of 5".
        /// </summary>
        private void SelectedShapesList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (selectedShapesList.SelectedIndices.Count == 1)
            {
                int i = selectedShapesList.SelectedIndices[0];

                tsText.Text = Translation.Txt(
                    CLASS_NAME,
                    "SelectedIndex",
                    "{0} of {1}",
                    i + 1, // indexing begins in zero
                    selectedShapesList.Items.Count);

                m_currentshape = (TGIS_Shape)m_currentSelection[i];

                RenderShape();
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Replaces the whole selection and discards pending attribute and coordinate changes. An
        /// empty input clears every grid, resets the counter to "0 of 0" and disables the shape
        /// buttons. Otherwise the list is rebuilt and its first shape is rendered.
        /// </summary>
        public void ShowData(IEnumerable<TGIS_Shape> shapeList)
        {
            m_currentSelection = new ArrayList();

            shapeList.ForEach(x => m_currentSelection.Add(x));

            m_infoCommitModel.ShapeDataChangeList.Clear();
            m_infoCommitModel.GisChangeList.Clear();

            if (m_currentSelection.Count == 0)
            {
                shapeDataGridView.Columns.Clear();
                selectedShapesList.Items.Clear();
                linkedDataGridView.Columns.Clear();
                Text = Translation.Txt(CLASS_NAME,
                                       "CaptionShapeInformationEmpty",
                                       "Shape Information");

                tsText.Text = Translation.Txt(
                    CLASS_NAME,
                    "SelectedIndex",
                    "{0} of {1}",
                    0,
                    0);
                ClearGisData();
                // The chained assignment gives all six shape buttons the same value.
                btnFlashShape.Enabled =
                    btnCenterOnShape.Enabled =
                        btnZoomToShape.Enabled =
                             btnShowInVx.Enabled =
                                btnDeselect.Enabled =
                                    btnRegenerateGeometry.Enabled = false;
            }
            else
            {
                shapeDataGridView.Columns.Clear();
                linkedDataGridView.Columns.Clear();
                RenderCurrentSelection();
                btnFlashShape.Enabled =
                    btnCenterOnShape.Enabled =
                        btnZoomToShape.Enabled =
                             btnShowInVx.Enabled =
                                btnDeselect.Enabled =
                                    btnRegenerateGeometry.Enabled = true;
            }
        }
        #endregion

        #region private event handlers

        private void ShapeInfoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Block the appliation from closing
            // and only hide it.
            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// Edits still open are ended first, so their CellValueChanged events record them before
        /// the change lists are checked. Linked data is committed before that check and does not
        /// depend on it. If VX is disconnected the method returns with the lists and buttons
        /// unchanged, so the user can retry.
        /// </summary>
        private void OnCommitClick(object sender, EventArgs e)
        {
            if (m_currentshape == null)
                return;

            if (shapeDataGridView.IsCurrentCellInEditMode)
            {
                shapeDataGridView.EndEdit();
            }

            if (dataGridViewGISData.IsCurrentCellInEditMode)
            {
                dataGridViewGISData.EndEdit();
            }

            if (linkedDataGridView.IsCurrentCellInEditMode)
            {
                linkedDataGridView.EndEdit();
            }

            CommitLinkedDataChanges();

            if (m_infoCommitModel.ShapeDataChangeList.Count == 0 && m_infoCommitModel.GisChangeList.Count == 0)
            {
                btnCommit.Enabled = false;
                btnRevert.Enabled = false;
                return;

            }

            // ValvaRia layers are saved through a VX command and need an open connection. Other
            // layers are written to the shape and the layer directly.
            if (VxLayersHandler.IsWinCanLayer((TGIS_LayerVector)m_currentshape.Layer))
            {
                if (VxConnector.IsConnected == false)
                {
                    var localizedMessage = Translation.Txt(
                        CLASS_NAME,
                        "MissingVXConnectionMessage",
                        "Missing connection to ValvaRia VX");

                    MessageBox.Show(
                        this,
                        localizedMessage);

                    return;
                }

                var cmd = new InfoControlCommitVxCommand(m_currentshape, m_infoCommitModel, m_MAPVXGisViewer.MainForm);

                cmd.Execute();

                if (!String.IsNullOrEmpty(cmd.ErrorMessage))
                {
                    VXMessageBox.Show(cmd.ErrorMessage);
                }
            }
            else
            {
                // Attribute rows are written only for names the layer still has. If a value is
                // rejected, a message is shown and the method returns; fields already set stay set
                // and the change lists remain.
                for (var i = 0; i < m_infoCommitModel.ShapeDataChangeList.Count; i++)
                {
                    // The change list stores boxed row indices, which are converted back to int
                    // here.
                    var r = Convert.ToInt32(m_infoCommitModel.ShapeDataChangeList[i]);

                    if (m_currentshape.Layer.FindField(shapeDataGridView.Rows[r].Cells[0].Value.ToString()) != -1)
                    {
                        try
                        {
                            m_currentshape.SetField(shapeDataGridView.Rows[r].Cells[0].Value.ToString(),
                                                    shapeDataGridView.Rows[r].Cells[1].Value);
                        }
                        catch (Exception)
                        {
                            MessageBox.Show(
                                Translation.Txt(CLASS_NAME, "ErrorInvalidValue",
                                                "Invalid value for field {0}",
                                                shapeDataGridView.Rows[r].Cells[0].Value));
                            return;
                        }
                    }
                }

                InfoControlCommitLayerCommand cmd;

                // Cells 3 and 4 are the Z and M columns (Name, X, Y, Z, M). If any row has a
                // non-null, non-zero Z or M, 3D points are committed; otherwise 2D points are.
                // Example: every Z and M equal to 0 gives TGIS_Point values.
                if (dataGridViewGISData.Rows.OfType<DataGridViewRow>()
                        .Any(
                            row => (row.Cells.Count > 3 && (row.Cells[3].Value != null && (double)row.Cells[3].Value != 0))
                                   || (row.Cells.Count > 4 && row.Cells[4].Value != null && (double)row.Cells[4].Value != 0)))
                {
                    var gisData = dataGridViewGISData.Rows.OfType<DataGridViewRow>()
                                                     .Select(ShapeInfoControlHelpers.DataGridRowToPoint3D)
                                                     .OfType<TGIS_Point3D>().ToList();

                    cmd = new InfoControlCommitLayerCommand(m_currentshape,
                                                            gisData,
                                                            m_infoCommitModel.ShapeDataChangeList,
                                                            m_MAPVXGisViewer.MainForm);
                }
                else
                {
                    var gisData = dataGridViewGISData.Rows.OfType<DataGridViewRow>()
                                                     .Select(ShapeInfoControlHelpers.DataGridRowToPoint)
                                                     .OfType<TGIS_Point>().ToList();

                    cmd = new InfoControlCommitLayerCommand(m_currentshape,
                                                            gisData,
                                                            m_infoCommitModel.ShapeDataChangeList,
                                                            m_MAPVXGisViewer.MainForm);
                }

                cmd.Execute();

                // The layer's grid is refreshed only when its TagPointer is a LayerDataControl.
                var source = m_currentshape.Layer.TagPointer as LayerDataControl;

                source?.RefreshGrid();

                m_MAPVXGisViewer.GISViewer.Update();
            }

            m_infoCommitModel.ShapeDataChangeList.Clear();
            m_infoCommitModel.GisChangeList.Clear();

            btnCommit.Enabled = false;
            btnRevert.Enabled = false;
        }

        /// <summary>
        /// For each edited linked row, a name of the form "prefix.field" whose hidden cell holds
        /// "field" is split into prefix and field. Example: name "Other.Depth" with original
        /// "Depth" gives the additional part "Other" and the field "Depth". Otherwise the name cell
        /// itself is the field. The linked row is looked up by the primary field only, and the
        /// update is sent only if such a row exists.
        /// </summary>
        private void CommitLinkedDataChanges()
        {
            for (int i = 0; i < m_linkedDataChangeList.Count; i++)
            {
                int r = Convert.ToInt32(m_linkedDataChangeList[i]);
                DataGridViewRow row = linkedDataGridView.Rows[r];
                string cellName = row.Cells[0].Value.ToString();
                string cellOriginalFieldName = row.Cells[2].Value?.ToString();
                string fieldNameAdditional = string.Empty;
                if (!string.IsNullOrEmpty(cellOriginalFieldName))
                {
                    fieldNameAdditional = cellName.Replace("." + cellOriginalFieldName, string.Empty);
                }

                var link = m_gisDataLinker.GetLink(m_currentshape.Layer.Caption);
                string lookupValue = m_currentshape.GetField(link.PrimaryField) as string;
                string fieldname = string.IsNullOrEmpty(fieldNameAdditional) ?
                    linkedDataGridView.Rows[r].Cells[0].Value.ToString() :
                    linkedDataGridView.Rows[r].Cells[2].Value.ToString();
                DataRow data = m_gisDataLinker.GetLinkedData(m_currentshape.Layer.Caption)
                                             .AsEnumerable()
                                             .FirstOrDefault(
                                                             r1 =>
                                                             r1.Field<string>(link.LinkedField) == lookupValue);

                if (data != null)
                {
                    object value = linkedDataGridView.Rows[r].Cells[1].Value;
                    m_gisDataLinker.UpdateField(m_currentshape.Layer.Caption,
                                                lookupValue,
                                                fieldNameAdditional,
                                                fieldname,
                                                value);
                }
            }

            m_linkedDataChangeList.Clear();
        }

        /// <summary>
        /// Revert re-renders the shape from its stored values, which drops the grid edits and the
        /// change lists.
        /// </summary>
        private void Button2_Click(object sender, EventArgs e)
        {
            RenderShape();
        }

        private void tsExtent_Click(object sender, EventArgs e)
        {
            m_MAPVXGisViewer.Selection.Zoom(m_currentshape);
        }

        private void tsCenter_Click(object sender, EventArgs e)
        {
            m_MAPVXGisViewer.GISViewer.Center = m_currentshape.Centroid();
        }

        private void tsFlash_Click(object sender, EventArgs e)
        {
            m_currentshape.Flash(2, 100);
        }

        private void btnShowInVx_Click(object sender, EventArgs e)
        {
            // Holding Ctrl while clicking passes allowMultiple as true.
            bool allowMultiple = (ModifierKeys & Keys.Control) == Keys.Control;
            m_MAPVXGisViewer.LocateVX(m_currentshape, allowMultiple);
        }

        private void dataGridViewGISData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Each coordinate row index is recorded once, and the first change enables Commit and
            // Revert.
            if (m_infoCommitModel != null && !m_infoCommitModel.GisChangeList.Contains(e.RowIndex))
            {
                m_infoCommitModel.GisChangeList.Add(e.RowIndex);
                btnCommit.Enabled = true;
                btnRevert.Enabled = true;
            }
        }

        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_infoCommitModel.ShapeDataChangeList.Contains(e.RowIndex))
            {
                m_infoCommitModel.ShapeDataChangeList.Add(e.RowIndex);
                btnCommit.Enabled = true;
                btnRevert.Enabled = true;
            }
        }

        /// <summary>
        /// Disables Commit and Revert only when nothing has been recorded, as when an edit ends
        /// without changing its value.
        /// </summary>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (m_infoCommitModel.ShapeDataChangeList.Count == 0 && m_infoCommitModel.GisChangeList.Count == 0)
            {
                btnCommit.Enabled = false;
                btnRevert.Enabled = false;
            }
        }

        /// <summary>
        /// Cancels both the error and the edit, so an unparseable entry such as text in the X
        /// column goes back to the cell's previous value.
        /// </summary>
        private void DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.Cancel = true;
            (sender as DataGridView)?.CancelEdit();
        }

        /// <summary>
        /// Clicking an item runs the selection handler even if that item is already selected, which
        /// re-renders the shape and drops its pending edits.
        /// </summary>
        private void listView1_MouseClick(object sender, MouseEventArgs e)
        {
            if (selectedShapesList.GetItemAt(e.X, e.Y) != null)
            {
                SelectedShapesList_SelectedIndexChanged(selectedShapesList, e);
            }
            if (m_infoCommitModel.ShapeDataChangeList.Count == 0 && m_infoCommitModel.GisChangeList.Count == 0)
            {
                btnCommit.Enabled = false;
                btnRevert.Enabled = false;
            }
        }

        /// <summary>
        /// Records the cell's ValueType; a double-typed cell such as X makes EditingControlShowing
        /// attach the key filter.
        /// </summary>
        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            _tmpCellEditType = (sender as DataGridView)?.Rows[e.RowIndex].Cells[e.ColumnIndex].ValueType;
        }

        private void dataGridView1_CancelRowEdit(object sender, QuestionEventArgs e)
        {
            if (m_infoCommitModel.ShapeDataChangeList.Count == 0 && m_infoCommitModel.GisChangeList.Count == 0)
            {
                btnCommit.Enabled = false;
                btnRevert.Enabled = false;
            }
        }

        /// <summary>
        /// Sends a select message for the entity behind the current shape when its TagPointer is an
        /// IGisObject. A warning box appears first if VX is disconnected.
        /// </summary>
        private void btnPosition_Click(object sender, EventArgs e)
        {
            if (VxConnector.IsConnected == false)
            {
                var localizedMessage = Translation.Txt(
                        CLASS_NAME,
                        "MissingVXConnectionMessage",
                        "Missing connection to ValvaRia VX");

                MessageBox.Show(
                    this,
                    localizedMessage);
            }

            var gisObject = m_currentshape.TagPointer as IGisObject;
            if (gisObject != null)
            {
                VxConnector.SendSelectEntityMessage(gisObject);
            }
        }

        private void tsDeleteShape_Click(object sender, EventArgs e)
        {
            if (m_currentshape == null)
            {
                return;
            }

            // Read-only layers are refused. VX layers are deleted through a VX command, and all
            // other layers through a layer command.
            if (VxLayersHandler.IsReadonly(m_currentshape.Layer))
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME,
                                    "CantDeleteLayer",
                                    "Selected layer is marked as readonly. Delete operation is forbidden."));
                return;
            }

            if (VxLayersHandler.IsWinCanLayer((TGIS_LayerVector)m_currentshape.Layer))
            {
                var cmd = new DeleteVxShapeCommand(m_currentshape, m_MAPVXGisViewer.MainForm);
                cmd.Execute();
            }
            else
            {
                var cmd = new DeleteLayerShapeCommand(m_currentshape, m_MAPVXGisViewer.MainForm);
                cmd.Execute();
            }
        }

        private void ListViewKeyUp(object sender, KeyEventArgs e)
        {
            // Pressing Delete in the shape list deselects the current shape rather than deleting
            // it.
            if(e.KeyCode == Keys.Delete)
                DeselectShape();
        }

        private void DeselectShapeClick(object sender, EventArgs e)
        {
            DeselectShape();
        }

        /// <summary>
        /// The checks run in order: read-only layer, then user confirmation, then VX connection.
        /// The reset is sent only if all three pass.
        /// </summary>
        private void RegenerateCoordinates(object sender, EventArgs e)
        {
            if(m_currentshape == null)
                return;

            if (VxLayersHandler.IsReadonly(m_currentshape.Layer))
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME,
                                                "CantRegenerateCoordinates",
                                                "Selected layer is marked as readonly. Delete operation is forbidden."));
                return;
            }

            string title = Translation.Txt(
                CLASS_NAME,
                "HandleClearAllCoordinate_Title",
                "Clear all coordinates");

            var dialogResult = MessageBox.Show(
                Translation.Txt(CLASS_NAME,
                                "HandleClearAllCoordinate_Message",
                                "This operation cannot be reverted. Do you really want to proceed"),
                title,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (dialogResult != DialogResult.Yes)
                return;

            if (!VxConnector.IsConnected)
            {
                MessageBox.Show(MAPVXGisViewer.MissingVXConnectionMessage);
                return;
            }

            ExecuteRegenarateCoordinates();
        }

        private void ExecuteRegenarateCoordinates()
        {
            // Only the layer named "WinCan_Manholes" is sent as a manhole; any other layer is
            // sent as a sewer section.
            EntityType type = m_currentshape.Layer.Name == "WinCan_Manholes" ? EntityType.Sewer_Manhole_ShapeWKT : EntityType.Sewer_Section_ShapeWKT;
            // The batch item names these two fields, so it carries the object's id and sets the
            // shape WKT to null.
            const string shape_field_name = "OBJ_Shape_WKT";
            const string id_field_name = "OBJ_PK";

            var batchItems = new UpdateBatch();

            var gisObject = m_currentshape.TagPointer as IGisObject;
            // A shape with no IGisObject tag sends nothing.
            if (gisObject == null)
                return;
            var parameters = new Dictionary<string, object>
            {
                {id_field_name, gisObject.Id},
                {shape_field_name, null}
            };

            batchItems.AddItem(type, parameters);
            VxConnector.SendBatchToWinCanVX(batchItems);
        }

        /// <summary>
        /// Clears the current shape's selection flag on the map, then rebuilds the panel from the
        /// viewer's SelectedShapes.
        /// </summary>
        private void DeselectShape()
        {
            if(m_currentshape != null)
                m_currentshape.IsSelected = false;
            
            ShowData(m_MAPVXGisViewer.Selection.SelectedShapes);
        }

        private void LinkedDataGridView_CancelRowEdit(object sender, QuestionEventArgs e)
        {
            // Linked-data counterpart of dataGridView1_CancelRowEdit, checking only the linked
            // change list and its flag.
            if (m_linkedDataChangeList.Count == 0 && !_linkedDataChanged)
            {
                btnCommit.Enabled = false;
                btnRevert.Enabled = false;
            }
        }

        private void LinkedDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Each linked row index is recorded once, and the first change enables Commit and
            // Revert.
            if (!m_linkedDataChangeList.Contains(e.RowIndex))
            {
                m_linkedDataChangeList.Add(e.RowIndex);
                btnCommit.Enabled = true;
                btnRevert.Enabled = true;
            }
        }

        private void LinkedDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Disables the buttons only when no linked change is recorded and the flag is not set.
            if (m_linkedDataChangeList.Count == 0 && !_linkedDataChanged)
            {
                btnCommit.Enabled = false;
                btnRevert.Enabled = false;
            }
        }

        private void LinkedataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Same recording as dataGridView1_CellBeginEdit, so double-typed linked cells also get
            // the key filter.
            _tmpCellEditType = (sender as DataGridView)?.Rows[e.RowIndex].Cells[e.ColumnIndex].ValueType;
        }

        #endregion private event handlers
    }
}
