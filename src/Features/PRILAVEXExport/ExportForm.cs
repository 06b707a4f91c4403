/*
 * Exports WinCan network data from a GIS viewer into one shapefile per mapping description listed
 * in a spreadsheet. Constructing the form with a viewer reads every description through
 * Mapping.GetAvailableMappings, builds a Mapping for each, and then shows the form modally. An
 * export first adds reference keys and manhole part sizes to the manhole and section layers in
 * place. It then takes each listed description in turn: it imports the filtered source shapes into
 * a new shapefile, adds the mapped target columns with SetFields and copies or translates values
 * into them with FillData. Each Mapping reads Sheet1 of the workbook again and groups consecutive
 * rows by WinCan column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
namespace PeldeVex.Features.PRILAVEXExport
{
    /// <summary>
    /// Dialog that lists the mapping descriptions on the left and, after an export, the exported
    /// descriptions on the right.
    /// </summary>
    public class ExportForm : Form
    {
        /// <summary>
        /// Viewer whose layers are read, extended with fields and exported; its Tag, when set,
        /// supplies the base folder for the default output path.
        /// </summary>
        public TGIS_ViewerWnd gisViewer;
        /// <summary>
        /// Names of the layers looked up in gisViewer by name.
        /// </summary>
        const string NodeLayerName = "WinCan_Manholes";
        const string SectionLayerName = "WinCan_Sections";
        const string NodePartsLayerName = "WinCan_Manhole_Parts";
        const string ObservationsLayerName = "WinCan_Observations";
        const string InspectionsLayerName = "WinCan_Inspections";
        const string PointRemediationLayerName = "WinCan_Point_Remediations";
        const string LineRemediationLayerName = "WinCan_Line_Remediations";
        const string WorkOrdersLayerName = "WinCan_WorkOders";


        /// <summary>
        /// One Mapping per description, filled by GetMappings with the same keys as the items of
        /// listBox2; ExportClick looks entries up by the item text.
        /// </summary>
        public Dictionary<string, Mapping> prilavexMappings = new Dictionary<string, Mapping>();
        private IContainer components;
        private CDLAB.Core.UI.ButtonBase buttonExport;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        /// <summary>
        /// Output log: cleared at the start of each export, then given one line per exported
        /// description and a final completion line.
        /// </summary>
        public ListBox listBox1;
        /// <summary>
        /// Descriptions to export; ExportClick walks every item, not only the selected ones.
        /// </summary>
        private ListBox listBox2;
        private SaveFileDialog saveFileDialog1;
        private GroupBox groupBox3;
        private Button button2;
        private TextBox tbExportDirectory;
        private FolderBrowserDialog folderBrowserDialog1;
        private CDLAB.Core.UI.ButtonBase buttonCancel;

        /// <summary>
        /// Builds the layout and icon only: it loads no mappings, sets no viewer and does not show
        /// the form.
        /// </summary>
        public ExportForm()
        {
            InitializeComponent();
            // The icon is extracted from the running executable and resized to 32 by 32.
            this.Icon = new Icon(Icon.ExtractAssociatedIcon(Application.ExecutablePath), new Size(32, 32));
        }
        /// <summary>
        /// Luodaan PRILAVEX-exportform annetulle GIS-näkymälle ja näytetään se.
        /// </summary>
        /// <param name="p_gisviewer">GIS-näkymä</param>
        public ExportForm(TGIS_ViewerWnd p_gisviewer)
        {
            InitializeComponent();
            // The viewer has to be stored before its Tag is read below.
            gisViewer = p_gisviewer;
            // part of beginning of ticket # GDE-1777 - Export window to return default long location and enable once configured
            if (gisViewer.Tag != null) { 
            // The default folder is Tag followed by \misc\docu\NAMS\, and export is enabled at
            // once because no folder has to be picked first.
            tbExportDirectory.Text = gisViewer.Tag + @"\misc\docu\NAMS\";
                buttonExport.Enabled = true;
            }
            // An empty viewer shows a message and returns before mappings are loaded, so the
            // dialog is never shown.
            if (gisViewer.IsEmpty)
            {
                MessageBox.Show("GIS Viewer is empty");
                return;
            }
            //haetaan mappaukset.
            GetMappings();
            //näytetään exportform vasta kun mappaukset on alustettu.
            ShowDialog();

        }
        /// <summary>
        /// Avaimen pitää olla numeerinen ja suurempi kuin 3900000, muuten arvo on -1.
        /// </summary>
        /// <param name="key">Tarkastettava avain</param>
        /// <returns>Avain tai "-1"</returns>
        private string GetKey(string key)
        {
            long l;

            // Example: "3900001" returns itself; "3900000" and "12" return "-1" because the value
            // must be strictly greater; "A12" fails to parse and also returns "-1".
            if (long.TryParse(key, out l))
            {
                if (l > 3900000) return key;
            }
            return "-1";
        }
        /// <summary>
        /// Suorittaa exporttauksen, siirtää node-partien kenttädatan nodien kenttiin ja lisäksi mappaa PRILAVEX mappingin mukaisesti dataa winCanin kerroksista uudeksi kerrokseksi, joka on halutussa muodossa.
        /// </summary>
        /// <param name="sender">Painike click sender</param>
        /// <param name="e">Painike click args</param>
        private void ExportClick(object sender, EventArgs e)
        {
            //haetaan systeemikerrokset
            TGIS_LayerVector sectionLayer = null;
            TGIS_LayerVector nodeLayer = null;
            // A layer that is absent or not a vector layer gives null through the as cast, and the
            // matching step below is then skipped.
            sectionLayer = gisViewer.Get(SectionLayerName) as TGIS_LayerVector;
            nodeLayer = gisViewer.Get(NodeLayerName) as TGIS_LayerVector;

            TGIS_LayerVector nodePartLayer = gisViewer.Get(NodePartsLayerName) as TGIS_LayerVector;
            if (nodeLayer != null)
            {
                // Fields are added only when missing, so repeated exports reuse the same columns.
                AddNodeFields(nodeLayer);

                // Manhole parts are keyed by the parent node's NOP_Node_FK, with one dictionary
                // per part type; when a node has several parts of one type, the indexer keeps the
                // last one met in the loop.
                Dictionary<string, ManholePart> cover = new Dictionary<string, ManholePart>();
                Dictionary<string, ManholePart> invert = new Dictionary<string, ManholePart>();
                Dictionary<string, ManholePart> chamber = new Dictionary<string, ManholePart>();
                if (nodePartLayer != null)
                {
                    // The whole-world extent makes the loop visit every part shape.
                    foreach (TGIS_Shape node in nodePartLayer.Loop(TGIS_Utils.GisWholeWorld()))
                    {
                        // SHA parts go to invert, COV parts to cover and CHA parts to chamber;
                        // other types are ignored.
                        switch (node.GetField("NOP_Type").ToString())
                        {
                            case "SHA":
                                invert[node.GetField("NOP_Node_FK").ToString()] = GetNodePartFromShape(node);
                                break;
                            case "COV":
                                cover[node.GetField("NOP_Node_FK").ToString()] = GetNodePartFromShape(node);
                                break;
                            case "CHA":
                                chamber[node.GetField("NOP_Node_FK").ToString()] = GetNodePartFromShape(node);
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Each node finds its parts by OBJ_PK, which must hold the same text as the parts'
                // NOP_Node_FK.
                foreach (TGIS_Shape node in nodeLayer.Loop())
                {
                    // MCDNAMSREF gets OBJ_Key when that is a number above 3900000, and "-1"
                    // otherwise.
                    node.SetField("MCDNAMSREF", GetKey(node.GetField("OBJ_Key").ToString()));
                    ManholePart part;
                    if (cover.TryGetValue(node.GetField("OBJ_PK").ToString(), out part))
                    {
                        node.SetField("MCDCOVShape", part.shape);
                        node.SetField("MCDCW", part.width);
                        node.SetField("MCDCL", part.length);
                        node.SetField("MCDCD", part.diameter);
                        node.SetField("MCDSystem", part.system);
                        // MCDClass is set from the cover part here and overwritten by the chamber
                        // part's class below when a node has both.
                        node.SetField("MCDClass", part.@class);
                    }
                    if (chamber.TryGetValue(node.GetField("OBJ_PK").ToString(), out part))
                    {
                        node.SetField("MCDCHAW", part.width);
                        node.SetField("MCDCHAL", part.length);
                        node.SetField("MCDCHAD", part.diameter);
                        node.SetField("MCDClass", part.@class);
                    }
                    // The SHA part's sizes fill the MCDSW, MCDSL and MCDSD fields.
                    if (invert.TryGetValue(node.GetField("OBJ_PK").ToString(), out part))
                    {
                        node.SetField("MCDSW", part.width);
                        node.SetField("MCDSL", part.length);
                        node.SetField("MCDSD", part.diameter);
                    }
                }
            }
            if (sectionLayer != null)
            {
                // PCDNAMSREF is added once as a 12-character string, the same width as MCDNAMSREF
                // on nodes.
                if (sectionLayer.FindField("PCDNAMSREF") == -1)
                {
                    sectionLayer.AddField("PCDNAMSREF", TGIS_FieldType.String, 12, 0);
                }
                foreach (TGIS_Shape section in sectionLayer.Loop())
                {
                    // Same key rule as for nodes: OBJ_Key when it is numeric and above 3900000,
                    // else "-1".
                    section.SetField("PCDNAMSREF", GetKey(section.GetField("OBJ_Key").ToString()));
                }
            }
            TGIS_LayerSHP exportLayer = null;
            TGIS_LayerVector sourceLayer = null;
            // With the whole-world extent, ImportLayer takes shapes from everywhere; only the
            // filter expression narrows them.
            TGIS_Extent shpLoopExtent = TGIS_Utils.GisWholeWorld();

            Mapping prilavexMapping = null;
            string exportFilterExpression = "";
            string sourceLayerName = "";

            string selectedMapping = "";

            //jos ei ole, luodaan export-kansio
            if (!Directory.Exists(tbExportDirectory.Text))
            {
                Directory.CreateDirectory(tbExportDirectory.Text);
            }
            listBox1.Items.Clear();
            //käydään kaikki prilavex-kerrokset läpi.
            foreach (var prilavexLayerScema in listBox2.Items)
            {
                selectedMapping = prilavexLayerScema.ToString();
                // Each list entry was added to prilavexMappings in GetMappings, so this lookup
                // relies on the two staying in step.
                prilavexMapping = prilavexMappings[selectedMapping];

                // A description with no case here is skipped, so nothing is exported for it.
                switch (selectedMapping)
                {
                    #region Section mappings
                    // Carrier and lateral drains both come from the section layer and are told
                    // apart by OBJ_Type.
                    case "Carrier Drain":
                        sourceLayerName = SectionLayerName;
                        exportFilterExpression = "OBJ_Type = 'SEC'";
                        break;
                    case "Lateral Drain":
                        sourceLayerName = SectionLayerName;
                        exportFilterExpression = "OBJ_Type = 'LAT'";
                        break;
                    #endregion
                    #region Node mappings
                    // Node-based layers come from the manhole layer and are told apart by the text
                    // in OBJ_NodeType.
                    case "Gully":
                        sourceLayerName = NodeLayerName;
                        exportFilterExpression = "OBJ_NodeType = 'Gully'";
                        break;
                    case "Inspection Chambers":
                        sourceLayerName = NodeLayerName;
                        exportFilterExpression = "OBJ_NodeType = 'Inspection Chamber'";
                        break;
                    case "Junction":
                        sourceLayerName = NodeLayerName;
                        exportFilterExpression = "OBJ_NodeType = 'Junction'";
                        break;
                    case "Outfall":
                        sourceLayerName = NodeLayerName;
                        exportFilterExpression = "OBJ_NodeType = 'Outfall'";
                        break;
                    #endregion

                    default:
                        continue;
                }


                sourceLayer = gisViewer.Get(sourceLayerName) as TGIS_LayerVector;
                // A missing source layer skips the description without logging it, so listBox1
                // lists only the descriptions that produced a file.
                if (sourceLayer == null) continue;




                exportLayer = new TGIS_LayerSHP();

                // One shapefile per description, named after it as it stands; for example, "Gully"
                // becomes Gully.shp in the export folder.
                exportLayer.Path = tbExportDirectory.Text + @"\" + selectedMapping + ".shp";

                // The shapefile's geometry type comes from the first shape of the whole source
                // layer, not of the filtered set, and falls back to Polygon when the layer is
                // empty.
                TGIS_Shape firstShape = sourceLayer.FindFirst();
                TGIS_ShapeType layerType = TGIS_ShapeType.Polygon;
                if (firstShape != null)
                {
                    layerType = firstShape.ShapeType;
                }

                // Copies the source shapes that pass the filter together with their existing
                // attribute fields; SetFields then appends the target columns.
                exportLayer.ImportLayer(sourceLayer,
                    shpLoopExtent,
                    layerType,
                    exportFilterExpression, false);

                // SetFields must run before FillData, because FillData writes into the columns
                // SetFields creates.
                SetFields(exportLayer, prilavexMapping);
                FillData(exportLayer, prilavexMapping);

                // SaveAll writes the file, and Dispose releases the layer before the variable is
                // reused for the next description.
                exportLayer.SaveAll();
                exportLayer.Dispose();

                listBox1.Items.Add(prilavexLayerScema.ToString());
            }
            // This line is added even when some descriptions were skipped.
            listBox1.Items.Add("Export Complete");
        }

        private static ManholePart GetNodePartFromShape(TGIS_Shape shape)
        {
            var part = new ManholePart()
            {
                type = shape.GetField("NOP_Type").ToString(),
                shape = shape.GetField("NOP_Shape").ToString(),
                depth = Convert.ToDouble(shape.GetField("NOP_DepthTo")),
                diameter = Convert.ToDouble(shape.GetField("NOP_Size1")),
                width = Convert.ToDouble(shape.GetField("NOP_Size2")),
                length = Convert.ToDouble(shape.GetField("NOP_Size1")),
                material = shape.GetField("NOP_Material").ToString(),
                WKT = shape.GetField("NOP_Shape_WKT").ToString(),
                system = shape.GetField("NOP_System").ToString(),
                @class = shape.GetField("NOP_Class").ToString(),
            };
            return part;
        }
        /// <summary>
        /// Adds each node field that ExportClick writes, but only when FindField returns -1 for it.
        /// The reference is a 12-character string, cover shape, system and class are 32-character
        /// strings, and all sizes are numbers 16 wide with 4 decimals.
        /// </summary>
        private static void AddNodeFields(TGIS_LayerVector nodeLayer)
        {

            if (nodeLayer.FindField("MCDNAMSREF") == -1)
            {
                nodeLayer.AddField("MCDNAMSREF", TGIS_FieldType.String, 12, 0);
            }
            if (nodeLayer.FindField("MCDCOVShape") == -1)
            {
                nodeLayer.AddField("MCDCOVShape", TGIS_FieldType.String, 32, 0);
            }
            if (nodeLayer.FindField("MCDSystem") == -1)
            {
                nodeLayer.AddField("MCDSystem", TGIS_FieldType.String, 32, 0);
            }
            if (nodeLayer.FindField("MCDClass") == -1)
            {
                nodeLayer.AddField("MCDClass", TGIS_FieldType.String, 32, 0);
            }

            if (nodeLayer.FindField("MCDCW") == -1)
            {
                nodeLayer.AddField("MCDCW", TGIS_FieldType.Number, 16, 4);
            }
            if (nodeLayer.FindField("MCDCL") == -1)
            {
                nodeLayer.AddField("MCDCL", TGIS_FieldType.Number, 16, 4);
            }
            if (nodeLayer.FindField("MCDCD") == -1)
            {
                nodeLayer.AddField("MCDCD", TGIS_FieldType.Number, 16, 4);
            }
            if (nodeLayer.FindField("MCDSW") == -1)
            {
                nodeLayer.AddField("MCDSW", TGIS_FieldType.Number, 16, 4);
            }
            if (nodeLayer.FindField("MCDSL") == -1)
            {
                nodeLayer.AddField("MCDSL", TGIS_FieldType.Number, 16, 4);
            }
            if (nodeLayer.FindField("MCDSD") == -1)
            {
                nodeLayer.AddField("MCDSD", TGIS_FieldType.Number, 16, 4);
            }
            if (nodeLayer.FindField("MCDCHAW") == -1)
            {
                nodeLayer.AddField("MCDCHAW", TGIS_FieldType.Number, 16, 4);
            }
            if (nodeLayer.FindField("MCDCHAL") == -1)
            {
                nodeLayer.AddField("MCDCHAL", TGIS_FieldType.Number, 16, 4);
            }
            if (nodeLayer.FindField("MCDCHAD") == -1)
            {
                nodeLayer.AddField("MCDCHAD", TGIS_FieldType.Number, 16, 4);
            }

        }

        /// <summary>
        /// Täytetään kerroksen kohdekentät mappauksen mukaisesti
        /// </summary>
        /// <param name="layer">Täytettävä kerros</param>
        /// <param name="prilavexMapping">Mapping</param>
        private void FillData(TGIS_LayerVector layer, Mapping prilavexMapping)
        {
            // The enumerator walks every shape of the export layer.
            TGIS_LayerVectorEnumerator shapes = layer.Loop().GetEnumerator();

            while (shapes.MoveNext())
            {
                TGIS_Shape shape = shapes.GetCurrent();
                //muokattava
                shape = shape.MakeEditable();
                // Keys are WinCan source column names; values give the target column, its type and
                // any lookup table.
                foreach (KeyValuePair<string, PeldeVex.Features.PRILAVEXExport.PrilavexColumns> entry in prilavexMapping)
                {
                    // Entries whose source column is not in this layer are skipped, so one mapping
                    // can list columns that only some layers have.
                    if (layer.FindField(entry.Key) != -1)
                    {

                        // ticket #5994 - added special handling for "lookup" term
                        if (entry.Value.targetType == "lookup")
                        {
                            int lookup_value = 0;

                            // A lookup turns the source text into an integer code; for example,
                            // with targetLookup {"A": 1} a value "A" writes 1, while text with no
                            // entry leaves the target field unset.
                            if (entry.Value.targetLookup.TryGetValue(shape.GetField(entry.Key).ToString(), out lookup_value))
                            {
                                shape.SetField(entry.Value.targetColumn, lookup_value);
                            }
                        }
                        else
                        {
                            // Every other type copies the source value unchanged into the target
                            // column.
                            shape.SetField(entry.Value.targetColumn, shape.GetField(entry.Key));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Asetetaan kentät exportkerrokseen.
        /// </summary>
        /// <param name="p_layer">Kerros jolle kentät lisätään</param>
        /// <param name="prilavexMapping">Mapping</param>
        private void SetFields(TGIS_LayerVector p_layer, Mapping prilavexMapping)
        {
            string fieldname = "";
            // Adds one target column per mapping entry, choosing the field kind from the first
            // three letters of targetType.
            foreach (KeyValuePair<string, PeldeVex.Features.PRILAVEXExport.PrilavexColumns> entry in prilavexMapping)
            {

                string type = entry.Value.targetType;
                string typeName = type.Substring(0, 3);
                fieldname = entry.Value.targetColumn;
                switch (typeName)
                {
                    case "str":
                        // For string types the width is the text after the sixth character, so
                        // "string20" gives a field 20 characters wide.
                        p_layer.AddField(fieldname, TGIS_FieldType.String, Convert.ToInt32(type.Substring(6, type.Length - 6)), 0);

                        break;
                    case "int":
                        // Integer columns are numbers 32 wide with no decimals; double columns
                        // below are 16 wide with 4 decimals.
                        p_layer.AddField(fieldname, TGIS_FieldType.Number, 32, 0);

                        break;
                    case "dou":
                        p_layer.AddField(fieldname, TGIS_FieldType.Number, 16, 4);

                        break;
                    case "boo":
                        p_layer.AddField(fieldname, TGIS_FieldType.Boolean, 0, 0);

                        break;
                    case "dat":
                        p_layer.AddField(fieldname, TGIS_FieldType.Date, 0, 0);

                        break;
                    // Lookup columns hold the integer codes that FillData writes, so they get the
                    // same numeric field as int.
                    case "loo":
                        p_layer.AddField(fieldname, TGIS_FieldType.Number, 32, 0);

                        break;
                    // Any other type adds no column for that entry.
                    default:
                        break;
                }



            }
        }
        /// <summary>
        /// Haetaan löydetyt mappaukset xls-tiedostosta
        /// </summary>
        private void GetMappings()
        {
            // Null means loading failed before any description was gathered; both lists then stay
            // empty.
            Dictionary<string, string> availableMappings = Mapping.GetAvailableMappings();

            listBox2.Items.Clear();
            if (availableMappings == null)
            {
                MessageBox.Show("Prilavex Mappings could not be loaded");
                return;
            }
            // The list shows every description; ExportClick later exports only those it has a case
            // for.
            foreach (var availableMapping in availableMappings)
            {

                listBox2.Items.Add(availableMapping.Key.ToString());
            }
            foreach (KeyValuePair<string, string> availableMapping in availableMappings)
            {
                // Each Mapping reads the workbook again and keeps only the rows with this
                // description; the keys come from a dictionary, so Add never meets a duplicate
                // here.
                prilavexMappings.Add(availableMapping.Key, new Mapping(availableMapping.Key));
            }
        }
        /// <summary>
        /// Asetetaan PRILAVEX-exportin kohdekansio.
        /// </summary>
        private void SetDestinationPathClick(object sender, EventArgs e)
        {
            // A cancelled dialog keeps the previous folder and button state; the text box is
            // read-only, so the folder is set only here or by the constructor's default.
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                this.tbExportDirectory.Text = this.folderBrowserDialog1.SelectedPath;

                // Export is enabled only when a non-blank folder was chosen.
                this.buttonExport.Enabled = !String.IsNullOrWhiteSpace(this.tbExportDirectory.Text);
            }
        }
        /// <summary>
        /// Vapautetaan komponentit kun form disposoidaan.
        /// </summary>
        /// <param name="disposing">Vapautetaanko hallitut resurssit</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's components container, when one exists, before the base Form
            // disposes its controls.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout. The export button starts disabled and is enabled only by the
        /// constructor's default folder or by SetDestinationPathClick; the cancel button closes the
        /// modal dialog through its DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonExport = new CDLAB.Core.UI.ButtonBase();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button2 = new System.Windows.Forms.Button();
            this.tbExportDirectory = new System.Windows.Forms.TextBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.buttonCancel = new CDLAB.Core.UI.ButtonBase();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonExport
            // 
            this.buttonExport.Enabled = false;
            this.buttonExport.Location = new System.Drawing.Point(589, 423);
            this.buttonExport.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Accept;
            this.buttonExport.ImageAlign = Infragistics.Win.HAlign.Center;
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(100, 44);
            this.buttonExport.TabIndex = 0;
            this.buttonExport.Click += new System.EventHandler(this.ExportClick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listBox1);
            this.groupBox1.Location = new System.Drawing.Point(409, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(387, 322);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Exported Layers";
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(22, 44);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(339, 251);
            this.listBox1.TabIndex = 1;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button2);
            this.groupBox2.Controls.Add(this.tbExportDirectory);
            this.groupBox2.Location = new System.Drawing.Point(12, 340);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(784, 52);
            this.groupBox2.TabIndex = 36;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Output Folder";
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(683, 19);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 20);
            this.button2.TabIndex = 6;
            this.button2.Text = "...";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.SetDestinationPathClick);
            // 
            // tbExportDirectory
            // 
            this.tbExportDirectory.Location = new System.Drawing.Point(20, 19);
            this.tbExportDirectory.Name = "tbExportDirectory";
            this.tbExportDirectory.ReadOnly = true;
            this.tbExportDirectory.Size = new System.Drawing.Size(657, 20);
            this.tbExportDirectory.TabIndex = 5;
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.Location = new System.Drawing.Point(20, 44);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new System.Drawing.Size(333, 251);
            this.listBox2.TabIndex = 39;
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "SHP File|*.shp|DXF File|*.dxf|CSV File|*.csv|KML File|*.kml|TAB File|*.tab";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.listBox2);
            this.groupBox3.Location = new System.Drawing.Point(12, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(381, 322);
            this.groupBox3.TabIndex = 40;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Prilavex Layers";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(695, 423);
            this.buttonCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
            this.buttonCancel.ImageAlign = Infragistics.Win.HAlign.Center;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(100, 44);
            this.buttonCancel.TabIndex = 41;
            // 
            // ExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(820, 485);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.buttonExport);
            this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Prilavex Data Export";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Attribute values of one manhole part shape, as read by GetNodePartFromShape; ExportClick
        /// copies the shape, sizes, system and class into node fields.
        /// </summary>
        public struct ManholePart
        {
            public string type;
            public string shape;
            public double depth;
            public double width;
            public double length;
            public double diameter;
            public string material;
            public string WKT;
            public string system;
            public string @class;
        }
    }

    /// <summary>
    /// Target side of one mapping entry: the column name, the type text read by SetFields and, for
    /// lookup types, the text-to-code pairs used by FillData.
    /// </summary>
    public class PrilavexColumns
    {

        public string targetColumn = "";
        public string targetType = "";
        public Dictionary<string, int> targetLookup = new Dictionary<string, int>();
    }

    /// <summary>
    /// Sisältää exportattavat taulut ja niiden sarakkeet, sekä mappauksen vienti kohde
    /// taululuokan/taulukon ja columinien nimi/columiin tyypin mukaan
    /// </summary>
    public class Mapping : Dictionary<string, PrilavexColumns>
    {

        /// <summary>
        /// Luo yhteyden excel tiedostoon
        /// </summary>
        /// <param name="fileName">Tiedoston nimi/polku</param>
        static OleDbConnection returnConnection(string fileName)
        {
            // Opens the .xls workbook through the ACE OLE DB 16.0 provider with Excel 8.0
            // properties, so that provider must be installed for any mapping to load.
            return new OleDbConnection("Provider=Microsoft.ACE.OLEDB.16.0;"
                                        + "Data Source=" + fileName + "; Jet OLEDB:Engine Type=5;"
                                        + "Extended Properties=\"Excel 8.0;\"");
        }
        /// <summary>
        /// Hakee excel tiedostosta kaikkien sheettien nimet ja lisää ne taulukkoon.
        /// </summary> 
        /// <param name="fileName">Tiedoston nimi</param>
        /// <returns>Tauluna löytyneet sheetit (exceli)</returns>
        static string[] GetExcelSheetNames(string fileName)
        {

            // Builds the same connection string as returnConnection, written inline.
            using (OleDbConnection con = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.16.0;" + "Data Source=" + fileName + "; Jet OLEDB:Engine Type=5;" + "Extended Properties=\"Excel 8.0;\""))
            {
                System.Data.DataTable dt = null;
                // Open the connection
                con.Open();

                // Get the data table containing the schema
                dt = con.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, null);

                if (dt == null)
                {
                    // Null is returned when the provider gives no schema table.
                    return null;
                }
                string[] excelSheets = new String[dt.Rows.Count];

                //Add the sheet name to the string array.
                int i = 0;
                foreach (DataRow row in dt.Rows)
                {
                    // Each row of the schema table gives one sheet name, stored in row order.
                    excelSheets[i] = row["TABLE_NAME"].ToString();
                    i++;
                }
                return excelSheets;
            }
        }
        /// <summary>
        /// Hakee tietyn sheetin excelissä.
        /// </summary>
        /// <param name="fileName">Tiedoston nimi</param>
        /// <param name="sheetName">Hankittava sheetin nimi</param>
        /// <returns>Halutun sheetin taulu</returns>
        static DataTable LoadSingleSheet(string fileName, string sheetName)
        {
            DataTable sheetData = new DataTable();
            using (OleDbConnection conn = returnConnection(fileName))
            {
                conn.Open();
                // retrieve the data using data adapter
                OleDbDataAdapter sheetAdapter = new OleDbDataAdapter("select * from [" + sheetName + "]", conn);
                sheetAdapter.Fill(sheetData);
            }
            return sheetData;
        }
        /// <summary>
        /// Antaa mahdollisten mappausten (excelin Description-sarakkeen arvot) listan
        /// </summary>
        public static Dictionary<string, string> GetAvailableMappings()
        {
            Dictionary<string, string> availableMappings = null;

            // The workbook sits at a fixed path under the Common Documents folder, and LoadfromXLS
            // reads the same path.
            string fileName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), @"CDLAB\WinCanMapVX\Plugins\tflmapping2.xls");   // ticket # 5478 - critical that hard-coded path is same in both WinCanMapVX and SDK.GIS

            try
            {


                // Opens the workbook once before loading it; a missing or unreadable file throws
                // here, and the catch below handles it.
                string[] sheets = GetExcelSheetNames(fileName);

                //EXPORT
                string sheetName = "Sheet1$";
                var sheetData = LoadSingleSheet(fileName, sheetName);

                // The dictionary is created only after the sheet loads, so an exception before
                // this point returns null, while one inside the loop returns the descriptions
                // gathered so far.
                availableMappings = new Dictionary<string, string>();
                DataView dv = new System.Data.DataView(sheetData);

                foreach (DataRow row in sheetData.Rows)
                {

                    string description = row["Description"].ToString();

                    // The indexer keeps one entry per description, with the description as both
                    // key and value, so a description repeated over many rows appears once.
                    availableMappings[description] = description;
                }
            }
            catch (Exception e)
            {
                // Errors are shown to the user and not rethrown.
                MessageBox.Show(e.Message, "");
            }
            return availableMappings;
        }

        /// <summary>
        /// Luodaan mapping sheetistä
        /// </summary>
        /// <param name="mappingname">Mappauksen nimi</param>
        public Mapping(string mappingname)
        {
            //Ladataan mappaukset xls-tiedostosta
            LoadfromXLS(mappingname);
        }


        /// <summary>
        /// Ladataan mapping xls tiedostosta
        /// </summary>
        /// <param name="mappingName">mappauksen nimi</param>
        private void LoadfromXLS(string mappingName)
        {
            string selectedMappingName = mappingName;
            // previousTarget and currentTarget compare consecutive rows, so a run of rows with the
            // same WinCan_ColumnName builds a single entry.
            string previousTarget = "";
            string currentTarget = "";
            string fileName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), @"CDLAB\WinCanMapVX\Plugins\tflmapping2.xls");
            PrilavexColumns currentNGHColumns = null;

            try
            {
                //EXPORT
                string sheetName = "Sheet1$";
                var sheetData = LoadSingleSheet(fileName, sheetName);

                DataView dv = new System.Data.DataView(sheetData);
                // Quotes in the description are doubled for the RowFilter expression; for example,
                // A'B becomes 'A''B'.
                dv.RowFilter = "Description = '" + selectedMappingName.Replace("'", "''") + @"'";

                foreach (DataRowView row in dv)
                {

                    previousTarget = currentTarget;
                    currentTarget = row["WinCan_ColumnName"].ToString();


                    string targetColumnType = row["WinCan_ColumnType"].ToString();
                    string attributeColumnOrder = row["Attribute Column Order"].ToString();
                    string listValue = row["List Value"].ToString();
                    string listMeaning = row["List Meaning"].ToString();


                    // Rows marked "na" are skipped and the previous target is restored, so the
                    // grouping is not updated.
                    if (currentTarget == "na") { currentTarget = previousTarget; continue; }
                    //tarkastetaan onko muodostettava uusi olio vai ei (ensimmäisestä rivistä tulee vertailemaan tyhjä)
                    if (currentTarget != previousTarget)
                    {
                        // A change of WinCan column starts a new entry, with its target column
                        // from "Attribute Column Order" and its type from WinCan_ColumnType. If
                        // the same column appears again later without being adjacent, Add throws,
                        // and the catch ends loading with the entries already added.
                        currentNGHColumns = new PrilavexColumns();
                        currentNGHColumns.targetColumn = attributeColumnOrder;
                        currentNGHColumns.targetType = targetColumnType;
                        this.Add(currentTarget, currentNGHColumns);
                    }
                    if (targetColumnType == "lookup")
                    {
                        // Each lookup row adds one "List Meaning" to "List Value" pair to the
                        // current entry; a non-numeric value or a repeated meaning throws and ends
                        // loading the same way.
                        currentNGHColumns.targetLookup.Add(listMeaning, Convert.ToInt32(listValue));
                    }

                }
            }
            catch (Exception e)
            {
                // The message box is the only report of a failed load; the Mapping keeps whatever
                // entries were read before the error.
                MessageBox.Show(e.Message, "");
            }
        }
    }
}
