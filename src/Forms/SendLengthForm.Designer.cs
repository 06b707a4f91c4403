namespace PeldeVex.Forms
{
    partial class SendLengthForm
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

        private void InitializeComponent()
        {
            this.btn2D = new System.Windows.Forms.Button();
            this.btn3D = new System.Windows.Forms.Button();
            this.dgvSelections = new System.Windows.Forms.DataGridView();
            this.clmnObjectKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnLength2D = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmnLength3D = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSelections)).BeginInit();
            this.SuspendLayout();
            // 
            // btn2D
            // 
            this.btn2D.Location = new System.Drawing.Point(12, 131);
            this.btn2D.Name = "btn2D";
            this.btn2D.Size = new System.Drawing.Size(138, 23);
            this.btn2D.TabIndex = 7;
            this.btn2D.Text = "Send 2D length";
            this.btn2D.UseVisualStyleBackColor = true;
            this.btn2D.Click += new System.EventHandler(this.btn2D_Click);
            // 
            // btn3D
            // 
            this.btn3D.Location = new System.Drawing.Point(156, 131);
            this.btn3D.Name = "btn3D";
            this.btn3D.Size = new System.Drawing.Size(138, 23);
            this.btn3D.TabIndex = 9;
            this.btn3D.Text = "Send 3D length";
            this.btn3D.UseVisualStyleBackColor = true;
            this.btn3D.Click += new System.EventHandler(this.Btn3D_Click);
            // 
            // dgvSelections
            // 
            this.dgvSelections.AllowUserToAddRows = false;
            this.dgvSelections.AllowUserToDeleteRows = false;
            this.dgvSelections.AllowUserToResizeRows = false;
            this.dgvSelections.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
            this.dgvSelections.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgvSelections.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvSelections.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmnObjectKey,
            this.clmnLength2D,
            this.clmnLength3D});
            this.dgvSelections.Location = new System.Drawing.Point(12, 12);
            this.dgvSelections.MultiSelect = false;
            this.dgvSelections.Name = "dgvSelections";
            this.dgvSelections.RowHeadersVisible = false;
            this.dgvSelections.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSelections.Size = new System.Drawing.Size(369, 113);
            this.dgvSelections.TabIndex = 10;
            // 
            // clmnObjectKey
            // 
            this.clmnObjectKey.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clmnObjectKey.HeaderText = "Section Key";
            this.clmnObjectKey.Name = "clmnObjectKey";
            this.clmnObjectKey.ReadOnly = true;
            // 
            // clmnLength2D
            // 
            this.clmnLength2D.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.clmnLength2D.HeaderText = "2D Length";
            this.clmnLength2D.Name = "clmnLength2D";
            this.clmnLength2D.ReadOnly = true;
            this.clmnLength2D.Width = 82;
            // 
            // clmnLength3D
            // 
            this.clmnLength3D.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.clmnLength3D.HeaderText = "3D Length";
            this.clmnLength3D.Name = "clmnLength3D";
            this.clmnLength3D.ReadOnly = true;
            this.clmnLength3D.Width = 82;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.Location = new System.Drawing.Point(300, 131);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(81, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SendLengthForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(393, 166);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.dgvSelections);
            this.Controls.Add(this.btn3D);
            this.Controls.Add(this.btn2D);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SendLengthForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send length to WinCan";
            ((System.ComponentModel.ISupportInitialize)(this.dgvSelections)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btn2D;
        private System.Windows.Forms.Button btn3D;
        private System.Windows.Forms.DataGridView dgvSelections;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnObjectKey;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnLength2D;
        private System.Windows.Forms.DataGridViewTextBoxColumn clmnLength3D;
    }
}
