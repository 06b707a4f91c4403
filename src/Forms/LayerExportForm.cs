/*
 * Collects export options for the viewer's selection layer and hands them to the main form's layer
 * export call. The constructor translates captions and fills the mapping list. It also finds which
 * shape types the export would cover, and adds a radio button per type when there is more than
 * one. The OK handler finds the first shape by the same rule, asks for a file name and locks the
 * viewer around ExportLayer. That call gets the extent, clip, selection, mapping layer, shape type
 * and the coordinate system held in mycoordsys, and the viewer is unlocked in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using CDLAB.Core.Logs;
using CDLAB.WinCan.Database;
using PeldeVex.Integration.VX;
using ILogger = CDLAB.Core.Logs.ILogger;
using Logger = CDLAB.Core.Logs.Logger;
using CDLAB.Core;
using CDLAB.Core.UI;
using CDLAB.WinCan.SDK.GIS.Model;
using CDLAB.WinCan.MQ;

namespace PeldeVex.Forms
{
    public class LayerExportForm : System.Windows.Forms.Form
    {
        private const string CLASS_NAME = "TORLATIX.App.ValvaRiaMap.VX.LayerExportForm";

        /// <summary>
        /// Source of everything the form reads: selection layer, selection, layer list, VX layers,
        /// output extent, connector and the export entry point on MainForm.
        /// </summary>
        public MAPVXGisViewer m_MAPVXGisViewer;

        /// <summary>
        /// Passed to ExportLayer and used as the starting value of the coordinate system dialog.
        /// Inside this class it is only assigned in BtnSelectCS_Click, so otherwise it keeps
        /// whatever the caller set.
        /// </summary>
        public TGIS_CSCoordinateSystem mycoordsys;

        private ILogger _logger = Logger.Get(typeof(LayerExportForm).Name, VXComponent.ValvaRiaStart);

        public LayerExportForm(MAPVXGisViewer p_MAPVXGisViewer)
            : base()
        {
            InitializeComponent();

            // Uses the icon associated with the running executable rather than one from resources.
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            m_MAPVXGisViewer = p_MAPVXGisViewer;

            //Translations
            //-----------------------
            gbScope.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "gbScope", "Scope");
            gbExtentOptions.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "gbExtentOptions", "Extent Options");
            gbOutputOptions.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "gbOutputOptions", "Output Options");
            gbProjectionOptions.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "gbProjectionOptions", "Projection Options");
            lblExportMapping.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "lblExportMapping", "Use mapping from layer");
            rbFullExtent.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "rbFullExtent", "Use Full Extent");
            rbOutputExtent.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "rbOutputExtent", "Use Output Extent");
            cbClipExtent.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "cbClipExtent", "Clip Shapes on Extent");
            cbSelectionOnly.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "cbSelectionOnly", "Selection Only");

            // Title
            if (m_MAPVXGisViewer.SelectionLayer != null)
            {
                this.Text = CDLAB.Core.Translation.Txt(CLASS_NAME, "frmTitle", "Export Layer") + " - " + m_MAPVXGisViewer.SelectionLayer.Caption;
            }

            SetMappingsComboBox();

            // Runs while cbSelectionOnly still has its designer default of unchecked, so a vector
            // layer is scanned in full. Ticking the box later does not rebuild the radio buttons.
            HashSet<TGIS_ShapeType> shapeTypes = DetermineNumberOfShapeTypes();

            if (shapeTypes.Count < 1)
            {
                MessageBox.Show(CDLAB.Core.Translation.Txt(CLASS_NAME, "NoShapeToExport", "No shape for export found."));
                // Only the shape type setup is skipped; the form is still fully constructed.
                return;
            }

            // With exactly one type the group stays hidden and GetSelectedShapeType returns
            // Unknown.
            if (shapeTypes.Count > 1)
            {
                AddShapeTypeSelection(shapeTypes);
            }
        }

        private void AddShapeTypeSelection(HashSet<TGIS_ShapeType> shapeTypes)
        {
            flowPanel.SuspendLayout();
            this.gbShapeTypeSelection.SuspendLayout();

            gbShapeTypeSelection.Visible = true;

            // Buttons are stacked 23 px apart starting at y 23, so three types sit at y 23, 46 and
            // 69. The first one is checked, and all of them share the group box, so only one can
            // be checked at a time. Each button's text is the enum name, which
            // GetSelectedShapeType parses back.
            for (int i = 0; i < shapeTypes.Count; i++)
            {
                RadioButton br = new RadioButton();
                br.Location = new System.Drawing.Point(9, 23 * (i + 1));
                br.Margin = new System.Windows.Forms.Padding(0);
                br.Text = shapeTypes.ElementAt(i).ToString();
                if (i == 0)
                {
                    br.Checked = true;
                }
                gbShapeTypeSelection.Controls.Add(br);
            }

            this.gbShapeTypeSelection.ResumeLayout();
            this.gbShapeTypeSelection.PerformLayout();
            // The group box is AutoSize, so resuming layout lets it grow around the new buttons,
            // and the flow panel pushes the groups below it down.
            flowPanel.ResumeLayout(false);
        }

        /// <summary>
        /// Takes the first shape from the whole vector layer, or else the first selected shape,
        /// then loops over the layer and collects each distinct ShapeType. An exception during the
        /// loop is logged and the types found so far are returned.
        /// </summary>
        private HashSet<TGIS_ShapeType> DetermineNumberOfShapeTypes() {
            HashSet<TGIS_ShapeType> retval = new HashSet<TGIS_ShapeType>();

            TGIS_Shape first = null;

            TGIS_LayerVector srcLayer = m_MAPVXGisViewer.SelectionLayer as TGIS_LayerVector;
            if (!cbSelectionOnly.Checked && srcLayer != null)
            {
                first = srcLayer.FindFirst();
            }
            else if (m_MAPVXGisViewer.Selection.Count > 0)
            {
                first = m_MAPVXGisViewer.Selection.GetFirstSelected() as TGIS_Shape;
            }

            if (first == null) return retval;
            retval.Add(first.ShapeType);
            // When the selection layer is not a vector layer, only the first selected shape's type
            // is reported.
            if (srcLayer == null) return retval;

            TGIS_LayerVectorEnumerator enum1 = srcLayer.Loop().GetEnumerator();
            try
            {
                while (enum1.MoveNext())
                {
                    TGIS_Shape shp = enum1.Current as TGIS_Shape;
                    if (first.ShapeType != shp.ShapeType && !retval.Contains(shp.ShapeType))
                    {
                        retval.Add(shp.ShapeType);
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Exception(e, "Error while determining number of shape types in layer " + srcLayer.Name);
            }

            return retval;
        }

        /// <summary>
        /// Only section and manhole layers are offered mappings, taken from other non-ValvaRia
        /// layers whose mapping type matches.
        /// </summary>
        private void SetMappingsComboBox()
        {
            List<string> mappings = new List<string>();
            // Reference comparison against the VX section layer; any layer other than the section
            // or manhole layer gets an empty list and the output group is hidden.
            if (m_MAPVXGisViewer.SelectionLayer == m_MAPVXGisViewer.VxLayers.SectionLayer)
            {
                mappings.AddRange(m_MAPVXGisViewer.GISViewer.Items.Where(x => {
                    TGIS_Layer layer = x as TGIS_Layer;
                    if (layer == null || VxLayersHandler.IsWinCanLayer(layer))
                    {
                        return false;
                    }

                    return HasMapping(layer, WinCanMappingType.sections);
                }).Select(x =>
                {
                    return ((TGIS_Layer)x).Name;
                }));
            }
            else if (m_MAPVXGisViewer.SelectionLayer == m_MAPVXGisViewer.VxLayers.ManholeLayer)
            {
                mappings.AddRange(m_MAPVXGisViewer.GISViewer.Items.Where(x =>
                {
                    TGIS_Layer layer = x as TGIS_Layer;
                    if (layer == null || VxLayersHandler.IsWinCanLayer(layer))
                    {
                        return false;
                    }

                    return HasMapping(layer, WinCanMappingType.manholes);
                }).Select(x =>
                {
                    return ((TGIS_Layer)x).Name;
                }));
            }

            if (mappings.Count == 0)
            {
                gbOutputOptions.Visible = false;
                return;
            }

            // The leading empty entry means "no mapping" and is the default. For matching layers A
            // and B the list becomes "", A, B, and choosing "" makes OkButton_Click pass a null
            // mapping layer.
            mappings.Insert(0, string.Empty);
            cbExportMappingLayerName.DataSource = mappings;
            gbOutputOptions.Visible = true;
        }

        /// <summary>
        /// Layers without MapVxLayerData or without a ValvaRia mapping are never offered.
        /// </summary>
        private bool HasMapping(TGIS_Layer layer, WinCanMappingType mappingType)
        {
            MapVxLayerData data = layer.UserObject as MapVxLayerData;
            if (data == null || data.WinCanMapping == null)
            {
                return false;
            }

            return data.WinCanMapping.m_WinCanMappingType == mappingType;
        }

        /// <summary>
        /// btnOk has DialogResult None, so the form stays open unless the save dialog returns OK
        /// and the export call returns without throwing.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            TGIS_Shape first = null;

            TGIS_LayerVector srcLayer = m_MAPVXGisViewer.SelectionLayer as TGIS_LayerVector;
            // Uses the current checkbox state, so the first shape here can differ from the one
            // used when counting types in the constructor.
            if (!cbSelectionOnly.Checked && srcLayer != null)
            {
                first = srcLayer.FindFirst();
            }
            else if(m_MAPVXGisViewer.Selection.Count > 0)
            {
                first = m_MAPVXGisViewer.Selection.GetFirstSelected() as TGIS_Shape;
            }

            saveFileDialog.SetDefaultDirectory(m_MAPVXGisViewer);

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Lock and Unlock must pair; the finally block unlocks even when ExportLayer
                // throws, in which case DialogResult is never set and the exception propagates.
                m_MAPVXGisViewer.GISViewer.Lock();
                try
                {
                string layername = cbExportMappingLayerName.SelectedValue as string;
                // A name that is missing from the viewer or names a non-vector layer also yields
                // null through the as cast.
                TGIS_LayerVector mappingLayer = string.IsNullOrEmpty(layername) ? null : m_MAPVXGisViewer.GISViewer.Get(layername) as TGIS_LayerVector;

                // The lambda lets the exporter resolve a GUID to its project GIS object through
                // the VX connector. The remaining arguments are the raw control states, the
                // viewer's output extent and the chosen shape type.
                m_MAPVXGisViewer.MainForm.WinCanLayer.ExportLayer(first, saveFileDialog.FileName, mycoordsys, m_MAPVXGisViewer.SelectionLayer,
                    (Guid guid) => { return m_MAPVXGisViewer.VxConnector.GetGisObject(guid, EntityType.Project); }
                    , rbFullExtent.Checked, mappingLayer, cbSelectionOnly.Checked, m_MAPVXGisViewer.m_OutputExtent, cbClipExtent.Checked, GetSelectedShapeType() );
                }
                finally
                {
                    m_MAPVXGisViewer.GISViewer.Unlock();
                }
                // Assigning DialogResult closes the form when it is shown modally.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Controls.Count &gt; 1 holds only when AddShapeTypeSelection ran, since that path adds at
        /// least two buttons. Otherwise Unknown, every type, is returned.
        /// </summary>
        private TGIS_ShapeType GetSelectedShapeType()
        {
            // Unknown is returned when no type group was built or no checked button parses.
            TGIS_ShapeType retval = TGIS_ShapeType.Unknown;
            if (gbShapeTypeSelection.Controls.Count > 1)
            {
                for (int i = 0; i < gbShapeTypeSelection.Controls.Count; i++)
                {
                    RadioButton br = gbShapeTypeSelection.Controls[i] as RadioButton;
                    TGIS_ShapeType selShpType;
                    // Button texts come from TGIS_ShapeType.ToString and are not translated, so
                    // TryParse round-trips them.
                    if (br != null && br.Checked && Enum.TryParse<TGIS_ShapeType>(br.Text, out selShpType))
                    {
                        return selShpType;
                    }
                }
            }

            return retval;
        }

        private void BtnSelectCS_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current mycoordsys. Only on OK are the field and the
            // displayed friendly name replaced. textBox1 is display only and is never read back by
            // this class.
            TGIS_ControlCSSystem selectCoordinateSystem = new TGIS_ControlCSSystem();
            selectCoordinateSystem.StartPosition = FormStartPosition.CenterParent;
            selectCoordinateSystem.BringToFront();
            if (selectCoordinateSystem.Execute(mycoordsys) == DialogResult.OK)
            {
                mycoordsys = selectCoordinateSystem.CS;
                textBox1.Text = mycoordsys.FriendlyName;
            }
        }

        /// <summary>
        /// Disposes the designer component container before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.GroupBox gbProjectionOptions;
        private System.Windows.Forms.GroupBox gbExtentOptions;
        private CDLAB.Core.UI.ButtonBase btnCancel;
        private CDLAB.Core.UI.ButtonBase btnOk;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnSelectCS;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.RadioButton rbOutputExtent;
        private System.Windows.Forms.RadioButton rbFullExtent;
        private System.Windows.Forms.CheckBox cbClipExtent;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.CheckBox cbSelectionOnly;
        private System.Windows.Forms.GroupBox gbOutputOptions;
        private System.Windows.Forms.GroupBox gbScope;
        private System.Windows.Forms.GroupBox gbShapeTypeSelection;
        private System.Windows.Forms.FlowLayoutPanel flowPanel;
        private Panel pnlButtons;
        private ComboBox cbExportMappingLayerName;
        private Label lblExportMapping;

        /// <summary>
        /// Designer layout. flowPanel stacks the groups top-down, so hiding gbOutputOptions or
        /// showing gbShapeTypeSelection shifts everything below it, and the AutoSize form grows and
        /// shrinks to fit. btnCancel closes with Cancel, while btnOk leaves closing to
        /// OkButton_Click. The save dialog offers SHP, DXF, CSV, KML, TAB and GeoJSON.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayerExportForm));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.gbProjectionOptions = new System.Windows.Forms.GroupBox();
            this.btnSelectCS = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.gbExtentOptions = new System.Windows.Forms.GroupBox();
            this.rbOutputExtent = new System.Windows.Forms.RadioButton();
            this.rbFullExtent = new System.Windows.Forms.RadioButton();
            this.cbClipExtent = new System.Windows.Forms.CheckBox();
            this.cbSelectionOnly = new System.Windows.Forms.CheckBox();
            this.btnCancel = new CDLAB.Core.UI.ButtonBase();
            this.btnOk = new CDLAB.Core.UI.ButtonBase();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.gbOutputOptions = new System.Windows.Forms.GroupBox();
            this.cbExportMappingLayerName = new System.Windows.Forms.ComboBox();
            this.lblExportMapping = new System.Windows.Forms.Label();
            this.gbScope = new System.Windows.Forms.GroupBox();
            this.gbShapeTypeSelection = new System.Windows.Forms.GroupBox();
            this.flowPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.gbProjectionOptions.SuspendLayout();
            this.gbExtentOptions.SuspendLayout();
            this.gbOutputOptions.SuspendLayout();
            this.gbScope.SuspendLayout();
            this.flowPanel.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbProjectionOptions
            // 
            this.gbProjectionOptions.Controls.Add(this.btnSelectCS);
            this.gbProjectionOptions.Controls.Add(this.textBox1);
            this.gbProjectionOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbProjectionOptions.Location = new System.Drawing.Point(3, 271);
            this.gbProjectionOptions.Name = "gbProjectionOptions";
            this.gbProjectionOptions.Size = new System.Drawing.Size(308, 58);
            this.gbProjectionOptions.TabIndex = 34;
            this.gbProjectionOptions.TabStop = false;
            this.gbProjectionOptions.Text = "Projection options";
            // 
            // btnSelectCS
            // 
            this.btnSelectCS.Location = new System.Drawing.Point(251, 19);
            this.btnSelectCS.Name = "btnSelectCS";
            this.btnSelectCS.Size = new System.Drawing.Size(38, 23);
            this.btnSelectCS.TabIndex = 1;
            this.btnSelectCS.Text = "...";
            this.btnSelectCS.UseVisualStyleBackColor = true;
            this.btnSelectCS.Click += new System.EventHandler(this.BtnSelectCS_Click);
            // 
            // textBox1
            // 
            this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(9, 21);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(227, 20);
            this.textBox1.TabIndex = 0;
            // 
            // gbExtentOptions
            // 
            this.gbExtentOptions.Controls.Add(this.rbOutputExtent);
            this.gbExtentOptions.Controls.Add(this.rbFullExtent);
            this.gbExtentOptions.Controls.Add(this.cbClipExtent);
            this.gbExtentOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbExtentOptions.Location = new System.Drawing.Point(3, 70);
            this.gbExtentOptions.Name = "gbExtentOptions";
            this.gbExtentOptions.Size = new System.Drawing.Size(308, 107);
            this.gbExtentOptions.TabIndex = 33;
            this.gbExtentOptions.TabStop = false;
            this.gbExtentOptions.Text = "Extent Options";
            // 
            // rbOutputExtent
            // 
            this.rbOutputExtent.AutoSize = true;
            this.rbOutputExtent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbOutputExtent.Location = new System.Drawing.Point(9, 49);
            this.rbOutputExtent.Name = "rbOutputExtent";
            this.rbOutputExtent.Size = new System.Drawing.Size(112, 17);
            this.rbOutputExtent.TabIndex = 2;
            this.rbOutputExtent.Text = "Use Output Extent";
            this.rbOutputExtent.UseVisualStyleBackColor = true;
            // 
            // rbFullExtent
            // 
            this.rbFullExtent.AutoSize = true;
            this.rbFullExtent.Checked = true;
            this.rbFullExtent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbFullExtent.Location = new System.Drawing.Point(9, 26);
            this.rbFullExtent.Name = "rbFullExtent";
            this.rbFullExtent.Size = new System.Drawing.Size(96, 17);
            this.rbFullExtent.TabIndex = 1;
            this.rbFullExtent.TabStop = true;
            this.rbFullExtent.Text = "Use Full Extent";
            this.rbFullExtent.UseVisualStyleBackColor = true;
            // 
            // cbClipExtent
            // 
            this.cbClipExtent.AutoSize = true;
            this.cbClipExtent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbClipExtent.Location = new System.Drawing.Point(9, 73);
            this.cbClipExtent.Name = "cbClipExtent";
            this.cbClipExtent.Size = new System.Drawing.Size(130, 17);
            this.cbClipExtent.TabIndex = 0;
            this.cbClipExtent.Text = "Clip Shapes on Extent";
            this.cbClipExtent.UseVisualStyleBackColor = true;
            // 
            // cbSelectionOnly
            // 
            this.cbSelectionOnly.AutoSize = true;
            this.cbSelectionOnly.Location = new System.Drawing.Point(9, 27);
            this.cbSelectionOnly.Name = "cbSelectionOnly";
            this.cbSelectionOnly.Size = new System.Drawing.Size(94, 17);
            this.cbSelectionOnly.TabIndex = 3;
            this.cbSelectionOnly.Text = "Selection Only";
            this.cbSelectionOnly.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Right;
            this.btnCancel.Appearance = appearance1;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
            this.btnCancel.ImageSize = new System.Drawing.Size(32, 32);
            this.btnCancel.Location = new System.Drawing.Point(208, 11);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 44);
            this.btnCancel.TabIndex = 32;
            this.btnCancel.TooltipText = "Cancel";
            this.btnCancel.TooltipTitle = null;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Right;
            this.btnOk.Appearance = appearance2;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOk.Function = CDLAB.Core.UI.ButtonBase.FunctionType.OK;
            this.btnOk.ImageSize = new System.Drawing.Size(32, 32);
            this.btnOk.Location = new System.Drawing.Point(102, 11);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 44);
            this.btnOk.TabIndex = 31;
            this.btnOk.TooltipText = "OK/Yes";
            this.btnOk.TooltipTitle = null;
            this.btnOk.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "SHP File|*.shp|DXF File|*.dxf|CSV File|*.csv|KML File|*.kml|TAB File|*.tab|GeoJSON" +
    "|*.json";
            // 
            // gbOutputOptions
            // 
            this.gbOutputOptions.Controls.Add(this.cbExportMappingLayerName);
            this.gbOutputOptions.Controls.Add(this.lblExportMapping);
            this.gbOutputOptions.Location = new System.Drawing.Point(3, 183);
            this.gbOutputOptions.Name = "gbOutputOptions";
            this.gbOutputOptions.Size = new System.Drawing.Size(308, 71);
            this.gbOutputOptions.TabIndex = 35;
            this.gbOutputOptions.TabStop = false;
            this.gbOutputOptions.Text = "Output Options";
            // 
            // cbExportMappingLayerName
            // 
            this.cbExportMappingLayerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbExportMappingLayerName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbExportMappingLayerName.FormattingEnabled = true;
            this.cbExportMappingLayerName.Location = new System.Drawing.Point(9, 44);
            this.cbExportMappingLayerName.Name = "cbExportMappingLayerName";
            this.cbExportMappingLayerName.Size = new System.Drawing.Size(280, 21);
            this.cbExportMappingLayerName.TabIndex = 1;
            // 
            // lblExportMapping
            // 
            this.lblExportMapping.AutoSize = true;
            this.lblExportMapping.Location = new System.Drawing.Point(9, 20);
            this.lblExportMapping.Name = "lblExportMapping";
            this.lblExportMapping.Size = new System.Drawing.Size(117, 13);
            this.lblExportMapping.TabIndex = 0;
            this.lblExportMapping.Text = "Use mapping from layer";
            // 
            // gbScope
            // 
            this.gbScope.Controls.Add(this.cbSelectionOnly);
            this.gbScope.Location = new System.Drawing.Point(3, 3);
            this.gbScope.Name = "gbScope";
            this.gbScope.Size = new System.Drawing.Size(308, 61);
            this.gbScope.TabIndex = 36;
            this.gbScope.TabStop = false;
            this.gbScope.Text = "Scope";
            // 
            // gbShapeTypeSelection
            // 
            this.gbShapeTypeSelection.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gbShapeTypeSelection.AutoSize = true;
            this.gbShapeTypeSelection.Location = new System.Drawing.Point(3, 260);
            this.gbShapeTypeSelection.Name = "gbShapeTypeSelection";
            this.gbShapeTypeSelection.Size = new System.Drawing.Size(313, 5);
            this.gbShapeTypeSelection.TabIndex = 37;
            this.gbShapeTypeSelection.Margin = new System.Windows.Forms.Padding(3, 3, 8, 3);
            this.gbShapeTypeSelection.TabStop = false;
            this.gbShapeTypeSelection.Text = "Shape types";
            this.gbShapeTypeSelection.Visible = false;
            // 
            // flowPanel
            // 
            this.flowPanel.AutoSize = true;
            this.flowPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowPanel.Controls.Add(this.gbScope);
            this.flowPanel.Controls.Add(this.gbExtentOptions);
            this.flowPanel.Controls.Add(this.gbOutputOptions);
            this.flowPanel.Controls.Add(this.gbShapeTypeSelection);
            this.flowPanel.Controls.Add(this.gbProjectionOptions);
            this.flowPanel.Controls.Add(this.pnlButtons);
            this.flowPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowPanel.Location = new System.Drawing.Point(0, 0);
            this.flowPanel.Name = "flowPanel";
            this.flowPanel.Size = new System.Drawing.Size(316, 406);
            this.flowPanel.TabIndex = 38;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnOk);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Location = new System.Drawing.Point(3, 335);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(313, 58);
            this.pnlButtons.TabIndex = 39;
            // 
            // LayerExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(316, 406);
            this.Controls.Add(this.flowPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayerExportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Layer";
            this.gbProjectionOptions.ResumeLayout(false);
            this.gbProjectionOptions.PerformLayout();
            this.gbExtentOptions.ResumeLayout(false);
            this.gbExtentOptions.PerformLayout();
            this.gbOutputOptions.ResumeLayout(false);
            this.gbOutputOptions.PerformLayout();
            this.gbScope.ResumeLayout(false);
            this.gbScope.PerformLayout();
            this.flowPanel.ResumeLayout(false);
            this.flowPanel.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
