/*
 * Lets the user pair catalog fields of one mapping type with fields of a GIS layer, working on a
 * private copy of the layer's mapping. Three binding lists feed the grid of current pairs and the
 * two lists of unpaired fields; the Render methods rebuild all three from _mapping and the field
 * catalog, while Add and Remove move single entries between them and keep each list sorted.
 * Changing the type combo retypes _mapping and re-renders, and OK stores the working mapping on
 * the layer's data object and writes it as XML to a path supplied by the viewer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CDLAB.Core;
using CDLAB.Core.UI;
using CDLAB.Net.UI;
using TatukGIS.NDK;

namespace PeldeVex.Forms
{
    public partial class MappingEditorForm : Form
    {
        const string CLASS_NAME = "TORLATIX.App.ValvaRiaMap.VX.MappingEditorForm";
        private readonly TGIS_Layer _layer;
        private WinCan_Mapping _mapping;
        private readonly MAPVXGisViewer _MAPVXGisViewer;
        /// <summary>
        /// Rows of the mapping grid, one per key/value pair in _mapping, kept sorted by caption
        /// text.
        /// </summary>
        private readonly BindingList<MappedEditorGridRow> _gridMapping = new BindingList<MappedEditorGridRow>();
        /// <summary>
        /// Layer field names not yet used as a mapping value; backs lbLayerFields.
        /// </summary>
        private readonly BindingList<string> _mapFields = new BindingList<string>();
        /// <summary>
        /// Catalog fields of the current type not yet used as a mapping key; backs
        /// lbValvaRiaFields.
        /// </summary>
        private readonly BindingList<MappingEditorFieldViewModel> m_vxFields = new BindingList<MappingEditorFieldViewModel>();
        private WinCan_FieldCatalog _valvariaFieldCatalog;

        /// <summary>
        /// Extra names offered next to the layer's own fields in the layer list.
        /// </summary>
        private string[] _gisSpecialFields => WinCan_Mapping.m_specialFields;

        /// <summary>
        /// The layer's UserObject must be a MapVxLayerData, because the cast below has no fallback.
        /// </summary>
        public MappingEditorForm(MAPVXGisViewer p_MAPVXGisViewer, TGIS_Layer p_layer)
        {
            InitializeComponent();

            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            btnAdd.SetTooltip(Translation.Txt(CLASS_NAME, "btnAdd", "< Add"));
            btnRemove.SetTooltip(Translation.Txt(CLASS_NAME, "btnRemove", "Remove >"));
            Text = Translation.Txt(CLASS_NAME, "frmTitle", "Edit ValvaRia Mapping");
            tsLoadMapping.SetTooltip(Translation.Txt(CLASS_NAME, "tsLoadMapping", "Load Mapping From File"));
            tsRevertMapping.SetTooltip(Translation.Txt(CLASS_NAME, "tsRevertMapping", "Revert Mapping"));
            tsClearMapping.SetTooltip(Translation.Txt(CLASS_NAME, "tsClearMapping", "Clear Mapping"));
            gbAvailableFields.Text = Translation.Txt(CLASS_NAME, "gbAvailableFields", "Available Fields");
            gbFieldMapping.Text = Translation.Txt(CLASS_NAME, "gbFieldMapping", "Field Mapping");
            lblValvaRiaFields.Text = Translation.Txt(CLASS_NAME, "lblValvaRiaFields", "ValvaRia Fields");
            lblLayerFields.Text = Translation.Txt(CLASS_NAME, "lblLayerFields", "Layer Fields");
            lbType.Text = Translation.Txt(CLASS_NAME, "lbType", "Type");

            _MAPVXGisViewer = p_MAPVXGisViewer;
            _layer = p_layer;
            _valvariaFieldCatalog = new WinCan_FieldCatalog();
            _valvariaFieldCatalog.LoadFromObjects(
                _MAPVXGisViewer.VxConnector
            );
            WinCan_Mapping mapping = ((MapVxLayerData)_layer.UserObject).WinCanMapping;
            if (mapping != null)
            {
                // Edits go to a copy, so the layer's stored mapping is untouched until OK replaces
                // it.
                _mapping = mapping.Copy();
                _mapping.FixMapping(_layer, _valvariaFieldCatalog);
                // A layer that already has a mapping keeps its type locked; only Clear unlocks the
                // combo.
                cbMappingType.Enabled = false;
            }
            else
            {
                _mapping = new WinCan_Mapping();
                _mapping.m_WinCanMappingType = WinCanMappingType.sections;
            }

            cbMappingType.Items.Clear();
            foreach (WinCanMappingType type in Enum.GetValues(typeof(WinCanMappingType)))
            {
                cbMappingType.Items.Add(type.ToString());
            }

            // This fires MappingTypeSelectedIndexChanged, which runs RenderAll and fills the
            // binding lists before they are attached as data sources below.
            cbMappingType.SelectedIndex = cbMappingType.FindStringExact(_mapping.m_WinCanMappingType.ToString());

            mappedGridView.AutoGenerateColumns = false;
            mappedGridView.DataSource = _gridMapping;
            lbLayerFields.DataSource = _mapFields;
            lbValvaRiaFields.DataSource = m_vxFields;
            lbValvaRiaFields.DisplayMember = "Translation";
        }

        /// <summary>
        /// Rebuilds all three lists from _mapping; any call that replaces or retypes _mapping must
        /// be followed by this.
        /// </summary>
        private void RenderAll()
        {
            RenderMapping();
            RenderMapFields();
            RenderValvaRiaFields();
            // Fix the form title
            Text = Translation.Txt(CLASS_NAME, "EditLayerMapping", "Edit ValvaRia Mapping - {0}.valvaria.xml", _layer.Name);
        }

        private void RenderValvaRiaFields()
        {
            //Populate the vx fields.
            try
            {
                // Notifications are off while refilling so the list box isn't updated per item;
                // the finally block turns them back on and sends one reset even if the catalog
                // lookup throws.
                m_vxFields.RaiseListChangedEvents = false;
                m_vxFields.Clear();
                // Entries read like "Caption  (Key)" and are sorted on that text, which AddClick
                // and RemoveClick rely on when inserting.
                foreach (MappingEditorFieldViewModel vxItem in
                    _valvariaFieldCatalog[_mapping.m_WinCanMappingType.ToString()] // all system fields
                    .Where(x => !_mapping.ContainsKey(x.Key)) // that are not already mapped :)
                    .Select(mappingFieldDef => new MappingEditorFieldViewModel
                    {
                        FieldCode = mappingFieldDef.Key,
                        Translation = string.Format("{0}  ({1})", mappingFieldDef.Caption, mappingFieldDef.Key),
                        Required = mappingFieldDef.Required
                    })
                    .OrderBy(x => x.Translation)
                    )
                {
                    m_vxFields.Add(vxItem);
                }
            }
            finally //Reinstate the bindings
            {
                m_vxFields.RaiseListChangedEvents = true;
                m_vxFields.ResetBindings();
            }
        }

        private void RenderMapFields()
        {
            //Populate the Map fields
            try
            {
                _mapFields.RaiseListChangedEvents = false;
                _mapFields.Clear();
                // Vector layers contribute the NewName of each field; other layer types offer only
                // the special fields.
                List<string> layerFields = new List<string>();
                TGIS_LayerVector layerVector = _layer as TGIS_LayerVector;
                if (layerVector != null)
                {
                    for (int i = 0; i < layerVector.Fields.Count; i++)
                    {
                        string newName = layerVector.FieldInfo(i).NewName;
                        if (!_mapping.ContainsValue(newName))
                        {
                            layerFields.Add(newName);
                        }
                    }
                }
                foreach (string specialField in _gisSpecialFields)
                {
                    if (!_mapping.ContainsValue(specialField))
                    {
                        layerFields.Add(specialField);
                    }
                }
                // The default string ordering here is the same one CompareTo uses in RemoveClick,
                // so later inserts keep this order.
                layerFields
                    .OrderBy(x => x)
                    .ForEach(x => _mapFields.Add(x));
            }
            finally //Reinstate the bindings
            {
                _mapFields.RaiseListChangedEvents = true;
                _mapFields.ResetBindings();
            }
        }

        private void RenderMapping()
        {
            //Populate the current mapping
            try
            {
                _gridMapping.RaiseListChangedEvents = false;
                _gridMapping.Clear();
                List<MappingFieldDef> mappingFieldDefs = _valvariaFieldCatalog[_mapping.m_WinCanMappingType.ToString()];
                List<MappedEditorGridRow> rowList = new List<MappedEditorGridRow>();

                foreach (KeyValuePair<string, string> kvp in _mapping)
                {
                    // A key missing from the current catalog still gets a row, with the key
                    // standing in for the caption, for example "ABC  (ABC)". Required is not set
                    // on these view models.
                    MappingFieldDef mappingFieldDef = mappingFieldDefs.FirstOrDefault(x => x.Key == kvp.Key);
                    MappingEditorFieldViewModel vxField = new MappingEditorFieldViewModel
                    {
                        FieldCode = kvp.Key,
                        Translation = string.Format("{0}  ({1})", mappingFieldDef == null ? kvp.Key : mappingFieldDef.Caption, kvp.Key)
                    };
                    rowList.Add(new MappedEditorGridRow() { MapField = kvp.Value, VXField = vxField });
                }

                rowList.OrderBy(x => x.VXField.Translation)
                    .ForEach(x => _gridMapping.Add(x));

                // Rows only exist once the grid is bound; during the constructor the list is
                // filled before binding, so nothing is selected then.
                if (mappedGridView.Rows.Count > 0)
                {
                    mappedGridView.Rows[0].Selected = true;
                }
            }
            finally //Reinstate the bindings
            {
                _gridMapping.RaiseListChangedEvents = true;
                _gridMapping.ResetBindings();
            }
        }

        private void LoadMappingFromFile(object sender, EventArgs e)
        {
            openFileDialog1.FileName = "";
            // Clearing FileName first means a cancelled dialog or empty choice leaves the mapping
            // unchanged.
            if (openFileDialog1.ShowDialog() == DialogResult.OK && openFileDialog1.FileName != "")
            {
                _mapping.LoadFromXml(openFileDialog1.FileName);
                // Setting the index re-renders only if the type changed, so RenderAll is called
                // explicitly for a file of the same type.
                cbMappingType.SelectedIndex = cbMappingType.SelectedIndex = cbMappingType.Items.IndexOf(_mapping.m_WinCanMappingType.ToString());
                RenderAll();
            }
        }

        private void ValvaRiaFieldsDrawItem(object sender, DrawItemEventArgs e)
        {
            // The list box raises DrawItem with index -1 when it has no items.
            if (e.Index == -1)
                return;

            e.DrawBackground();
            System.Drawing.Font font;
            System.Drawing.Brush textbrush;
            // Selected rows are drawn white on the highlight; unselected required fields are drawn
            // bold in black.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                font = new System.Drawing.Font(lbValvaRiaFields.Font, System.Drawing.FontStyle.Regular);
                textbrush = System.Drawing.Brushes.White;
            }
            else
            {
                if (((MappingEditorFieldViewModel)lbValvaRiaFields.Items[e.Index]).Required)
                {
                    font = new System.Drawing.Font(lbValvaRiaFields.Font.FontFamily, lbValvaRiaFields.Font.Size, System.Drawing.FontStyle.Bold);
                }
                else
                {
                    font = new System.Drawing.Font(lbValvaRiaFields.Font, System.Drawing.FontStyle.Regular);
                }
                textbrush = System.Drawing.Brushes.Black;
            }
            e.Graphics.DrawString(((MappingEditorFieldViewModel)lbValvaRiaFields.Items[e.Index]).Translation, font, textbrush, e.Bounds);
        }

        /// <summary>
        /// Shared by the grid and both list boxes: Add needs a selection in each list, Remove needs
        /// a selected grid row.
        /// </summary>
        private void CheckSelection(object sender, EventArgs e)
        {
            btnAdd.Enabled = (lbValvaRiaFields.SelectedIndex != -1) && (lbLayerFields.SelectedIndex != -1);
            btnRemove.Enabled = (mappedGridView.SelectedRows.Count > 0);
        }

        /// <summary>
        /// Only reachable while both lists have a selection, as enforced by CheckSelection.
        /// </summary>
        private void AddClick(object sender, EventArgs e)
        {
            MappedEditorGridRow newGridRow = new MappedEditorGridRow()
            {
                MapField = _mapFields[lbLayerFields.SelectedIndex],
                VXField = m_vxFields[lbValvaRiaFields.SelectedIndex]
            };
            // Finds the first row whose caption sorts after the new one; with rows "A", "C" and
            // new "B", i ends at 1 and the row goes between them.
            int i = 0;
            foreach (MappedEditorGridRow el in _gridMapping)
            {
                if (el.VXFieldTranslation.CompareTo(newGridRow.VXFieldTranslation) > 0)
                {
                    break;
                }
                i++;
            }
            _gridMapping.Insert(i, newGridRow);
            mappedGridView.Rows[i].Selected = true;
            // The lists exclude already mapped keys and values, so this key is not yet in the
            // mapping.
            _mapping.Add(newGridRow.VXField.FieldCode, newGridRow.MapField);
            m_vxFields.RemoveAt(lbValvaRiaFields.SelectedIndex);
            // The layer index is still valid here because removing from the other list does not
            // touch lbLayerFields.
            _mapFields.RemoveAt(lbLayerFields.SelectedIndex);
        }

        private void RemoveClick(object sender, EventArgs e)
        {
            MappedEditorGridRow row = mappedGridView.SelectedRows[0].DataBoundItem as MappedEditorGridRow;
            if (row == null)
                return;
            // Only names that are real layer fields go back to the layer list; a mapped special
            // field reappears only after the next RenderAll.
            if (_layer is TGIS_LayerVector layerVector && layerVector.FindField(row.MapField) != -1)
            {
                int i = 0;
                foreach (string s in _mapFields)
                {
                    if (s.CompareTo(row.MapField) > 0)
                    {
                        break;
                    }
                    i++;
                }
                _mapFields.Insert(i, row.MapField);
                lbLayerFields.SelectedIndex = i;
            }

            //Only add back to ValvaRiaFields list if it shouldn't be filtered out
            MappingEditorFieldViewModel vxField = row.VXField;
            // A key outside the current type's catalog is not returned to the list, matching what
            // RenderValvaRiaFields would show.
            if (_valvariaFieldCatalog[_mapping.m_WinCanMappingType.ToString()].Any(x => x.Key == vxField.FieldCode))
            {
                // Refresh required to correctly apply fat to the text
                vxField.Required = _valvariaFieldCatalog[_mapping.m_WinCanMappingType.ToString()].FirstOrDefault(x => x.Key == vxField.FieldCode).Required;
                int i = 0;
                foreach (MappingEditorFieldViewModel s in m_vxFields)
                {
                    if (s.Translation.CompareTo(vxField.Translation) > 0)
                    {
                        break;
                    }
                    i++;
                }
                m_vxFields.Insert(i, vxField);
                lbValvaRiaFields.SelectedIndex = i;
            }
            // The grid row is removed after both lists are updated, using the still-selected row's
            // index.
            _gridMapping.RemoveAt(mappedGridView.SelectedRows[0].Index);
            _mapping.Remove(vxField.FieldCode);
        }

        /// <summary>
        /// Discards all edits and rebuilds from the layer's stored mapping, or from an empty
        /// sections mapping if it has none, like the constructor.
        /// </summary>
        private void RevertMapping(object sender, EventArgs e)
        {
            WinCan_Mapping mapping = ((MapVxLayerData)_layer.UserObject).WinCanMapping;
            if (mapping != null)
            {
                _mapping = mapping.Copy();
                _mapping.FixMapping(_layer, _valvariaFieldCatalog);
            }
            else
            {
                _mapping = new WinCan_Mapping();
                _mapping.m_WinCanMappingType = WinCanMappingType.sections;
            }
            // As in LoadMappingFromFile, the index change may or may not re-render, so RenderAll
            // follows.
            cbMappingType.SelectedIndex = cbMappingType.Items.IndexOf(_mapping.m_WinCanMappingType.ToString());
            RenderAll();
        }

        private void OkBtnClick(object sender, EventArgs e)
        {
            // The path is set before the type check, so it changes even when nothing is saved.
            _mapping.m_path = _MAPVXGisViewer.GetMappingPath(_layer);
            if (!(_layer.UserObject is MapVxLayerData layerData))
            {
                return;
            }
            // The layer now holds the working instance itself; the form closes through btnOk's OK
            // DialogResult.
            layerData.WinCanMapping = _mapping;
            _mapping.SaveToXml(_mapping.m_path);
        }

        private void ClearMappingClick(object sender, EventArgs e)
        {
            _mapping = new WinCan_Mapping();
            _mapping.m_WinCanMappingType = WinCanMappingType.sections;
            cbMappingType.SelectedIndex = cbMappingType.Items.IndexOf(_mapping.m_WinCanMappingType.ToString());
            // An empty mapping may take any type, so the combo is unlocked again.
            cbMappingType.Enabled = true;
            RenderAll();
        }

        private void MappingTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            // Combo items are the enum names, so the selected text parses back to a type;
            // RenderAll then shows that type's catalog fields.
            _mapping.m_WinCanMappingType = (WinCanMappingType)Enum.Parse(typeof(WinCanMappingType), cbMappingType.SelectedItem.ToString(), true);
            RenderAll();
        }

        private void MappingEditorForm_SizeChanged(object sender, EventArgs e)
        {
            // Forces the grid and both list boxes to repaint after the form is resized.
            mappedGridView.Invalidate();
            lbLayerFields.Invalidate();
            lbValvaRiaFields.Invalidate();
        }
    }
}
