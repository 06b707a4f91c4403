using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CDLAB.Core;

namespace PeldeVex.Forms
{
    /// <summary>
    /// Base of the program's wizards: a title header, the list of steps on the left, the
    /// content area (panContent) with the step panels of the derived wizard and a summary table,
    /// and Back/Next/Finish/Cancel buttons. Derived wizards add their steps in FillStepsTable
    /// and show their panels in ShowPanel; m_currentPanel names the shown step.
    /// </summary>
    public class WizardUI : Form
    {
        private const string CLASS_NAME = "WinCanMapVX.Forms.WizardUI";

        protected string m_currentPanel = string.Empty;
        protected string m_mainTitle = string.Empty;
        protected string m_wizardTitle = string.Empty;
        protected string m_wizardSubtitle = string.Empty;
        protected DataGridView m_summary;
        protected Panel panContent;

        private readonly List<string> _steps = new List<string>();
        private Label lblTitle;
        private Label lblSubtitle;
        private ListBox lbSteps;
        private Button btnBack;
        private Button btnNext;
        private Button btnFinish;

        public WizardUI()
        {
            lblTitle = new Label { Dock = DockStyle.Top, Height = 24, Font = new Font(Font.FontFamily, 11F, FontStyle.Bold) };
            lblSubtitle = new Label { Dock = DockStyle.Top, Height = 24 };
            var panHeader = new Panel { Dock = DockStyle.Top, Height = 56, Padding = new Padding(8), BackColor = SystemColors.Window };
            panHeader.Controls.Add(lblSubtitle);
            panHeader.Controls.Add(lblTitle);

            lbSteps = new ListBox { Dock = DockStyle.Left, Width = 180, Enabled = false };

            m_summary = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                Visible = false
            };
            m_summary.Columns.Add("Name", Translation.Txt(CLASS_NAME, "ColumnName", "Name"));
            m_summary.Columns.Add("Value", Translation.Txt(CLASS_NAME, "ColumnValue", "Value"));
            panContent = new Panel { Dock = DockStyle.Fill };
            panContent.Controls.Add(m_summary);

            btnBack = new Button { Text = Translation.Txt(CLASS_NAME, "btnBack", "< Back"), Size = new Size(75, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            btnNext = new Button { Text = Translation.Txt(CLASS_NAME, "btnNext", "Next >"), Size = new Size(75, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            btnFinish = new Button { Text = Translation.Txt(CLASS_NAME, "btnFinish", "Finish"), Size = new Size(75, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            var btnCancel = new Button { Text = Translation.Txt(CLASS_NAME, "btnCancel", "Cancel"), Size = new Size(75, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
            var panButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            panButtons.Controls.AddRange(new Control[] { btnCancel, btnFinish, btnNext, btnBack });
            btnBack.Click += (s, e) => MoveTo(-1);
            btnNext.Click += (s, e) => btnNext_Click(s, e);
            btnFinish.Click += (s, e) => btnFinish_Click(s, e);

            Controls.Add(panContent);
            Controls.Add(lbSteps);
            Controls.Add(panButtons);
            Controls.Add(panHeader);
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterParent;
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// Called by the derived wizard once its controls and titles are set: shows the titles,
        /// fills the steps and opens the first step, or the one added with document: true.
        /// </summary>
        protected void Init()
        {
            Text = m_mainTitle;
            lblTitle.Text = m_wizardTitle;
            lblSubtitle.Text = m_wizardSubtitle;
            _steps.Clear();
            lbSteps.Items.Clear();
            FillStepsTable();
            if (m_currentPanel == string.Empty && _steps.Count > 0)
                m_currentPanel = _steps[0];
            MoveTo(0);
        }

        protected virtual void FillStepsTable()
        {
        }

        /// <summary>
        /// Adds a step at the given position; level indents its caption in the list.
        /// </summary>
        protected void AddPanel(int index, int level, string caption, string panelName, bool document = false)
        {
            _steps.Insert(Math.Min(index, _steps.Count), panelName);
            lbSteps.Items.Insert(Math.Min(index, lbSteps.Items.Count), new string(' ', 4 * level) + caption);
            if (document)
                m_currentPanel = panelName;
        }

        protected virtual void HideAllPanels()
        {
            m_summary.Visible = false;
        }

        /// <summary>
        /// Shows the summary table; derived wizards show their own panels instead.
        /// </summary>
        protected virtual void ShowPanel()
        {
            m_summary.Visible = true;
            m_summary.BringToFront();
        }

        protected virtual void btnNext_Click(object sender, EventArgs e)
        {
            MoveTo(1);
        }

        protected virtual void btnFinish_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        protected void SetPropertiesBtnNext(bool enabled, bool visible)
        {
            btnNext.Enabled = enabled;
            btnNext.Visible = visible;
        }

        protected void SetPropertiesBtnFinish(bool enabled, bool visible)
        {
            btnFinish.Enabled = enabled;
            btnFinish.Visible = visible;
        }

        protected void AddInfoToSummaryTable(string name, string value)
        {
            m_summary.Rows.Add(name, value);
        }

        /// <summary>
        /// Goes the given number of steps from the current one; the first step has no Back.
        /// </summary>
        private void MoveTo(int offset)
        {
            if (_steps.Count == 0)
                return;

            int index = Math.Max(0, Math.Min(_steps.Count - 1, _steps.IndexOf(m_currentPanel) + offset));

            m_currentPanel = _steps[index];
            btnBack.Enabled = index > 0;
            lbSteps.SelectedIndex = index;
            HideAllPanels();
            ShowPanel();
        }
    }
}
