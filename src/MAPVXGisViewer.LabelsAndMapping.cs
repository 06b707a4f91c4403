/*
 * Handles several map-editing and setup tasks for the viewer: drawing circles and text labels at
 * the last clicked map position, reading node and start-direction values from XML, fixing the
 * height of points while they are dragged in the editor, resetting section shapes and manhole
 * coordinates through the VX connector, attaching mapping files to layers, and restoring pane
 * layout and data panels from the project file. `_lastMapPosition` is shared state. It supplies
 * the location for new circles and labels, and the height of snapped points during editing.
 * Mapping data travels on each layer's `UserObject` as a `MapVxLayerData` instance.
 * `AddWinCanObjectList` attaches it, and `ShowWinCanMappingEx` requires it before it opens the
 * mapping editor.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CDLAB.Core;
using CDLAB.Core.Logs;
using CDLAB.Net.Enums;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Model;
using Infragistics.Win.UltraWinDock;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using TileCacheBuilder;
using PeldeVex.Classes;
using PeldeVex.Features.ReversibleCommands.LayerShapeCommands;
using PeldeVex.Features.ReversibleCommands.VxShapeCommands;
using PeldeVex.Forms;
using PeldeVex.Integration.VX;

namespace PeldeVex
{
  public partial class MAPVXGisViewer
  {
    /// <summary>
    /// Draws a circle of user-chosen radius, which defaults to 1. On the manholes layer the circle
    /// is built as the shape of a new node through `DrawNode`. Any other arc or polygon layer gets
    /// it through a `DrawCircleLayerCommand`.
    /// </summary>
    private void DrawCircle()
    {
      if (SelectionLayer == null || GISViewer.Items.Count == 0)
        return;
      var layer = (TGIS_LayerVector) SelectionLayer;
      if (!layer.SupportedShapes.HasFlag(TGIS_ShapeType.Arc) && !layer.SupportedShapes.HasFlag(TGIS_ShapeType.Polygon))
      {
        MessageBox.Show(
          Translation.Txt(CLASS_NAME_WorkingOnShapes, "OnlyLineOrPointLayersAreSupported",
            "Only Line or Polygon Layers are supported"));
        return;
      }

      var radius = 1M;
      // A cancelled dialog draws nothing. The radius is entered as a decimal and cast to double
      // only when the geometry is built.
      if (Utility_Dialogs.InputNumberBox(txtInputBoxTitleCircleRadius, txtInputBoxPromptTextCircleRadius, ref radius) !=
          DialogResult.OK)
        return;

      // The layer returned here may differ from the selected one, and the name check and all
      // drawing below use this returned layer.
      layer = IfSectionLayerChangeSelectionToNodeLayer(layer);
      if (layer.Name == "WinCan_Manholes")
      {
        // The click position is converted from the viewer's coordinate system into the layer's. If
        // the clicked point had a Z of 0, the converted Z is forced back to 0 so the conversion
        // cannot introduce a height.
        var position = GISViewer.CS.ToCS3D(layer.CS, _lastMapPosition);
        if (_lastMapPosition.Z == 0)
          position.Z = 0;

        // Coordinates are rounded with a precision argument of 3 before the node is drawn. The
        // delegate ignores the depth it is given and builds the circle around the node position it
        // receives.
        position = position.RoundCoordinates(VxConnector?.Project, 3);
        DrawNode(position, (depth, nodePosition) => PrepareCircleShape(nodePosition, (double) radius, layer), null);
      }
      else
      {
        new DrawCircleLayerCommand(layer, MainForm, _lastMapPosition, (double) radius).Execute();
      }
    }

    /// <summary>
    /// Builds a polygon approximating a circle, but does not add it to the layer; the caller
    /// decides what to do with it. The loop runs i = 0..30 inclusive, giving 31 points, and the
    /// last point (angle 2π) repeats the first, which closes the ring. Sin feeds X and Cos feeds Y,
    /// so the ring starts due north of the centre and runs clockwise. For example, centre (100,200)
    /// with radius 5 gives (100,205) at i = 0 and (100,195) at i = 15. Every point takes the
    /// centre's Z.
    /// </summary>
    private TGIS_Shape PrepareCircleShape(TGIS_Point3D position, double radius, TGIS_LayerVector layer)
    {
      TGIS_Shape shapePolygon = new TGIS_ShapePolygon(TGIS_DimensionType.XYZM);
      shapePolygon.Layer = layer;
      shapePolygon.Lock(TGIS_Lock.Projection);
      shapePolygon.AddPart();
      var pointsNumber = 30;
      for (var i = 0; i <= pointsNumber; i++)
      {
        // The angle is in radians despite the variable name. Each step adds 2π/30, which is 12
        // degrees.
        var degree = (double) i * 2 * Math.PI / pointsNumber;
        var x = position.X + Math.Sin(degree) * radius;
        var y = position.Y + Math.Cos(degree) * radius;
        shapePolygon.AddPoint3D(new TGIS_Point3D(x, y, position.Z));
      }

      shapePolygon.Unlock();
      return shapePolygon;
    }

    /// <summary>
    /// Adds a point shape at the last map position on a point layer and tags it as a text label.
    /// Cancelling the dialog or entering empty text adds nothing.
    /// </summary>
    private void DrawLabel()
    {
      if (SelectionLayer == null)
        return;
      if (GISViewer.Items.Count == 0)
        return;
      var layer = (TGIS_LayerVector) SelectionLayer;
      if (!layer.SupportedShapes.HasFlag(TGIS_ShapeType.Point))
      {
        MessageBox.Show(Translation.Txt(CLASS_NAME_WorkingOnShapes, "OnlyPointLayersAreSupported",
          "Only Point Layers are supported"));
        return;
      }

      var text = "";
      string title = Translation.Txt(CLASS_NAME_WorkingOnShapes, "InputBoxTitleLabelText", "Label Text"),
        prompt = Translation.Txt(CLASS_NAME_WorkingOnShapes, "InputBoxPromptTextLabelText", "Set Label Text");
      if (Utility_Dialogs.InputBox(title, prompt, ref text) != DialogResult.OK)
        return;
      if (text == "")
        return;
      var shape = new TGIS_ShapePoint();
      shape.AddPart();
      shape.AddPoint3D(_lastMapPosition);
      // The fields are written on the shape instance that `AddShape` returns, because that is the
      // one the layer holds, not the local one built above.
      shape = (TGIS_ShapePoint) layer.AddShape(shape);
      // Each field is written only if the layer defines it. On a layer without a `LabelText` field
      // the point is still added, but the text is not stored.
      if (NewPointStyle != "")
      {
        if (shape.GetField("ItemStyle") != null)
          shape.SetField("ItemStyle", "TextLabel");
        if (shape.GetField("LabelText") != null)
          shape.SetField("LabelText", text);
      }

      // Repaints the viewer so the new point appears.
      Update();
    }

    /// <summary>
    /// Expects the reader to sit on a `NodeId` element and steps into its text. Text that is not a
    /// GUID leaves `_nodeToBePlotted` untouched. A GUID whose object is not a `Node` sets it to
    /// null.
    /// </summary>
    private void NodeParser(XmlReader reader)
    {
      if (reader.Name == "NodeId")
      {
        reader.Read();
        if (Guid.TryParse(reader.ReadContentAsString(), out var nodeId))
          _nodeToBePlotted = VxConnector.GetGisObject(nodeId, EntityType.Node) as Node;
      }
    }

    /// <summary>
    /// Clears both arrow inputs and invalidates the topmost layer, so the next repaint of that
    /// overlay has no node or position to draw.
    /// </summary>
    private void HideStartDirectionArrow()
    {
      _startDirectionNode = null;
      _arrowPosition = null;
      GISViewer.InvalidateTopmost();
    }

    /// <summary>
    /// Called once per element. Each recognised element name fills one field, and any other name is
    /// ignored. Angle content must be numeric, because `ReadContentAsDouble` throws otherwise.
    /// </summary>
    private void ParseStartDirection(XmlReader reader)
    {
      switch (reader.Name)
      {
        case "Angle":
          reader.Read();
          _directionAngle = reader.ReadContentAsDouble();
          break;
        case "NodeId":
          reader.Read();
          Guid.TryParse(reader.ReadContentAsString(), out var id);
          _startDirectionNode = VxConnector.GetGisObject(id, EntityType.Node) as Node;
          break;

        case "Position":
          reader.Read();
          var wkt = reader.ReadContentAsString();
          // The position arrives as WKT text and is kept as a parsed shape.
          _arrowPosition = ShapeWKT.Parse(wkt);
          break;
      }
    }

    /// <summary>
    /// While vertices are dragged in edit mode, replaces the dragged point's Z. A snapped point
    /// takes the height of `_lastMapPosition`. Any other point gets a height interpolated along the
    /// segment of the current shape it lies nearest to.
    /// </summary>
    private void EditorPointChangeEvent(object _sender, TGIS_EditorPointChangeEventArgs args)
    {
      if (args.Operation != TGIS_EditorOperation.MovePoints || !GISViewer.Editor.InEdit)
        return;
      if (IsSnapped)
      {
        args.Proj = new TGIS_Point3D(args.Proj.X, args.Proj.Y, _lastMapPosition.Z);
        return;
      }

      // If no part has two or more points, there is no segment to use, and the proposed Z is left
      // unchanged.
      if (!GetSurroundingPoints(args, out var prevPoint, out var nextPoint))
        return;

      var zCoordinate = CalculateZCoordinate(args.Proj, prevPoint, nextPoint);
      args.Proj = new TGIS_Point3D(args.Proj.X, args.Proj.Y, zCoordinate);
    }

    /// <summary>
    /// Picks the segment whose endpoints have the smallest sum of squared 2D distances to the
    /// point. This is not the perpendicular distance. For point (1,0), segment (0,0)-(2,0) scores
    /// 1+1 = 2 and segment (0,1)-(2,1) scores 2+2 = 4, so the first segment is chosen. Because the
    /// comparison is strict, a tie keeps the segment found first. The method returns false only
    /// when no segment was examined.
    /// </summary>
    private bool GetSurroundingPoints(TGIS_EditorPointChangeEventArgs args, out TGIS_Point3D prevPoint,
      out TGIS_Point3D nextPoint)
    {
      var shape = (TGIS_Shape) GISViewer.Editor.CurrentShape;
      prevPoint = default;
      nextPoint = default;

      var minimumLength = double.MaxValue;
      var point = args.Proj;

      var numOfParts = shape.GetNumParts();
      for (var part = 0; part < numOfParts; part++)
      {
        var numOfPoints = shape.GetPartSize(part);
        for (var i = 1; i < numOfPoints; i++)
        {
          var previousPoint = shape.GetPoint3D(part, i - 1);
          var currentPoint = shape.GetPoint3D(part, i);
          var currentLength = CountSquareLength2D(previousPoint, point) +
                              CountSquareLength2D(point, currentPoint);

          if (!(currentLength < minimumLength))
            continue;

          minimumLength = currentLength;
          prevPoint = previousPoint;
          nextPoint = currentPoint;
        }
      }

      return minimumLength < double.MaxValue;
    }

    /// <summary>
    /// Interpolates Z linearly by the ratio of 2D distances to the two endpoints. For example, prev
    /// (0,0,Z=10), next (4,0,Z=20) and point (1,0) give dist1 = 1 and dist2 = 3, so Z = 10 + 1/4·10
    /// = 12.5. Even for a point off the segment the ratio stays between 0 and 1, so Z stays between
    /// the two endpoint heights.
    /// </summary>
    private double CalculateZCoordinate(TGIS_Point3D point, TGIS_Point3D prevPoint, TGIS_Point3D nextPoint)
    {
      var dist1 = Math.Sqrt(CountSquareLength2D(prevPoint, point));
      var dist2 = Math.Sqrt(CountSquareLength2D(point, nextPoint));

      // When the point coincides with both endpoints, the sum of distances is zero, and returning
      // the previous Z avoids dividing by it.
      if (dist1 == 0 && dist2 == 0)
        return prevPoint.Z;

      return prevPoint.Z + dist1 / (dist1 + dist2) * (nextPoint.Z - prevPoint.Z);
    }

    /// <summary>
    /// Squared distance in the XY plane; Z is ignored. Comparisons use it without a square root,
    /// and `CalculateZCoordinate` takes the root itself.
    /// </summary>
    private double CountSquareLength2D(TGIS_Point3D point1, TGIS_Point3D point2)
    {
      return (point1.X - point2.X) * (point1.X - point2.X) + (point1.Y - point2.Y) * (point1.Y - point2.Y);
    }

    /// <summary>
    /// Works only on a non-empty selection from the sections layer, with VX connected. If any
    /// selected section fails `CanResetShape`, none of them is reset.
    /// </summary>
    public void ResetTransformation()
    {
      if (Selection.Count == 0 || Selection.Layer.Name != "WinCan_Sections")
        return;

      if (!VxConnector.IsConnected)
      {
        MessageBox.Show(MissingVXConnectionMessage);
        return;
      }

      if (Selection.SelectedShapes.Any(shape => !CanResetShape((Section) shape.TagPointer)))
      {
        MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "ResetShapeFor3DGSMsg",
          "Transformation can be reset only for calulated and manually modified shapes."));
        return;
      }

      // The ids form a lazy sequence and are enumerated inside `ResetShape`.
      var ids = Selection.SelectedShapes.Select(x => ((Section) x.TagPointer).Id);
      VxConnector.ResetShape(EntityType.Section, ids);
    }

    /// <summary>
    /// Restores selected manholes to their imported coordinates. A selection holds either
    /// `ImportedNode` tags, which come from imported data, or `Node` tags, which are VX objects.
    /// Either kind is turned into a list of `ImportedNode` values that pairs each current shape
    /// with its imported shape, and that list goes to a reversible command.
    /// </summary>
    public void ReturnManholesCoodinatesToOriginal()
    {
      // check if there're any shapes to be reset
      if (Selection.Count == 0)
      {
        MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "ResetManholesNoItems",
            "No items are selected for this action."), _resetCoordinatesRevertTitle, MessageBoxButtons.OK,
          MessageBoxIcon.Information);
        return;
      }

      if (!VxConnector.IsConnected)
      {
        MessageBox.Show(MissingVXConnectionMessage, _resetCoordinatesRevertTitle, MessageBoxButtons.OK,
          MessageBoxIcon.Warning);
        return;
      }

      // check if any of these shapes have null TagPointer
      if (Selection.SelectedShapes.Any(shape => shape.TagPointer == null))
      {
        _logger.Error("ResetManholesNoShapeToReset: TagPointer is empty.");
        return;
      }

      // get changed nodes/imported nodes
      var importedNodes = Selection.SelectedShapes.All(shape => shape.TagPointer.GetType() == typeof(ImportedNode))
        ? Selection.SelectedShapes.Select(x =>
        {
          var importedNode = (ImportedNode) x.TagPointer;
          var node = VxConnector.GetGisObject(importedNode.OBJ_PK, EntityType.Node);
          importedNode.CurrentShapeWKT = node.ShapeWKT;

          return importedNode;
        })
        : null;

      // check if ImportedShapeWKT is empty
      // -> shapes have been changed without import so WinCan_MapVX doesn't know the old shapes
      if (importedNodes != null && importedNodes.Any(importedNode => string.IsNullOrEmpty(importedNode.ImportedShapeWKT)))
      {
        MessageBox.Show(_resetCoordinatesNotProvidedMsg, _resetCoordinatesRevertTitle, MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        return;
      }

      // This branch is taken only when every tag is exactly `Node`. It is materialised at once so
      // the check and the conversion below read the same objects.
      var nodes = Selection.SelectedShapes.All(shape => shape.TagPointer.GetType() == typeof(Node))
        ? Selection.SelectedShapes.Select(x => (Node) x.TagPointer).ToList()
        : null;

      // check if any of the nodes has no imported shape
      if (nodes != null && nodes.Any(node => node.ShapeImported == null))
      {
        MessageBox.Show(_resetCoordinatesNotProvidedMsg, _resetCoordinatesRevertTitle, MessageBoxButtons.OK,
          MessageBoxIcon.Error);
        return;
      }

      // if the VX shapes were clicked on last (in case we used both indentification methods) =>
      // -> we have nothing in the list, so we need to take these shapes as sources for importedNodes
      if (nodes != null)
      {
        // Converts nodes into `ImportedNode` values, taking the imported shape from
        // `ShapeImported` as WKT, so the command receives the same element type from both
        // branches.
        importedNodes = Selection.SelectedShapes.Select(x =>
        {
          var node = (Node) x.TagPointer;
          return new ImportedNode
          {
            OBJ_PK = node.Id,
            CurrentShapeWKT = node.ShapeWKT,
            ImportedShapeWKT = node.ShapeImported.ToWKTString()
          };
        }).ToList();
      }

      // call SDK command with list of these PKs
      var resetCooridinatesCommand = new ResetCooridinatesVxCommand(VxConnector, importedNodes);
      // The command runs immediately. It is added to the undo history only under an undo/redo
      // licence, so without that licence the reset cannot be undone through `UndoManager`.
      resetCooridinatesCommand.Execute();
      if (WinCan_MapLicence.HaveLiceseFor(Modules.UndoRedo))
        MainForm.UndoManager.Add(resetCooridinatesCommand);
    }

    /// <summary>
    /// Opens the mapping editor modally, only for a selected layer that carries `MapVxLayerData`
    /// and is not a WinCan layer.
    /// </summary>
    public void ShowWinCanMappingEx()
    {
      if (SelectionLayer == null)
        return;
      if (SelectionLayer.UserObject is MapVxLayerData && !VxLayersHandler.IsWinCanLayer(SelectionLayer))
      {
        var form = new MappingEditorForm(this, SelectionLayer);
        form.ShowDialog();
      }
      else
      {
        MessageBox.Show(Translation.Txt(CLASS_NAME_WinCan, "CantShowMappingForm",
          "Transferring data to WinCan VX for selected layer is not supported."));
      }
    }

    /// <summary>
    /// Walks only the top-level layers. `AddWinCanObjectList` descends into sub-layers itself.
    /// </summary>
    public void AddWinCanObjectLists()
    {
      if (GISViewer.Items.Count == 0)
        return;
      for (var i = 0; i < GISViewer.Items.Count; i++)
      {
        var layer = (TGIS_Layer) GISViewer.Items.get_Items(i);
        AddWinCanObjectList(layer);
      }
    }

    /// <summary>
    /// Group layers are never given data of their own. The method recurses into their sub-layers
    /// and returns. Every leaf layer, WinCan layers included, gets a `MapVxLayerData` attached if
    /// it lacks one. Only non-WinCan layers with an existing mapping file then load that file, and
    /// the loaded mapping replaces any earlier one.
    /// </summary>
    public void AddWinCanObjectList(TGIS_LayerAbstract layer)
    {
      if (!(layer is TGIS_Layer tgisLayer))
        return;

      if (tgisLayer.SubLayers?.Count > 0)
      {
        foreach (TGIS_LayerAbstract subLayer in tgisLayer.SubLayers)
          AddWinCanObjectList(subLayer);
        return;
      }


      var layerData = tgisLayer.UserObject as MapVxLayerData;
      if (layerData == null)
      {
        layerData = new MapVxLayerData();
        tgisLayer.UserObject = layerData;
      }

      if (VxLayersHandler.IsWinCanLayer(tgisLayer))
        return;

      var mappingPath = GetMappingPath(tgisLayer);
      // An empty path from `GetMappingPath` also fails this check, so layers without a resolvable
      // location get no mapping.
      if (!File.Exists(mappingPath))
        return;

      var mapping = new WinCan_Mapping();
      mapping.LoadFromXml(mappingPath);
      // Records the file the mapping was loaded from on the mapping object.
      mapping.m_path = mappingPath;
      layerData.WinCanMapping = mapping;
    }

    /// <summary>
    /// A web layer, or a layer whose topmost parent is a web layer, keeps its mapping in the
    /// project's Module/Map folder as `&lt;Caption&gt;.xml`. Any other layer keeps it beside its
    /// source, so `data/pipes.shp` maps to `data/pipes.wincan.xml`. An empty string means no path
    /// could be formed.
    /// </summary>
    public string GetMappingPath(TGIS_Layer layer)
    {
      var topLayer = GetTopMostParentLayer(layer);
      if (IsWebLayer(layer) || IsWebLayer(topLayer))
        return GetWebLayerMappingPath(layer);

      return GetDefaultMappingPath(layer);
    }

    /// <summary>
    /// Returns the ancestor that has no parent. For a chain A→B→C, called on C: B still has parent
    /// A, so the method recurses with B, and A's parent is null, so A is returned. A layer with no
    /// parent yields null, which `IsWebLayer` reports as false.
    /// </summary>
    private TGIS_Layer GetTopMostParentLayer(TGIS_Layer layer)
    {
      if (layer.ParentLayer?.ParentLayer == null)
        return layer.ParentLayer;

      return GetTopMostParentLayer(layer.ParentLayer);
    }

    private bool IsWebLayer(TGIS_Layer layer)
    {
      return layer is TGIS_LayerWMS || layer is TGIS_LayerWFS || layer is TGIS_LayerWMTS;
    }

    private string GetWebLayerMappingPath(TGIS_Layer layer)
    {
      // A web layer's path depends on the open project and the layer caption, so both are
      // required.
      if (!VxConnector.IsConnected || string.IsNullOrEmpty(layer.Caption))
        return "";

      return Path.Combine(VxConnector.Project.Path, "Module", "Map", layer.Caption + ".xml");
    }

    private string GetDefaultMappingPath(TGIS_Layer layer)
    {
      if (string.IsNullOrEmpty(layer.Path))
        return "";

      return Path.Combine(Path.GetDirectoryName(layer.Path),
        Path.GetFileNameWithoutExtension(layer.Path) + ".wincan.xml");
    }

    /// <summary>
    /// Restores window and pane state from the `WinCanMap` section of the project file. The legend
    /// is visible by default, and the other panes are hidden by default. A float rectangle is
    /// stored as `x,y,width,height`, so `100,50,300,400` becomes Rectangle(100,50,300,400). Text
    /// with fewer than four parts, or with non-numeric parts, throws. An empty value floats the
    /// pane at its default place.
    /// </summary>
    public void GetWinCanPropertiesProject()
    {
      var cfg = (TGIS_Config) GISViewer.ProjectFile;
      cfg.Section = "WinCanMap";
      if (cfg.ReadBoolean("WinCanMainformMaximized", false))
        MainForm.WindowState = FormWindowState.Maximized;

      var projectTheme = cfg.ReadString("ProjectTheme", string.Empty);
      if (!string.IsNullOrEmpty(projectTheme))
        MainForm.ProjectTheme = projectTheme;

      if (cfg.ReadBoolean("WinCanLegendVisible", true))
      {
        ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.GISLegend)).Show();
        if (cfg.ReadBoolean("WinCanLegendIsFloating", false))
        {
          var v = cfg.ReadString("WinCanLegendFloatRect", "");
          if (!(v == ""))
          {
            var strArrays = v.Split(new char[1]
            {
              ','
            });
            ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.GISLegend)).Float(false,
              new System.Drawing.Rectangle(Convert.ToInt32(strArrays[0]), Convert.ToInt32(strArrays[1]),
                Convert.ToInt32(strArrays[2]), Convert.ToInt32(strArrays[3])));
          }
          else
          {
            ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.GISLegend)).Float();
          }
        }
      }
      else
      {
        ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.GISLegend)).Close();
      }

      if (cfg.ReadBoolean("WinCanGPSControlVisible", false))
      {
        ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.gpsControl1)).Show();
        if (cfg.ReadBoolean("WinCanGPSControlIsFloating", false))
        {
          var v = cfg.ReadString("WinCanGPSControlFloatRect", "");
          if (!(v == ""))
          {
            var strArrays = v.Split(new char[1]
            {
              ','
            });
            ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.gpsControl1)).Float(false,
              new System.Drawing.Rectangle(Convert.ToInt32(strArrays[0]), Convert.ToInt32(strArrays[1]),
                Convert.ToInt32(strArrays[2]), Convert.ToInt32(strArrays[3])));
          }
          else
          {
            ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.gpsControl1)).Float();
          }
        }
      }
      else
      {
        ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.gpsControl1)).Close();
      }

      if (cfg.ReadBoolean("WinCanNetworkControlVisible", false))
      {
        ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.networkControl1)).Show();
        if (cfg.ReadBoolean("WinCanNetworkControlIsFloating", false))
        {
          var v = cfg.ReadString("WinCanNetworkControlFloatRect", "");
          if (!(v == ""))
          {
            var strArrays = v.Split(new char[1]
            {
              ','
            });
            ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.networkControl1)).Float(
              false, new System.Drawing.Rectangle(Convert.ToInt32(strArrays[0]), Convert.ToInt32(strArrays[1]),
                Convert.ToInt32(strArrays[2]), Convert.ToInt32(strArrays[3])));
          }
          else
          {
            ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.networkControl1)).Float();
          }
        }
      }
      else
      {
        ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.networkControl1)).Close();
      }

      // The output extent pane has no floating settings. When shown, it is made the selected tab.
      if (cfg.ReadBoolean("WinCanOutputExtentControlVisible", false))
      {
        ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.outputExtentControl1)).Show();
        ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.outputExtentControl1))
          .IsSelectedTab = true;
      }
      else
      {
        ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.outputExtentControl1)).Close();
      }

      // Tab selection is applied only after every pane has been shown or closed.
      if (cfg.ReadBoolean("WinCanNetworkControlIsSelectedTab", false))
        ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.networkControl1)).IsSelectedTab =
          true;

      if (cfg.ReadBoolean("WinCanGPSControlIsSelectedTab", false))
        ((DockablePaneBase) this.MainForm.dockManager.PaneFromControl(this.MainForm.gpsControl1)).IsSelectedTab = true;
      if (cfg.ReadBoolean("WinCanMiniMapControlVisible", false))
      {
        var str = cfg.ReadString("WinCanMiniMapLayerName", "");
        // A failure to set the minimap layer is logged, and the minimap pane is still shown.
        try
        {
          MainForm.miniMapControl1.SetMiniMapLayerByName(str);
        }
        catch (Exception ex)
        {
          _logger.Exception(ex, "");
        }

        ((DockablePaneBase) MainForm.dockManager.PaneFromControl(MainForm.miniMapControl1)).Show();
        if (cfg.ReadBoolean("WinCanMiniMapControlIsFloating", false))
        {
          var v = cfg.ReadString("WinCanMiniMapControlFloatRect", "");
          if (!(v == ""))
          {
            var strArrays = v.Split(new char[1]
            {
              ','
            });
            ((DockablePaneBase) MainForm.dockManager.PaneFromControl(MainForm.miniMapControl1)).Float(false,
              new Rectangle(Convert.ToInt32(strArrays[0]), Convert.ToInt32(strArrays[1]),
                Convert.ToInt32(strArrays[2]), Convert.ToInt32(strArrays[3])));
          }
          else
          {
            ((DockablePaneBase) MainForm.dockManager.PaneFromControl(MainForm.miniMapControl1)).Float();
          }
        }
      }
      else
      {
        ((DockablePaneBase) MainForm.dockManager.PaneFromControl(MainForm.miniMapControl1)).Close();
      }
    }

    /// <summary>
    /// `SetLayer` switches the configuration to each layer's own section. Every top-level layer
    /// flagged with `wincandatapanel` becomes the WinCan layer and the selection, and its data
    /// panel is opened. When several layers are flagged, the last one processed remains selected.
    /// </summary>
    public void GetWinCanPropertiesLayer()
    {
      if (GISViewer.Items.Count == 0)
        return;
      var cfg = (TGIS_Config) GISViewer.ProjectFile;
      for (var i = 0; i < GISViewer.Items.Count; i++)
      {
        var layer = (TGIS_Layer) GISViewer.Items.get_Items(i);
        cfg.SetLayer(layer);
        if (!cfg.ReadBoolean("wincandatapanel", false))
          continue;

        MainForm.WinCanLayer.m_Layer = layer;
        SelectionLayer = layer;
        MainForm.WinCanLayer.ShowDataPanel(DataShapeModeType.dsNone);
      }
    }
  }
}
