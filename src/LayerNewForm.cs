/*
 * Provides a dialog that either creates a new shapefile layer or changes the structure of an
 * existing vector layer. The MAPVXGisViewer constructors ask for a .shp path that does not exist
 * yet through ChoosePathForLayer, while the (TGIS_ViewerWnd, layer) constructor fills the field
 * list from the layer through ConfigureForRestructure. Field additions, edits and deletions are
 * only staged, in lvFields rows tagged with ListItemChangeData and in m_DeletedFields, until OK
 * runs CreateLayer, which builds or updates the layer and then applies the staged fields in
 * UpdateFieldsForLayer. m_ShowStructureMode picks between the create path (true) and the
 * restructure path (false), and the coordinate system picked with TGIS_ControlCSSystem is kept in
 * m_SelectedCS and assigned to the layer on OK.
 */
using CDLAB.TatukWrapper.CoordinateSystem;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using PeldeVex.Classes.CoordinateSystem;

namespace PeldeVex
{
    public class LayerNewForm : Form
    {
        #region Members

        /// <summary>
        /// Scope key passed to every CDLAB.Core.Translation lookup in this form, together with a
        /// per-text key and an English default.
        /// </summary>
        const string CLASS_NAME = "CDLAB.App.WinCanMap.VX.LayerNewForm";

        #region Enums

        /// <summary>
        /// Tells UpdateFieldsForLayer what to do with a row: Added rows are created, Changed rows
        /// are renamed or resized, and Unchanged rows, the default for rows loaded from the layer,
        /// are skipped.
        /// </summary>
        internal enum FieldStatus
        {
            Unchanged,
            Added,
            Deleted,
            Changed,
        }

        /// <summary>
        /// Stored in the Tag of every row that btnAddField_Click or ConfigureForRestructure puts in
        /// lvFields; OriginalField is set only for rows loaded from an existing layer.
        /// </summary>
        internal class ListItemChangeData
        {
            public FieldStatus Status { get; set; }
            public TGIS_FieldInfo OriginalField { get; set; }
        }

        #endregion

        /// <summary>
        /// Passed to Build when a layer is created and used to pick the dialog captions; it is
        /// Unknown for the single-argument constructor.
        /// </summary>
        public TGIS_ShapeType m_ShapeType;

        TGIS_ViewerWnd m_GisViewer;

        private TGIS_ControlCSSystem m_intCSMenu;

        MAPVXGisViewer m_MapGisViewer;

        /// <summary>
        /// In restructure mode this is the layer being edited; in create mode it stays null until
        /// CreateLayer creates the layer, so btnDeleteField_Click records nothing before that.
        /// </summary>
        public TGIS_LayerVector m_LayerToHandle;

        /// <summary>
        /// True selects the create branch of CreateLayer; false selects the restructure branch,
        /// which needs m_LayerToHandle set.
        /// </summary>
        public bool m_ShowStructureMode;

        ListViewItem m_OldFieldValue;

        public string  m_LayerPathName;

        string m_LayerName;

        /// <summary>
        /// Holds ChoosePathForLayer's result: true when the file dialog was cancelled, so the
        /// caller can skip showing the form.
        /// </summary>
        public bool m_QuitForm;

        private TGIS_CSCoordinateSystem m_SelectedCS;

        /// <summary>
        /// Names of fields that already exist in m_LayerToHandle and were removed from the list;
        /// UpdateFieldsForLayer deletes them before it handles any row.
        /// </summary>
        private List<string> m_DeletedFields = new List<string>();

        System.ComponentModel.IContainer components;

        #endregion

        System.Windows.Forms.GroupBox gbCoordinateSystem;
        private CDLAB.Core.UI.ButtonBase btnOk;
        private CDLAB.Core.UI.ButtonBase btnCancel;
        private System.Windows.Forms.GroupBox gbFields;
        private System.Windows.Forms.ListView lvFields;
        private System.Windows.Forms.ColumnHeader colFieldname;
        private System.Windows.Forms.ColumnHeader colFieldType;
        private System.Windows.Forms.ColumnHeader colFieldlength;
        private System.Windows.Forms.ColumnHeader colWidth;
        private System.Windows.Forms.GroupBox gbFieldSetup;
        private System.Windows.Forms.Label lblDecimals;
        private System.Windows.Forms.Label lblFieldLength;
        private System.Windows.Forms.Label lblFieldType;
        private System.Windows.Forms.Label lblFieldName;
        private System.Windows.Forms.NumericUpDown numDecimals;
        private System.Windows.Forms.NumericUpDown numLength;
        private System.Windows.Forms.ComboBox cbFieldType;
        private System.Windows.Forms.TextBox edFieldName;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.GroupBox gbFileName;
        private System.Windows.Forms.TextBox edFileName;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.TextBox edLayerCaption;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Button btnCSDialog;
        private System.Windows.Forms.TextBox tbCoordinateSystem;
        private System.Windows.Forms.Button btnDeleteField;
        private System.Windows.Forms.Button btnUpdateField;
        private System.Windows.Forms.Button btnAddField;
        private System.Windows.Forms.ColumnHeader colOldFieldName;

