using CDLAB.Core.UI;

namespace PeldeVex.Integration.GeoDatabase
{
    partial class GeoDatabaseImportTablesDialog
    {
        /// <summary>
        /// Vyžadovaná premenná dizajnéra.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Vyčistenie všetkých používaných zdrojov.
        /// </summary>
        /// <param name="disposing">Hodnota true, ak by sa mali spravovať zdroje; inak false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

       
        /// <summary>
        /// Metóda vyžadovaná pre podporu dizajnéra, nemodifikujte
        /// obsah tejto metódy s editorom kódu.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeoDatabaseImportTablesDialog));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.gridTablesToImport = new System.Windows.Forms.DataGridView();
            this.TableName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NewName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Path = new CDLAB.Core.UI.AdvancedTextBoxColumn();
            this.Import = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.buttonCancel = new CDLAB.Core.UI.ButtonBase();
            this.buttonOk = new CDLAB.Core.UI.ButtonBase();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.lblSelectLayersToImport = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gridTablesToImport)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridTablesToImport
            // 
            this.gridTablesToImport.AllowUserToAddRows = false;
            this.gridTablesToImport.AllowUserToDeleteRows = false;
            this.gridTablesToImport.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridTablesToImport.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TableName,
            this.NewName,
            this.Path,
            this.Import});
            this.gridTablesToImport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridTablesToImport.Location = new System.Drawing.Point(0, 30);
            this.gridTablesToImport.Name = "gridTablesToImport";
            this.gridTablesToImport.Size = new System.Drawing.Size(743, 255);
            this.gridTablesToImport.TabIndex = 0;
            this.gridTablesToImport.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridTablesToImport_CellClick);
            // 
            // TableName
            // 
            this.TableName.DataPropertyName = "Name";
            this.TableName.HeaderText = "Name";
            this.TableName.Name = "TableName";
            this.TableName.ReadOnly = true;
            // 
            // NewName
            // 
            this.NewName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.NewName.DataPropertyName = "NewName";
            this.NewName.HeaderText = "Imported name";
            this.NewName.Name = "NewName";
            this.NewName.Width = 102;
            // 
            // Path
            // 
            this.Path.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Path.ButtonClickHandler = null;
            this.Path.DataPropertyName = "ImportFilePath";
            this.Path.HeaderText = "Path to import";
            this.Path.Name = "Path";
            this.Path.ReadOnly = true;
            this.Path.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Path.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // Import
            // 
            this.Import.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.Import.DataPropertyName = "Import";
            this.Import.HeaderText = "Import";
            this.Import.MinimumWidth = 50;
            this.Import.Name = "Import";
            this.Import.Width = 50;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnSelectAll);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOk);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 285);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(743, 57);
            this.panelButtons.TabIndex = 1;
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSelectAll.Location = new System.Drawing.Point(3, 9);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(110, 45);
            this.btnSelectAll.TabIndex = 2;
            this.btnSelectAll.Text = "Select / unselect all to import";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.buttonCancel.Appearance = appearance1;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(626, 9);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(110, 45);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.TooltipText = "Cancel";
            this.buttonCancel.TooltipTitle = null;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.buttonOk.Appearance = appearance2;
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Save;
            this.buttonOk.Location = new System.Drawing.Point(510, 9);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(110, 45);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.TooltipText = "OK/Yes";
            this.buttonOk.TooltipTitle = null;
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.lblSelectLayersToImport);
            this.panelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInfo.Location = new System.Drawing.Point(0, 0);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Size = new System.Drawing.Size(743, 30);
            this.panelInfo.TabIndex = 2;
            // 
            // lblSelectLayersToImport
            // 
            this.lblSelectLayersToImport.AutoSize = true;
            this.lblSelectLayersToImport.Location = new System.Drawing.Point(13, 4);
            this.lblSelectLayersToImport.Name = "lblSelectLayersToImport";
            this.lblSelectLayersToImport.Size = new System.Drawing.Size(143, 13);
            this.lblSelectLayersToImport.TabIndex = 0;
            this.lblSelectLayersToImport.Text = "Please select layers to import";
            // 
            // GeoDatabaseImportTablesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(743, 342);
            this.Controls.Add(this.gridTablesToImport);
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.panelButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GeoDatabaseImportTablesDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GeoDatabaseImportTablesDialog";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.gridTablesToImport)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.panelInfo.ResumeLayout(false);
            this.panelInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView gridTablesToImport;
        private System.Windows.Forms.Panel panelButtons;
        private ButtonBase buttonCancel;
        private ButtonBase buttonOk;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Label lblSelectLayersToImport;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.DataGridViewTextBoxColumn TableName;
        private System.Windows.Forms.DataGridViewTextBoxColumn NewName;
        private AdvancedTextBoxColumn Path;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Import;
    }
}
