/*
 * Lets the user pick which map layers to export and which extent to use, then writes them to a new
 * file geodatabase. The constructor localises the captions and fills the checked list with the
 * caption of every layer in the viewer, each one checked. Clicking OK asks for a target path. If
 * the path is confirmed, each checked caption is resolved back to a vector layer, the extent is
 * chosen from the radio buttons, and GeoDatabaseExporter.ExportToGeodatabase writes the file
 * before the form closes with OK.
 */
using CDLAB.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Integration.GeoDatabase
{
	public class ExportToGeoDatabaseDialog : Form
	{
        #region Private Variables

        /// <summary>
        /// Passed as the first argument of every Translation.Txt call in the constructor.
        /// </summary>
        private const string CLASS_NAME = "PeldeVex.Integration.GeoDatabase.ExportToGeoDatabaseDialog";
        private MAPVXGisViewer gisViewer;

        #endregion

        #region Constructors

        public ExportToGeoDatabaseDialog(MAPVXGisViewer gisViewer)
		{
            InitializeComponent();

            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            // These assignments run after InitializeComponent, so they replace the designer texts,
            // such as the "DXF Export" title.
            Text = Translation.Txt(CLASS_NAME, "frmTitle", "Export to GeoDatabase");

            gbLayers.Text = Translation.Txt(CLASS_NAME, "gbLayers", "Export Layers");
            gbExtentOptions.Text = Translation.Txt(CLASS_NAME, "gbExtentOptions", "Extent Options");
            rbFullExtent.Text = Translation.Txt(CLASS_NAME, "rbFullExtent", "Use Full Extent");
            rbOutputExtent.Text = Translation.Txt(CLASS_NAME, "rbOutputExtent", "Use Output Extent");
            cbClipExtent.Text = Translation.Txt(CLASS_NAME, "cbClipExtent", "Clip Shapes on Extent");

            // Must be stored before Getlayers runs, because Getlayers reads the viewer's items
            // through this field.
            this.gisViewer = gisViewer;
			Getlayers();
		}

		#endregion
		#region MemberFunctions
		public void Getlayers()
		{
			if (gisViewer.GISViewer.Items.Count == 0) return;

			for (int i = 0; i < gisViewer.GISViewer.Items.Count; i++)
			{
				// Viewer items that are not TGIS_Layer are left out of the list.
				TGIS_Layer layer = gisViewer.GISViewer.Items[i] as TGIS_Layer;
				if (layer != null)
				{
					clbLayers.Items.Add(layer.Caption);
					// Items.Count - 1 is the index of the caption just added, so every listed
					// layer starts checked and by default all are exported.
					clbLayers.SetItemChecked(clbLayers.Items.Count - 1, true);
				}
			}
		}

		/// <summary>
		/// The OK button's DialogResult is None, so clicking it does not close the form by itself;
		/// ExportSelectedLayers decides that.
		/// </summary>
		private void OkButtonClicked(object sender, EventArgs e)
		{
			ExportSelectedLayers();
		}

		private void ExportSelectedLayers()
		{
			saveFileDialog.SetDefaultDirectory(gisViewer);
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var selectedLayers = new List<TGIS_LayerVector>();
			// Checked items are caption strings, so each one is mapped back to a layer through the
			// viewer by its caption.
			foreach (string layerName in clbLayers.CheckedItems)
			{
				// Layers with this caption that are not vector layers are skipped.
				var vectorLayer = gisViewer.GetLayerFromCaption(layerName) as TGIS_LayerVector;
				if (vectorLayer != null)
				{
					selectedLayers.Add(vectorLayer);
				}
			}

            var exportParams = new ExportParameters()
            {
                Extent = GetExtent(),
                ClipExtent = cbClipExtent.Checked
            };

            // If the export throws, the next line is not reached and the form stays open.
            GeoDatabaseExporter.ExportToGeodatabase(saveFileDialog.FileName, selectedLayers, exportParams);
            // OK only once exported; a cancelled save dialog leaves the form open.
            DialogResult = DialogResult.OK;
		}

        /// <summary>
        /// Full extent uses the viewer's extent. Output extent uses m_OutputExtent unless it is
        /// empty, in which case it also falls back to the viewer's extent; for example, choosing
        /// output extent before any output extent is set exports with the viewer's extent.
        /// </summary>
        private TGIS_Extent GetExtent()
        {
            TGIS_Extent extent;
            if (rbFullExtent.Checked)
            {
                extent = gisViewer.GISViewer.Extent;
            }
            else if (TGIS_Utils.GisIsEmptyExtent(gisViewer.m_OutputExtent))
            {
                extent = gisViewer.GISViewer.Extent;
            }
            else 
            {
                extent = gisViewer.m_OutputExtent;
            }

            return extent;
        }

        #endregion

        #region Wincan generated functions
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportToGeoDatabaseDialog));
            this.gbExtentOptions = new System.Windows.Forms.GroupBox();
            this.cbClipExtent = new System.Windows.Forms.CheckBox();
            this.rbOutputExtent = new System.Windows.Forms.RadioButton();
            this.rbFullExtent = new System.Windows.Forms.RadioButton();
            this.btnCancel = new CDLAB.Core.UI.ButtonBase();
            this.gbLayers = new System.Windows.Forms.GroupBox();
            this.clbLayers = new System.Windows.Forms.CheckedListBox();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.btnOkWW = new CDLAB.Core.UI.ButtonBase();
            this.gbExtentOptions.SuspendLayout();
            this.gbLayers.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbExtentOptions
            // 
            this.gbExtentOptions.Controls.Add(this.cbClipExtent);
            this.gbExtentOptions.Controls.Add(this.rbOutputExtent);
            this.gbExtentOptions.Controls.Add(this.rbFullExtent);
            this.gbExtentOptions.Location = new System.Drawing.Point(12, 247);
            this.gbExtentOptions.Name = "gbExtentOptions";
            this.gbExtentOptions.Size = new System.Drawing.Size(370, 86);
            this.gbExtentOptions.TabIndex = 0;
            this.gbExtentOptions.TabStop = false;
            this.gbExtentOptions.Text = "Extent options";
            // 
            // cbClipExtent
            // 
            this.cbClipExtent.AutoSize = true;
            this.cbClipExtent.Location = new System.Drawing.Point(144, 30);
            this.cbClipExtent.Name = "cbClipExtent";
            this.cbClipExtent.Size = new System.Drawing.Size(130, 17);
            this.cbClipExtent.TabIndex = 4;
            this.cbClipExtent.Text = "Clip Shapes on Extent";
            this.cbClipExtent.UseVisualStyleBackColor = true;
            this.cbClipExtent.Visible = false;
            // 
            // rbOutputExtent
            // 
            this.rbOutputExtent.AutoSize = true;
            this.rbOutputExtent.Location = new System.Drawing.Point(13, 56);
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
            this.rbFullExtent.Location = new System.Drawing.Point(13, 30);
            this.rbFullExtent.Name = "rbFullExtent";
            this.rbFullExtent.Size = new System.Drawing.Size(96, 17);
            this.rbFullExtent.TabIndex = 0;
            this.rbFullExtent.TabStop = true;
            this.rbFullExtent.Text = "Use Full Extent";
            this.rbFullExtent.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Action;
            this.btnCancel.ImageAlign = Infragistics.Win.HAlign.Center;
            this.btnCancel.Location = new System.Drawing.Point(272, 339);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(110, 45);
            this.btnCancel.TabIndex = 1;
            // 
            // gbLayers
            // 
            this.gbLayers.Controls.Add(this.clbLayers);
            this.gbLayers.Location = new System.Drawing.Point(12, 12);
            this.gbLayers.Name = "gbLayers";
            this.gbLayers.Size = new System.Drawing.Size(370, 229);
            this.gbLayers.TabIndex = 3;
            this.gbLayers.TabStop = false;
            this.gbLayers.Text = "Export Layers";
            // 
            // clbLayers
            // 
            this.clbLayers.FormattingEnabled = true;
            this.clbLayers.Location = new System.Drawing.Point(13, 21);
            this.clbLayers.Name = "clbLayers";
            this.clbLayers.Size = new System.Drawing.Size(340, 184);
            this.clbLayers.TabIndex = 0;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "geodatabase|*.gdb";
            // 
            // btnOkWW
            // 
            this.btnOkWW.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOkWW.Function = CDLAB.Core.UI.ButtonBase.FunctionType.OK;
            this.btnOkWW.ImageAlign = Infragistics.Win.HAlign.Center;
            this.btnOkWW.Location = new System.Drawing.Point(156, 339);
            this.btnOkWW.Name = "btnOkWW";
            this.btnOkWW.Size = new System.Drawing.Size(110, 45);
            this.btnOkWW.TabIndex = 4;
            this.btnOkWW.Click += new System.EventHandler(this.OkButtonClicked);
            // 
            // ExportToGeoDatabaseDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(394, 393);
            this.Controls.Add(this.btnOkWW);
            this.Controls.Add(this.gbLayers);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbExtentOptions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportToGeoDatabaseDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DXF Export";
            this.TopMost = true;
            this.gbExtentOptions.ResumeLayout(false);
            this.gbExtentOptions.PerformLayout();
            this.gbLayers.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion Windows Form Designer generated code
		#endregion
		#region Controls&Variables WW
		private IContainer components;
		private GroupBox gbExtentOptions;
		private RadioButton rbOutputExtent;
		private RadioButton rbFullExtent;
		private CDLAB.Core.UI.ButtonBase btnCancel;
		private GroupBox gbLayers;
		private CheckedListBox clbLayers;
		private SaveFileDialog saveFileDialog;
		private CDLAB.Core.UI.ButtonBase btnOkWW;
		private CheckBox cbClipExtent;
		#endregion

	}
}
