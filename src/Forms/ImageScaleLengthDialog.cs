/*
 * Shows a modal dialog that asks for a positive distance and returns it as a nullable number. The
 * constructor is private, so GetScaleLength is the only entry point: it shows the dialog and reads
 * Distance only when the result is OK. BtnOk_Click parses the text and sets Distance, so Distance
 * stays null on every other path.
 */
using CDLAB.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WinCan.SharedResources;

namespace PeldeVex.Forms
{
    // Dialog to enter the distance used to scale an image
    public class ImageScaleLengthDialog : Form
    {
        private const string CLASS_NAME = "WinCanMapVX.Forms.ImageScaleLengthDialog";

        #region Members

        private IContainer components = null;
        private Button btnCancel;
        private Button btnOk;
        private TextBox txtBoxDistance;
        private Label lblText;
        /// <summary>
        /// Only BtnOk_Click sets this, after a successful parse of a positive value.
        /// </summary>
        public double? Distance { get; private set; }
        #endregion Members

        private ImageScaleLengthDialog()
        {
            InitializeComponent();
            InitializeImages();
            InitializeTranslations();
        }

        /// <summary>
        /// Returns null if the dialog closes any way other than OK, such as Cancel, Escape or the
        /// close box. The using block disposes the form after Distance has been read.
        /// </summary>
        public static double? GetScaleLength()
        {
            using (var dialog = new ImageScaleLengthDialog())
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }

                return dialog.Distance;
            }
        }

        private void InitializeImages()
        {
            Icon = Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);

            btnCancel.ImageAlign = ContentAlignment.MiddleCenter;
            btnCancel.Image = Resources.ButtonIcon32x32("Cancel");
            btnOk.ImageAlign = ContentAlignment.MiddleCenter;
            btnOk.Image = Resources.ButtonIcon32x32("Ok");
        }

        private void InitializeTranslations()
        {
            lblText.Text = Translation.Txt(CLASS_NAME, "lblText", "Enter the distance in coordinate system units:");
            Text = Translation.Txt(CLASS_NAME, "lblDistance", "Image Scaling");
        }

        #region EventHandling

        private void BtnOk_Click(object sender, EventArgs e)
        {
            double d;
            // TryParse uses the current culture, so "12.5" parses where '.' is the decimal
            // separator. Input such as "0", "-3" or "abc" leaves Distance null, and this handler
            // does not set OK.
            if (double.TryParse(txtBoxDistance.Text, out d) && d > 0)
            {
                Distance = d;
                DialogResult = DialogResult.OK;
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #endregion EventHandling


        #region Misc

        /// <summary>
        /// The designer's components container is released before the base form is disposed.
        /// </summary>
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
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.txtBoxDistance = new TextBox();
            this.lblText = new Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(104, 86);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 44);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(BtnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnOk.DialogResult = DialogResult.Cancel;
            this.btnOk.Location = new System.Drawing.Point(2, 86);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 44);
            this.btnOk.TabIndex = 2;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(BtnOk_Click);
            // 
            // txtBoxDistance
            // 
            this.txtBoxDistance.Anchor = AnchorStyles.Top;
            this.txtBoxDistance.Location = new System.Drawing.Point(39, 49);
            this.txtBoxDistance.Name = "txtBoxDistance";
            this.txtBoxDistance.Size = new System.Drawing.Size(132, 26);
            this.txtBoxDistance.TabIndex = 1;
            this.txtBoxDistance.TextAlign = HorizontalAlignment.Center;
            this.txtBoxDistance.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            // 
            // lblText
            // 
            this.lblText.Anchor = AnchorStyles.Top;
            this.lblText.Location = new System.Drawing.Point(2, 12);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(202, 30);
            this.lblText.TabIndex = 0;
            this.lblText.Text = "Enter the distance in coordinate system units:";
            // 
            // ImageScaleLengthDialog
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(207, 129);
            this.Controls.Add(this.txtBoxDistance);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblText);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(207 + 16, 129 + 43);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(207 + 16, 129 + 43);
            this.Name = "ImageScaleLengthDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Image Scaling";
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        #endregion Misc
    }
}
