namespace PeldeVex.Integration.VX
{
    partial class VXInitProjectDialog
    {
        /// <summary>
        /// Vyžaduje se proměnná návrháře.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnSelecPlan;
        private System.Windows.Forms.TextBox tbxPlanPath;
        private System.Windows.Forms.Button btnSelectEpsg;
        private System.Windows.Forms.TextBox tbxCoordinateSystem;
        private System.Windows.Forms.Label lblPlan;
        public System.Windows.Forms.CheckBox cbxCopyPlanFile;
        private CDLAB.Core.UI.ButtonBase btnOk;
        private System.Windows.Forms.Label lblCoordinateSystem;

        /// <summary>
        /// Uvolněte všechny používané prostředky.
        /// </summary>
        /// <param name="disposing">pravda, když by se měl spravovaný prostředek odstranit; nepravda, když ne.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Kód generovaný Návrhářem Windows Form

        /// <summary>
        /// Metoda vyžadovaná pro podporu Návrháře - neupravovat
        /// obsah této metody v editoru kódu.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VXInitProjectDialog));
            this.btnSelecPlan = new System.Windows.Forms.Button();
            this.tbxPlanPath = new System.Windows.Forms.TextBox();
            this.btnSelectEpsg = new System.Windows.Forms.Button();
            this.tbxCoordinateSystem = new System.Windows.Forms.TextBox();
            this.lblPlan = new System.Windows.Forms.Label();
            this.cbxCopyPlanFile = new System.Windows.Forms.CheckBox();
            this.btnOk = new CDLAB.Core.UI.ButtonBase();
            this.lblCoordinateSystem = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnSelecPlan
            // 
            this.btnSelecPlan.Image = global::PeldeVex.Properties.Resources.icon_map_open_folder_16x16;
            this.btnSelecPlan.Location = new System.Drawing.Point(312, 20);
            this.btnSelecPlan.Name = "btnSelecPlan";
            this.btnSelecPlan.Size = new System.Drawing.Size(33, 29);
            this.btnSelecPlan.TabIndex = 8;
            this.btnSelecPlan.UseVisualStyleBackColor = true;
            this.btnSelecPlan.Click += new System.EventHandler(this.btnSelecPlan_Click);
            // 
            // tbxPlanPath
            // 
            this.tbxPlanPath.Location = new System.Drawing.Point(15, 25);
            this.tbxPlanPath.Name = "tbxPlanPath";
            this.tbxPlanPath.Size = new System.Drawing.Size(270, 20);
            this.tbxPlanPath.TabIndex = 7;
            // 
            // btnSelectEpsg
            // 
            this.btnSelectEpsg.Location = new System.Drawing.Point(288, 84);
            this.btnSelectEpsg.Name = "btnSelectEpsg";
            this.btnSelectEpsg.Size = new System.Drawing.Size(57, 24);
            this.btnSelectEpsg.TabIndex = 10;
            this.btnSelectEpsg.Text = "Select";
            this.btnSelectEpsg.UseVisualStyleBackColor = true;
            this.btnSelectEpsg.Click += new System.EventHandler(this.btnSelectEpsg_Click);
            // 
            // tbxCoordinateSystem
            // 
            this.tbxCoordinateSystem.Location = new System.Drawing.Point(12, 87);
            this.tbxCoordinateSystem.Name = "tbxCoordinateSystem";
            this.tbxCoordinateSystem.ReadOnly = true;
            this.tbxCoordinateSystem.Size = new System.Drawing.Size(270, 20);
            this.tbxCoordinateSystem.TabIndex = 9;
            // 
            // lblPlan
            // 
            this.lblPlan.AutoSize = true;
            this.lblPlan.Location = new System.Drawing.Point(12, 9);
            this.lblPlan.Name = "lblPlan";
            this.lblPlan.Size = new System.Drawing.Size(119, 13);
            this.lblPlan.TabIndex = 11;
            this.lblPlan.Text = "Background layer (plan)";
            // 
            // cbxCopyPlanFile
            // 
            this.cbxCopyPlanFile.AutoSize = true;
            this.cbxCopyPlanFile.Checked = true;
            this.cbxCopyPlanFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxCopyPlanFile.Location = new System.Drawing.Point(15, 51);
            this.cbxCopyPlanFile.Name = "cbxCopyPlanFile";
            this.cbxCopyPlanFile.Size = new System.Drawing.Size(149, 17);
            this.cbxCopyPlanFile.TabIndex = 12;
            this.cbxCopyPlanFile.Text = "Copy plan to project folder";
            this.cbxCopyPlanFile.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            appearance4.Image = ((object)(resources.GetObject("appearance4.Image")));
            appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
            this.btnOk.Appearance = appearance4;
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Function = CDLAB.Core.UI.ButtonBase.FunctionType.OK;
            this.btnOk.ImageSize = new System.Drawing.Size(32, 32);
            this.btnOk.Location = new System.Drawing.Point(245, 113);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 44);
            this.btnOk.TabIndex = 13;
            this.btnOk.TooltipText = "OK/Yes";
            this.btnOk.TooltipTitle = null;
            // 
            // lblCoordinateSystem
            // 
            this.lblCoordinateSystem.AutoSize = true;
            this.lblCoordinateSystem.Location = new System.Drawing.Point(12, 71);
            this.lblCoordinateSystem.Name = "lblCoordinateSystem";
            this.lblCoordinateSystem.Size = new System.Drawing.Size(93, 13);
            this.lblCoordinateSystem.TabIndex = 14;
            this.lblCoordinateSystem.Text = "Coordinate system";
            // 
            // VXInitProjectDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(358, 171);
            this.Controls.Add(this.lblCoordinateSystem);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.cbxCopyPlanFile);
            this.Controls.Add(this.lblPlan);
            this.Controls.Add(this.btnSelectEpsg);
            this.Controls.Add(this.tbxCoordinateSystem);
            this.Controls.Add(this.btnSelecPlan);
            this.Controls.Add(this.tbxPlanPath);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(374, 210);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(374, 210);
            this.Name = "VXInitProjectDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Init WinCan Map Project";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