        /// <summary>
        /// Create-mode constructor that does not show the form itself; with p_show_opendialog false
        /// no path is asked for and m_ShowStructureMode is false, so CreateLayer then takes the
        /// restructure branch.
        /// </summary>
        public LayerNewForm(MAPVXGisViewer p_viewer, TGIS_ShapeType p_type, bool p_show_opendialog)
        {
            m_QuitForm = false;

            InitializeComponent();
            // Uses the icon associated with the running executable.
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            m_ShapeType = p_type;
            m_GisViewer = p_viewer.GISViewer;
            m_MapGisViewer = p_viewer;
            // Index 0 is "<Choose>", and the resulting selection change runs
            // cbFieldType_TextChanged, which disables Add and the length and decimal inputs.
            cbFieldType.SelectedIndex = 0;

            m_ShowStructureMode = p_show_opendialog;
            if (p_show_opendialog)
            {
                m_QuitForm = ChoosePathForLayer();
            }
            InitializeTranslations();
        }

        /// <summary>
        /// Create-mode constructor that also runs the whole dialog: it pre-selects a default
        /// coordinate system, asks for a path and, only if one was chosen, shows the form modally.
        /// </summary>
        public LayerNewForm(MAPVXGisViewer p_viewer, TGIS_ShapeType p_type)
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            m_ShapeType = p_type;
            m_GisViewer = p_viewer.GISViewer;
            m_MapGisViewer = p_viewer;
            cbFieldType.SelectedIndex = 0;

            m_ShowStructureMode = true;
            InitializeTranslations();

            // When the helper returns null, m_SelectedCS stays unset and the text box stays empty
            // until the user picks a system.
            var coordinateSystem = CoordinateSystemHelper.GetDefaultCoordinateSystem();
            if (coordinateSystem != null)
            {
                m_SelectedCS = coordinateSystem;
                tbCoordinateSystem.Text = coordinateSystem.FriendlyName;
            }


            // ChoosePathForLayer returns false when a path was chosen; the form is then shown
            // modally inside the constructor and the map is redrawn once it closes. On cancel the
            // constructor returns without showing anything.
            if (!ChoosePathForLayer())
            {
                this.ShowDialog();
                m_GisViewer.InvalidateWholeMap();
            }

        }

        /// <summary>
        /// Create mode for a layer of no fixed shape type ("Create new layer").
        /// </summary>
        public LayerNewForm(MAPVXGisViewer p_viewer) : this(p_viewer, TGIS_ShapeType.Unknown)
        {
        }

        /// <summary>
        /// Restructure constructor: it loads the layer's fields and coordinate system and shows the
        /// form modally. CreateLayer's restructure branch uses m_GisViewer and not m_MapGisViewer,
        /// so only the former is set here.
        /// </summary>
        public LayerNewForm(TGIS_ViewerWnd p_viewer, TGIS_LayerVector p_layer)
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            ConfigureForRestructure(p_layer);

            m_GisViewer = p_viewer;
            InitializeTranslations();

