/*
 * Runs a dialog that writes one value into one field of a vector layer's shapes, either all of
 * them or only the selected ones. Setting m_BulkUpdateLayer fills the field list and resets the
 * inputs. okButton_Click and both update paths read the layer from it, so it has to be set before
 * OK is pressed, and VxConnector has to be set for ValvaRia layers. On OK the inputs are checked,
 * then the work either goes to ValvaRia VX as one message per shape or goes straight into the
 * shapes. In the second case UpdateGisLayer parses the text once and GetNewValue turns it into
 * each shape's value.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using CDLAB.WinCan.MQ;
using TatukGIS.NDK;
using PeldeVex.Features.ShapeData;
using PeldeVex.Integration.VX;
using CDLAB.Core;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;

namespace PeldeVex.Forms
{
    public partial class BulkUpdateForm : Form
    {
        /// <summary>
        /// Scope key passed to every Translation.Txt call, so the captions and messages below are
        /// looked up under this one name.
        /// </summary>
        const string CLASS_NAME = "TORLATIX.App.ValvaRiaMap.VX.BulkUpdateForm";
        /// <summary>
        /// Target field name, read from the combo box text only when OK is pressed, so typing a
        /// name that is not in the list is allowed.
        /// </summary>
        public string m_Fieldname;
        /// <summary>
        /// Mirrors the text box; okButton_Click replaces an empty value with null, which
        /// GetNewValue then returns unchanged as the new value.
        /// </summary>
        public String m_FieldValueString;
        public TGIS_FieldType m_Fieldtype;
        /// <summary>
        /// Upper-case names that count as field references when the value text is parsed, filled by
        /// the m_BulkUpdateLayer setter.
        /// </summary>
        private StringCollection m_FieldCollection = new StringCollection();
        /// <summary>
        /// Parsed pieces of a string expression, rebuilt by UpdateGisLayer and walked in order by
        /// GetNewValue for every shape.
        /// </summary>
        private List<TBexpressionstackitem> m_TBexpressionstack = new List<TBexpressionstackitem>();
        private TGIS_LayerVector m_bulkUpdateLayer = null;

        public BulkUpdateForm()
        {
            InitializeComponent();
            
            // Ikon beállítása futó exe-ből
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            gbFieldName.Text = Translation.Txt(CLASS_NAME, "gbFieldName", "Field");
            gbValue.Text = Translation.Txt(CLASS_NAME, "gbValue", "New Value");
            cbSelectionOnly.Text = Translation.Txt(CLASS_NAME, "cbSelectionOnly", "Update Selection Only");
        }

        public TGIS_LayerVector m_BulkUpdateLayer
        {
            get { return m_bulkUpdateLayer; }
            set
            {
                m_bulkUpdateLayer = value;

                // The layer name fills the {0} placeholder of the translated title.
                this.Text = Translation.Txt(CLASS_NAME, "frmTitleWitnLayerName", "Update field: {0}", ((TGIS_Layer)m_bulkUpdateLayer).Name);
                comboBox1.Items.Clear();
                // GIS_LENGTH and GIS_NOW are added inside this loop, so they are recognised as
                // field names only when the layer has at least one field.
                for (int i = 0; i < m_bulkUpdateLayer.Fields.Count; i++)
                {
                    comboBox1.Items.Add(m_bulkUpdateLayer.FieldInfo(i).NewName);
                    m_FieldCollection.Add(m_bulkUpdateLayer.FieldInfo(i).NewName.ToUpper());
                    m_FieldCollection.Add("GIS_LENGTH");
                    m_FieldCollection.Add("GIS_NOW");
                }

                this.comboBox1.Text = "";
                this.textBox1.Clear();
                // The selection-only box starts checked exactly when the layer already has
                // selected shapes.
                this.cbSelectionOnly.Checked = m_bulkUpdateLayer.GetSelectedCount() != 0;
                m_Fieldname = "";
                m_FieldValueString = "";
            }
        }
        
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            m_FieldValueString = textBox1.Text;
        }

        private void checkfield() 
        {
            btnOk.Enabled = !(m_Fieldname == "");
        }


        /// <summary>
        /// Computes the value written to one shape. p_applystringexpression means the text was
        /// split into pieces. p_applyfield means the whole text names a field whose value is copied
        /// from the same shape. The field type comes from m_Fieldtype, which UpdateGisLayer sets
        /// beforehand.
        /// </summary>
        private object GetNewValue(TGIS_Shape p_shape, bool p_applystringexpression, bool p_applyfield) 
        {
            switch (m_Fieldtype)
            {
                case TGIS_FieldType.String:
                    // For a string field, an expression takes precedence over a plain field copy;
                    // with neither flag set, the typed text is used as it is.
                    if (p_applystringexpression || p_applyfield)
                    {
                        if (p_applystringexpression)
                        {
                            string l_abstractexprevalue = "";
                            // Example: the text NAME + "-" + ID, where NAME and ID are fields
                            // holding A1 and 7, gives the pieces NAME as a field, "-" as a value
                            // with its quotes trimmed, and ID as a field, producing A1-7.
                            foreach (TBexpressionstackitem item in m_TBexpressionstack)
                            {
                                switch (item.asfield)
                                {
                                    case "asfield":
                                        l_abstractexprevalue = l_abstractexprevalue + p_shape.GetField(item.itemstring).ToString();
                                        break;
                                    case "asvalue":
                                        l_abstractexprevalue = l_abstractexprevalue + item.itemstring.Trim('\"');
                                        break;
                                    case "asquery":
                                        l_abstractexprevalue = l_abstractexprevalue + "queryresult";
                                        break;
                                }
                            }

                            return l_abstractexprevalue;
                        }
                        else
                        {
                            return p_shape.GetField(m_FieldValueString).ToString();
                        }
                    }
                    else
                    {
                        return m_FieldValueString;
                    }
                case TGIS_FieldType.Date:
                case TGIS_FieldType.Float:
                case TGIS_FieldType.Number:
                    double dbl;
                    // A null value, meaning the user confirmed clearing, skips all parsing and is
                    // returned at the end of this case.
                    if (m_FieldValueString != null)
                    {
                        // A date field takes the text, typed or read from the named field, as a
                        // date when it parses as one.
                        if (m_Fieldtype == TGIS_FieldType.Date && DateTime.TryParse(p_applyfield ? p_shape.GetField(m_FieldValueString).ToString() : m_FieldValueString, out DateTime date))
                        {
                            return date;
                        }
                        // When the text names a field, that field's value is parsed instead, and a
                        // value that is not a number gives 0.
                        if (p_applyfield)
                        {
                            if (double.TryParse(p_shape.GetField(m_FieldValueString).ToString(), out dbl))
                            {
                                return dbl;    
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else
                        {
                            // Typed text that does not parse gives 0.
                            if (double.TryParse(m_FieldValueString, out dbl))
                            {
                                return dbl;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        return m_FieldValueString;
                    }
            }
            // Field types without a case above, such as booleans, receive the raw text.
            return m_FieldValueString;
        }

        public VxConnector VxConnector { get; internal set; }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The combo box text is read here, not on selection change, so a typed name counts as
            // well.
            m_Fieldname = comboBox1.Text;
            if (m_Fieldname == "")
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "MsgOutputFieldNameMissing", "Output fieldname not set"));
                return;
            }

            // Empty text is only accepted after the user agrees, and becomes null so that both
            // update paths treat it as clearing the field.
            if (string.IsNullOrEmpty(m_FieldValueString))
            {
                m_FieldValueString = null;
                if (MessageBox.Show(Translation.Txt(CLASS_NAME, "MsgOutputValueNotDefined", "Missing new value. If proceed, selected field will be cleared.\nDo you wish to continue?"), string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }
            }

            // ValvaRia layers are changed only through VxConnector messages; their shapes are not
            // edited locally.
            if (VxLayersHandler.IsWinCanLayer(m_bulkUpdateLayer))
            {
                if (UpdateVxLayer())
                {
                    DialogResult = DialogResult.OK;
                }
                return;
            }
            if (UpdateGisLayer())
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Sends the change to ValvaRia VX instead of editing shapes. It returns false, leaving the
        /// dialog open, when the field does not exist on the layer, because VX layers cannot gain
        /// fields, or when there is no connection.
        /// </summary>
        private bool UpdateVxLayer()
        {
            var bIsSelectionOnly = cbSelectionOnly.Checked;
            if (m_bulkUpdateLayer.FindField(m_Fieldname) == -1)
            {
                MessageBox.Show(Translation.Txt(CLASS_NAME, "CantAddNewFieldToVxLayer", "Can't add new field to ValvaRia VX Layer"));
                return false;
            }
            if (!VxConnector.IsConnected)
            {
                var msg = Translation.Txt(CLASS_NAME, "MissingVXConnectionMessage", "Missing connection to ValvaRia VX");
                MessageBox.Show(this, msg);
                return false;
            }
            // The target shapes are gathered before any message is sent, and the same selection
            // filter as in UpdateGisLayer is applied.
            var ienum = m_bulkUpdateLayer.Loop().GetEnumerator();
            var selectedShapes = new List<TGIS_Shape>();
            while (ienum.MoveNext())
            {
                var shape = ienum.GetCurrent();
                if (!bIsSelectionOnly || shape.IsSelected)
                {
                    selectedShapes.Add(shape);
                }
            }
            // Only the raw typed value is sent to ValvaRia VX; '+' pieces and field names are not
            // evaluated on this path. Section, inspection and observation messages reuse this one
            // dictionary, so a key set for an earlier shape stays in later messages.
            var bulkUpdateData = new Dictionary<string, object>() { { m_Fieldname, m_FieldValueString } };
            foreach (var shape in selectedShapes)
            {
                // The object behind each shape is found through TagPointer; the checks run in the
                // order section, node, inspection, observation, and a shape matching none of them
                // sends nothing.
                var section = shape.TagPointer as Section;
                if (section != null)
                {
                    bulkUpdateData["OBJ_PK"] = section.Id;
                    VxConnector.SendToWinCanVX(EntityType.Section, bulkUpdateData);
                    continue;
                }
                var node = shape.TagPointer as Node;
                if (node != null)
                {
                    // Nodes get their own copy of the data, so OBJ_PK and the geometry-change
                    // marker are not carried into the shared dictionary.
                    var updateData = new Dictionary<string, object>(bulkUpdateData)
                    {
                        {"OBJ_PK", node.Id},
                        {"ProtectedGeometryChangeSource", "MapBulkEdit"}
                    };
                    VxConnector.SendToWinCanVX(EntityType.Node, updateData);
                    continue;
                }
                var inspection = shape.TagPointer as SectionInspection;
                if (inspection != null)
                {
                    bulkUpdateData["INS_PK"] = inspection.Id;
                    VxConnector.SendToWinCanVX(EntityType.Inspection, bulkUpdateData);
                    continue;

                }
                var observation = shape.TagPointer as Observation;
                if (observation != null)
                {
                    bulkUpdateData["OBS_PK"] = observation.Id;
                    VxConnector.SendToWinCanVX(EntityType.Observation, bulkUpdateData);
                    continue;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the values directly into the layer's shapes. A missing field is first created as
        /// a string field of width 64, and its index is looked up again because AddField does not
        /// return it.
        /// </summary>
        private bool UpdateGisLayer()
        {
            bool booleanexpression = false;
            bool bApplyField = false;
            var bIsSelectionOnly = cbSelectionOnly.Checked;

            int fieldidx = m_bulkUpdateLayer.FindField(m_Fieldname);
            if (fieldidx == -1)
            {
                m_bulkUpdateLayer.AddField(m_Fieldname, TGIS_FieldType.String, 64, 0);
                fieldidx = m_bulkUpdateLayer.FindField(m_Fieldname);
            }
            // The actual field type, not the one the new field would get, decides how GetNewValue
            // converts the text.
            m_Fieldtype = m_bulkUpdateLayer.FieldInfo(fieldidx).FieldType;

            if (m_FieldValueString != null)
            {
                if (m_Fieldtype == TGIS_FieldType.String)
                {
                    // Any '+' turns the text into an expression. Each piece is trimmed and is
                    // treated as a field if its upper-case form is a known name; otherwise it is a
                    // literal.
                    if (m_FieldValueString.Contains("+"))
                    {
                        booleanexpression = true;
                        string[] expr = m_FieldValueString.Split('+');

                        m_TBexpressionstack.Clear();

                        foreach (string exprstring in expr)
                        {
                            if (m_FieldCollection.Contains(exprstring.ToUpper().Trim()))
                            {
                                m_TBexpressionstack.Add(new TBexpressionstackitem("asfield", exprstring.Trim()));
                            }
                            else
                            {
                                m_TBexpressionstack.Add(new TBexpressionstackitem("asvalue", exprstring.Trim()));
                            }
                        }
                    }
                    else if (m_FieldValueString.Contains("select"))
                    {
                        booleanexpression = true;
                        m_TBexpressionstack.Add(new TBexpressionstackitem("asquery", m_FieldValueString.Trim()));
                    }

                    // The whole text, compared in upper case, may name a field; its per-shape
                    // value is then copied instead of the literal text.
                    if (m_FieldCollection.Contains(m_FieldValueString.ToUpper()))
                    {
                        bApplyField = true;
                    }
                }
                else
                {
                    // Non-string fields treat empty text as zero.
                    if (m_FieldValueString == "") { m_FieldValueString = "0"; }
                    if (m_FieldCollection.Contains(m_FieldValueString.ToUpper())) 
                    {
                        bApplyField = true;
                    }
                }
            }

            var ienum = m_bulkUpdateLayer.Loop().GetEnumerator();
            while (ienum.MoveNext())
            {
                var shape = ienum.GetCurrent();
                if (!bIsSelectionOnly || shape.IsSelected)
                {
                    // MakeEditable returns the shape to write to, so the field is set on the
                    // returned instance, not on the one the loop enumerated.
                    shape = shape.MakeEditable();
                    shape.SetField(m_Fieldname, GetNewValue(shape, booleanexpression, bApplyField));
                }
            }
            // A layer whose TagPointer is set is assumed to carry a LayerDataControl, whose grid
            // is refreshed to show the new values.
            if (((TGIS_Layer)m_bulkUpdateLayer).TagPointer != null)
            {
                ((LayerDataControl)((TGIS_Layer)m_bulkUpdateLayer).TagPointer).RefreshGrid();
            }
            return true;
        }
    }
}
