/*
 * Writes node coordinates from a GIS vector layer into a V8 database file through OLE DB. The user
 * picks a database file, which gets a connection test right away. The user then picks a vector
 * layer and one of its string fields holding node ids. On OK, every shape in the layer is read.
 * Each shape with a non-empty id updates the start-node and end-node coordinate columns of table
 * S_T, and the form shows the total number of rows changed. Layer lookups need the viewer passed
 * to the second constructor.
 */
using System.Data.OleDb;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CDLAB.Core.UI;
using TatukGIS.NDK;
using CDLAB.WinCan;
using static CDLAB.Core.Translation;

namespace PeldeVex.Forms
{
    public class V8importForm : Form
    {
        /// <summary>
        /// Passed as the first argument of every Txt call, so all of this form's text keys share
        /// it.
        /// </summary>
        private const string CLASS_NAME = "CDLAB.App.WinCanMapVX.Forms.V8importForm";
        /// <summary>
        /// Set only by the viewer constructor. fillfieldcombo and btnOkWW_Click resolve layers
        /// through it, so with the parameterless constructor it stays null.
        /// </summary>
        public MAPVXGisViewer m_MAPVXGisViewer;
        /// <summary>
        /// Set by the file dialog and used as the Data Source in both connection strings.
        /// </summary>
        public string m_V8dbfilename;
        private System.ComponentModel.IContainer components;
        private CDLAB.Core.UI.ButtonBase btnOkWW;
        private CDLAB.Core.UI.ButtonBase btnCancel;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Label lblNodeLayers;
        private System.Windows.Forms.ComboBox cbLayer;
        private System.Windows.Forms.ComboBox cbField;
        private System.Windows.Forms.Label lblLogField;
        private System.Windows.Forms.GroupBox gbNodeData;
        private System.Windows.Forms.GroupBox gbV8Database;
        private System.Windows.Forms.GroupBox gbInfo;
        private System.Windows.Forms.ListBox listBox1;
        /// <summary>
        /// Sets translated captions only; the layer combo stays empty.
        /// </summary>
        public V8importForm()
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.Text = Txt(CLASS_NAME, "frmTitle", "Update V8 Coordinates");
            gbInfo.Text=Txt(CLASS_NAME, "gbInfo","Info");
            gbNodeData.Text = Txt(CLASS_NAME, "gbNodeData", "Node Data");
            gbV8Database.Text = Txt(CLASS_NAME, "gbV8Database", "WinCan V8 Database");
            lblLogField.Text = Txt(CLASS_NAME, "lblLogField", "Node Id Field");
            lblNodeLayers.Text = Txt(CLASS_NAME, "lblNodeLayers", "Nodes Layer");
            btnSelect.Text=Txt(CLASS_NAME, "btnSelect", "Select");
   
        }