            this.ShowDialog();
        }

        /// <summary>
        /// Replaces the designer texts of the group boxes, labels and field buttons with translated
        /// ones, passing the English text as the default.
        /// </summary>
        void InitializeTranslations()
        {
            this.gbFileName.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "gbFileName", "File name");
            this.gbCoordinateSystem.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "gbCoordinateSystem", "Coordinate system");
            this.gbFieldSetup.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "gbFieldSetup", "Field setup");
            this.gbFields.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "gbFields", "Field list");
            this.lblCaption.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblCaption", "Layer name in Legend");
            this.lblFieldName.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblFieldName", "Field name");
            this.lblDecimals.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblDecimals", "Decimals");
            this.lblFieldLength.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblFieldLength", "Length");
            this.lblFieldType.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblFieldType", "Type");
            this.btnAddField.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnAddField", "Add Field");
            this.btnUpdateField.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnUpdateField", "Update Field");
            this.btnDeleteField.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "btnDeleteField", "Delete Field(s)");
        }

        /// <summary>
        /// Sets the captions and a default file name from m_ShapeType, then shows the file dialog.
        /// It returns true on Cancel and false once a path that does not exist yet is stored in
        /// m_LayerPathName and m_LayerName.
        /// </summary>
        bool ChoosePathForLayer()
        {
            openFileDialog1.Filter = "SHP File|*.shp";

            switch (m_ShapeType)
            {
                case TGIS_ShapeType.Point:
                    {
                        this.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "CaptionNewPointLayer", "Create new point layer");
                        openFileDialog1.Title = CDLAB.Core.Translation.Txt(CLASS_NAME, "CaptionSelectNamePointLayer", "Select name for new point layer");
                        openFileDialog1.FileName = "PointLayer.shp";
                        break;
                    }
                case TGIS_ShapeType.Arc:
                    {
                        this.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "CaptionNewlineLayer", "Create new line layer");
                        openFileDialog1.Title = CDLAB.Core.Translation.Txt(CLASS_NAME, "CaptionSelectNamelineLayer", "Select name for new line layer");
                        openFileDialog1.FileName = "LineLayer.shp";
                        break;
                    }
                case TGIS_ShapeType.Polygon:
                    {
                        this.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "CaptionNewpolygonLayer", "Create new polygon layer");  
                        openFileDialog1.Title = CDLAB.Core.Translation.Txt(CLASS_NAME, "CaptionSelectNamepolygonLayer", "Select name for new polygon layer");
                        openFileDialog1.FileName = "PolygonLayer.shp";
                        break;
                    }
                case TGIS_ShapeType.Unknown:
                    {
                        this.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "CaptionNewLayer", "Create new layer");
                        openFileDialog1.Title = CDLAB.Core.Translation.Txt(CLASS_NAME, "CaptionSelectNameLayer", "Select name for new layer");
                        openFileDialog1.FileName = "Layer.shp";
                        break;
                    }
            }
            openFileDialog1.SetDefaultDirectory(m_MapGisViewer);
            DialogResult res = openFileDialog1.ShowDialog(this);
            String cleanName;

            // The name is read before the Cancel check, but on Cancel it is not used.
            string fullPath = openFileDialog1.FileName;
            cleanName = Path.GetFileNameWithoutExtension(fullPath);

            if (res == DialogResult.Cancel)
            {
                return true;
            }
            // An existing file is rejected with a message and the dialog is shown again by
            // recursion, so this repeats until a new name or Cancel is chosen; each level returns
            // the result of the one below it.
            if (File.Exists(fullPath))
            {
                m_LayerPathName = null;
                var msg = CDLAB.Core.Translation.Msg(CLASS_NAME, "MessageFileExists", "File exists. Please choose another file.");
                var title = CDLAB.Core.Translation.Txt(CLASS_NAME, "CaptionFileExists", "File exists");
                MessageBox.Show(msg, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);

                return ChoosePathForLayer();
            }
            m_LayerPathName = fullPath;
            // The file name without extension becomes both the default legend caption and the
            // layer name, e.g. C:\maps\Roads.shp gives "Roads".
            edLayerCaption.Text = cleanName;
            m_LayerName = cleanName;
            EnableDisableItems(true);
            return false;
        }

        /// <summary>
        /// Mirrors the chosen path into the read-only file name box when the dialog accepts a name.
        /// </summary>
        private void openFileDialog1_FileOk(object sender, CancelEventArgs e)
        {
            edFileName.Text = openFileDialog1.FileName;
        }

        /// <summary>
        /// Adds a green row with status Added, built from the field setup controls. Empty or blank
        /// names are refused with a message, and names already in the list, compared exactly and
        /// case-sensitively, are refused through the status label.
        /// </summary>
        private void btnAddField_Click(object sender, EventArgs e)
        {
            ListViewItem item = new ListViewItem();
            if (edFieldName.Text.Trim().Length == 0)
            {
                var msg = CDLAB.Core.Translation.Msg(CLASS_NAME, "MessageMissingFieldName", "Please fill in a field name");
                var title = CDLAB.Core.Translation.Txt(CLASS_NAME, "CaptionMissingFieldName", "Layer setup");
                MessageBox.Show(msg, title, MessageBoxButtons.OK,
                                     MessageBoxIcon.Exclamation);
                return;
            }

            // The count is taken before the new row is added, so adding the first field leaves the
            // Delete button as it was; selecting a row enables it later.
            if (lvFields.Items.Count > 0)
            {
                btnDeleteField.Enabled = true;
            }

            item.Text = edFieldName.Text;
            item.SubItems.Add(cbFieldType.Text);
            // Length and decimals are stored as the text of the NumericUpDown decimals, e.g. "6"
            // and "0"; UpdateFieldsForLayer turns them back into integers with Convert.ToInt32.
            item.SubItems.Add(numLength.Value.ToString());
            item.SubItems.Add(numDecimals.Value.ToString());
            item.Tag = new ListItemChangeData() { Status = FieldStatus.Added };
            item.ForeColor = Color.FromName("green");

            for (int i = 0; i < lvFields.Items.Count; i++)
            {
                if (lvFields.Items[i].Text == edFieldName.Text)
                {
                    lblStatus.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "StatusFieldExists", "Field already exists");
                    return;
                }
            }
            lblStatus.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "StatusOk", "Ok");
            lvFields.Items.Add(item);

          

        }

        /// <summary>
        /// Copies the editors into the first selected row and marks it blue.
        /// </summary>
        private void btnUpdateField_Click(object sender, EventArgs e)
        {
            // Nothing is updated when no item is selected.
            if (lvFields.SelectedItems.Count == 0)
            {
                return;
            }
            var selectedItem = lvFields.SelectedItems[0];
            var changeData = selectedItem.Tag as ListItemChangeData;
            // Rows created in this session stay Added so UpdateFieldsForLayer still creates them;
            // only rows loaded from the layer become Changed and are later renamed.
            if (changeData.Status != FieldStatus.Added)
            {
                changeData.Status = FieldStatus.Changed;
            }

            selectedItem.ForeColor = Color.FromName("blue");
            selectedItem.SubItems[0].Text = edFieldName.Text;
            selectedItem.SubItems[1].Text = cbFieldType.Text;
            selectedItem.SubItems[2].Text = Convert.ToString(numLength.Value);
            selectedItem.SubItems[3].Text = Convert.ToString(numDecimals.Value);
        }

        /// <summary>
        /// Removes each selected row from the list. Only names that already exist in
        /// m_LayerToHandle are queued in m_DeletedFields for deletion on OK; rows for fields not
        /// yet in the layer are just dropped.
        /// </summary>
        private void btnDeleteField_Click(object sender, EventArgs e)
        {
            if (lvFields.SelectedItems.Count == 0)
            {
                return;
            }

            string tmpItemFieldName;

            var selectedItems = lvFields.SelectedItems.GetEnumerator();
            while (selectedItems.MoveNext())
            {
                var item = (ListViewItem)selectedItems.Current;
                tmpItemFieldName = item.Text;
                // Deletion of layer fields is recorded and applied to the layer when OK is pressed.
                // Items for fields not yet in the layer are only removed from the list.
                if (m_LayerToHandle != null && m_LayerToHandle.FindField(tmpItemFieldName) != -1)
                {
                    m_DeletedFields.Add(tmpItemFieldName);
                }
                lvFields.Items.Remove(item);
            }

            if (lvFields.Items.Count == 0)
            {
                btnDeleteField.Enabled = false;
            }
        }

        /// <summary>
        /// Runs on both selection and deselection and copies the row's name, type, length and
        /// decimals into the editors. The type is set first, so any reset that
        /// cbFieldType_TextChanged makes is then overwritten by the row's values.
        /// </summary>
        private void lvFields_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            bool editMode = lvFields.Items.Count > 0;

            edFieldName.Text = e.Item.SubItems[0].Text;
            cbFieldType.Text = e.Item.SubItems[1].Text;
            var displayLength = Convert.ToDecimal(e.Item.SubItems[2].Text);
            // NumericUpDown throws when Value is above Maximum, so a wider stored field, e.g.
            // width 254 against a smaller maximum, first raises the maximum to 254.
            if (numLength.Maximum < displayLength)
            {
                numLength.Maximum = displayLength;
            }
            numLength.Value = Convert.ToDecimal(e.Item.SubItems[2].Text);
            numDecimals.Value = Convert.ToDecimal(e.Item.SubItems[3].Text);

            m_OldFieldValue = e.Item;
            // editMode only tells whether the list has rows; it does not check that a row is still
            // selected.
            btnUpdateField.Enabled = editMode;
            btnDeleteField.Enabled = editMode;
        }

        private void btnLayerNewCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// OK button: applies everything through CreateLayer, clears the stored path and closes;
        /// the button's DialogResult is OK.
        /// </summary>
        private void btnCreateLayerOk_Click(object sender, EventArgs e)
        {
            CreateLayer();
            m_LayerPathName = null;
            this.Close();
        }

        /// <summary>
        /// In create mode it creates the layer file, adds it to both viewers, applies the staged
        /// fields and saves again. In restructure mode it assigns the chosen coordinate system,
        /// applies the fields, writes a .prj file next to the layer and saves. In both modes the
        /// viewer is updated at the end.
        /// </summary>
        void CreateLayer()
        {
            if (m_ShowStructureMode == true)
            {
                m_LayerToHandle = (TatukGIS.NDK.TGIS_LayerVector)TGIS_Utils.GisCreateLayer(m_LayerName, m_LayerPathName);
                m_LayerToHandle.DefaultDimension = TGIS_DimensionType.XYZM;
                m_LayerToHandle.View3D.Mode = TGIS_3DLayerType.Points;
                m_LayerToHandle.CS = m_SelectedCS;

                TGIS_Extent Extent;
                // An empty viewer gives a whole-world extent in degrees; otherwise the new layer
                // starts with the current view's extent.
                if (m_GisViewer.IsEmpty)
                    Extent = new TGIS_Extent(-180, -90, 180, 90);
                else
                    Extent = m_GisViewer.Extent;
                m_LayerToHandle.Caption = edLayerCaption.Text;
                // Build runs after Caption, CS and dimension are set and before the layer is added
                // to the viewer, so the file exists before the fields are added.
                m_LayerToHandle.Build(m_LayerPathName, Extent, m_ShapeType, TGIS_DimensionType.XYZM);
                m_LayerToHandle.SaveAll();

                m_GisViewer.Add(m_LayerToHandle);
                m_MapGisViewer.AddWinCanObjectList(m_LayerToHandle);
                UpdateFieldsForLayer();
                m_LayerToHandle.SaveAll();

                // Only when the new layer is the sole layer in the viewer does the viewer take its
                // coordinate system.
                if (m_GisViewer.Items.Count == 1)//if it is first layer
                    m_GisViewer.CS = m_SelectedCS;//view from new CS
            }
            else
            {
                m_LayerToHandle.CS = m_SelectedCS;
                UpdateFieldsForLayer();
                string directory;
                string fileNameWithoutExtension;
                directory = Path.GetDirectoryName(m_LayerToHandle.Path);
                fileNameWithoutExtension = Path.GetFileNameWithoutExtension(m_LayerToHandle.Path);
                m_LayerToHandle.Caption = edLayerCaption.Text;
                // The projection file shares the layer's directory and base name, e.g.
                // C:\data\roads.shp gives C:\data\roads.prj.
                m_SelectedCS.SaveAsWKTFile(directory + "\\" + fileNameWithoutExtension + ".prj");

                m_LayerToHandle.SaveAll();
            }
            m_GisViewer.Update();
        }

        /// <summary>
        /// Applies the staged edits to m_LayerToHandle: the queued deletions run first, then each
        /// row is handled by its status.
        /// </summary>
        private void UpdateFieldsForLayer()
        {
            foreach (var deletedName in m_DeletedFields)
            {
                m_LayerToHandle.DeleteField(deletedName);
            }

            for (int i = 0; i < lvFields.Items.Count; i++)
            {
                ListViewItem item = lvFields.Items[i];
                Int32 fieldLength = Convert.ToInt32(item.SubItems[2].Text);
                Int32 fieldDecimal = Convert.ToInt32(item.SubItems[3].Text);
                String fieldName = item.SubItems[0].Text;
                String fieldType = item.SubItems[1].Text;
                var fieldStatus = (ListItemChangeData)item.Tag;

                if (fieldStatus.Status == FieldStatus.Added)
                {
                    TGIS_FieldType type = GetFieldType(fieldType);
                    // An Added row whose name the layer already has is skipped, so running this
                    // again does not create the field twice.
                    if (m_LayerToHandle.FindField(fieldName) == -1)
                    {
                        m_LayerToHandle.AddField(fieldName, type, fieldLength, fieldDecimal);
                    }
                }
                else if (fieldStatus.Status == FieldStatus.Deleted)
                {
                    m_LayerToHandle.DeleteField(fieldName);
                }
                else if (fieldStatus.Status == FieldStatus.Changed)
                {
                    try
                    {
                        // Rows without an original field are left alone.
                        var tag = fieldStatus.OriginalField;
                        if (tag == null)
                        {
                            continue;
                        }
                        // The name stored when the row was loaded identifies the existing field;
                        // the row's current text, width and decimals are passed to RenameField,
                        // and the type column is not used for changed rows.
                        var tmpOldName = tag.NewName;
                        m_LayerToHandle.RenameField(tmpOldName, item.Text, fieldLength, fieldDecimal);
                    }
                    catch
                    {
                        // A failed change shows a message and the loop goes on with the next row,
                        // so the other edits are still applied.
                        MessageBox.Show(CDLAB.Core.Translation.Msg(CLASS_NAME, "FailedToUpdateFiledMessage", "Failed to update field definition. Please check if new field defininion match current field data."));
                    }


                }
            }
        }

        /// <summary>
        /// Maps the type combo text to a field type; any other text, including "&lt;Choose&gt;" and
        /// the empty string, gives String.
        /// </summary>
        TGIS_FieldType GetFieldType(String type)
        {
            if (type == "Number")
                return TGIS_FieldType.Number;
            if (type == "Float")
                return TGIS_FieldType.Float;
            if (type == "String")
                return TGIS_FieldType.String;
            if (type == "Boolean")
                return TGIS_FieldType.Boolean;
            if (type == "Date")
                return TGIS_FieldType.Date;

            return TGIS_FieldType.String;
        }

        /// <summary>
        /// Wired to the combo's SelectedValueChanged. In restructure mode any non-empty text
        /// enables Add before the switch; the switch then sets which size inputs apply. Number
        /// takes length and decimals, String takes only length, and Boolean, Float and Date take
        /// neither and are reset to 0. Text outside these cases leaves the inputs unchanged.
        /// </summary>
        private void cbFieldType_TextChanged(object sender, EventArgs e)
        {
            if (cbFieldType.Text != "" && m_ShowStructureMode == false)
                btnAddField.Enabled = true;
            switch (cbFieldType.Text)
            {
                case "Number":
                    numLength.Enabled = true;
                    numDecimals.Enabled = true;
                    btnAddField.Enabled = true;
                    break;
                case "Boolean":
                    numLength.Enabled = false;
                    numDecimals.Enabled = false;
                    numLength.Value = 0;
                    numDecimals.Value = 0;
                    btnAddField.Enabled = true;
                    break;
                case "Float":
                    numLength.Enabled = false;
                    numDecimals.Enabled = false;
                    numLength.Value = 0;
                    numDecimals.Value = 0;
                    btnAddField.Enabled = true;
                    break;
                case "Date":
                    numLength.Enabled = false;
                    numDecimals.Enabled = false;
                    numLength.Value = 0;
                    numDecimals.Value = 0;
                    btnAddField.Enabled = true;
                    break;
                case "String":
                    numLength.Enabled = true;
                    numDecimals.Enabled = false;
                    numDecimals.Value = 0;
                    btnAddField.Enabled = true;
                    break;
                // The placeholder and an empty type both disable Add, so a field cannot be added
                // without a type.
                case "<Choose>":
                    numLength.Enabled = false;
                    numDecimals.Enabled = false;
                    btnAddField.Enabled = false;
                    numLength.Value = 0;
                    numDecimals.Value = 0;
                    break;
                case "":
                    numLength.Enabled = false;
                    numDecimals.Enabled = false;
                    btnAddField.Enabled = false;
                    numLength.Value = 0;
                    numDecimals.Value = 0;
                    break;
            }
        }

        /// <summary>
        /// Turns the coordinate system button and OK on or off together; ChoosePathForLayer enables
        /// them once a valid path is chosen.
        /// </summary>
        void EnableDisableItems(bool p_onoff)
        {
            btnCSDialog.Enabled = p_onoff;
            btnOk.Enabled = p_onoff;
        }

        /// <summary>
        /// Switches the form to restructure mode for the given layer and refills the list with one
        /// Unchanged row per layer field, each keeping its TGIS_FieldInfo so UpdateFieldsForLayer
        /// can find the field by its old name.
        /// </summary>
        public void ConfigureForRestructure(TGIS_LayerVector layer)
        {
            m_ShowStructureMode = false;
            this.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "DialogCaptionLayerRestructure", "Layer restructure - {0}", layer.Caption);
            m_LayerToHandle = layer;

            edFileName.Text = layer.Path;
            edLayerCaption.Text = layer.Caption;
            tbCoordinateSystem.Text = layer.CS.FriendlyName;
            m_SelectedCS = layer.CS;

            // add fields to list.
            lvFields.Items.Clear();
            for (int i = 0; i < layer.Fields.Count; i++)
            {
                TGIS_FieldInfo Field = layer.FieldInfo(i);

                ListViewItem item = new ListViewItem();
                // The row name is the field's NewName, and UpdateFieldsForLayer uses that same
                // value as the old name when it renames the field.
                item.Text = Field.NewName;

                switch (Field.FieldType)
                {
                    case TGIS_FieldType.Number:
                        item.SubItems.Add("Number");
                        break;
                    case TGIS_FieldType.Boolean:
                        item.SubItems.Add("Boolean");
                        break;
                    case TGIS_FieldType.Date:
                        item.SubItems.Add("Date");
                        break;
                    case TGIS_FieldType.Float:
                        item.SubItems.Add("Float");
                        break;
                    case TGIS_FieldType.String:
                        item.SubItems.Add("String");
                        break;
                }

                item.SubItems.Add(Field.Width.ToString());
                item.SubItems.Add(Field.Decimal.ToString());
                item.Tag = new ListItemChangeData() { OriginalField = Field };
                lvFields.Items.Add(item);
            }
        }

        /// <summary>
        /// Opens a new coordinate system dialog on each click, starting from the current
        /// m_SelectedCS; only OK replaces the selection and its shown name.
        /// </summary>
        private void btnCSDialog_Click(object sender, EventArgs e)
        {
            m_intCSMenu = new TGIS_ControlCSSystem();

            m_intCSMenu.StartPosition = FormStartPosition.CenterParent;
            TGIS_HelpEvent helpEvent = null;

            m_intCSMenu.BringToFront();
            this.SendToBack();
            if (m_intCSMenu.Execute(m_SelectedCS, helpEvent) == DialogResult.OK)
            {
                m_SelectedCS = m_intCSMenu.CS;
                tbCoordinateSystem.Text = m_SelectedCS.FriendlyName;
            }
        }

        /// <summary>
        /// Enables Update only while a row is selected after a mouse click.
        /// </summary>
        private void lvFields_MouseClick(object sender, MouseEventArgs e)
        {
            if (lvFields.SelectedItems.Count == 0)
            {
                btnUpdateField.Enabled = false;
                return;
            }
            btnUpdateField.Enabled = true;
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed cleanup is done when disposing; base.Dispose always runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires their events: OK goes to
        /// btnCreateLayerOk_Click, the type combo's SelectedValueChanged goes to
        /// cbFieldType_TextChanged, and the file dialog has CheckFileExists off so a new name can
        /// be typed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerNewForm));
            this.gbCoordinateSystem = new System.Windows.Forms.GroupBox();
            this.tbCoordinateSystem = new System.Windows.Forms.TextBox();
            this.btnCSDialog = new System.Windows.Forms.Button();
            this.btnOk = new CDLAB.Core.UI.ButtonBase();
            this.btnCancel = new CDLAB.Core.UI.ButtonBase();
            this.gbFields = new System.Windows.Forms.GroupBox();
            this.btnDeleteField = new System.Windows.Forms.Button();
            this.lvFields = new System.Windows.Forms.ListView();
            this.colFieldname = new System.Windows.Forms.ColumnHeader();
            this.colFieldType = new System.Windows.Forms.ColumnHeader();
            this.colFieldlength = new System.Windows.Forms.ColumnHeader();
            this.colWidth = new System.Windows.Forms.ColumnHeader();
            this.colOldFieldName = new System.Windows.Forms.ColumnHeader();
            this.gbFieldSetup = new System.Windows.Forms.GroupBox();
            this.btnUpdateField = new System.Windows.Forms.Button();
            this.btnAddField = new System.Windows.Forms.Button();
            this.lblDecimals = new System.Windows.Forms.Label();
            this.lblFieldLength = new System.Windows.Forms.Label();
            this.lblFieldType = new System.Windows.Forms.Label();
            this.lblFieldName = new System.Windows.Forms.Label();
            this.numDecimals = new System.Windows.Forms.NumericUpDown();
            this.numLength = new System.Windows.Forms.NumericUpDown();
            this.cbFieldType = new System.Windows.Forms.ComboBox();
            this.edFieldName = new System.Windows.Forms.TextBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.gbFileName = new System.Windows.Forms.GroupBox();
            this.edLayerCaption = new System.Windows.Forms.TextBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.edFileName = new System.Windows.Forms.TextBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.gbCoordinateSystem.SuspendLayout();
            this.gbFields.SuspendLayout();
            this.gbFieldSetup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimals)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLength)).BeginInit();
            this.gbFileName.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCoordinateSystem
            // 
            this.gbCoordinateSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCoordinateSystem.Controls.Add(this.tbCoordinateSystem);
            this.gbCoordinateSystem.Controls.Add(this.btnCSDialog);
            this.gbCoordinateSystem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbCoordinateSystem.Location = new System.Drawing.Point(3, 87);
            this.gbCoordinateSystem.Name = "gbCoordinateSystem";
            this.gbCoordinateSystem.Size = new System.Drawing.Size(393, 48);
            this.gbCoordinateSystem.TabIndex = 4;
            this.gbCoordinateSystem.TabStop = false;
            this.gbCoordinateSystem.Text = "Coordinate system:";
            // 
            // tbCoordinateSystem
            // 
            this.tbCoordinateSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCoordinateSystem.Enabled = false;
            this.tbCoordinateSystem.Location = new System.Drawing.Point(9, 20);
            this.tbCoordinateSystem.Name = "tbCoordinateSystem";
            this.tbCoordinateSystem.Size = new System.Drawing.Size(341, 20);
            this.tbCoordinateSystem.TabIndex = 5;
            // 
            // btnCSDialog
            // 
            this.btnCSDialog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCSDialog.Location = new System.Drawing.Point(356, 17);
            this.btnCSDialog.Name = "btnCSDialog";
            this.btnCSDialog.Size = new System.Drawing.Size(31, 23);
            this.btnCSDialog.TabIndex = 4;
            this.btnCSDialog.Text = "...";
            this.btnCSDialog.UseVisualStyleBackColor = true;
            this.btnCSDialog.Click += new System.EventHandler(this.btnCSDialog_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Ok;
            this.btnOk.ImageAlign = Infragistics.Win.HAlign.Center;
            this.btnOk.Location = new System.Drawing.Point(170, 489);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(110, 45);
            this.btnOk.TabIndex = 5;
            this.btnOk.Click += new System.EventHandler(this.btnCreateLayerOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
            this.btnCancel.ImageAlign = Infragistics.Win.HAlign.Center;
            this.btnCancel.Location = new System.Drawing.Point(286, 489);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(110, 45);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Click += new System.EventHandler(this.btnLayerNewCancel_Click);
            // 
            // gbFields
            // 
            this.gbFields.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbFields.Controls.Add(this.btnDeleteField);
            this.gbFields.Controls.Add(this.lvFields);
            this.gbFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbFields.Location = new System.Drawing.Point(3, 239);
            this.gbFields.Name = "gbFields";
            this.gbFields.Size = new System.Drawing.Size(393, 240);
            this.gbFields.TabIndex = 7;
            this.gbFields.TabStop = false;
            this.gbFields.Text = "Field list: ";
            // 
            // btnDeleteField
            // 
            this.btnDeleteField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteField.Enabled = false;
            this.btnDeleteField.FlatAppearance.BorderSize = 0;
            this.btnDeleteField.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDeleteField.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeleteField.Location = new System.Drawing.Point(303, 207);
            this.btnDeleteField.Name = "btnDeleteField";
            this.btnDeleteField.Size = new System.Drawing.Size(84, 23);
            this.btnDeleteField.TabIndex = 1;
            this.btnDeleteField.Text = "Delete Field(s)";
            this.btnDeleteField.UseVisualStyleBackColor = true;
            this.btnDeleteField.Click += new System.EventHandler(this.btnDeleteField_Click);
            // 
            // lvFields
            // 
            this.lvFields.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colFieldname,
            this.colFieldType,
            this.colFieldlength,
            this.colWidth,
            this.colOldFieldName});
            this.lvFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvFields.FullRowSelect = true;
            this.lvFields.GridLines = true;
            this.lvFields.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvFields.HideSelection = false;
            this.lvFields.LabelWrap = false;
            this.lvFields.Location = new System.Drawing.Point(9, 19);
            this.lvFields.Name = "lvFields";
            this.lvFields.Size = new System.Drawing.Size(378, 182);
            this.lvFields.TabIndex = 0;
            this.lvFields.UseCompatibleStateImageBehavior = false;
            this.lvFields.View = System.Windows.Forms.View.Details;
            this.lvFields.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvFields_ItemSelectionChanged);
            this.lvFields.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvFields_MouseClick);
            // 
            // colFieldname
            // 
            this.colFieldname.Text = "Fieldname";
            this.colFieldname.Width = 174;
            // 
            // colFieldType
            // 
            this.colFieldType.Text = "Type";
            this.colFieldType.Width = 80;
            // 
            // colFieldlength
            // 
            this.colFieldlength.Text = "Length";
            this.colFieldlength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // colWidth
            // 
            this.colWidth.Text = "Decimals";
            this.colWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // colOldFieldName
            // 
            this.colOldFieldName.Tag = "old";
            this.colOldFieldName.Text = "Old FieldName";
            this.colOldFieldName.Width = 1;
            // 
            // gbFieldSetup
            // 
            this.gbFieldSetup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbFieldSetup.Controls.Add(this.btnUpdateField);
            this.gbFieldSetup.Controls.Add(this.btnAddField);
            this.gbFieldSetup.Controls.Add(this.lblDecimals);
            this.gbFieldSetup.Controls.Add(this.lblFieldLength);
            this.gbFieldSetup.Controls.Add(this.lblFieldType);
            this.gbFieldSetup.Controls.Add(this.lblFieldName);
            this.gbFieldSetup.Controls.Add(this.numDecimals);
            this.gbFieldSetup.Controls.Add(this.numLength);
            this.gbFieldSetup.Controls.Add(this.cbFieldType);
            this.gbFieldSetup.Controls.Add(this.edFieldName);
            this.gbFieldSetup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbFieldSetup.Location = new System.Drawing.Point(3, 141);
            this.gbFieldSetup.Name = "gbFieldSetup";
            this.gbFieldSetup.Size = new System.Drawing.Size(393, 92);
            this.gbFieldSetup.TabIndex = 9;
            this.gbFieldSetup.TabStop = false;
            this.gbFieldSetup.Text = "Field setup: ";
            // 
            // btnUpdateField
            // 
            this.btnUpdateField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdateField.Enabled = false;
            this.btnUpdateField.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpdateField.Location = new System.Drawing.Point(213, 63);
            this.btnUpdateField.Name = "btnUpdateField";
            this.btnUpdateField.Size = new System.Drawing.Size(84, 23);
            this.btnUpdateField.TabIndex = 19;
            this.btnUpdateField.Text = "Update Field";
            this.btnUpdateField.UseVisualStyleBackColor = true;
            this.btnUpdateField.Click += new System.EventHandler(this.btnUpdateField_Click);
            // 
            // btnAddField
            // 
            this.btnAddField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddField.Enabled = false;
            this.btnAddField.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddField.Location = new System.Drawing.Point(303, 63);
            this.btnAddField.Name = "btnAddField";
            this.btnAddField.Size = new System.Drawing.Size(84, 23);
            this.btnAddField.TabIndex = 18;
            this.btnAddField.Text = "Add Field";
            this.btnAddField.UseVisualStyleBackColor = true;
            this.btnAddField.Click += new System.EventHandler(this.btnAddField_Click);
            // 
            // lblDecimals
            // 
            this.lblDecimals.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDecimals.AutoSize = true;
            this.lblDecimals.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDecimals.Location = new System.Drawing.Point(328, 22);
            this.lblDecimals.Name = "lblDecimals";
            this.lblDecimals.Size = new System.Drawing.Size(50, 13);
            this.lblDecimals.TabIndex = 17;
            this.lblDecimals.Text = "Decimals";
            // 
            // lblFieldLength
            // 
            this.lblFieldLength.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFieldLength.AutoSize = true;
            this.lblFieldLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFieldLength.Location = new System.Drawing.Point(267, 22);
            this.lblFieldLength.Name = "lblFieldLength";
            this.lblFieldLength.Size = new System.Drawing.Size(40, 13);
            this.lblFieldLength.TabIndex = 16;
            this.lblFieldLength.Text = "Length";
            // 
            // lblFieldType
            // 
            this.lblFieldType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFieldType.AutoSize = true;
            this.lblFieldType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFieldType.Location = new System.Drawing.Point(177, 22);
            this.lblFieldType.Name = "lblFieldType";
            this.lblFieldType.Size = new System.Drawing.Size(31, 13);
            this.lblFieldType.TabIndex = 15;
            this.lblFieldType.Text = "Type";
            // 
            // lblFieldName
            // 
            this.lblFieldName.AutoSize = true;
            this.lblFieldName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFieldName.Location = new System.Drawing.Point(6, 22);
            this.lblFieldName.Name = "lblFieldName";
            this.lblFieldName.Size = new System.Drawing.Size(58, 13);
            this.lblFieldName.TabIndex = 14;
            this.lblFieldName.Text = "Field name";
            // 
            // numDecimals
            // 
            this.numDecimals.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numDecimals.Enabled = false;
            this.numDecimals.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numDecimals.Location = new System.Drawing.Point(332, 37);
            this.numDecimals.Name = "numDecimals";
            this.numDecimals.Size = new System.Drawing.Size(55, 20);
            this.numDecimals.TabIndex = 13;
            // 
            // numLength
            // 
            this.numLength.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numLength.Enabled = false;
            this.numLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numLength.Location = new System.Drawing.Point(271, 37);
            this.numLength.Name = "numLength";
            this.numLength.Size = new System.Drawing.Size(55, 20);
            this.numLength.TabIndex = 12;
            this.numLength.Value = new decimal(new int[] {
            6,
            0,
            0,
            0});
            // 
            // cbFieldType
            // 
            this.cbFieldType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFieldType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbFieldType.FormattingEnabled = true;
            this.cbFieldType.Items.AddRange(new object[] {
            "<Choose>",
            "String",
            "Number",
            "Float",
            "Boolean",
            "Date"});
            this.cbFieldType.Location = new System.Drawing.Point(183, 37);
            this.cbFieldType.Name = "cbFieldType";
            this.cbFieldType.Size = new System.Drawing.Size(82, 21);
            this.cbFieldType.TabIndex = 11;
            this.cbFieldType.SelectedValueChanged += new System.EventHandler(this.cbFieldType_TextChanged);
            // 
            // edFieldName
            // 
            this.edFieldName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edFieldName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.edFieldName.Location = new System.Drawing.Point(9, 38);
            this.edFieldName.Name = "edFieldName";
            this.edFieldName.Size = new System.Drawing.Size(168, 20);
            this.edFieldName.TabIndex = 10;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.CheckFileExists = false;
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
            // 
            // gbFileName
            // 
            this.gbFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbFileName.Controls.Add(this.edLayerCaption);
            this.gbFileName.Controls.Add(this.lblCaption);
            this.gbFileName.Controls.Add(this.edFileName);
            this.gbFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbFileName.Location = new System.Drawing.Point(3, 8);
            this.gbFileName.Name = "gbFileName";
            this.gbFileName.Size = new System.Drawing.Size(393, 73);
            this.gbFileName.TabIndex = 10;
            this.gbFileName.TabStop = false;
            this.gbFileName.Text = "Filename: ";
            // 
            // edLayerCaption
            // 
            this.edLayerCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edLayerCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.edLayerCaption.Location = new System.Drawing.Point(147, 46);
            this.edLayerCaption.Name = "edLayerCaption";
            this.edLayerCaption.Size = new System.Drawing.Size(240, 20);
            this.edLayerCaption.TabIndex = 2;
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaption.Location = new System.Drawing.Point(6, 49);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(112, 13);
            this.lblCaption.TabIndex = 1;
            this.lblCaption.Text = "Layer name in Legend";
            // 
            // edFileName
            // 
            this.edFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edFileName.Enabled = false;
            this.edFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.edFileName.Location = new System.Drawing.Point(9, 19);
            this.edFileName.Name = "edFileName";
            this.edFileName.Size = new System.Drawing.Size(378, 20);
            this.edFileName.TabIndex = 0;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(32, 488);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 13);
            this.lblStatus.TabIndex = 11;
            // 
            // LayerNewForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 546);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbFileName);
            this.Controls.Add(this.gbFieldSetup);
            this.Controls.Add(this.gbFields);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.gbCoordinateSystem);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayerNewForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.gbCoordinateSystem.ResumeLayout(false);
            this.gbCoordinateSystem.PerformLayout();
            this.gbFields.ResumeLayout(false);
            this.gbFieldSetup.ResumeLayout(false);
            this.gbFieldSetup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDecimals)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLength)).EndInit();
            this.gbFileName.ResumeLayout(false);
            this.gbFileName.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
