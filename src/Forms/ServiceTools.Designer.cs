namespace PeldeVex.Forms
{
    partial class ServiceTools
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
            this.btnLogSelectedShapes = new System.Windows.Forms.Button();
            this.btnProjectLayers = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnLogSelectedShapes
            // 
            this.btnLogSelectedShapes.Location = new System.Drawing.Point(12, 52);
            this.btnLogSelectedShapes.Name = "btnLogSelectedShapes";
            this.btnLogSelectedShapes.Size = new System.Drawing.Size(176, 23);
            this.btnLogSelectedShapes.TabIndex = 0;
            this.btnLogSelectedShapes.Text = "Log selected shapes";
            this.btnLogSelectedShapes.UseVisualStyleBackColor = true;
            this.btnLogSelectedShapes.Click += new System.EventHandler(this.btnLogSelectedShapes_Click);
            // 
            // btnProjectLayers
            // 
            this.btnProjectLayers.Location = new System.Drawing.Point(12, 23);
            this.btnProjectLayers.Name = "btnProjectLayers";
            this.btnProjectLayers.Size = new System.Drawing.Size(176, 23);
            this.btnProjectLayers.TabIndex = 1;
            this.btnProjectLayers.Text = "Log project layers";
            this.btnProjectLayers.UseVisualStyleBackColor = true;
            this.btnProjectLayers.Click += new System.EventHandler(this.btnProjectLayers_Click);
            // 
            // ServiceTools
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(241, 90);
            this.Controls.Add(this.btnLogSelectedShapes);
            this.Controls.Add(this.btnProjectLayers);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ServiceTools";
            this.Text = "MapVX service tools";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnProjectLayers;
        private System.Windows.Forms.Button btnLogSelectedShapes;
    }
}
