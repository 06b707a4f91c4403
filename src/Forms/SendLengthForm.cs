/*
 * Lists the given map shapes with their 2D and 3D lengths and, on a button press, writes one of
 * the two into each shape's length field and sends it to WinCan VX. The constructor turns every
 * shape into a SelectionRow and fills the grid from those rows. The 2D and 3D handlers set the
 * field, build one update batch from all rows and close the form. Cancel only closes, leaving the
 * shapes unchanged.
 */
using CDLAB.Core;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Forms
{
    public partial class SendLengthForm : Form
    {
        /// <summary>
        /// Context name for Translation.Txt lookups.
        /// </summary>
        private const string CLASS_NAME = "CDLAB.App.WinCanMap.VX.SendLengthForm";

        private VxConnector _vxConnector;
        private List<SelectionRow> _selectionRows;

        public SendLengthForm(VxConnector vxConnector, IReadOnlyList<TGIS_Shape> shapes)
        {
            _vxConnector = vxConnector;
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            InitTranslations();
            // Rows and grid are built only at run time, not in the designer.
            if (!DesignMode)
            {
                InitData(shapes);
                InitGrid();
            }
        }

        private void InitTranslations()
        {
            Text = Translation.Txt(CLASS_NAME, "frmTitle", "Send length to WinCan");
            btnCancel.Text = Translation.Txt(CLASS_NAME, "btnCancel", "Cancel");
            btn2D.Text = Translation.Txt(CLASS_NAME, "btn2D", "Send 2D length");
            btn3D.Text = Translation.Txt(CLASS_NAME, "btn3D", "Send 3D length");
            clmnObjectKey.HeaderText = Translation.Txt(CLASS_NAME, "clmnShapeUID", "Section Key");
            clmnLength2D.HeaderText = Translation.Txt(CLASS_NAME, "clmn2D", "2D length");
            clmnLength3D.HeaderText = Translation.Txt(CLASS_NAME, "clmn3D", "3D length");
        }

        private void InitData(IReadOnlyList<TGIS_Shape> shapes)
        {
            _selectionRows = shapes
                .Select(sh => new SelectionRow(sh))
                .ToList();
        }

        private void InitGrid()
        {
            dgvSelections.Rows.Clear();
            _selectionRows.ForEach(r => dgvSelections.Rows.Add(r.ToGridRow()));
        }

        /// <summary>
        /// Writes the rounded length into the shape itself; SendToWincan reads it back from there,
        /// so this must run first.
        /// </summary>
        private void SetLengthFields(bool use3DLength)
        {
            _selectionRows.ForEach(r =>
            r.Shape.SetField(
                FieldCodes.Section.OBJ_Length,
                use3DLength ? r.Length3D : r.Length2D)
            );
        }

        private void SendToWincan()
        {
            // One batch holds a Section item per row, so all shapes go out in a single call.
            var batch = new UpdateBatch();
            _selectionRows.ForEach(r => batch.AddItem(EntityType.Section, r.ToBatchItem()));
            _vxConnector.SendBatchToWinCanVX(batch);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btn2D_Click(object sender, EventArgs e)
        {
            SetLengthFields(false);
            SendToWincan();
            Close();
        }

        private void Btn3D_Click(object sender, EventArgs e)
        {
            SetLengthFields(true);
            SendToWincan();
            Close();
        }

        private class SelectionRow
        {
            public SelectionRow(TGIS_Shape shape)
            {
                Shape = shape;
                // Each shape must carry a Section in TagPointer; any other value makes the as cast
                // yield null and reading Id throws.
                UID = (shape.TagPointer as Section).Id;
                ObjKey = shape.GetField(FieldCodes.Section.OBJ_Key).ToString();
                // Lengths are rounded to three decimals, so 12.34567 becomes 12.346, and that
                // rounded value is what gets written and sent.
                Length2D = Math.Round(Vector3.GetShapeLength2D(shape), 3);
                Length3D = Math.Round(Vector3.GetShapeLength3D(shape), 3);
            }

            public TGIS_Shape Shape { get; private set; }
            public Guid UID { get; private set; }
            public string ObjKey { get; private set; }
            public double Length2D { get; private set; }
            public double Length3D { get; private set; }

            public object[] ToGridRow() => new object[]
            {
            ObjKey,
            Length2D.ToString("F3"),
            Length3D.ToString("F3")
            };

            /// <summary>
            /// Pairs the section Id as primary key with the length field as it stands on the shape
            /// at call time.
            /// </summary>
            public Dictionary<string, object> ToBatchItem() => new Dictionary<string, object>()
            {
            { SectionBatchProperties.OBJ_PK, UID },
            { SectionBatchProperties.OBJ_Length, Shape.GetField(FieldCodes.Section.OBJ_Length) },
            };
        }
    }
}
