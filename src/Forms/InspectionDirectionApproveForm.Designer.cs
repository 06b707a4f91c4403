namespace PeldeVex.Forms
{
    partial class InspectionDirectionApproveForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.dgvSectionsToCheck = new System.Windows.Forms.DataGridView();
            this.colShape = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colObjectName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colViewButton = new CDLAB.Core.UI.DataGridViewExtensions.DataGridViewDisableButtonColumn();
            this.colInvertButton = new CDLAB.Core.UI.DataGridViewExtensions.DataGridViewDisableButtonColumn();
            this.colApproveButton = new CDLAB.Core.UI.DataGridViewExtensions.DataGridViewDisableButtonColumn();
            this.colHasBeenFlipped = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSectionsToCheck)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvSectionsToCheck
            // 
            this.dgvSectionsToCheck.AllowUserToAddRows = false;
            this.dgvSectionsToCheck.AllowUserToDeleteRows = false;
            this.dgvSectionsToCheck.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSectionsToCheck.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colShape,
            this.colObjectName,
            this.colViewButton,
            this.colInvertButton,
            this.colApproveButton,
            this.colHasBeenFlipped});
            this.dgvSectionsToCheck.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvSectionsToCheck.EnableHeadersVisualStyles = false;
            this.dgvSectionsToCheck.Location = new System.Drawing.Point(0, 0);
            this.dgvSectionsToCheck.Name = "dgvSectionsToCheck";
            this.dgvSectionsToCheck.ReadOnly = true;
            this.dgvSectionsToCheck.RowHeadersVisible = false;
            this.dgvSectionsToCheck.RowHeadersWidth = 82;
            this.dgvSectionsToCheck.RowTemplate.Height = 33;
            this.dgvSectionsToCheck.ShowCellToolTips = false;
            this.dgvSectionsToCheck.Size = new System.Drawing.Size(1200, 800);
            this.dgvSectionsToCheck.TabIndex = 0;
            this.dgvSectionsToCheck.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSectionsToCheck_CellContentClick);
            // 
            // colShape
            // 
            this.colShape.HeaderText = "Shape";
            this.colShape.MinimumWidth = 10;
            this.colShape.Name = "colShape";
            this.colShape.ReadOnly = true;
            this.colShape.Visible = false;
            this.colShape.Width = 200;
            // 
            // colObjectName
            // 
            this.colObjectName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colObjectName.DataPropertyName = "ObjKey";
            this.colObjectName.HeaderText = "Object name";
            this.colObjectName.MinimumWidth = 10;
            this.colObjectName.Name = "colObjectName";
            this.colObjectName.ReadOnly = true;
            // 
            // colViewButton
            // 
            this.colViewButton.HeaderText = "View";
            this.colViewButton.MinimumWidth = 10;
            this.colViewButton.Name = "colViewButton";
            this.colViewButton.ReadOnly = true;
            this.colViewButton.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colViewButton.Width = 40;
            // 
            // colInvertButton
            // 
            this.colInvertButton.HeaderText = "Invert";
            this.colInvertButton.MinimumWidth = 10;
            this.colInvertButton.Name = "colInvertButton";
            this.colInvertButton.ReadOnly = true;
            this.colInvertButton.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colInvertButton.Width = 40;
            // 
            // colApproveButton
            // 
            this.colApproveButton.HeaderText = "Approve";
            this.colApproveButton.MinimumWidth = 10;
            this.colApproveButton.Name = "colApproveButton";
            this.colApproveButton.ReadOnly = true;
            this.colApproveButton.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colApproveButton.Width = 40;
            // 
            // colHasBeenFlipped
            // 
            this.colHasBeenFlipped.HeaderText = "HasBeenFlipped";
            this.colHasBeenFlipped.MinimumWidth = 10;
            this.colHasBeenFlipped.Name = "HasBeenFlipped";
            this.colHasBeenFlipped.ReadOnly = true;
            this.colHasBeenFlipped.Visible = false;
            this.colHasBeenFlipped.Width = 200;
            // 
            // InspectionDirectionApproveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 800);
            this.Controls.Add(this.dgvSectionsToCheck);
            this.Name = "InspectionDirectionApproveForm";
            this.Text = "InspectionDirectionApproveForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InspectionDirectionApproveForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSectionsToCheck)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgvSectionsToCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn colShape;
        private System.Windows.Forms.DataGridViewTextBoxColumn colObjectName;
        private CDLAB.Core.UI.DataGridViewExtensions.DataGridViewDisableButtonColumn colViewButton;
        private CDLAB.Core.UI.DataGridViewExtensions.DataGridViewDisableButtonColumn colInvertButton;
        private CDLAB.Core.UI.DataGridViewExtensions.DataGridViewDisableButtonColumn colApproveButton;
        private System.Windows.Forms.DataGridViewComboBoxColumn colHasBeenFlipped;
    }
}
