/*
 * Menu and toolbar handlers for the main map form turn user commands into calls on three objects:
 * the viewer wrapper m_MAPVXGISViewer, the layer helper m_WinCan_Layer, and the GISViewer control
 * itself. Most tool handlers only store an ExtendedViewerMode in the wrapper's m_ExtendedMode, so
 * the chosen tool is kept there as shared state. Handlers that change the layer list call
 * SetSnappingLayers afterwards so the snap-layer combo matches the viewer's layers. New and opened
 * projects, added layers and removed layers also reattach the legend to the topmost item when it
 * has no layer. Drop-down tool items call SetSplitButtonDefaultItem first so their split button
 * takes on the last tool picked.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using CDLAB.Core;
using CDLAB.NET;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;

using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

using PeldeVex.Forms;

using ListViewItem = System.Windows.Forms.ListViewItem;

#endregion

namespace PeldeVex {
  public partial class MainForm : Form {
    /// <summary>
    /// Passes wheel events on to the wrapper; the null check makes wheel events that arrive while
    /// m_MAPVXGISViewer is unset do nothing.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void GISViewer_MouseWheel(object sender, MouseEventArgs e) {
      if (m_MAPVXGISViewer != null) {
        m_MAPVXGISViewer.gis_MouseWheel(sender, e);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void GISLegend_LayerSelect(object _sender, TGIS_LayerEventArgs e) {
      // Points the layer helper and the wrapper's selection layer at the layer just picked in the
      // legend, so both refer to the same layer.
      m_WinCan_Layer.m_Layer = e.Layer;
      m_MAPVXGISViewer.SelectionLayer = e.Layer;

      // The shape info panel is refreshed only while it is visible, and is given the wrapper's
      // current selection set.
      if (shapeInfoControl1.Visible == true) {
        shapeInfoControl1.showdata(m_MAPVXGISViewer.m_Selection);
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void NewProject_Click(object sender, EventArgs e) {
      m_MAPVXGISViewer.NewProject();
      SetSnappingLayers();

      // Resets the title to the bare prefix, since a new project has no file name to append.
      this.Text = "TatukGIS MAP VX - ";
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OpenProject_Click(object sender, EventArgs e) {
      // A false result from CheckProject ends the handler before the open dialog is shown.
      if (false == m_MAPVXGISViewer.CheckProject()) {
        return;
      }

      // Clearing FileName stops the dialog from offering the previously chosen file.
      openFileDialog1.FileName = "";
      if (openFileDialog1.ShowDialog() != DialogResult.OK) {
        return;
      }

      String _projectName = openFileDialog1.FileName;
      // The empty-name check keeps OpenProject from being called without a path.
      if (_projectName != "") {
        m_MAPVXGISViewer.OpenProject(_projectName);
        SetSnappingLayers();

        // The title gets the file name without folder or extension; for example "city.ttkmap"
        // gives "TatukGIS MAP VX - city".
        this.Text = "TatukGIS MAP VX - " + Path.GetFileNameWithoutExtension(_projectName);
        // If the legend has no layer bound, it is bound to the last item in Items. The Count check
        // keeps an empty project from indexing at -1; with 3 layers, index 2 is used.
        if (GISLegend.GIS_Layer == null) {
          if (GISViewer.Items.Count > 0) {
            GISLegend.GIS_Layer = (TGIS_LayerAbstract)GISViewer.Items[GISViewer.Items.Count - 1];
          }
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuSaveProject_Click(object sender, EventArgs e) {
      // Saves through the control directly rather than through the wrapper.
      GISViewer.SaveProject();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuSaveProjectAs_Click(object sender, EventArgs e) {
      // Show the Save file dialog box
      saveFileDialog1.Title = "Save TatukGIS Map Project";
      // The first filter entry limits the listing to .ttkmap files; the second shows every file.
      saveFileDialog1.Filter = "Project files (*.ttkmap)|*.ttkmap|All files (*.*)|*.*";
      saveFileDialog1.FileName = "ValvaRiaVX";

      if (saveFileDialog1.ShowDialog() != DialogResult.OK) {
        return;
      }

      GISViewer.SaveProjectAs(saveFileDialog1.FileName);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuPrint_Click(object sender, EventArgs e) {
      // Printing an empty map is skipped without a message.
      if (m_MAPVXGISViewer.m_GISViewer.IsEmpty) {
        return;
      }

      // The print form is created once and then reused, keeping the wrapper, legend and scale
      // control it was built with.
      if (m_PrintForm == null) {
        m_PrintForm = new SimplePrintForm(m_MAPVXGISViewer, GISLegend, tgiS_ControlScale1);
      }

      // Calling Show only when the form is hidden avoids reshowing an already open window.
      if (m_PrintForm.Visible == false) {
        m_PrintForm.Show();
      }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuProjection_Click(object sender, EventArgs e) {
      // No help handler is supplied to the coordinate system dialog.
      TGIS_HelpEvent _help = null;

      if (m_CSForm == null) {
        m_CSForm = new TGIS_ControlCSSystem();
      }

      // The viewer's coordinate system is replaced only when the dialog returns OK; cancelling
      // keeps the current one.
      if (m_CSForm.Execute(GISViewer.CS, _help) == DialogResult.OK) {
        GISViewer.CS = m_CSForm.CS;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void FullExtentClick(object sender, EventArgs e) {
      GISViewer.FullExtent();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void LayerExtentClick(object sender, EventArgs e) {
      m_WinCan_Layer.LayerExtent();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SelectedExtentClick(object sender, EventArgs e) {
      m_MAPVXGISViewer.SetSelectedExtent();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ThreeD_Click(object sender, EventArgs e) {
      // The status text and View3D both follow menu3D.Checked as it stands when the handler runs.
      if (menu3D.Checked == true) {
        statusMode.Text = "3D Mode";
      }
      else {
        statusMode.Text = "2D Mode";
      }

      GISViewer.View3D = menu3D.Checked;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuLayerSaveProps_Click(object sender, EventArgs e) {
      m_WinCan_Layer.SaveProperties();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuLayerLoadProps_Click(object sender, EventArgs e) {
      m_WinCan_Layer.LoadProperties();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuLayerShowProps_Click(object sender, EventArgs e) {
      m_WinCan_Layer.ShowLayerProperties();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuLayerUp_Click(object sender, EventArgs e) {
      m_WinCan_Layer.LayerUp();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuLayerDown_Click(object sender, EventArgs e) {
      m_WinCan_Layer.LayerDown();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void AddLayerClick(object sender, EventArgs e) {
      // AddLayers reports whether any layer was added; only then are the snap list and the legend
      // binding refreshed.
      if (m_WinCan_Layer.AddLayers(statusProgress) == true) {
        // Refresh snap layers list
        SetSnappingLayers();
        if (GISLegend.GIS_Layer == null) {
          if (GISViewer.Items.Count > 0) {
            GISLegend.GIS_Layer = (TGIS_LayerAbstract)GISViewer.Items[GISViewer.Items.Count - 1];
          }
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RemoveLayerClick(object sender, EventArgs e) {
      // Closes the helper's current layer; the snap list and legend binding are refreshed right
      // after, because the removed layer may have been listed or bound.
      m_WinCan_Layer.CloseLayer();
      // Refresh snap layers list
      SetSnappingLayers();
      if (GISLegend.GIS_Layer == null) {
        if (GISViewer.Items.Count > 0) {
          GISLegend.GIS_Layer = (TGIS_LayerAbstract)GISViewer.Items[GISViewer.Items.Count - 1];
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuLayerRestructure_Click(object sender, EventArgs e) {
      m_WinCan_Layer.LayerRestructure();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void NewPointLayer(object sender, EventArgs e) {
      // The new layer must appear in the snap combo, so the list is rebuilt; the legend binding is
      // not touched here.
      m_WinCan_Layer.NewPointLayer();
      // Refresh snap layers list
      SetSnappingLayers();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void NewLineLayer(object sender, EventArgs e) {
      m_WinCan_Layer.NewLineLayer();
      // Refresh snap layers list
      SetSnappingLayers();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void NewPolygonLayer(object sender, EventArgs e) {
      m_WinCan_Layer.NewPolygonLayer();
      // Refresh snap layers list
      SetSnappingLayers();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShapeEditClick(object sender, EventArgs e) {
      // sender must be a ToolStripMenuItem, because the cast throws for any other type. The item
      // is made the split button default before the edit mode is set.
      SetSplitButtonDefaultItem((ToolStripMenuItem)sender);
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisEditShape;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShapeEndEditClick(object sender, EventArgs e) {
      m_MAPVXGISViewer.EndEdit();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuShapeUnion_Click(object sender, EventArgs e) {
      // Union needs at least one selected shape; with an empty selection the handler returns
      // without opening the form.
      if (m_MAPVXGISViewer.m_Selection.Count == 0) {
        return;
      }

      var _f = new ShapeUnionForm(m_MAPVXGISViewer);
      // Shown modally with this form as owner, so the main window is blocked until the union form
      // closes.
      _f.ShowDialog(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuShapeBuffer_Click(object sender, EventArgs e) {
      // Buffer also requires a non-empty selection, the same as union.
      if (m_MAPVXGISViewer.m_Selection.Count == 0) {
        return;
      }

      var _f = new BufferForm(m_MAPVXGISViewer);
      _f.ShowDialog(this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Pan_Click(object sender, EventArgs e) {
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisDrag;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Zoom_Click(object sender, EventArgs e) {
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisZoom;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Identify_Click(object sender, EventArgs e) {
      // Toggles the shape info pane. When it opens, the pane is shown and brought to the front,
      // the select-localize tool is set if needed, and the pane is filled with the current
      // selection.
      if (shapeInfoControl1.Visible == false) {
        DockableControlPane _paneShapeData = ultraDockManager1.PaneFromControl(shapeInfoControl1);
        _paneShapeData.Show();
        _paneShapeData.IsSelectedTab = true;
        // The select-localize tool replaces the current mode when the viewer is not in Select
        // mode, or when it is in Select mode but has no selection layer. Otherwise the current
        // select tool is kept.
        if (m_MAPVXGISViewer.m_GISViewer.Mode != TGIS_ViewerMode.Select) {
          m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisSelectLocalize;
        }
        else {
          if (m_MAPVXGISViewer.SelectionLayer == null) {
            m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisSelectLocalize;
          }
        }
        shapeInfoControl1.showdata(m_MAPVXGISViewer.m_Selection);
      }
      else {
        // When the pane is already visible, the same command closes its dock pane.
        ultraDockManager1.PaneFromControl(shapeInfoControl1).Close();
      }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void GPS_Click(object sender, EventArgs e) {
      // Toggles the GPS dock pane the same way as the shape info pane, but leaves the viewer mode
      // unchanged.
      if (gpsControl1.Visible == false) {
        DockableControlPane _paneGPS = ultraDockManager1.PaneFromControl(gpsControl1);
        _paneGPS.Show();
        _paneGPS.IsSelectedTab = true;
      }
      else {
        ultraDockManager1.PaneFromControl(gpsControl1).Close();
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SelectLocalizeClick(object sender, EventArgs e) {
      SetSplitButtonDefaultItem((ToolStripMenuItem)sender);
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisSelectLocalize;
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SelectPointClick(object sender, EventArgs e) {
      SetSplitButtonDefaultItem((ToolStripMenuItem)sender);
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisSelectPoint;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SelectCircleClick(object sender, EventArgs e) {
      SetSplitButtonDefaultItem((ToolStripMenuItem)sender);
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisSelectCircle;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SelectRectangleClick(object sender, EventArgs e) {
      SetSplitButtonDefaultItem((ToolStripMenuItem)sender);
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisSelectRectangle;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SelectPolygonClick(object sender, EventArgs e) {
      SetSplitButtonDefaultItem((ToolStripMenuItem)sender);
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisSelectPolygon;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuLayerData_Click(object sender, EventArgs e) {
      // Opens the layer data panel with dsNone as its shape mode.
      m_WinCan_Layer.ShowDataPanel(DataShapeModeType.dsNone);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ClearSelectionClick(object sender, EventArgs e) {
      m_MAPVXGISViewer.DeselectAll();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuAbout_Click(object sender, EventArgs e) {
      // The About box is modal but has no owner form passed.
      var _f = new PeldeVex.Forms.AboutForm();
      _f.ShowDialog();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void tbGotoXY_Click(object sender, EventArgs e) {
      // The form is given this form and the GISViewer control, and runs modally.
      var _f = new PeldeVex.Forms.GotoXYForm(this, GISViewer);
      _f.ShowDialog();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuLayerInternet_Click(object sender, EventArgs e) {
      var _f = new PeldeVex.Forms.LayerAddInternetForm(GISViewer);
      _f.ShowDialog();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuExit_Click(object sender, EventArgs e) {
      Close();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void tbPreviousExtent_Click(object sender, EventArgs e) {
      // Moves back through the wrapper's extent history; HistoryForward moves the other way.
      m_MAPVXGISViewer.HistoryBack();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void tbNextExtent_Click(object sender, EventArgs e) {
      m_MAPVXGISViewer.HistoryForward();
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuShapeNew_Click(object sender, EventArgs e) {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuShapeDelete_Click(object sender, EventArgs e) {
      // Deletes every shape in the wrapper's current selection, with no confirmation asked in this
      // handler.
      m_MAPVXGISViewer.m_Selection.DeleteSelection();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void DrawPointClick(object sender, EventArgs e) {
      SetSplitButtonDefaultItem((ToolStripMenuItem)sender);
      // Drawing tools, like the select tools, make the clicked item the split button default
      // before switching the mode.
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisDrawPointDirect;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void DrawLineClick(object sender, EventArgs e) {
      SetSplitButtonDefaultItem((ToolStripMenuItem)sender);
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisDrawLine;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void DrawPolygonClick(object sender, EventArgs e) {
      SetSplitButtonDefaultItem((ToolStripMenuItem)sender);
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisDrawPolygon;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShapeAddPartClick(object sender, EventArgs e) {
      // Unlike the draw tools, add-part does not update a split button default.
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisAddPart;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShapeRevertClick(object sender, EventArgs e) {
      m_MAPVXGISViewer.RevertShape();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShapeDeletePartClick(object sender, EventArgs e) {
      m_MAPVXGISViewer.DeletePart();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShapeUndoClick(object sender, EventArgs e) {
      m_MAPVXGISViewer.UndoEdit();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShapeRedoClick(object sender, EventArgs e) {
      m_MAPVXGISViewer.RedoEdit();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void tsToolbar_CheckedChanged(object sender, EventArgs e) {
      var _menu = sender as ToolStripMenuItem;

      // Picks the toolbar from the sender's Name and sets its visibility to that item's Checked
      // state. Names not listed fall to default and change nothing; a sender that is not a
      // ToolStripMenuItem gives null and throws on Name.
      switch (_menu.Name) {
        case "tsToolbarMain":
          tsMain.Visible = tsToolbarMain.Checked;
          break;

        case "tsToolbarNavigation":
          tsNavigation.Visible = tsToolbarNavigation.Checked;
          break;

        case "tsToolbarSelect":
          tsSelect.Visible = tsToolbarSelect.Checked;
          break;

        case "tsToolbarEdit":
          tsEdit.Visible = tsToolbarEdit.Checked;
          break;

        case "tsToolbarExtent":
          tsExtent.Visible = tsToolbarExtent.Checked;
          break;

        case "tsToolbarMeasure":
          tsMeasure.Visible = tsToolbarMeasure.Checked;
          break;

        default:
          // Nothing here
          break;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuSnapSetting_Click(object sender, EventArgs e) {
      var _menu = sender as ToolStripMenuItem;
      // Makes line and point snapping mutually exclusive by unchecking the other item. The clicked
      // item's own Checked state is left as it is.
      switch (_menu.Name) {
        case "menuSnapToLine":
          GISViewer.Editor.SnapType = TGIS_EditorSnapType.Line;
          menuSnapToPoint.Checked = false;
          break;

        case "menuSnapToPoint":
          GISViewer.Editor.SnapType = TGIS_EditorSnapType.Point;
          menuSnapToLine.Checked = false;
          break;

        default:
          // Nothing here
          break;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void menuAfterActivePoint_Click(object sender, EventArgs e) {
      // Checked selects AfterActivePoint; unchecked falls back to NearestPoint, so one of the two
      // modes is always set.
      if (menuAfterActivePoint.Checked) {
        m_MAPVXGISViewer.m_EditorMode = TGIS_EditorMode.AfterActivePoint;
      }
      else {
        m_MAPVXGISViewer.m_EditorMode = TGIS_EditorMode.NearestPoint;
      }
    }

    // Set Layers to snap on into combobox 
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetSnappingLayers() {
      // Rebuilds the snap combo from the viewer's Items in list order; Clear runs first so
      // repeated calls do not add duplicates.
      TGIS_ObjectList _list = m_MAPVXGISViewer.m_GISViewer.Items;
      tsComboSnapLayers.Items.Clear();
      TGIS_LayerAbstract _layer;
      for (var _i = 0; _i < _list.Count; _i++) {
        _layer = (TGIS_LayerAbstract)_list[_i];
        // Only vector layers shown in the legend are offered for snapping
        if ((_layer is TGIS_LayerVector)
          && (false == _layer.HideFromLegend)) {
          tsComboSnapLayers.Items.Add(_layer.Caption);
        }
      }
    }

    /// <summary>
    /// Runs on every text change of the snap combo, including typed text that matches no caption.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void tsComboSnapLayers_TextChanged(object sender, EventArgs e) {
      // Find layer in gisViewer objects
      var _layer = (TGIS_LayerVector)m_MAPVXGISViewer.GetLayerFromCaption(tsComboSnapLayers.Text);
      // An unknown caption leaves the current snap layer unchanged.
      if (_layer == null) {
        return;
      }

      // Set selected layer snapping
      m_MAPVXGISViewer.m_GISViewer.Editor.SnapLayer = _layer;;
      // Moves focus away from the combo to the edit toolbar before the wrapper is updated.
      tsEdit.Focus();
      m_MAPVXGISViewer.Update(); //must if focus was on ScaleCombobox
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void MeasureLineClick(object sender, EventArgs e) {
      // Sets the line measuring tool; this handler does not update any split button default.
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisMeasureLine;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void CopyClick(object sender, EventArgs e) {
      m_MAPVXGISViewer.gis_Copy();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void PasteClick(object sender, EventArgs e) {
      m_MAPVXGISViewer.gis_Paste();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void GISViewer_KeyPressEx(Object sender, KeyPressEventArgs e) {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void GISViewer_PreviewKeyDown(Object sender, PreviewKeyDownEventArgs e) {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void BulkUpdateFieldClick(object sender, EventArgs e) {
      m_MAPVXGISViewer.gis_BulkUpdateField();
    }

    /// <summary>
    /// Acts only for items inside a ToolStripSplitButton drop-down. Clicking the button's main part
    /// then runs DefaultItem, and the button shows that item's text and image; items on other menus
    /// are left unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SetSplitButtonDefaultItem(ToolStripItem item) {
      // If possible set parent's ToolStripSplitButton default value for future use
      if (item.OwnerItem is ToolStripSplitButton) {
        var _tstb = (ToolStripSplitButton)item.OwnerItem;
        _tstb.DefaultItem = item;
        _tstb.Text = item.Text;
        _tstb.Image = item.Image;
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShapeSplitClick(object sender, EventArgs e) {
      SetSplitButtonDefaultItem((ToolStripMenuItem)sender);
      // Starts split-by-line mode; ShapeSplitDoSplitClick then applies the split, and
      // ShapeSplitCancelClick abandons it.
      m_MAPVXGISViewer.m_ExtendedMode = ExtendedViewerMode.gisSplitByLine;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShapeSplitCancelClick(object sender, EventArgs e) {
      m_MAPVXGISViewer.CancelSplitByLine();
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    private void ShapeSplitDoSplitClick(object sender, EventArgs e) {
      m_MAPVXGISViewer.DoSplitByLine();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SelectByAttributeClick(object sender, EventArgs e) {
      // Selection by attribute values is handled entirely by the wrapper.
      m_MAPVXGISViewer.gis_SelectByAttributes();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void InvertSelectionClick(object sender, EventArgs e) {
      // Inverting is left to the wrapper, which holds the current selection.
      m_MAPVXGISViewer.InvertSelection();
    }


  }
}
