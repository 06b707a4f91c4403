/*
 * Asks the user which unit a DXF drawing uses and turns the choice into an integer factor.
 * GetDXFScale builds the dialog, shows it modally and reads the three radio buttons once OK is
 * pressed; InitializeComponent lays out the controls, and the constructor then replaces the
 * radio-button captions with translated text.
 */
using CDLAB.Core;
using CDLAB.Core.UI;
using Infragistics.Win;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ButtonBase = CDLAB.Core.UI.ButtonBase;

namespace PeldeVex.Forms
{
    public class DXFtransform : Form
    {
        #region Constructs 
        /// <summary>
        /// Passed as the first argument of every Translation.Txt call in the constructor.
        /// </summary>
        const string CLASS_NAME = "TORLATIX.App.WinCanMapVX.Forms.DXFtransform"; 
        public DXFtransform()
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            rbMeters.Text = Translation.Txt(CLASS_NAME, "labelMeters", "Meters");
            rbCentimeters.Text = Translation.Txt(CLASS_NAME, "labelCentimeters", "Centimeters");
            rbMilimeters.Text = Translation.Txt(CLASS_NAME, "labelMillimeters", "Millimeters");
        }
        #endregion
        #region Init
        /// <summary>
        /// Returns 1 for Meters, 100 for Centimeters or 1000 for Millimeters; closing the dialog
        /// without OK gives the default 1.
        /// </summary>
        public static int GetDXFScale()
        {
            int scale = 1;
            DXFtransform transform = new DXFtransform();
            if (transform.ShowDialog() == DialogResult.OK)
            {
                if (transform.rbMeters.Checked == true)
                {
                    return 1;
                } else if (transform.rbCentimeters.Checked == true)
                {
                    return 100;
                }
                else if (transform.rbMilimeters.Checked == true)
                {
                    return 1000;
                }
            }
            // Reached when the dialog result is not OK, or when no radio button is checked.
            return scale;

        }

        #endregion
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

        /// <summary>
        /// Meters starts checked, so pressing OK without changing anything yields 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DXFtransform));
            btnOk = new ButtonBase();
            groupBox1 = new GroupBox();
            rbMilimeters = new RadioButton();
            rbCentimeters = new RadioButton();
            rbMeters = new RadioButton();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.None;
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Function = ButtonBase.FunctionType.Ok;
            btnOk.ImageAlign = HAlign.Center;
            btnOk.Location = new Point(189, 204);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(100, 44);
            btnOk.TabIndex = 26;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(rbMilimeters);
            groupBox1.Controls.Add(rbCentimeters);
            groupBox1.Controls.Add(rbMeters);
            groupBox1.Location = new Point(32, 21);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(257, 177);
            groupBox1.TabIndex = 27;
            groupBox1.TabStop = false;
            groupBox1.Text = "DXF Units";
            // 
            // rbMilimeters
            // 
            rbMilimeters.AutoSize = true;
            rbMilimeters.Location = new Point(34, 115);
            rbMilimeters.Name = "rbMilimeters";
            rbMilimeters.Size = new Size(73, 17);
            rbMilimeters.TabIndex = 2;
            rbMilimeters.Text = "Millimeters";
            rbMilimeters.UseVisualStyleBackColor = true;
            // 
            // rbCentimeters
            // 
            rbCentimeters.AutoSize = true;
            rbCentimeters.Location = new Point(34, 77);
            rbCentimeters.Name = "rbCentimeters";
            rbCentimeters.Size = new Size(80, 17);
            rbCentimeters.TabIndex = 1;
            rbCentimeters.Text = "Centimeters";
            rbCentimeters.UseVisualStyleBackColor = true;
            // 
            // rbMeters
            // 
            rbMeters.AutoSize = true;
            rbMeters.Checked = true;
            rbMeters.Location = new Point(34, 41);
            rbMeters.Name = "rbMeters";
            rbMeters.Size = new Size(57, 17);
            rbMeters.TabIndex = 0;
            rbMeters.TabStop = true;
            rbMeters.Text = "Meters";
            rbMeters.UseVisualStyleBackColor = true;
            // 
            // DXFtransform
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(296, 255);
            Controls.Add(groupBox1);
            Controls.Add(btnOk);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DXFtransform";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Set DXF Units";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
        private ButtonBase btnOk;
        private IContainer components;
 
        private GroupBox groupBox1;
        public RadioButton rbMilimeters;
        public RadioButton rbCentimeters;
        public RadioButton rbMeters;

    }
}
