/*
 * Shows every shape of one vector layer as a row in an Infragistics grid. The grid has fixed
 * columns for uid, length, area and selection state, followed by one column per layer field. The
 * constructor builds the column list from the layer's fields, creates the toolbar and grid, binds
 * an empty model list, configures the columns and then fills the rows through ShowData. The
 * toolbar buttons zoom to, center on or flash the shape of the first selected row. Editing the
 * selection cell writes GIS_SELECTED on the shape, after first offering to make this layer the
 * active selection layer.
 */
using CDLAB.Core;
using CDLAB.Core.Logs;
using CDLAB.Core.UI.Infrastructure;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Features.ShapeData
{
  public class LayerDataControl : UserControl
  {
    private const string CLASS_NAME = "TORLATIX.App.PeldeVex.LayerDataControl";
    public TGIS_LayerVector _layerData;
    public MAPVXGisViewer _gisViewer;
    public string LayerName => _layerData.Name;

    /// <summary>
    /// Mode for <see cref="ShapeData"/>.
    /// </summary>
    public DataShapeModeType m_ShapeMode = DataShapeModeType.dsExtent;

    private List<GridColumnInfo> _columns;
    private IContainer components;
    private ToolStrip toolStrip1;
    private ToolStripButton btnZoomToShape;
    private ToolStripButton btnCenterOnShape;
    private ToolStripButton btnFlashShape;
    private UltraGrid shapeDataGrid;
    private static readonly ILogger _logger = Logger.Get<LayerDataControl>(VXComponent.PLUGIN);

    public LayerDataControl(MAPVXGisViewer gisViewer, TGIS_LayerVector layerData)
    {
      _gisViewer = gisViewer;
      _layerData = layerData;
      // The columns come from the layer's fields, so _layerData must be set first; the same list
      // then feeds the binding list and GridConfig.
      _columns = PrepareGridColumns();

      // Creates the toolbar buttons and the grid; UpdateTranslations and every grid call below
      // depend on these controls existing.
      InitializeComponent();

      UpdateTranslations();

      // Binds an empty list typed to GisShapeModel; ShowData casts DataSource back to this type to
      // swap in the rows.
      shapeDataGrid.DataSource = new GridModelBindingList<GisShapeModel>(_columns);
      shapeDataGrid.UpdateGridLayout();

      // Modify the AutoFit style
      shapeDataGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.None;
      shapeDataGrid.DisplayLayout.Override.CellClickAction = CellClickAction.Default;

      // Update UltraGrid columns
      GridConfig gridConfig = new GridConfig()
      {
        ApplicationConfig = null,
        Columns = _columns,
        ShowRowNumbersInsteadOfSortOrder = false,
        UserPermissions = -1,
        ForceReadOnly = false
      };

      this.shapeDataGrid.UpdateColumns(gridConfig);

      shapeDataGrid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.True;

      ShowData();
    }

    private void UpdateTranslations()
    {
      btnCenterOnShape.Text = Translation.Txt(CLASS_NAME, "btnCenterOnShape", "Center on Shape");
      btnZoomToShape.Text = Translation.Txt(CLASS_NAME, "btnZoomToShape", "Zoom to Shape");
      btnFlashShape.Text = Translation.Txt(CLASS_NAME, "btnFlashShape", "Flash Shape");
    }

    /// <summary>
    /// Rebuilds every row as one GisShapeModel made from the layer and the shape uid, replaces the
    /// grid's list in one call and resizes the columns; the caption puts the layer caption in the
    /// {0} slot.
    /// </summary>
    public void ShowData() 
    {
      this.Text = Translation.Txt(CLASS_NAME, "lblDatapanelForLayer", "Datapanel for layer: {0}", _layerData.Caption);

      TGIS_LayerVectorEnumerator enum_shp = _layerData.Loop().GetEnumerator();
      List<GisShapeModel> dataList = new List<GisShapeModel>();
      while (enum_shp.MoveNext())
      {
        TGIS_Shape shp = enum_shp.GetCurrent();
        var gisModel = new GisShapeModel(_layerData, shp.Uid);
        dataList.Add(gisModel);
      }

      ((GridModelBindingList<GisShapeModel>)shapeDataGrid.DataSource).ReplaceWith(dataList, false);
      shapeDataGrid.DisplayLayout.PerformAutoResizeColumns(false, PerformAutoSizeType.None);
    }

    private List<GridColumnInfo> PrepareGridColumns()
    {
      // Capacity is the field count plus 5, one more than the four fixed columns; for example, 3
      // fields give capacity 8 for 7 entries.
      List<GridColumnInfo> result = new List<GridColumnInfo>(_layerData.Fields.Count + 5);

      result.Add(new GridColumnInfo()
      {
        BoundColumn = "GIS_UID",
        Caption = "GIS_UID",
        ReadOnly = true,
        DBType = typeof(long),
        Visible = true,
        Ordinal = 0
      });

      result.Add(new GridColumnInfo()
      {
        BoundColumn = "GIS_LENGTH",
        Caption = "GIS_LENGTH",
        ReadOnly = true,
        DBType = typeof(double),
        Visible = true,
        Ordinal = 1
      });

      result.Add(new GridColumnInfo()
      {
        BoundColumn = "GIS_AREA",
        Caption = "GIS_AREA",
        ReadOnly = true,
        DBType = typeof(double),
        Visible = true,
        Ordinal = 2
      });

      result.Add(new GridColumnInfo()
      {
        BoundColumn = "GIS_SELECTED",
        Caption = "GIS_SELECTED",
        ReadOnly = false,
        DBType = typeof(bool),
        Visible = true,
        Ordinal = 3
      });

      // Layer fields follow the fixed columns and are numbered from 4 in field order; fields A and
      // B get ordinals 4 and 5.
      int customOrdinal = 4;
      foreach (TGIS_FieldInfo field in _layerData.Fields)
      {
        result.Add(new GridColumnInfo()
        {
          BoundColumn = field.Name,
          Caption = field.Name,
          ReadOnly = field.ReadOnly,
          DBType = GetType(field.FieldType),
          Visible = true,
          Ordinal = customOrdinal
        });

        customOrdinal++;
      }

      return result;
    }

    /// <summary>
    /// Maps a layer field type to the column's data type; String and any type not listed fall back
    /// to string.
    /// </summary>
    private Type GetType(TGIS_FieldType fieldType)
    {
      switch (fieldType)
      {
        case TGIS_FieldType.Boolean:
          return typeof(bool);

        case TGIS_FieldType.Date:
          return typeof(DateTime);

        case TGIS_FieldType.Float:
          return typeof(double);

        case TGIS_FieldType.Number:
          return typeof(long);

        case TGIS_FieldType.String:
        default:
          return typeof(string);
      }
    }
    public void RefreshGrid()
    {
      this.shapeDataGrid.Rows?.Refresh(RefreshRow.ReloadData);
    }


    private void tsExtent_Click(object sender, EventArgs e) => PerformShapeAction(DataShapeModeType.dsExtent);

    private void tsCenter_Click(object sender, EventArgs e) => PerformShapeAction(DataShapeModeType.dsCenter);

    private void tsFlash_Click(object sender, EventArgs e) => PerformShapeAction(DataShapeModeType.dsFlash);

    private void PerformShapeAction(DataShapeModeType dataShapeModeType)
    {
      // With no row selected the buttons do nothing; with several rows selected, only the first is
      // used.
      if (this.shapeDataGrid.Selected.Rows.Count == 0)
        return;

      long uid = ((GisShapeModel)shapeDataGrid.Selected.Rows[0].ListObject).Uid;
      var shape = _layerData.GetShape(uid);
      {
        switch (dataShapeModeType)
        {
          case DataShapeModeType.dsExtent:
            // A point is not fitted by its extent: the view is centered on it and set to a fixed
            // Zoom of 10.
            if (shape.ShapeType == TGIS_ShapeType.Point)
            {
              _gisViewer.GISViewer.Center = shape.Centroid();
              _gisViewer.GISViewer.Zoom = 10;
            }
            else
            {
              _gisViewer.GISViewer.VisibleExtent = shape.Extent;
              // After the extent is fitted, Zoom is scaled to 80 percent of its value; for
              // example, 5.0 becomes 4.0.
              _gisViewer.GISViewer.Zoom *= 0.8; // to zoom one object.
            }
            break;
          case DataShapeModeType.dsFlash:
            shape.Flash(2, 100);
            break;
          case DataShapeModeType.dsCenter:
            _gisViewer.GISViewer.Center = shape.Centroid();
            break;
          default:
            break;
        }
      }
    }

    private void ShapeDataGrid_CellChange(object sender, CellEventArgs e)
    {
      if (e.Cell.Column.Key == "GIS_SELECTED")
      {
        // Selection works only on the viewer's selection layer; if that is another layer, the user
        // either switches layers or the tick is undone.
        if (LayerName != _gisViewer.Selection.Layer.Name)
        {
          if (MessageBox.Show(Translation.Txt(CLASS_NAME, "msgLayerNotSelected", 
                                               "Selection is possible only for active layer. Do you want to switch layer?"), 
                                               _layerData.Caption, MessageBoxButtons.YesNo) != DialogResult.Yes)
          {
            // Declining resets the cell to false, so the grid does not show a selection that the
            // shape never received.
            e.Cell.Value = false;
            return;
          }
          else
          {
            // Switching points both the legend and the viewer's selection layer at this layer
            // before the field is written.
            _gisViewer.Legend.GIS_Layer = _layerData;
            _gisViewer.SelectionLayer = _layerData;
          }
        }

        TGIS_Shape s = _layerData.GetShape(((GisShapeModel)e.Cell.Row.ListObject).Uid);
        // A shape removed from the layer since the row was made is skipped.
        if (s == null)
          return;
        // SetField acts on the shape returned by MakeEditable, so s is replaced before the write.
        s = s.MakeEditable();
        // Text other than true or false, in any letter case, counts as false.
        if (!bool.TryParse(e.Cell.Text, out bool selValue))
          selValue = false;
        s.SetField("GIS_SELECTED", selValue);

        _gisViewer.InfoControl.ShowData(_gisViewer.Selection.SelectedShapes);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // When disposal arrives off the UI thread, the elements are disposed through Invoke on the
        // thread that owns this control.
        if (InvokeRequired)
        {
          this.Invoke(new Action(() =>
          {
            DisposeElements();
          }));
        }
        else
        {
          DisposeElements();
        }
      }

      base.Dispose(disposing);
    }

    private void DisposeElements()
    {
      // Each part has its own try block, so a failure is logged and the grid is still disposed.
      try
      {
        components?.Dispose();
      }
      catch (Exception ex)
      {
        _logger.Exception(ex, $"DisposeElements(): components");
      }

      try
      {
        // The data source is detached before the grid is disposed, and shapeDataGrid is set to
        // null whether or not this succeeds.
        shapeDataGrid.DataSource = null;
        shapeDataGrid.Dispose();
      }
      catch (Exception ex)
      {
        _logger.Exception(ex, $"DisposeElements(): shapeDataGrid");
      }
      shapeDataGrid = null;
    }

    private void InitializeComponent()
    {
      this.components = new Container();
      this.toolStrip1 = new ToolStrip();
      this.btnZoomToShape = new ToolStripButton();
      this.btnCenterOnShape = new ToolStripButton();
      this.btnFlashShape = new ToolStripButton();
      this.shapeDataGrid = new UltraGrid();
      this.toolStrip1.SuspendLayout();
      ((ISupportInitialize)this.shapeDataGrid).BeginInit();
      this.SuspendLayout();
      // 
      // toolStrip1
      // 
      this.toolStrip1.Items.AddRange(new ToolStripItem[] {
        this.btnZoomToShape,
        this.btnCenterOnShape,
        this.btnFlashShape});
      this.toolStrip1.Location = new Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new Size(563, 25);
      this.toolStrip1.TabIndex = 1;
      this.toolStrip1.Text = "ttButtons";
      // 
      // btnZoomToShape
      // 
      this.btnZoomToShape.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnZoomToShape.Image = Properties.Resources.icon_map_select_zoom_24x24;
      this.btnZoomToShape.ImageTransparentColor = Color.Magenta;
      this.btnZoomToShape.Name = "btnZoomToShape";
      this.btnZoomToShape.Size = new Size(23, 22);
      this.btnZoomToShape.Text = "Zoom to Shape";
      this.btnZoomToShape.Click += new EventHandler(this.tsExtent_Click);
      // 
      // btnCenterOnShape
      // 
      this.btnCenterOnShape.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnCenterOnShape.Image = Properties.Resources.icon_map_select_24x24;
      this.btnCenterOnShape.ImageTransparentColor = Color.Magenta;
      this.btnCenterOnShape.Name = "btnCenterOnShape";
      this.btnCenterOnShape.Size = new Size(23, 22);
      this.btnCenterOnShape.Text = "Center on Shape";
      this.btnCenterOnShape.Click += new EventHandler(this.tsCenter_Click);
      // 
      // btnFlashShape
      // 
      this.btnFlashShape.DisplayStyle = ToolStripItemDisplayStyle.Image;
      this.btnFlashShape.Image = Properties.Resources.icon_map_flash_24x24;
      this.btnFlashShape.ImageTransparentColor = Color.Magenta;
      this.btnFlashShape.Name = "btnFlashShape";
      this.btnFlashShape.Size = new Size(23, 22);
      this.btnFlashShape.Text = "Flash Shape";
      this.btnFlashShape.Click += new EventHandler(this.tsFlash_Click);
      // 
      // shapeDataGrid
      // 
      this.shapeDataGrid.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
      this.shapeDataGrid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
      this.shapeDataGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
      this.shapeDataGrid.DisplayLayout.MaxColScrollRegions = 1;
      this.shapeDataGrid.DisplayLayout.MaxRowScrollRegions = 1;
      this.shapeDataGrid.Dock = DockStyle.Fill;
      this.shapeDataGrid.Location = new Point(0, 25);
      this.shapeDataGrid.Name = "shapeDataGrid";
      this.shapeDataGrid.Size = new Size(563, 298);
      this.shapeDataGrid.TabIndex = 2;
      this.shapeDataGrid.Text = "shapeDataGrid";
      this.shapeDataGrid.CellChange += new CellEventHandler(this.ShapeDataGrid_CellChange);
      // 
      // LayerDataControl
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.shapeDataGrid);
      this.Controls.Add(this.toolStrip1);
      this.Name = "GisShapeDataControl";
      this.Size = new Size(563, 323);
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      ((ISupportInitialize)this.shapeDataGrid).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

  }
}
