/*
 * Shows a dialog with five optional address text boxes: street, house number, zip code, town and
 * another place. The constructor builds the controls, then replaces their captions with text from
 * Translation, keyed by CLASS_NAME. Clear empties all five boxes. OK and Cancel set the dialog
 * result to OK or Cancel. The text boxes are public, so code outside the form can read or preset
 * them.
 */
using CDLAB.Core;
using CDLAB.Core.UI;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PeldeVex.Forms
{
    /// <summary>
    /// This form displays the location details for a given address.
    /// </summary>
    public class AddressForm : System.Windows.Forms.Form
    {
        #region Constants, Members

        /// <summary>
        /// Passed as the first argument of every Translation.Txt call here, so changing it changes
        /// which translations are looked up.
        /// </summary>
        private const string CLASS_NAME = "CDLAB.App.WinCanMapVX.Forms.AddressForm";

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbLocationDetails;
        public System.Windows.Forms.TextBox tbStreet;
        public System.Windows.Forms.TextBox tbOtherPlace ;
        public System.Windows.Forms.TextBox tbTown;
        public System.Windows.Forms.TextBox tbZipCode;
        public System.Windows.Forms.TextBox tbHouseNumber;
        private CDLAB.Core.UI.ButtonBase btnCancel;
        private CDLAB.Core.UI.ButtonBase btnOk;
        private System.Windows.Forms.Label lblOtherPlace;
        private System.Windows.Forms.Label lblTown;
        private System.Windows.Forms.Label lblZipCode;
        private System.Windows.Forms.Label lblHouseNumber;
        private System.Windows.Forms.Label lblStreet;
        private System.Windows.Forms.Button btnClear;
        
        #endregion Constants, Members

        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the AddressForm class.
        /// </summary>
        public AddressForm()
        {
            // Must run before InitializeTranslations, which writes to controls that only exist
            // once this call has created them.
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);

            // When DesignMode is true, translation is skipped and the captions set in
            // InitializeComponent stay.
            if (DesignMode)
            {
                return;
            }

            InitializeTranslations();
        }
        #endregion Constructor(s)

        #region Methods

        private void InitializeTranslations()
        {
            // Each call passes a key and an English text, and the returned string replaces the
            // caption set in InitializeComponent.
            this.Text = Translation.Txt(CLASS_NAME, "DialogTitle", "Find Location");
            this.gbLocationDetails.Text = Translation.Txt(CLASS_NAME, "groupBoxLocationDetails", "Location Details [All Fields are Optional]");
            this.lblHouseNumber.Text = Translation.Txt(CLASS_NAME, "labelHouseNumber", "House Number");
            this.lblStreet.Text = Translation.Txt(CLASS_NAME, "labelStreet", "Street");
            this.lblOtherPlace.Text = Translation.Txt(CLASS_NAME, "labelOtherPlace", "Other Place");
            this.lblTown.Text = Translation.Txt(CLASS_NAME, "labelTown", "Town");
            this.lblZipCode.Text = Translation.Txt(CLASS_NAME, "labelZipCode", "Zip Code");
            this.btnClear.Text = Translation.Txt(CLASS_NAME, "buttonClear", "Clear");
        }

        /// <summary>
        /// Resets every field to an empty string, which the group caption allows because all fields
        /// are optional.
        /// </summary>
        private void BtnClearClick(object sender, EventArgs e)
        {
            tbStreet.Text = "";
            tbHouseNumber.Text = "";
            tbZipCode.Text = "";
            tbTown.Text = "";
            tbOtherPlace.Text = "";
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
        }
#endregion Methods

        #region Overridden methods

        /// <summary>
        /// Releases components only when disposing is true, then always lets the base class finish.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion Overridden methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Layout is suspended while controls are added. The tab order runs from street (0) to
        /// other place (4).
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddressForm));
            gbLocationDetails = new System.Windows.Forms.GroupBox();
            btnClear = new Button();
            lblOtherPlace = new System.Windows.Forms.Label();
            lblTown = new System.Windows.Forms.Label();
            lblZipCode = new System.Windows.Forms.Label();
            lblHouseNumber = new System.Windows.Forms.Label();
            lblStreet = new System.Windows.Forms.Label();
            tbOtherPlace = new System.Windows.Forms.TextBox();
            tbTown = new System.Windows.Forms.TextBox();
            tbZipCode = new System.Windows.Forms.TextBox();
            tbHouseNumber = new System.Windows.Forms.TextBox();
            tbStreet = new System.Windows.Forms.TextBox();
            btnCancel = new CDLAB.Core.UI.ButtonBase();
            btnOk = new CDLAB.Core.UI.ButtonBase();
            gbLocationDetails.SuspendLayout();
            SuspendLayout();
            // 
            // gbLocationDetails
            // 
            gbLocationDetails.Controls.Add(btnClear);
            gbLocationDetails.Controls.Add(lblOtherPlace);
            gbLocationDetails.Controls.Add(lblTown);
            gbLocationDetails.Controls.Add(lblZipCode);
            gbLocationDetails.Controls.Add(lblHouseNumber);
            gbLocationDetails.Controls.Add(lblStreet);
            gbLocationDetails.Controls.Add(tbOtherPlace);
            gbLocationDetails.Controls.Add(tbTown);
            gbLocationDetails.Controls.Add(tbZipCode);
            gbLocationDetails.Controls.Add(tbHouseNumber);
            gbLocationDetails.Controls.Add(tbStreet);
            gbLocationDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gbLocationDetails.Location = new System.Drawing.Point(4, 12);
            gbLocationDetails.Name = "gbLocationDetails";
            gbLocationDetails.Size = new System.Drawing.Size(312, 296);
            gbLocationDetails.TabIndex = 37;
            gbLocationDetails.TabStop = false;
            gbLocationDetails.Text = "Location Details [All Fields are Optional]";
            // 
            // btnClear
            // 
            btnClear.Image = Properties.Resources.icon_map_general_refresh_green_16x16;
            btnClear.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnClear.Location = new System.Drawing.Point(26, 33);
            btnClear.Name = "btnClear";
            btnClear.Size = new System.Drawing.Size(257, 32);
            btnClear.TabIndex = 38;
            btnClear.TabStop = false;
            btnClear.Text = "Clear";
            btnClear.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnClear.UseVisualStyleBackColor = true;
            btnClear.Click += new EventHandler(BtnClearClick);
            // 
            // lblOtherPlace
            // 
            lblOtherPlace.AutoSize = true;
            lblOtherPlace.Location = new System.Drawing.Point(19, 261);
            lblOtherPlace.Name = "lblOtherPlace";
            lblOtherPlace.Size = new System.Drawing.Size(63, 13);
            lblOtherPlace.TabIndex = 9;
            lblOtherPlace.Text = "Other Place";
            // 
            // lblTown
            // 
            lblTown.AutoSize = true;
            lblTown.Location = new System.Drawing.Point(23, 222);
            lblTown.Name = "lblTown";
            lblTown.Size = new System.Drawing.Size(34, 13);
            lblTown.TabIndex = 8;
            lblTown.Text = "Town";
            // 
            // lblZipCode
            // 
            lblZipCode.AutoSize = true;
            lblZipCode.Location = new System.Drawing.Point(23, 179);
            lblZipCode.Name = "lblZipCode";
            lblZipCode.Size = new System.Drawing.Size(47, 13);
            lblZipCode.TabIndex = 7;
            lblZipCode.Text = "ZipCode";
            // 
            // lblHouseNumber
            // 
            lblHouseNumber.AutoSize = true;
            lblHouseNumber.Location = new System.Drawing.Point(23, 136);
            lblHouseNumber.Name = "lblHouseNumber";
            lblHouseNumber.Size = new System.Drawing.Size(73, 13);
            lblHouseNumber.TabIndex = 6;
            lblHouseNumber.Text = "Housenumber";
            // 
            // lblStreet
            // 
            lblStreet.AutoSize = true;
            lblStreet.Location = new System.Drawing.Point(23, 93);
            lblStreet.Name = "lblStreet";
            lblStreet.Size = new System.Drawing.Size(35, 13);
            lblStreet.TabIndex = 5;
            lblStreet.Text = "Street";
            // 
            // tbOtherPlace
            // 
            tbOtherPlace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tbOtherPlace.Location = new System.Drawing.Point(112, 258);
            tbOtherPlace.Name = "tbOtherPlace";
            tbOtherPlace.Size = new System.Drawing.Size(171, 20);
            tbOtherPlace.TabIndex = 4;
            // 
            // tbTown
            // 
            tbTown.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tbTown.Location = new System.Drawing.Point(112, 215);
            tbTown.Name = "tbTown";
            tbTown.Size = new System.Drawing.Size(171, 20);
            tbTown.TabIndex = 3;
            // 
            // tbZipCode
            // 
            tbZipCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tbZipCode.Location = new System.Drawing.Point(112, 176);
            tbZipCode.Name = "tbZipCode";
            tbZipCode.Size = new System.Drawing.Size(171, 20);
            tbZipCode.TabIndex = 2;
            // 
            // tbHouseNumber
            // 
            tbHouseNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tbHouseNumber.Location = new System.Drawing.Point(112, 133);
            tbHouseNumber.Name = "tbHouseNumber";
            tbHouseNumber.Size = new System.Drawing.Size(171, 20);
            tbHouseNumber.TabIndex = 1;
            // 
            // tbStreet
            // 
            tbStreet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tbStreet.Location = new System.Drawing.Point(112, 89);
            tbStreet.Name = "tbStreet";
            tbStreet.Size = new System.Drawing.Size(171, 20);
            tbStreet.TabIndex = 0;
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
            btnCancel.ImageAlign = Infragistics.Win.HAlign.Center;
            btnCancel.Location = new System.Drawing.Point(217, 313);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(100, 44);
            btnCancel.TabIndex = 36;
            // 
            // btnOk
            // 
            btnOk.Anchor = System.Windows.Forms.AnchorStyles.None;
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Apply;
            btnOk.ImageAlign = Infragistics.Win.HAlign.Center;
            btnOk.Location = new System.Drawing.Point(97, 313);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(100, 44);
            btnOk.TabIndex = 35;
            btnOk.Click += new EventHandler(btnOk_Click);
            // 
            // AddressForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(332, 370);
            Controls.Add(gbLocationDetails);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AddressForm";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Find Location";
            gbLocationDetails.ResumeLayout(false);
            gbLocationDetails.PerformLayout();
            ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code

    }
}
