/*
 * A small modal dialog for picking one date, with a DateTimePicker and OK and Cancel buttons. Each
 * button has a DialogResult, so clicking it closes the form when it is shown with ShowDialog. The
 * caller can preset the date before showing it and read it back afterwards through DateTime.
 */
using System;
using System.Windows.Forms;

namespace PeldeVex.Forms.Filter
{
	public class DatePickerDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DateTimePicker dateTimePicker;
        private CDLAB.Core.UI.ButtonBase btnOk;
        private CDLAB.Core.UI.ButtonBase btnCancel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

		public DatePickerDialog()
		{           
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Passes straight through to the picker's Value, so a value set before ShowDialog becomes
        /// the initial selection.
        /// </summary>
        public DateTime DateTime
        {
            get => dateTimePicker.Value;
            set => dateTimePicker.Value = value;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatePickerDialog));
            this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.btnOk = new CDLAB.Core.UI.ButtonBase();
            this.btnCancel = new CDLAB.Core.UI.ButtonBase();
            this.SuspendLayout();
            // 
            // dateTimePicker
            // 
            this.dateTimePicker.Location = new System.Drawing.Point(11, 10);
            this.dateTimePicker.Name = "dateTimePicker";
            this.dateTimePicker.Size = new System.Drawing.Size(201, 20);
            this.dateTimePicker.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Function = CDLAB.Core.UI.ButtonBase.FunctionType.OK;
            this.btnOk.ImageAlign = Infragistics.Win.HAlign.Center;
            this.btnOk.Location = new System.Drawing.Point(8, 67);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 44);
            this.btnOk.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Function = CDLAB.Core.UI.ButtonBase.FunctionType.Cancel;
            this.btnCancel.ImageAlign = Infragistics.Win.HAlign.Center;
            this.btnCancel.Location = new System.Drawing.Point(127, 67);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 44);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // DatePickerDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(245, 122);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.dateTimePicker);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatePickerDialog";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select date";
            this.ResumeLayout(false);
        }
		#endregion
	}

}
