using System;
using System.Drawing;
using System.Windows.Forms;
using CDLAB.Core;

namespace PeldeVex.Forms.Themes
{
    /// <summary>
    /// Lists the saved single themes; the chosen one can be loaded into Layer, renamed or
    /// deleted.
    /// </summary>
    public class ThemeManagerForm : Form
    {
        private const string CLASS_NAME = "WinCanMapVX.Forms.Themes.ThemeManagerForm";
        private ListBox lbxThemes;
        private Button btnLoad;

        public ThemeManagerForm()
        {
            lbxThemes = new ListBox { Location = new Point(12, 12), Size = new Size(230, 199) };
            btnLoad = new Button { Text = Translation.Txt(CLASS_NAME, "btnLoad", "Load"), Location = new Point(250, 12), Size = new Size(75, 23) };
            var btnRename = new Button { Text = Translation.Txt(CLASS_NAME, "btnRename", "Rename"), Location = new Point(250, 41), Size = new Size(75, 23) };
            var btnDelete = new Button { Text = Translation.Txt(CLASS_NAME, "btnDelete", "Delete"), Location = new Point(250, 70), Size = new Size(75, 23) };
            var btnClose = new Button { Text = Translation.Txt(CLASS_NAME, "btnClose", "Close"), Location = new Point(250, 188), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            btnLoad.Click += btnLoad_Click;
            btnRename.Click += btnRename_Click;
            btnDelete.Click += btnDelete_Click;
            Controls.AddRange(new Control[] { lbxThemes, btnLoad, btnRename, btnDelete, btnClose });
            CancelButton = btnClose;
            ClientSize = new Size(337, 223);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            Text = Translation.Txt(CLASS_NAME, "Title", "Themes");
            BindData();
        }

        /// <summary>
        /// The layer a loaded theme is applied to; without one, themes can only be renamed or
        /// deleted.
        /// </summary>
        public WinCan_Layer Layer
        {
            get => _layer;
            set
            {
                _layer = value;
                btnLoad.Enabled = value?.m_Layer != null;
            }
        }
        private WinCan_Layer _layer;

        private void BindData()
        {
            lbxThemes.DataSource = ThemeManager.GetThemes();
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            if (lbxThemes.SelectedItem == null)
                return;

            ThemeManager.LoadTheme(Layer, lbxThemes.Text);
            Close();
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            if (lbxThemes.SelectedItem == null)
                return;

            // Without a layer the save dialog renames the theme file.
            using (var dialog = new SaveThemeDialog(lbxThemes.Text, lbxThemes.Text))
            {
                dialog.ShowDialog(this);
            }
            BindData();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lbxThemes.SelectedItem == null)
                return;

            ThemeManager.DeleteTheme(lbxThemes.Text);
            BindData();
        }
    }
}