        /// <summary>
        /// Lists the captions of vector layers only, in viewer order. Each SelectedIndex assignment
        /// fires cbLayer_SelectedIndexChanged, which is why the viewer must be stored first. For
        /// items [raster, vecA, vecB], cbLayer holds vecA and vecB with vecB selected, and cbField
        /// shows vecB's string fields.
        /// </summary>
        public V8importForm(MAPVXGisViewer p_viewer)
        {
            InitializeComponent();
            m_MAPVXGisViewer = p_viewer;
            cbLayer.Items.Clear();
            cbField.Items.Clear();
            if (m_MAPVXGisViewer.GISViewer.Items.Count > 0)
            {
                for (int i = 0; i < m_MAPVXGisViewer.GISViewer.Items.Count; i++)
                {
                    TGIS_Layer layer = (TGIS_Layer)m_MAPVXGisViewer.GISViewer.Items[i];
                    if (layer is TGIS_LayerVector)
                    {
                        cbLayer.Items.Add(layer.Caption);
                        cbLayer.SelectedIndex = cbLayer.Items.Count - 1;
                    }
                }
            }
        }
        /// <summary>
        /// Wired to btnSelect. Any dialog result other than Cancel stores the path, shows it and
        /// runs the connection test.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog fo = new OpenFileDialog();
            fo.DefaultExt = "mdb";
            fo.Filter = "WinCan V8 DB|*.mdb";
            fo.Title = Txt(CLASS_NAME, "OpenVDDialogTitle", "Select WinCan V8 Database");
            if (fo.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                m_V8dbfilename = fo.FileName;
                textBox1.Text = fo.FileName;
                checkv8db();
            }
            fo.Dispose();

        }
         /// <summary>
         /// Opens and closes a connection only to report whether the file can be opened with the
         /// ACE 16.0 provider. Any exception is reported as a failure.
         /// </summary>
         private void checkv8db()
        {
            string Connectionstring = "Provider=Microsoft.ACE.OLEDB.16.0;Data Source=" + m_V8dbfilename + ";";
            OleDbConnection connection = new OleDbConnection(Connectionstring);
            try
            {
                connection.Open();
                MessageBox.Show(Txt(CLASS_NAME, "DBConnectionTestSuccessfull", "Connection Test Successfull"));
                connection.Close();
                
            }
            catch (Exception )
            {
                MessageBox.Show(Txt(CLASS_NAME, "DBConnectionTestFailed", "Connection Test Failed"));
            }
        }
        private void lblSectionsLayer_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs both on user changes and on the programmatic selections made in the viewer
        /// constructor.
        /// </summary>
        private void cbLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            fillfieldcombo();
        }
        /// <summary>
        /// Maps the selected caption back to its layer and lists only String-typed fields by
        /// NewName. Clearing first keeps fields of an earlier layer out. The cast holds because
        /// cbLayer only receives vector layer captions.
        /// </summary>
        private void fillfieldcombo()
        {
            TGIS_LayerVector layer =
                    (TGIS_LayerVector)m_MAPVXGisViewer.GetLayerFromCaption(cbLayer.SelectedItem.ToString());
            cbField.Items.Clear();
            for (int i = 0; i < layer.Fields.Count; i++)
            {
                if (layer.FieldInfo(i).FieldType == TGIS_FieldType.String)
                {
                    cbField.Items.Add(layer.FieldInfo(i).NewName);
                }
            }
        }
        private void btnOkWW_Click(object sender, EventArgs e)
        {
            // A field must be selected. With none, SelectedItem is null and nothing is done.
            if (cbField.SelectedItem == null)
                return;
            string nodeidfieldname = cbField.SelectedItem.ToString();
            listBox1.Items.Clear();
            // Sums rows affected by both updates. A node that starts two sections and ends one
            // adds 3.
            int nodeidcount = 0;
            string Connectionstring = "Provider=Microsoft.ACE.OLEDB.16.0;Data Source=" + m_V8dbfilename + ";";
            using (OleDbConnection sqlConnection2 = new OleDbConnection(Connectionstring))
            {
                try
                {
                    // On failure the same failed-test message appears, and the method returns
                    // before reading the layer. The using block still disposes the connection.
                    sqlConnection2.Open();
                }
                catch (Exception)
                {
                    MessageBox.Show(Txt(CLASS_NAME, "DBConnectionTestFailed", "Connection Test Failed"));
                    return;
                }
                TGIS_LayerVector nodelayer =
                    (TGIS_LayerVector)m_MAPVXGisViewer.GetLayerFromCaption(cbLayer.SelectedItem.ToString());

                 // Looping over the layer's full extent visits every shape it holds.
                 TGIS_LayerVectorEnumerator enu = nodelayer.Loop(nodelayer.Extent).GetEnumerator();
                
                    //mapping coordinates
                    while (enu.MoveNext())
                    {
                        TGIS_Shape s = (TGIS_Shape)enu.GetCurrent();
                        // A null shape ends the loop, and the count gathered so far is still
                        // shown.
                        if (s == null)
                            break;
                        String nodeid = s.GetField(nodeidfieldname).ToString();
                        // A shape with an empty id is skipped; later manholes are still written.
                        if (nodeid == "")
                            continue;
                       

                            // OLE DB binds ? placeholders by position, so the @ names are not used
                            // for matching. Values must be added in the order x, y, z, node.
                            String query = "update S_T set S_StartNodeCoord_X = ?,S_StartNodeCoord_Y = ?,S_StartNodeCoord_Z = ? where S_StartNode = ?";

                            OleDbCommand command = new OleDbCommand(query, sqlConnection2);
                            // X and Y come from the shape's centroid, Z from its first 3D point. A
                            // point at (100, 200, 5) writes 100, 200 and 5.
                            command.Parameters.AddWithValue("@x", s.Centroid().X);
                            command.Parameters.AddWithValue("@y", s.Centroid().Y);
                            command.Parameters.AddWithValue("@z", s.GetFirstPoint3D().Z);
                            command.Parameters.AddWithValue("@node", nodeid);
                            // ExecuteNonQuery returns the affected row count, which is 0 when no
                            // row has this id as its start node.
                            nodeidcount = nodeidcount+command.ExecuteNonQuery();
                            command.Dispose();

                            // The same coordinates go to the end-node columns, because one node
                            // can start some sections and end others.
                            query = "update S_T set S_EndNodeCoord_X = ?,S_EndNodeCoord_Y = ?,S_EndNodeCoord_Z = ? where S_EndNode = ?";

                            command = new OleDbCommand(query, sqlConnection2);
                            command.Parameters.AddWithValue("@x", s.Centroid().X);
                            command.Parameters.AddWithValue("@y", s.Centroid().Y);
                            command.Parameters.AddWithValue("@z", s.GetFirstPoint3D().Z);
                            command.Parameters.AddWithValue("@node", nodeid);

                            nodeidcount = nodeidcount+command.ExecuteNonQuery();
                            command.Dispose();
                            
                        

                    }
                
                sqlConnection2.Close();
               

            }

            // The number shown counts updated rows, not distinct nodes.
            MessageBox.Show(Txt(CLASS_NAME,"UpdatetNodesCount", "{0}  nodes updated",nodeidcount));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires btnSelect to button1_Click, cbLayer to cbLayer_SelectedIndexChanged and btnOkWW to
        /// btnOkWW_Click. The fixed texts set here are replaced by translations in the
        /// parameterless constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(V8importForm));
            this.btnOkWW = new CDLAB.Core.UI.ButtonBase();
            this.btnCancel = new CDLAB.Core.UI.ButtonBase();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.lblNodeLayers = new System.Windows.Forms.Label();
            this.cbLayer = new System.Windows.Forms.ComboBox();
            this.cbField = new System.Windows.Forms.ComboBox();
            this.lblLogField = new System.Windows.Forms.Label();
            this.gbNodeData = new System.Windows.Forms.GroupBox();
            this.gbV8Database = new System.Windows.Forms.GroupBox();
            this.gbInfo = new System.Windows.Forms.GroupBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.gbNodeData.SuspendLayout();
            this.gbV8Database.SuspendLayout();
            this.gbInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOkWW
            // 
            this.btnOkWW.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOkWW.Function = CDLAB.Core.UI.ButtonBase.FunctionType.OK;
            this.btnOkWW.ImageAlign = Infragistics.Win.HAlign.Center;
            this.btnOkWW.Location = new System.Drawing.Point(251, 472);
            this.btnOkWW.Name = "btnOkWW";
            this.btnOkWW.Size = new System.Drawing.Size(100, 44);
            this.btnOkWW.TabIndex = 6;
            this.btnOkWW.Click += new System.EventHandler(this.btnOkWW_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
            this.btnCancel.ImageAlign = Infragistics.Win.HAlign.Center;
            this.btnCancel.Location = new System.Drawing.Point(367, 472);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 44);
            this.btnCancel.TabIndex = 5;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(9, 33);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(320, 20);
            this.textBox1.TabIndex = 7;
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(335, 33);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.TabIndex = 8;
            this.btnSelect.Text = "Select...";
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.button1_Click);
            // 
            // lblNodeLayers
            // 
            this.lblNodeLayers.AutoSize = true;
            this.lblNodeLayers.Location = new System.Drawing.Point(6, 54);
            this.lblNodeLayers.Name = "lblNodeLayers";
            this.lblNodeLayers.Size = new System.Drawing.Size(70, 13);
            this.lblNodeLayers.TabIndex = 24;
            this.lblNodeLayers.Text = "Nodes Layer:";
            this.lblNodeLayers.Click += new System.EventHandler(this.lblSectionsLayer_Click);
            // 
            // cbLayer
            // 
            this.cbLayer.FormattingEnabled = true;
            this.cbLayer.Location = new System.Drawing.Point(131, 46);
            this.cbLayer.Name = "cbLayer";
            this.cbLayer.Size = new System.Drawing.Size(279, 21);
            this.cbLayer.TabIndex = 25;
            this.cbLayer.SelectedIndexChanged += new System.EventHandler(this.cbLayer_SelectedIndexChanged);
            // 
            // cbField
            // 
            this.cbField.FormattingEnabled = true;
            this.cbField.Location = new System.Drawing.Point(131, 85);
            this.cbField.Name = "cbField";
            this.cbField.Size = new System.Drawing.Size(279, 21);
            this.cbField.TabIndex = 27;
            // 
            // lblLogField
            // 
            this.lblLogField.AutoSize = true;
            this.lblLogField.Location = new System.Drawing.Point(6, 85);
            this.lblLogField.Name = "lblLogField";
            this.lblLogField.Size = new System.Drawing.Size(73, 13);
            this.lblLogField.TabIndex = 26;
            this.lblLogField.Text = "Node Id Field:";
            // 
            // gbNodeData
            // 
            this.gbNodeData.Controls.Add(this.lblNodeLayers);
            this.gbNodeData.Controls.Add(this.cbLayer);
            this.gbNodeData.Controls.Add(this.cbField);
            this.gbNodeData.Controls.Add(this.lblLogField);
            this.gbNodeData.Location = new System.Drawing.Point(25, 145);
            this.gbNodeData.Name = "gbNodeData";
            this.gbNodeData.Size = new System.Drawing.Size(442, 140);
            this.gbNodeData.TabIndex = 28;
            this.gbNodeData.TabStop = false;
            this.gbNodeData.Text = "Node Data";
            // 
            // gbV8Database
            // 
            this.gbV8Database.Controls.Add(this.textBox1);
            this.gbV8Database.Controls.Add(this.btnSelect);
            this.gbV8Database.Location = new System.Drawing.Point(25, 21);
            this.gbV8Database.Name = "gbV8Database";
            this.gbV8Database.Size = new System.Drawing.Size(442, 105);
            this.gbV8Database.TabIndex = 29;
            this.gbV8Database.TabStop = false;
            this.gbV8Database.Text = "WinCan V8 Database";
            // 
            // gbInfo
            // 
            this.gbInfo.Controls.Add(this.listBox1);
            this.gbInfo.Location = new System.Drawing.Point(25, 304);
            this.gbInfo.Name = "gbInfo";
            this.gbInfo.Size = new System.Drawing.Size(442, 158);
            this.gbInfo.TabIndex = 30;
            this.gbInfo.TabStop = false;
            this.gbInfo.Text = "Info";
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(22, 40);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(388, 95);
            this.listBox1.TabIndex = 0;
            // 
            // V8importForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(491, 528);
            this.Controls.Add(this.gbInfo);
            this.Controls.Add(this.gbV8Database);
            this.Controls.Add(this.gbNodeData);
            this.Controls.Add(this.btnOkWW);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "V8importForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update V8 Coordinates";
            this.gbNodeData.ResumeLayout(false);
            this.gbNodeData.PerformLayout();
            this.gbV8Database.ResumeLayout(false);
            this.gbV8Database.PerformLayout();
            this.gbInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
