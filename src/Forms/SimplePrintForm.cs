/*
 * Prints the map through a TatukGIS print template. The dialog lists the .tpl files of a template
 * folder. Preview builds a template print bound to the viewer, sets its map extent, legend, scale,
 * title and subtitle, and opens a simple print preview. The folder can be changed with the folder
 * browser or by typing a path and pressing Enter. TEMPLATEDIR always keeps a trailing backslash
 * because the template path is built by plain string concatenation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CDLAB.Core;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using WinForms_3x;
using System.IO;

namespace PeldeVex.Forms
{
    public class SimplePrintForm : Form
    {
        private MAPVXGisViewer m_MAPVXGisViewer;
        private TGIS_ControlLegend m_GISLegend;
        private TGIS_ControlScale m_GISScale;
        
        /// <summary>
        /// Relative, so it is resolved against the working directory. For example, Templates\ plus
        /// map.tpl gives Templates\map.tpl.
        /// </summary>
        private String TEMPLATEDIR = @"Templates\";

        private IContainer components = null;
        private ComboBox cbTemplates;
        private Label lblSelectTemplate;
        private Button btnPreview;
        private Label lblTemplateDir;
        private TextBox edDirectory;
        private Button btnSelectdir;
        private FolderBrowserDialog folderBrowserDialog1;
        private TextBox edTitle;
        private TextBox edSubtitle;
        private Label lblTitle;
        private Label lblSubTitle;
        private TGIS_ControlPrintPreviewSimple tgiS_ControlPrintPreviewSimple1;

        public SimplePrintForm(MAPVXGisViewer p_viewer, TGIS_ControlLegend p_legend, TGIS_ControlScale p_scale)
        {
            InitializeComponent();

            m_MAPVXGisViewer = p_viewer;
            m_GISLegend = p_legend;
            m_GISScale = p_scale;

            this.Text = Translation.Txt("Controls.TemplatePrint", "Caption", "Template print");
            lblTemplateDir.Text = Translation.Txt("Controls.TemplatePrint", "templateDir.Caption", "Template directory");
            lblSelectTemplate.Text = Translation.Txt("Controls.TemplatePrint", "template.Caption", "Select template");
            lblTitle.Text = Translation.Txt("Controls.TemplatePrint", "title.Caption", "Title");
            lblSubTitle.Text = Translation.Txt("Controls.TemplatePrint", "subtitle.Caption", "Subtitle");
            btnPreview.Text = Translation.Txt("Controls.TemplatePrint", "preview.Caption", "Preview and Print");

            // If the relative folder is missing, a Templates folder beside the executable is used
            // instead. If that one is missing too, the template list stays empty.
            if (Directory.Exists(TEMPLATEDIR))
            {
                edDirectory.Text = TEMPLATEDIR;
                GetTemplatesFromDir(TEMPLATEDIR);
            }
            else
            {
                TEMPLATEDIR = Path.GetDirectoryName(Application.ExecutablePath) + @"\Templates\";
                edDirectory.Text = TEMPLATEDIR;
                GetTemplatesFromDir(TEMPLATEDIR);
            }
        }



        private void btnPreview_Click(object sender, EventArgs e)
        {
            // An empty viewer gets no preview and no message.
            if (m_MAPVXGisViewer.GISViewer.IsEmpty) return;
            TGIS_Extent VisExt = new TGIS_Extent();

            // A new preview control is created on every click and bound to the viewer.
            TGIS_ControlPrintPreviewSimple PrvSimple = new TGIS_ControlPrintPreviewSimple();
            PrvSimple.GIS_Viewer = m_MAPVXGisViewer.GISViewer;

            // The combo box is a drop-down list, so empty Text means no template was chosen or
            // none was found.
            if (cbTemplates.Text == "")
            {
                MessageBox.Show("get or select a template", "Template Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            TGIS_TemplatePrint template = new TGIS_TemplatePrint(m_MAPVXGisViewer.GISViewer);
            template.TemplatePath = TEMPLATEDIR + cbTemplates.Text;
            
            // A non-empty output extent stored on the viewer takes precedence over the currently
            // visible extent.
            if (!TGIS_Utils.GisIsEmptyExtent(m_MAPVXGisViewer.m_OutputExtent))
            {
                VisExt = m_MAPVXGisViewer.m_OutputExtent;
            }
            else
            {
                VisExt = m_MAPVXGisViewer.GISViewer.VisibleExtent;
            }
            
            // The number selects a template slot. Map, legend and scale use slot 1, the title goes
            // into text 1 and the subtitle into text 2.
            template.set_GIS_ViewerExtent(1, VisExt);
            
            template.set_GIS_Legend(1, m_GISLegend);
            template.set_GIS_Scale(1, m_GISScale);
            template.set_Text(1, edTitle.Text);
            template.set_Text(2, edSubtitle.Text);
            PrvSimple.Preview(new TGIS_PrintManager { Template = template });
        }

        private void btnSelectdir_Click(object sender, EventArgs e)
        {

            DialogResult MyDialogResult = folderBrowserDialog1.ShowDialog();
            // Cancel leaves the folder and the list unchanged.
            if (MyDialogResult == DialogResult.Cancel) return;

            // The backslash is added for the path concatenation in btnPreview_Click, while the
            // listing uses the bare selected path.
            edDirectory.Text = folderBrowserDialog1.SelectedPath + @"\";

            TEMPLATEDIR = edDirectory.Text;
            GetTemplatesFromDir(folderBrowserDialog1.SelectedPath);
        }

        /// <summary>
        /// Replaces the list with the plain file names of the *.tpl files in p_dir. A missing
        /// folder returns early and leaves the list as it was.
        /// </summary>
        private void GetTemplatesFromDir(String p_dir)
        {
            if (!Directory.Exists(p_dir)) return; 
            string s;

            String[] DirValues = Directory.GetFiles(p_dir, "*.tpl");
            
            // An empty folder clears the list and reopens the folder browser. Its handler calls
            // back into this method, so the user is asked again until a folder with templates is
            // chosen or the browser is cancelled.
            if (DirValues.Length == 0)
            {
                MessageBox.Show("Template directory is empty\nChose new directory", "Template Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                cbTemplates.Items.Clear();
                btnSelectdir_Click(null, null);
                return;
            }


            cbTemplates.Items.Clear();
            foreach (String val in DirValues)
            {
                s = Path.GetFileName(val);
                cbTemplates.Items.Add(s);

            }
        }

        private void SimplePrintForm_FormClosing(object sender, FormClosingEventArgs e)
        {
           
            // Closing by the user only hides the form, so the same instance keeps its folder,
            // template list and texts for the next time it is shown.
            if (e.CloseReason != CloseReason.UserClosing) return;
            e.Cancel = true;
            this.Hide();
        }

        private void edDirectory_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter applies a typed path. A missing backslash is appended first, so C:\Maps
            // becomes C:\Maps\. TEMPLATEDIR changes even if the folder does not exist, and in that
            // case the old list remains.
            if (e.KeyCode == Keys.Return)
            {
                if (!edDirectory.Text.EndsWith(@"\")) edDirectory.Text = edDirectory.Text + @"\";

                TEMPLATEDIR = edDirectory.Text;
                GetTemplatesFromDir(edDirectory.Text );
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimplePrintForm));
            this.cbTemplates = new System.Windows.Forms.ComboBox();
            this.lblSelectTemplate = new System.Windows.Forms.Label();
            this.btnPreview = new System.Windows.Forms.Button();
            this.lblTemplateDir = new System.Windows.Forms.Label();
            this.edDirectory = new System.Windows.Forms.TextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.edTitle = new System.Windows.Forms.TextBox();
            this.edSubtitle = new System.Windows.Forms.TextBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblSubTitle = new System.Windows.Forms.Label();
            this.tgiS_ControlPrintPreviewSimple1 = new TatukGIS.NDK.WinForms.TGIS_ControlPrintPreviewSimple();
            this.btnSelectdir = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbTemplates
            // 
            this.cbTemplates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTemplates.FormattingEnabled = true;
            this.cbTemplates.Location = new System.Drawing.Point(147, 34);
            this.cbTemplates.Name = "cbTemplates";
            this.cbTemplates.Size = new System.Drawing.Size(237, 21);
            this.cbTemplates.TabIndex = 0;
            // 
            // lblSelectTemplate
            // 
            this.lblSelectTemplate.AutoSize = true;
            this.lblSelectTemplate.Location = new System.Drawing.Point(38, 37);
            this.lblSelectTemplate.Name = "template.Caption";
            this.lblSelectTemplate.Size = new System.Drawing.Size(103, 13);
            this.lblSelectTemplate.TabIndex = 1;
            this.lblSelectTemplate.Text = "Select template";
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(266, 113);
            this.btnPreview.Name = "preview.Caption";
            this.btnPreview.Size = new System.Drawing.Size(118, 23);
            this.btnPreview.TabIndex = 2;
            this.btnPreview.Text = "Preview";
            this.btnPreview.UseVisualStyleBackColor = true;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // lblTemplateDir
            // 
            this.lblTemplateDir.AutoSize = true;
            this.lblTemplateDir.Location = new System.Drawing.Point(12, 9);
            this.lblTemplateDir.Name = "templateDir.Caption";
            this.lblTemplateDir.Size = new System.Drawing.Size(129, 13);
            this.lblTemplateDir.TabIndex = 3;
            this.lblTemplateDir.Text = "Template directory";
            // 
            // edDirectory
            // 
            this.edDirectory.Location = new System.Drawing.Point(147, 6);
            this.edDirectory.Name = "edDirectory";
            this.edDirectory.Size = new System.Drawing.Size(208, 20);
            this.edDirectory.TabIndex = 4;
            this.edDirectory.KeyUp += new System.Windows.Forms.KeyEventHandler(this.edDirectory_KeyUp);
            // 
            // folderBrowserDialog1
            // 
            this.folderBrowserDialog1.ShowNewFolderButton = false;
            // 
            // edTitle
            // 
            this.edTitle.Location = new System.Drawing.Point(147, 61);
            this.edTitle.Name = "edTitle";
            this.edTitle.Size = new System.Drawing.Size(237, 20);
            this.edTitle.TabIndex = 6;
            // 
            // edSubtitle
            // 
            this.edSubtitle.Location = new System.Drawing.Point(147, 87);
            this.edSubtitle.Name = "edSubtitle";
            this.edSubtitle.Size = new System.Drawing.Size(237, 20);
            this.edSubtitle.TabIndex = 7;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(114, 64);
            this.lblTitle.Name = "title.Caption";
            this.lblTitle.Size = new System.Drawing.Size(27, 13);
            this.lblTitle.TabIndex = 8;
            this.lblTitle.Text = "Title";
            // 
            // lblSubTitle
            // 
            this.lblSubTitle.AutoSize = true;
            this.lblSubTitle.Location = new System.Drawing.Point(99, 90);
            this.lblSubTitle.Name = "subtitle.Caption";
            this.lblSubTitle.Size = new System.Drawing.Size(42, 13);
            this.lblSubTitle.TabIndex = 9;
            this.lblSubTitle.Text = "Subtitle";
            // 
            // tgiS_ControlPrintPreviewSimple1
            // 
            this.tgiS_ControlPrintPreviewSimple1.GIS_Viewer = null;
            this.tgiS_ControlPrintPreviewSimple1.Text = "Print preview";
            this.tgiS_ControlPrintPreviewSimple1.WindowHeight = 480;
            this.tgiS_ControlPrintPreviewSimple1.WindowLeft = 0;
            this.tgiS_ControlPrintPreviewSimple1.WindowPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.tgiS_ControlPrintPreviewSimple1.WindowState = System.Windows.Forms.FormWindowState.Normal;
            this.tgiS_ControlPrintPreviewSimple1.WindowTop = 0;
            this.tgiS_ControlPrintPreviewSimple1.WindowWidth = 640;
            // 
            // btnSelectdir
            // 
            this.btnSelectdir.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSelectdir.FlatAppearance.BorderSize = 0;
            this.btnSelectdir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSelectdir.Image = global::PeldeVex.Properties.Resources.Open_File_or_Folder_16_n_i32;
            this.btnSelectdir.Location = new System.Drawing.Point(361, 3);
            this.btnSelectdir.Name = "btnSelectdir";
            this.btnSelectdir.Size = new System.Drawing.Size(23, 23);
            this.btnSelectdir.TabIndex = 5;
            this.btnSelectdir.UseVisualStyleBackColor = true;
            this.btnSelectdir.Click += new System.EventHandler(this.btnSelectdir_Click);
            // 
            // SimplePrintForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 143);
            this.Controls.Add(this.lblSubTitle);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.edSubtitle);
            this.Controls.Add(this.edTitle);
            this.Controls.Add(this.btnSelectdir);
            this.Controls.Add(this.edDirectory);
            this.Controls.Add(this.lblTemplateDir);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.lblSelectTemplate);
            this.Controls.Add(this.cbTemplates);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimplePrintForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Template print";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SimplePrintForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
