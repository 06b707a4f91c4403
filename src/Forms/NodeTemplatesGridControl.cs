/*
 * A WinForms control edits a list of caption-to-template-file pairs in a two-column grid, offering
 * the *.xml files from a NodeTemplates folder under the settings directory as template choices.
 * UpdateGridData binds a copy of the caller's dictionary, and SaveSettings writes it back only
 * when no cell shows error text set by RowValidating or DataError. Rows can be reordered by
 * dragging their row headers, with m_draggedRow shared by the mouse, drag and validation handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CDLAB.Core;

namespace PeldeVex.Forms
{
	/// <summary>
	/// Control with grid for specifying control node templates that are loaded dynamically.
	/// Only templates in the NodeTemplates folder under the common documents can be dynamically loaded.
	/// Captions of templates that are to be loaded that way are specified in this control.
	/// </summary>
	public class NodeTemplatesGridControl : UserControl
	{
		/// <summary>
		/// Null until UpdateGridData runs; its row order is the order SaveSettings writes back.
		/// </summary>
		private BindingList<NodeTemplateGridItem> m_nodeTemplates;
		private const string CLASS_NAME = "WinCanMapVX.Forms.NodeTemplatesGridControl";
		/// <summary>
		/// Set when a row header is left-clicked and cleared on the next mouse-down or after a
		/// drop; while set, RowValidating skips its checks.
		/// </summary>
		private NodeTemplateGridItem m_draggedRow;

		private IContainer components;
		private DataGridView nodeTemplatesGrid;
		private DataGridViewTextBoxColumn CaptionColumn;
		private DataGridViewComboBoxColumn TemplateColumn;

		public NodeTemplatesGridControl()
		{
			InitializeComponent();

			// Both checks are needed because DesignMode is not yet reliable inside a constructor,
			// and the folder must not be touched at design time.
			if(DesignMode || System.ComponentModel.LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Designtime)
				return;

			string directory = Path.Combine(WinCan_Settings.SettingsDirectoryPath, "NodeTemplates");
			if(!Directory.Exists(directory))
				Directory.CreateDirectory(directory);

			// Only file names are offered; the empty first entry lets a row have no template,
			// which RowValidating then flags as required.
			List<string> files = Directory.GetFiles(directory, "*.xml").Select(Path.GetFileName).ToList();
			files.Insert(0, string.Empty);

			TemplateColumn.DataSource = files;

			foreach(DataGridViewColumn column in nodeTemplatesGrid.Columns)
			{

				switch(column.Name)
				{
					case "NameColumn":
						column.HeaderText = Translation.Txt(CLASS_NAME, "labelNameColumn", "Name");
						break;
					case "PathColumn":
						column.HeaderText = Translation.Txt(CLASS_NAME, "labelPathColumn", "Path");
						break;
				}
			}
		}

		/// <summary>
		/// Fill control grid with data.
		/// </summary>
		/// <param name="nodeTemplates">templates to load (caption->path)</param>
		public void UpdateGridData(Dictionary<string, string> nodeTemplates)
		{
			// The grid edits a copy, so the caller's dictionary is unchanged until SaveSettings.
			m_nodeTemplates = new BindingList<NodeTemplateGridItem>(nodeTemplates.Select(x => new NodeTemplateGridItem
			{
				Key = x.Key,
				Path = x.Value
			}).ToList());

			nodeTemplatesGrid.DataSource = m_nodeTemplates;
		}

		/// <summary>
		/// Save settings.
		/// </summary>
		/// <param name="nodeTemplates">templates to load (caption->path)</param>
		/// <returns>
		///   <c>true</c> if the grid data was valid and saved; otherwise, <c>false</c>.
		/// </returns>
		public bool SaveSettings(Dictionary<string, string> nodeTemplates)
		{
			if(!ValidateGridData())
				return false;

			// The caller's dictionary is cleared and refilled; with two rows captioned "A", the
			// later row's path wins.
			nodeTemplates.Clear();

			foreach(NodeTemplateGridItem item in m_nodeTemplates)
			{
				nodeTemplates[item.Key] = item.Path;
			}

			return true;
		}

		/// <summary>
		/// Validates the grid data.
		/// </summary>
		/// <returns>
		///   <c>true</c> if validation was successful; otherwise, <c>false</c>.
		/// </returns>
		private bool ValidateGridData()
		{
			// Valid means no cell currently shows error text, which is set only by RowValidating
			// and DataError.
			return nodeTemplatesGrid.Rows.Cast<DataGridViewRow>()
				.All(gridRow => gridRow.Cells.Cast<DataGridViewCell>()
					.All(cell => string.IsNullOrWhiteSpace(cell.ErrorText)));
		}

		/// <summary>
		/// Handles the DataError event of the nodeTemplatesGrid control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DataGridViewDataErrorEventArgs"/> instance containing the event data.</param>
		private void nodeTemplatesGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			// The message stays on the cell, so ValidateGridData blocks saving until the value is
			// changed.
			nodeTemplatesGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText =
				Translation.Txt(CLASS_NAME, "ErrorMissingTemplate", "Missing template. Please select other template.");
			e.Cancel = true;
		}

		/// <summary>
		/// Handles the RowValidating event of the nodeTemplatesGrid control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="DataGridViewCellCancelEventArgs"/> instance containing the event data.</param>
		private void nodeTemplatesGrid_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
		{
			if(m_draggedRow != null)
				return;

			DataGridViewRow gridRow = nodeTemplatesGrid.Rows[e.RowIndex];
			// Old errors are cleared first so a corrected row loses its marks.
			gridRow.Cells["TemplateColumn"].ErrorText = null;
			gridRow.Cells["CaptionColumn"].ErrorText = null;

			NodeTemplateGridItem item = gridRow.DataBoundItem as NodeTemplateGridItem;
			if(item == null)
				return;

			if(string.IsNullOrWhiteSpace(item.Path))
				gridRow.Cells["TemplateColumn"].ErrorText = Translation.Txt(CLASS_NAME, "ErrorMissingTemplate", "Value is required.");

			if(string.IsNullOrWhiteSpace(item.Key))
				gridRow.Cells["CaptionColumn"].ErrorText = Translation.Txt(CLASS_NAME, "ErrorMissingTemplate", "Value is required.");
			else if(item.Key.Contains(";"))
				gridRow.Cells["CaptionColumn"].ErrorText = Translation.Txt(CLASS_NAME, "ErrorInveliCharacter", "Template name cannot contain ';'.");
		}

		private void dataGridView_MouseDown(object sender, MouseEventArgs e)
		{
			m_draggedRow = null;

			if(e.Button == MouseButtons.Left)
			{
				DataGridView.HitTestInfo info = nodeTemplatesGrid.HitTest(e.X, e.Y);

				// A negative column index means the row header was hit; the upper bound keeps the
				// new-row line from being dragged.
				if(info.ColumnIndex < 0 && info.RowIndex >= 0 && info.RowIndex < m_nodeTemplates.Count)
				{
					m_draggedRow = nodeTemplatesGrid.Rows[info.RowIndex].DataBoundItem as NodeTemplateGridItem;
					nodeTemplatesGrid.DoDragDrop(nodeTemplatesGrid.Rows[info.RowIndex], DragDropEffects.Move);
				}
			}
		}

		private void dataGridView_DragOver(object sender, DragEventArgs e)
		{
			// Without a selected row, Effect stays None and DragDrop returns at once.
			if(nodeTemplatesGrid.SelectedRows.Count > 0)
				e.Effect = DragDropEffects.Move;
		}

		private void dataGridView_DragDrop(object sender, DragEventArgs e)
		{
			if(e.Effect != DragDropEffects.Move || m_draggedRow == null) return;

			// DragEventArgs gives screen coordinates, so they are turned into grid coordinates
			// before the hit test.
			Point cursorPosition = nodeTemplatesGrid.PointToClient(new Point(e.X, e.Y));
			DataGridView.HitTestInfo hti = nodeTemplatesGrid.HitTest(cursorPosition.X, cursorPosition.Y);

			// A drop below the rows gives Count and one on the header gives 0; with 3 items, a
			// drop below the rows becomes 3 and is then clamped to 2, moving the row to the end.
			int sortRowIndex = hti.RowIndex >= 0 ? hti.RowIndex : //hit on a row
				(cursorPosition.Y > nodeTemplatesGrid.ColumnHeadersHeight) ? m_nodeTemplates.Count : 0; //position to specified drop target

			if(sortRowIndex < 0)
				sortRowIndex = 0;

			if(sortRowIndex >= m_nodeTemplates.Count)
				sortRowIndex = m_nodeTemplates.Count - 1;

			if(m_nodeTemplates.IndexOf(m_draggedRow) == sortRowIndex)
			{
				m_draggedRow = null;
				return;
			}

			// The target index is taken before removal: [A,B,C] with A dropped on row 1 becomes
			// [B,C], then [B,A,C].
			m_nodeTemplates.Remove(m_draggedRow);
			m_nodeTemplates.Insert(sortRowIndex, m_draggedRow);

			m_draggedRow = null;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			nodeTemplatesGrid = new DataGridView();
			CaptionColumn = new DataGridViewTextBoxColumn();
			TemplateColumn = new DataGridViewComboBoxColumn();
			((ISupportInitialize)nodeTemplatesGrid).BeginInit();
			SuspendLayout();
			// 
			// nodeTemplatesGrid
			// 
			nodeTemplatesGrid.AllowDrop = true;
			nodeTemplatesGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			nodeTemplatesGrid.Columns.AddRange(new DataGridViewColumn[] { CaptionColumn, TemplateColumn });
			nodeTemplatesGrid.Dock = DockStyle.Fill;
			nodeTemplatesGrid.Location = new Point(0, 0);
			nodeTemplatesGrid.Name = "nodeTemplatesGrid";
			nodeTemplatesGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			nodeTemplatesGrid.Size = new Size(435, 253);
			nodeTemplatesGrid.TabIndex = 1;
			nodeTemplatesGrid.DataError += new DataGridViewDataErrorEventHandler(nodeTemplatesGrid_DataError);
			nodeTemplatesGrid.RowValidating += new DataGridViewCellCancelEventHandler(nodeTemplatesGrid_RowValidating);
			nodeTemplatesGrid.DragDrop += new DragEventHandler(dataGridView_DragDrop);
			nodeTemplatesGrid.DragOver += new DragEventHandler(dataGridView_DragOver);
			nodeTemplatesGrid.MouseDown += new MouseEventHandler(dataGridView_MouseDown);
			// 
			// CaptionColumn
			// 
			CaptionColumn.DataPropertyName = "Key";
			CaptionColumn.HeaderText = "Caption to Display";
			CaptionColumn.Name = "CaptionColumn";
			CaptionColumn.Width = 150;
			// 
			// TemplateColumn
			// 
			TemplateColumn.DataPropertyName = "Path";
			TemplateColumn.HeaderText = "Template";
			TemplateColumn.Name = "TemplateColumn";
			TemplateColumn.Resizable = DataGridViewTriState.True;
			TemplateColumn.SortMode = DataGridViewColumnSortMode.Automatic;
			TemplateColumn.Width = 200;
			// 
			// NodeTemplatesGridControl
			// 
			AllowDrop = true;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(nodeTemplatesGrid);
			Name = "NodeTemplatesGridControl";
			Size = new Size(435, 253);
			((ISupportInitialize)nodeTemplatesGrid).EndInit();
			ResumeLayout(false);
		}
	}

	/// <summary>
	/// Bound row model: Key is the caption column and Path is the template file name; IsValid is
	/// true only when both are non-blank.
	/// </summary>
	internal class NodeTemplateGridItem
	{
		public string Key { get; set; }
		public string Path { get; set; }

		public bool IsValid()
		{
			return !string.IsNullOrWhiteSpace(Key) && !string.IsNullOrWhiteSpace(Path);
		}
	}
}
