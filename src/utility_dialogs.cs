/*
 * Builds small modal WinForms dialogs in code, each returning the DialogResult and passing the
 * user's choice back through a ref parameter. InputBox and InputNumberBox share one fixed layout
 * of a prompt label, an input control and OK/Cancel buttons. GetNodeType maps a user's pick to a
 * dictionary value. With zero or one entries it answers without showing a form; otherwise it shows
 * one button per key. Its click handler reports the pick through the static nodeForm and
 * selectedNodeType fields, which each call resets before showing the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CDLAB.Core.UI;
using ButtonBase = CDLAB.Core.UI.ButtonBase;

namespace PeldeVex
{
	public class Utility_Dialogs
	{
		public static DialogResult InputBox(string title, string promptText, ref string value)
		{
			Form form = new Form();
			Label label = new Label();
			TextBox textBox = new TextBox();
			ButtonBase buttonOk = new ButtonBase();
			ButtonBase buttonCancel = new ButtonBase();

			form.Text = title;
			label.Text = promptText;
			textBox.Text = value;

			buttonOk.Function = ButtonBase.FunctionType.Ok;
			buttonCancel.Function = ButtonBase.FunctionType.Cancel;

			buttonOk.ImageAlign = Infragistics.Win.HAlign.Center;
			buttonOk.DialogResult = DialogResult.OK;
			buttonCancel.ImageAlign = Infragistics.Win.HAlign.Center;
			buttonCancel.DialogResult = DialogResult.Cancel;

			label.SetBounds(9, 20, 372, 13);
			textBox.SetBounds(12, 36, 422, 20);
			buttonOk.SetBounds(228, 72, 100, 44);
			buttonCancel.SetBounds(334, 72, 100, 44);

			label.AutoSize = true;
			// Adding Right to the default Top|Left anchor makes the box stretch or shrink with the
			// form width set below.
			textBox.Anchor = textBox.Anchor | AnchorStyles.Right;
			buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			form.ClientSize = new System.Drawing.Size(446, 128);
			form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
			// The width is recomputed after the controls are added so the auto-sized label's Right
			// is used: max(300, label.Right + 10). For a label ending at x=250 the width drops
			// from 446 to 300. The right-anchored buttons then move left by 146 (OK to x=82,
			// Cancel to x=188), and the text box narrows to 276.
			form.ClientSize = new System.Drawing.Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterScreen;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.AcceptButton = buttonOk;
			form.CancelButton = buttonCancel;

			DialogResult dialogResult = form.ShowDialog();
			// The text is copied back whatever button closed the dialog, so on Cancel the caller
			// still receives the edited text and must check the returned result.
			value = textBox.Text;
			return dialogResult;
		}

		public static DialogResult InputNumberBox(string title, string promptText, ref decimal value)
		{
			Form form = new Form();
			Label label = new Label();

			NumericUpDown numbUpDown = new NumericUpDown();
			// Minimum and Maximum are set before Value is assigned. NumericUpDown throws
			// ArgumentOutOfRangeException for a value outside 0 to 999999.
			numbUpDown.Minimum = 0;
			numbUpDown.Maximum = 999999;
			numbUpDown.DecimalPlaces = 3;

			ButtonBase buttonOk = new ButtonBase();
			ButtonBase buttonCancel = new ButtonBase();

			form.Text = title;
			label.Text = promptText;
			numbUpDown.Value = value;

			buttonOk.Function = ButtonBase.FunctionType.Ok;
			buttonCancel.Function = ButtonBase.FunctionType.Cancel;
			buttonOk.ImageAlign = Infragistics.Win.HAlign.Center;
			buttonOk.DialogResult = DialogResult.OK;
			buttonCancel.ImageAlign = Infragistics.Win.HAlign.Center;
			buttonCancel.DialogResult = DialogResult.Cancel;

			label.SetBounds(9, 20, 372, 13);
			numbUpDown.SetBounds(12, 36, 422, 20);
			buttonOk.SetBounds(228, 72, 100, 44);
			buttonCancel.SetBounds(334, 72, 100, 44);

			label.AutoSize = true;
			numbUpDown.Anchor = numbUpDown.Anchor | AnchorStyles.Right;
			buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			form.ClientSize = new System.Drawing.Size(446, 128);
			form.Controls.AddRange(new Control[] { label, numbUpDown, buttonOk, buttonCancel });
			form.ClientSize = new System.Drawing.Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
			form.FormBorderStyle = FormBorderStyle.FixedDialog;
			form.StartPosition = FormStartPosition.CenterScreen;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.AcceptButton = buttonOk;
			form.CancelButton = buttonCancel;

			DialogResult dialogResult = form.ShowDialog();
			// As with InputBox, the value is written back even when the dialog is cancelled.
			value = numbUpDown.Value;
			return dialogResult;
		}

		/// <summary>
		/// These are shared with NodeFormBtnClick, which has no other way to reach the form or to
		/// report which key was clicked.
		/// </summary>
		public static Form nodeForm = null;
		public static string selectedNodeType = "";

		private static void NodeFormBtnClick(object sender, EventArgs e)
		{
			// Each button's Name holds its dictionary key. Setting DialogResult on the modal form
			// closes it.
			selectedNodeType = ((Button)sender).Name;
			nodeForm.DialogResult = DialogResult.OK;
		}
		public static DialogResult GetNodeType(string title, string promptText, Dictionary<string, string> nodetypes, ref string value)
		{
			// With no entries the result is "unknown" and OK, and no form is shown.
			if (nodetypes.Count == 0)
			{
				value = "unknown";
				return DialogResult.OK;
			}
			if (nodetypes.Count == 1)
			{
				value = nodetypes[System.Linq.Enumerable.ToArray(nodetypes.Keys)[0]];
				return DialogResult.OK;
			}

			nodeForm = new Form();
			// Cleared so a pick from an earlier call is not mistaken for this one.
			selectedNodeType = "";

			ButtonBase btnCancel = new ButtonBase();
			Button btn;

			nodeForm.Text = title;

			btnCancel.Function = ButtonBase.FunctionType.Cancel;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.ImageAlign = Infragistics.Win.HAlign.Center;

			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			// The height grows 40 per entry, while the buttons are placed 30 apart from y=10. For
			// 3 entries the client height is 240, the buttons sit at y=10, 40 and 70, and Cancel
			// sits at y=184.
			nodeForm.ClientSize = new System.Drawing.Size(400, 120 + (40 * (nodetypes.Count)));
			btnCancel.SetBounds(150, 64 + (40 * (nodetypes.Count)), 100, 44);

			nodeForm.Controls.AddRange(new System.Windows.Forms.Control[] { btnCancel });

			int y = 10;
			foreach (string key_nodetype in nodetypes.Keys)
			{
				btn = new Button();
				btn.SetBounds(100, y, 200, 23);
				btn.Name = key_nodetype;
				btn.Text = key_nodetype;
				btn.Click += new EventHandler(NodeFormBtnClick);
				nodeForm.Controls.Add(btn);
				y += 30;
			}

			nodeForm.FormBorderStyle = FormBorderStyle.FixedDialog;
			nodeForm.StartPosition = FormStartPosition.CenterScreen;
			nodeForm.MinimizeBox = false;
			nodeForm.MaximizeBox = false;
			nodeForm.CancelButton = btnCancel;

			DialogResult dialogResult = nodeForm.ShowDialog();
			// An empty key means no node button was clicked (Cancel or the close box), so value
			// becomes an empty string.
			if(selectedNodeType != "")
			{
				value = nodetypes[selectedNodeType];
				return dialogResult;
			}
			value = "";
			return dialogResult;

		}


	}
}
