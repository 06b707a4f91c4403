/*
 * Keeps a TatukGIS map in step with data pushed from VX. A VxConnector raises events, and the
 * handler answers by building one vector layer per entity kind and by creating, reshaping or
 * deleting a shape for each GIS object. Each object and its shape point at each other through
 * ExternalItem/ExternalItemId on the object and TagPointer on the shape. The first non-empty
 * package that carries a project sets the coordinate system, opens or creates the project file and
 * prepares and adds the layers; later packages only merge shapes into them. Theme text from VX
 * waits as a pending pair under a lock until its target layer exists. Viewer changes are bracketed
 * by Lock/Unlock and followed by invalidation, and actions on the user's selection (clear
 * geometry, filter, request inspection) go back to VX as messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using CDLAB.WinCan.Database;
using CDLAB.Core;
using System.Windows.Forms;
using CDLAB.WinCan.MQ.Model;
using CDLAB.WinCan.MQ;
using PeldeVex.Forms;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.Core.Logs;
using CDLAB.WinCan.SDK.GIS.Model;
using System.IO;
using TatukGIS.NDK;
using TatukGIS.RTL;
using TatukGIS.NDK.WinForms;
using CDLAB.WinCan.SDK.GIS.UI;
using System.Diagnostics;
using static CDLAB.Core.clsCore;
using CDLAB.TatukWrapper.Helpers;
using CDLAB.TatukWrapper.CoordinateSystem;
using PeldeVex.Forms.Themes;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.Net.Enums;
using System.Globalization;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Shapes;
using PeldeVex.Classes;
using PeldeVex.Classes.CoordinateSystem;

namespace PeldeVex.Integration.VX
{
    /// <summary>
    ///     Handle layers for VX
    /// </summary>
    public class VxLayersHandler
    {
        /// <summary>
        /// Serves as the translation context for captions and messages and as the class name in
        /// exception logs.
        /// </summary>
        private const string CLASS_NAME = "WinCanMapVX.Integration.VX.VxLayersHandler";
        /// <summary>
        ///     VX connector
        /// </summary>
        private VxConnector _vxConnector;
        /// <summary>
        ///     GIS map view
        /// </summary>
        private MAPVXGisViewer _viewer;
        /// <summary>
        ///     Tatuk gis viewer
        /// </summary>
        private TGIS_ViewerWnd _tatukViewer;
        /// <summary>
        ///     The layer to load vx theme
        /// </summary>
        private string _layerToLoadVxTheme;
        /// <summary>
        ///     The vx theme strings
        /// </summary>
        private TStrings _vxThemeStrings;
        /// <summary>
        ///     The apply theme lock
        /// </summary>
        private readonly object _applyThemeLock = new object();
        /// <summary>
        ///     Selection helper
        /// </summary>
        private WinCan_Selection _selection;
        /// <summary>
        ///     Settings
        /// </summary>
        private WinCan_Settings _settings;
        /// <summary>
        ///     The selected object
        /// </summary>
        private IGisObject _selectedObject;
        /// <summary>
        ///     The Logger
        /// </summary>
        private ILogger _logger = Logger.Get<VxLayersHandler>(VXComponent.MAP);
        /// <summary>
        ///     The imported text that precedes key in ImportedNode
        /// </summary>
        private string _importedText = Translation.Txt("WinCanMapVX.Integration.VX.VxLayersHandler", "ImportedLabel", "Imported");

        /// <summary>
        ///     Initializes a new instance of the <see cref="VxLayersHandler" /> class.
        /// </summary>
        /// <param name="mapViewer">The map viewer.</param>
        public VxLayersHandler(MAPVXGisViewer mapViewer)
        {
            // The viewer's collaborators are captured once. The connector subscriptions below are
            // the only way VX data reaches this handler, and this class never unsubscribes them.
            _viewer = mapViewer;
            _tatukViewer = mapViewer.GISViewer;
            _vxConnector = mapViewer.VxConnector;
            _settings = mapViewer.Settings;
            _selection = mapViewer.Selection;
            // Two clear events tear things down to different depths. VxDataCleared goes through
            // ClearVxLayers, which also drops the project, undo history and custom fields.
            // VxLayerDataCleared goes through ClearVxLayersData, which removes layers and viewer
            // items but keeps the project.
            _vxConnector.UpdateReady += UpdateVxData;
            _vxConnector.DeletedEntites += OnDeletedEntites;
            _vxConnector.VxDataCleared += (s, e) => ClearVxLayers();
            _vxConnector.VxLayerDataCleared += (s, e) => ClearVxLayersData();
            _vxConnector.EntitySelectedInVx += EntitySelectedInVx;
            _vxConnector.ReceivedTheme += OnReceivedTheme;
            _vxConnector.ReinitializeGeoareaRequired += ReinitializeGeoareaRequired;
            // Section measurement additions are forwarded unchanged, sender included, to this
            // class's own SectionMeasurementAdded subscribers.
            _vxConnector.SectionMeasurementAdded += (s, e) => SectionMeasurementAdded?.Invoke(s, e);
            // Created before any package can arrive, because PrepareJobLayer and
            // ClearRemediationLayers read this dictionary directly.
            _remediationLayers = new Dictionary<string, RemediationLayer>();
            FilterFromVX = new FilterFromVx(_vxConnector, _tatukViewer);
            // Starts from the configured theme directory. DefaultTemplateTheme or the ProjectTheme
            // entry read by LoadProjectTheme may replace it when a project file is opened.
            ProjectThemePath = _settings.ThemeDirectoryPath;

            // Settings changes that toggle layer groups are routed to UpdateLayerVisibility, which
            // ignores them while VX is disconnected.
            _viewer.m_Settings.UpdateLayersVisibility += UpdateLayerVisibility;
        }

        /// <summary>
        /// react to VX request to reload workorders layer
        /// </summary>
        private void ReinitializeGeoareaRequired(object sender, EventArgs e)
        {
            // Only the work-orders layer is dropped here. PrepareGeoareaLayer builds it again the
            // next time a package carries geoareas, and availability listeners receive false in
            // the meantime.
            if (WorkOrdersLayer != null)
            {
                WorkOrdersLayer.DeleteLayer();
                WorkOrdersLayer = null;
                WorkOrdersLayerAvailabilityChanged.Invoke(this, false);
                _tatukViewer.InvalidateWholeMap();
            }
        }

        /// <summary>
        ///     Convert TGIS_layer to LayerType enum
        /// </summary>
        /// <param name="layer">The layer.</param>
        public static LayerType ToLayerType(TGIS_Layer layer)
        {
            // A null layer maps to NotDefined instead of throwing.
            if (layer == null)
                return LayerType.NotDefined;

            // WinCan layers are recognised by name first, so they never reach the geometry checks
            // below. A prefixed name not listed in this switch, such as WinCan_Remediations or
            // WinCan_WorkOders, yields NotDefined.
            if (IsWinCanLayer(layer.Name))
            {
                switch (layer.Name)
                {
                    case "WinCan_Sections":
                        return LayerType.Section;
                    case "WinCan_Manholes":
                        return LayerType.Node;
                    case "WinCan_OriginalManholes":
                        return LayerType.NodeImported;
                    case "WinCan_Inspections":
                    // Section and manhole inspections share one layer type, and section and
                    // manhole observations share another below.
                    case "WinCan_Manhole_Inspections":
                        return LayerType.Inspection;
                    case "WinCan_Observations":
                    case "WinCan_Manhole_Observations":
                        return LayerType.Observation;
                    case "WinCan_Manhole_Parts":
                        return LayerType.MahnolePart;
                    default:
                        return LayerType.NotDefined;
                }
            }
            else if (layer is TGIS_LayerTAB || layer is TGIS_LayerDXF
                || (layer is TGIS_LayerSublayerVector sublayerVector && sublayerVector.ParentLayer is TGIS_LayerDXF))
                return LayerType.PointLinePolygon;
            else if (layer is TGIS_LayerVector v)
            {
                // TAB and DXF layers, including sublayers whose parent is a DXF layer, were
                // already caught by the branch above and return PointLinePolygon whatever their
                // geometry. Other vector layers are typed by their default shape type, so a
                // default of Unknown gives NotDefined.
                switch (v.DefaultShapeType)
                {
                    case TGIS_ShapeType.Arc:
                        return LayerType.Line;
                    case TGIS_ShapeType.Point:
                        return LayerType.Point;
                    case TGIS_ShapeType.Polygon:
                        return LayerType.Polygon;
                    default:
                        return LayerType.NotDefined;
                };
            }
            else if (layer is TGIS_LayerPixel || layer is TGIS_LayerMrSID)
                return LayerType.Pixel;

            // Reached by any layer that is neither WinCan, vector, pixel nor MrSID.
            return LayerType.NotDefined;
        }

        /// <summary>
        /// Gets a value indicating whether layer is winCan Layer.
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <returns>
        ///   <c>true</c> if [is win can layer] [the specified layer]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsWinCanLayer(TGIS_Layer layer)
        {
            // Only the exact SHP layer type is excluded, so a shapefile whose name starts with
            // WinCan_ still counts as foreign. A null name is rejected before the string test,
            // which would otherwise call StartsWith on null.
            if (layer == null || layer.GetType() == typeof(TGIS_LayerSHP) || layer.Name == null)
                return false;

            if (IsWinCanLayer(layer.Name))
                return true;

            // A sublayer counts when any ancestor does. ParentLayer is followed recursively until
            // a name matches or a layer without a parent is reached.
            if (layer.ParentLayer != null)
                return IsWinCanLayer(layer.ParentLayer);

            return false;
        }

        /// <summary>
        ///     Returns wether a layer contains no modifiable data
        /// </summary>
        /// <param name="layer">The layer.</param>
        public static bool IsReadonly(TGIS_Layer layer)
        {
            // Layers with no name are treated as not editable.
            if (layer == null || layer.Name == null)
                return true;

            // MapVxLayerData is attached to the manhole and section layers in their Prepare
            // methods, and its ReadOnly flag overrides the layer's own IsReadOnly. All other
            // layers fall back to the TatukGIS flag.
            var layerData = layer.UserObject as MapVxLayerData;
            if (layerData != null)
                return layerData.ReadOnly;

            return layer.IsReadOnly;
        }

        private static bool IsWinCanLayer(string layerName)
        {
            // A case-sensitive prefix test. It covers both the fixed VX layers and the dynamically
            // named remediation layers that IsRemediationSubLayer separates out.
            return layerName.StartsWith("WinCan_");
        }

        public static bool IsVXWebTileLayer(string layerName)
        {
            return layerName == "VXWebTiles";
        }

        private static bool IsWinCanBaseLayer(string layerName)
        {
            // These names must match the Name values assigned in the Prepare methods character for
            // character, including WinCan_SectionMeasurments and WinCan_WorkOders. Any mismatch
            // would make that layer count as a remediation sublayer.
            return layerName == "WinCan_Manholes" ||
                   layerName == "WinCan_OriginalManholes" ||
                   layerName == "WinCan_SectionMeasurments" ||
                   layerName == "WinCan_Sections" ||
                   layerName == "WinCan_Manhole_Parts" ||
                   layerName == "WinCan_Observations" ||
                   layerName == "WinCan_Inspections" ||
                   layerName == "WinCan_Remediations" ||
                   layerName == "WinCan_WorkOders" ||
                   layerName == "WinCan_Manhole_Inspections" ||
                   layerName == "WinCan_Manhole_Observations";
        }

        public static bool IsRemediationSubLayer(string layerName)
        {
            // WinCan_Manholes and WinCan_Remediations give false because they are base layers. Any
            // other WinCan_-prefixed name gives true, and a name without the prefix always gives
            // false.
            return IsWinCanLayer(layerName) && !IsWinCanBaseLayer(layerName);
        }

        /// <summary>
        ///     Clear the layer
        /// </summary>
        public void ClearVxLayers()
        {
            // The user is offered the chance to save theme edits, and data panels are closed,
            // before any layer they relate to is deleted.
            _viewer.MainForm.WinCanLayer.AskAndSaveVxThemeChanges();
            _viewer.MainForm.WinCanLayer.CloseAllDataPanels();

            // Project is reset first, so GetVxMapModulePath and GetVxMapProjectPath return empty
            // strings from here on.
            Project = null;
            // The viewer stays locked while the layers go, so it doesn't redraw between steps; the
            // single InvalidateWholeMap after Unlock repaints once.
            _tatukViewer.Lock();
            if (InspectionLayer != null)
            {
                // A layer's undo commands are removed before the layer itself, so the undo manager
                // keeps no command aimed at a deleted layer. The imported-manholes layer below
                // gets no such step.
                _viewer.MainForm.UndoManager.RemoveLayerCommands(InspectionLayer);
                InspectionLayer.DeleteLayer();
                InspectionLayer = null;
            }
            if (ObservationLayer != null)
            {
                _viewer.MainForm.UndoManager.RemoveLayerCommands(ObservationLayer);
                ObservationLayer.DeleteLayer();
                ObservationLayer = null;
            }

            if (ManholeLayer != null)
            {
                _viewer.MainForm.UndoManager.RemoveLayerCommands(ManholeLayer);
                ManholeLayer.DeleteLayer();
                ManholeLayer = null;
            }
            if (ManholeOriginalLayer != null)
            {
                ManholeOriginalLayer.DeleteLayer();
                ManholeOriginalLayer = null;
            }
            if (ManholeObservationLayer != null)
            {
                _viewer.MainForm.UndoManager.RemoveLayerCommands(ManholeObservationLayer);
                // The node-detail and measurement layers reach the viewer only conditionally,
                // through AddLayers or UpdateLayerVisibility. DeleteLayer therefore runs only when
                // the layer is actually in Items, while the property is cleared either way.
                if (_tatukViewer.Items.Contains(ManholeObservationLayer))
                    ManholeObservationLayer.DeleteLayer();
                ManholeObservationLayer = null;
            }
            if (SectionMeasurementLayer != null)
            {
                _viewer.MainForm.UndoManager.RemoveLayerCommands(SectionMeasurementLayer);
                if (_tatukViewer.Items.Contains(SectionMeasurementLayer))
                    SectionMeasurementLayer.DeleteLayer();
                SectionMeasurementLayer = null;
            }
            if (ManholeInspectionLayer != null)
            {
                _viewer.MainForm.UndoManager.RemoveLayerCommands(ManholeInspectionLayer);
                if (_tatukViewer.Items.Contains(ManholeInspectionLayer))
                    ManholeInspectionLayer.DeleteLayer();
                ManholeInspectionLayer = null;
            }
            if (SectionLayer != null)
            {
                _viewer.MainForm.UndoManager.RemoveLayerCommands(SectionLayer);
                SectionLayer.DeleteLayer();
                SectionLayer = null;
            }
            if (ManholePartsLayer != null)
            {
                _viewer.MainForm.UndoManager.RemoveLayerCommands(ManholePartsLayer);
                if (_tatukViewer.Items.Contains(ManholePartsLayer))
                    ManholePartsLayer.DeleteLayer();
                ManholePartsLayer = null;
            }
            if (WorkOrdersLayer != null)
            {
                _viewer.MainForm.UndoManager.RemoveLayerCommands(WorkOrdersLayer);
                WorkOrdersLayer.DeleteLayer();
                WorkOrdersLayer = null;
                // Availability listeners receive false only when a work-orders layer existed.
                WorkOrdersLayerAvailabilityChanged.Invoke(this, false);
            }
            // Removes the remediation group together with all its sublayers and puts the legend
            // back into layer mode.
            ClearRemediationLayers();
            // Custom fields gathered for the current project are dropped along with its layers.
            _vxConnector.LayerFieldsPovider.ClearCustomFields();
            // An empty project configuration replaces the one that was open, so the viewer no
            // longer holds the previous VX project's settings.
            _tatukViewer.ProjectFile = new TGIS_ConfigProjectXml();
            _tatukViewer.Unlock();
            _tatukViewer.InvalidateWholeMap();

            // An emptied theme path falls back to the settings directory, which gives the next
            // OpenVxMapProject a starting point.
            if (string.IsNullOrEmpty(ProjectThemePath))
                ProjectThemePath = _settings.ThemeDirectoryPath;

            // Raised after everything is cleared, when Project is already null.
            ProjectObjectChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        ///     Clear the layer data
        /// </summary>
        public void ClearVxLayersData()
        {
            // Unlike ClearVxLayers, this keeps Project, the undo history and the project
            // configuration. It does, however, empty the viewer completely, foreign layers
            // included.
            _viewer.MainForm.WinCanLayer.AskAndSaveVxThemeChanges();
            _viewer.MainForm.WinCanLayer.CloseAllDataPanels();

            // Same deletion order as ClearVxLayers, but DeleteLayer is called without first
            // checking whether the layer is in the viewer.
            _tatukViewer.Lock();
            if (InspectionLayer != null)
            {
                InspectionLayer.DeleteLayer();
                InspectionLayer = null;
            }
            if (ObservationLayer != null)
            {
                ObservationLayer.DeleteLayer();
                ObservationLayer = null;
            }

            if (ManholeLayer != null)
            {
                ManholeLayer.DeleteLayer();
                ManholeLayer = null;
            }
            if (ManholeOriginalLayer != null)
            {
                ManholeOriginalLayer.DeleteLayer();
                ManholeOriginalLayer = null;
            }
            if (ManholeObservationLayer != null)
            {
                ManholeObservationLayer.DeleteLayer();
                ManholeObservationLayer = null;
            }
            if (SectionMeasurementLayer != null)
            {
                SectionMeasurementLayer.DeleteLayer();
                SectionMeasurementLayer = null;
            }
            if (ManholeInspectionLayer != null)
            {
                ManholeInspectionLayer.DeleteLayer();
                ManholeInspectionLayer = null;
            }
            if (SectionLayer != null)
            {
                SectionLayer.DeleteLayer();
                SectionLayer = null;
            }
            if (ManholePartsLayer != null)
            {
                ManholePartsLayer.DeleteLayer();
                ManholePartsLayer = null;
            }
            if (WorkOrdersLayer != null)
            {
                WorkOrdersLayer.DeleteLayer();
                WorkOrdersLayer = null;
                WorkOrdersLayerAvailabilityChanged.Invoke(this, false);
            }
            ClearRemediationLayers();


            // Every remaining item, including non-VX layers, is removed after the VX layers have
            // been deleted.
            _tatukViewer.Items.Clear();
            // This uses the boolean overload of Unlock in place of the separate InvalidateWholeMap
            // call that ClearVxLayers makes.
            _tatukViewer.Unlock(true);
        }
        /// <summary>
        ///     Gets the vx map module path.
        /// </summary>
        public string GetVxMapModulePath()
        {
            // Empty while no project is known. Otherwise a project path P gives P\Module\Map.
            if (Project == null)
                return String.Empty;

            return Path.Combine(Project.Path, "Module\\Map");
        }

        /// <summary>
        ///     Gets the vx map project path.
        /// </summary>
        public string GetVxMapProjectPath()
        {
            if (Project == null)
                return String.Empty;

            // The project file sits inside the map module folder, as
            // P\Module\Map\vxproject.ttkproject. OpenVxMapProject compares this value with the
            // viewer's ProjectName to decide whether to reopen.
            return Path.Combine(Project.Path, "Module\\Map", "vxproject.ttkproject");
        }

        internal void ClearRemediationLayers()
        {
            // The group and every nested sublayer leave the viewer before the group reference is
            // forgotten. Emptying the per-variant cache makes PrepareJobLayer build new groups for
            // the next job positions.
            ClearLayers(RemediationLayer);
            RemediationLayer = null;
            _remediationLayers.Clear();
            SwitchToLegendsLayerMode();
            _tatukViewer.InvalidateWholeMap();
        }

        /// <summary>
        /// Clears a all layers.
        /// </summary>
        /// <param name="layer">The layer.</param>
        private void ClearLayers(TGIS_LayerVector layer)
        {
            // Depth-first: sublayers are removed from the viewer's Items before their parent. A
            // null layer is ignored.
            if (layer != null)
            {
                if (layer.SubLayers != null)
                {
                    foreach (TGIS_LayerVector sublayer in layer.SubLayers)
                    {
                        ClearLayers(sublayer);
                    }
                }

                _tatukViewer.Items.Remove(layer);
            }
        }

        #region Events

        /// <summary>
        ///     Handle actions after entity was selected
        /// </summary>
        private void EntitySelectedInVx(object sender, SelectedEntityEventArgs e)
        {
            // VX's id and type are resolved to the cached GIS object. An unknown id ends the
            // handler with no change to position or selection.
            IGisObject entity = _vxConnector.GetGisObject(e.EntityId, e.EntityType);
            if (entity == null)
                return;

            // Stored even when none of the branches below positions or selects anything.
            _selectedObject = entity;
            
            if (entity is Observation observation)    // no positioning while the latest section measurement is still running
            {
                // Worked example: one measurement at 10:00 that has ended and one at 11:00 with a
                // null EndTime. The 11:00 one is picked and the position stays as it was; once it
                // has an EndTime, SetObservationPosition runs with e.Distance.
                var laststMeasurementTime = _vxConnector.GetGisObjects(EntityType.SectionMeasurement)
                    .OfType<SectionMeasurement>()
                    .OrderByDescending(x => x.MeasurementDate)
                    .FirstOrDefault();

                if (laststMeasurementTime == null || laststMeasurementTime.EndTime != null)
                    SetObservationPosition(observation, e.Distance);
            }
            else if (e.EntityType == EntityType.SectionMeasurement)
            {
                SetSectionMeasurement(entity as SectionMeasurement);
            }
            else if (e.EntityType == EntityType.SectionInspection)
            {
                SetInspectionPosition(entity as SectionInspection, e.Distance);
            }
            else
            {
                // SelectedSection is set before the geometry checks, so it updates even for a
                // section that cannot be drawn.
                if (e.EntityType == EntityType.Section)
                {
                    SelectedSection = (Section)entity;
                }
                
                // Objects with no WKT, no parsed shape or an empty shape stop here without
                // touching the map selection.
                if (entity.ShapeWKT == null || entity.Shape == null || entity.Shape.ShapeState == ShapeState.Empty)
                    return;

                var shape = entity.ExternalItem as TGIS_Shape;
                // While the select-by-attribute form is open, selections from VX leave the map
                // selection alone.
                if (shape == null ||
                    _viewer.SelectByAttributeForm != null)
                    return;

                // The reaction comes from the NetworkMessageAction setting and defaults to
                // rbSelect. Any value other than the three handled ones does nothing.
                var action = _settings["NetworkMessageAction", "rbSelect"];
                switch (action)
                {
                    case "rbFlash":
                        shape.Flash(2);
                        break;
                    case "rbSelect":
                        _viewer.Selection.Select(shape);
                        break;
                    case "rbSelectZoom":
                        _viewer.Selection.SelectAndZoom(shape);
                        break;
                }
            }
        }

        /// <summary>
        ///     set selected SectionMeasurement position into WincanPosition
        /// </summary>
        /// <param name="measurement">The measurement.</param>
        public void SetSectionMeasurement(SectionMeasurement measurement)
        {
            // Uses the last vertex of the measurement's WKT. When no point can be taken, the
            // displayed position is cleared.
            Point3D? point = LineStringShape.GetCoordinatesFromLastPoint(measurement.ShapeWKT);
            if (point == null)
            {
                _viewer.WincanPosition = null;
                return;
            }

            // The point is in the measurement layer's coordinate system and is reprojected into
            // the viewer's before it is shown, so SectionMeasurementLayer must exist at this
            // point.
            _viewer.WincanPosition = this.SectionMeasurementLayer.CS.ToCS(this._tatukViewer.CS, new TGIS_Point(point.Value.X, point.Value.Y));
        }

        /// <summary>
        ///     set selected Inspection position into WincanPosition
        /// </summary>
        /// <param name="inspection">The inspection.</param>
        /// <param name="distance">The distance.</param>
        private void SetInspectionPosition(SectionInspection inspection, double distance)
        {
            // A null inspection short-circuits to null through ?. and clears the position, just
            // like an inspection that yields no point for the distance.
            Point3D? point = inspection?.GetInspectionPosition(distance);
            if (point == null)
            {
                _viewer.WincanPosition = null;
                return;
            }

            // Inspection points are reprojected through ObservationLayer's coordinate system,
            // which, like every VX layer, is created with VxCoordinateSystem.
            _viewer.WincanPosition = ObservationLayer.CS.ToCS(_tatukViewer.CS, new TGIS_Point(point.Value.X, point.Value.Y));
        }

        /// <summary>
        ///     set selected Observation position into WincanPosition
        /// </summary>
        /// <param name="observation">The observation.</param>
        /// <param name="distance">The distance.</param>
        private void SetObservationPosition(Observation observation, double distance)
        {
            // A null result clears the position. That happens when neither the observation's shape
            // nor its inspection supplies a point.
            var point = GetObservationPosition(observation, distance);
            if (point == null)
            {
                _viewer.WincanPosition = null;
                return;
            }

            _viewer.WincanPosition = ObservationLayer.CS.ToCS(_tatukViewer.CS, new TGIS_Point(point.Value.X, point.Value.Y));
        }

        /// <summary>
        ///     Get observation position
        /// </summary>
        /// <param name="observation">The observation.</param>
        /// <param name="distance">The distance.</param>
        private Point3D? GetObservationPosition(Observation observation, double distance)
        {
            Point3D? point = null;

            // A distance of -1 asks for the observation's own stored geometry, and its first point
            // is used when the shape has any. For example, -1 with a one-point shape P gives P,
            // while 12.5 skips this step and calls GetInspectionPosition(12.5).
            if (distance == -1 && (observation.Shape?.Points.Count() ?? 0) > 0)
                point = observation.Shape?.Points.First();

            if (point == null)
                point = _vxConnector.GetInspection(observation.InspectionId)?.GetInspectionPosition(distance);

            return point;
        }

        /// <summary>
        ///     Occurs when data was received from VX.
        /// </summary>
        private void OnReceivedTheme(object sender, ReceivedThemeEventArgs e)
        {
            // The lock keeps the layer name and the theme lines together, so PrepareLayers, which
            // applies pending themes under the same lock, sees both or neither.
            lock (_applyThemeLock)
            {
                // A new theme replaces any theme still pending, whichever layer that one was for.
                _vxThemeStrings = new TStrings();
                foreach (string line in e.ThemeLines)
                    _vxThemeStrings.Add(line);
                _layerToLoadVxTheme = e.LayerName;
                // Applied at once if the target layer already exists; otherwise it stays pending
                // until PrepareLayers retries.
                ApplyVxTheme();
            }
        }

        private void ApplyVxTheme()
        {
            if (_layerToLoadVxTheme == null)
                return;

            // The layer is looked up by Name, and only vector layers can take the theme. A missing
            // or non-vector layer leaves the pending pair in place for a later attempt.
            var vecLayer = _tatukViewer.Get(_layerToLoadVxTheme) as TGIS_LayerVector;
            if (vecLayer != null)
            {
                // The layer's rendering parameters are replaced by the received lines, and the
                // pending pair is then cleared so the theme isn't applied twice.
                vecLayer.ParamsList.LoadFromStrings(_vxThemeStrings);
                _tatukViewer.InvalidateWholeMap();
                _layerToLoadVxTheme = null;
                _vxThemeStrings = null;
            }
        }

        /// <summary>
        ///     Occurs when data was updated from VX.
        /// </summary>
        private void UpdateVxData(object sender, UpdateReadyEventArgs e)
        {
            // Becomes true only for the package that creates the VX layers.
            var isInitPhase = false; 
            var package = e.Package;

            // Counts are logged before the empty check, so empty packages also leave a trace.
            Logger.Get<VxLayersHandler>(VXComponent.MAP).Debug(
                "UpdateVxData package. IsEmpty={0}, Nodes={1}, Sections={2}, Inspections={3}, Observations={4}, NodeInspections={5}, NodeObservations={6}, SectionMeasurements={7}",
                package.IsEmpty,
                package.Nodes.Count,
                package.Sections.Count,
                package.Inspections.Count,
                package.Observations.Count,
                package.NodeInspections.Count,
                package.NodeObservations.Count,
                package.SectionMeasurements.Count);

            if (package.IsEmpty)
                return;

            // The project is handled first because it sets VxCoordinateSystem, which PrepareLayers
            // assigns to every new layer, and because it may open the project file.
            UpdateProject(package.Project);

            // Layers are prepared once per project, since SectionLayer stays non-null until a
            // clear event deletes it. A package without a project while no layers exist leaves
            // every layer reference null, and UpdateShape then returns at its null-layer check for
            // each object.
            if (SectionLayer == null && package.Project != null)
            {
                PrepareLayers(package.Project.Id);
                isInitPhase = true;
                // Snapping targets are refreshed once the layers exist.
                _viewer.MainForm.SetSnappingLayers();
            }

            _tatukViewer.Lock();

            // Each collection is merged into its layer. With addOnlyWithShape, objects without
            // incoming geometry get no placeholder shape, and existing shapes whose geometry
            // became empty are deleted.
            UpdateShapes(package.Nodes, ManholeLayer, _vxConnector.LayerFieldsPovider.NodeShapeFields, addOnlyWithShape: true);
            UpdateShapes(package.Sections, SectionLayer, _vxConnector.LayerFieldsPovider.SectionShapeFields, addOnlyWithShape: true);
            UpdateShapes(package.Inspections, InspectionLayer, _vxConnector.LayerFieldsPovider.InspectionShapeFields, addOnlyWithShape: true);
            UpdateShapes(package.Observations, ObservationLayer, _vxConnector.LayerFieldsPovider.ObservationShapeFields, addOnlyWithShape: true);
            UpdateShapes(package.NodeInspections, ManholeInspectionLayer, _vxConnector.LayerFieldsPovider.NodeInspectionShapeFields, addOnlyWithShape: true);
            UpdateShapes(package.NodeObservations, ManholeObservationLayer, _vxConnector.LayerFieldsPovider.NodeObservationShapeFields, addOnlyWithShape: true);
            // Measurement layer visibility is settled before measurement shapes are written: the
            // layer is shown only with the VX licence and the Show3DMeasurementLayer setting.
            UpdateLayerVisibility(LayerVisibility.MeasurementLayers, WinCan_MapLicence.HaveLiceseFor(Modules.VX) && _viewer.m_Settings["Show3DMeasurementLayer", false]);
            UpdateShapes(package.SectionMeasurements, SectionMeasurementLayer, _vxConnector.LayerFieldsPovider.SectionMeasurementShapeFields, addOnlyWithShape: true);
            // Runs after the node update. Nodes already linked to an imported shape are skipped
            // there.
            UpdateImportedNodeShapes(package.Nodes);

            // The work-orders layer is created lazily, only once a package actually contains
            // geoareas.
            if (package.GeoAreas.Count > 0)
            {
                PrepareGeoareaLayer();
                UpdateShapes(package.GeoAreas, WorkOrdersLayer, _vxConnector.LayerFieldsPovider.GeoareaShapeFields, addOnlyWithShape: true);
            }

            // Job positions may create the remediation group and its per-variant sublayers.
            UpdateJobPositions(package.JobPositions);

            // On the first package the map zooms to the project extent unless ContainsNoVXLayer
            // returns true.
            if (isInitPhase && !_tatukViewer.ContainsNoVXLayer())
                _tatukViewer.VisibleExtent = GetProjectExtent();

            try
            {
                // One Unlock pairs with the Lock above. The loop then releases any lock level
                // still held, since PrepareLayers and other calls lock the viewer too, so the
                // redraw isn't held back.
                _tatukViewer.Unlock();
                while (_tatukViewer.IsLocked)
                    _tatukViewer.Unlock();

                // SuspendLayout and PerformLayout bracket the full invalidate. Any exception from
                // unlocking or redrawing is caught by the empty catch, so the connector's event
                // call returns normally.
                _tatukViewer.SuspendLayout();
                _tatukViewer.InvalidateWholeMap();
                _tatukViewer.PerformLayout();
            }
            catch { }
        }

        private void PerormSelectiveRendering(bool initPhase, DataPackage package)
        {
            // A layout refresh is requested for a first load, a new project, geoareas or job
            // positions. For example, a package with three sections and nothing else gives false.
            bool updateLayoutMode = initPhase ||
                package.Project != null ||
                package.GeoAreas.Count > 0 ||
                package.JobPositions.Count > 0;

            Logger.Get<VxLayersHandler>(VXComponent.MAP).Debug(
                @"Map refresh. InitPhase={0}, RequiresLayoutRefresh={1}, Nodes={2}, Sections={3}, Inspections={4}, Observations={5}, SectionMeasurements={6}",
                initPhase, updateLayoutMode,
                package.Nodes.Count,
                package.Sections.Count,
                package.Inspections.Count,
                package.Observations.Count,
                package.SectionMeasurements.Count);

            if (updateLayoutMode)
                _tatukViewer.SuspendLayout();

            InvalidateUpdatedLayers(package, initPhase);

            if (updateLayoutMode)
                _tatukViewer.PerformLayout();
        }

        /// <summary>
        ///     Invalidates the layers which received updated objects.
        /// </summary>
        /// <param name="package">The data package.</param>
        /// <param name="initPhase">if set to <c>true</c> the whole map is invalidated.</param>
        private void InvalidateUpdatedLayers(DataPackage package, bool initPhase)
        {
            // A first load repaints everything, so per-layer invalidation is skipped.
            if (initPhase)
            {
                _tatukViewer.InvalidateWholeMap();
                return;
            }

            // Only layers whose collections have items get their rendering invalidated; null
            // layers are skipped inside the helper.
            InvalidateLayerIfUpdated(package.Nodes, ManholeLayer);
            InvalidateLayerIfUpdated(package.Sections, SectionLayer);
            InvalidateLayerIfUpdated(package.Inspections, InspectionLayer);
            InvalidateLayerIfUpdated(package.Observations, ObservationLayer);
            InvalidateLayerIfUpdated(package.NodeInspections, ManholeInspectionLayer);
            InvalidateLayerIfUpdated(package.NodeObservations, ManholeObservationLayer);
            InvalidateLayerIfUpdated(package.SectionMeasurements, SectionMeasurementLayer);
            InvalidateLayerIfUpdated(package.GeoAreas, WorkOrdersLayer);

            // A project or job positions switch to a whole-map invalidate. All other packages end
            // with a plain control Invalidate.
            if (package.Project != null || package.JobPositions.Count > 0)
            {
                _tatukViewer.InvalidateWholeMap();
                return;
            }

            _tatukViewer.Invalidate();
        }

        /// <summary>
        ///     Invalidates the layer when there are updated objects.
        /// </summary>
        /// <param name="updatedObjects">The updated objects.</param>
        /// <param name="layer">The layer.</param>
        private static void InvalidateLayerIfUpdated<T>(ICollection<T> updatedObjects, TGIS_LayerVector layer)
        {
            // A layer that is not yet prepared is skipped even when updates arrived for it.
            if (layer != null && updatedObjects.Count > 0)
                layer.InvalidateScope(string.Empty, string.Empty);
        }

        /// <summary>
        /// Gets the project extent.
        /// </summary>
        public TGIS_Extent GetProjectExtent()
        {
            // Manholes take precedence, and sections are used only when the manhole layer has no
            // items. The extent is converted from that layer's coordinate system to the viewer's,
            // and both layers must exist, which holds after PrepareLayers.
            var extent =
                ManholeLayer.Items.Any() ? _tatukViewer.CS.ExtentFromCS(ManholeLayer.CS, ManholeLayer.Extent) :
                _tatukViewer.CS.ExtentFromCS(SectionLayer.CS, SectionLayer.Extent);
            return extent.EnsureExtentIsValid();
        }

        /// <summary>
        ///     update Remediations layers
        /// </summary>
        /// <param name="jobPositions">The job positions.</param>
        private void UpdateJobPositions(IEnumerable<JobPosition> jobPositions)
        {
            // Without job positions no remediation group is created.
            if (!jobPositions.Any())
                return;

            // The existing group is reused (clearExisting is false). Otherwise a new group is
            // created, added to the viewer and switches the legend to group mode.
            var remediationLayer = PrepareRemediationLayer(false);

            foreach (var jobPosition in jobPositions)
            {
                try
                {
                    // Each job position goes to the point or line layer of its variant group. A
                    // failure for one position is logged and the others still load.
                    var layer = PrepareJobLayer(jobPosition);

                    UpdateShape(jobPosition, layer, _vxConnector.LayerFieldsPovider.RemediationShapeFields, addOnlyWithShape: true);
                }
                catch (Exception ex)
                {
                    _logger.Error($"Error while updating shape for {jobPosition.Key} with id {jobPosition.Id}", ex);
                }
            }

            // Remediation theme files are loaded from the current project theme path once all
            // positions are placed.
            _viewer.MainForm.WinCanLayer.LoadRemediationLayers(ProjectThemePath, remediationLayer);
        }

        /// <summary>
        ///     Delete map shape object for deleted entities
        /// </summary>
        private void OnDeletedEntites(object sender, DeletedEntitiesEventArgs e)
        {
            // Entities without a map shape still have their link cleared.
            foreach (var entity in e.DeletedEntities)
            {
                var shape = entity.ExternalItem as TGIS_Shape;
                if (shape != null)
                {
                    // For nodes, the matching imported shape is removed first, looked up by the
                    // uid of the node's imported shape.
                    RemoveOriginalNode(entity);
                    shape.Delete();
                }
                // With the link cleared, a later update of the same object creates a new shape in
                // UpdateShape instead of reaching the deleted one.
                entity.ExternalItem = null;
            }

            // One whole-map invalidate follows the whole batch of deletions.
            _tatukViewer.InvalidateWholeMap();
        }

        private void RemoveOriginalNode(IGisObject entity)
        {
            // Only nodes own an imported shape; other entity types pass through unchanged.
            if (entity.EntityType == EntityType.Node)
            {
                var node = entity as Node;
                if (node != null)
                {
                    // The imported layer is searched by the uid of the node's imported shape.
                    var importedShape = node.ExternalImportedItem;
                    // When the node has an imported shape, ManholeOriginalLayer is dereferenced.
                    // UpdateImportedNodeShapes, the only writer of ExternalImportedItem in this
                    // class, always adds those shapes to that layer.
                    var originalShape = importedShape == null ? null : ManholeOriginalLayer.GetShape(importedShape.Uid);
                    // A shape already marked deleted is left alone, and the node's links then stay
                    // as they are.
                    if (originalShape != null && !originalShape.IsDeleted)
                    {
                        // The shape is deselected before it is deleted, and the delete is applied
                        // to the editable shape that MakeEditable returns.
                        ManholeOriginalLayer.Deselect(originalShape.Uid);
                        var editableShape = originalShape.MakeEditable();
                        // TagPointer is cleared so the deleted shape no longer leads back to its
                        // ImportedNode object.
                        editableShape.TagPointer = null;
                        editableShape.Delete();

                        node.ExternalImportedItem = null;
                        // ExternalItemId is written both by UpdateShape and by
                        // UpdateImportedNodeShapes, and it is reset to 0 here.
                        node.ExternalItemId = 0;
                    }
                }
            }
        }

        /// <summary>
        ///     Shows or hides the layers of the given visibility group.
        /// </summary>
        /// <param name="layerVisibility">The layer group.</param>
        /// <param name="isVisible">if set to <c>true</c> the layers are shown.</param>
        private void UpdateLayerVisibility(LayerVisibility layerVisibility, bool isVisible)
        {
            // While VX is disconnected, visibility requests are not applied to the map.
            if (!_vxConnector.IsConnected)
                return;

            _tatukViewer.Lock();

            // An unhandled group leaves the array empty, which leads to the early unlock below.
            var layers = new TGIS_LayerVector[0];
            switch (layerVisibility)
            {
                case LayerVisibility.NodeDetailLayers:
                    layers = new[] { ManholeInspectionLayer, ManholeObservationLayer, ManholePartsLayer };
                    break;
                case LayerVisibility.MeasurementLayers:
                    layers = new[] { SectionMeasurementLayer };
                    break;
                case LayerVisibility.OriginalManholesLayer:
                    layers = new[] { ManholeOriginalLayer };
                    // Listeners hear about the imported-manholes toggle even when no layer needs
                    // to move.
                    OriginalManholesLayerVisibilityChanged?.Invoke(this, isVisible);
                    break;
            }

            // When showing, only existing layers not yet in the viewer are added; when hiding,
            // only layers present are removed, so repeating a call changes nothing. For example,
            // showing NodeDetailLayers while ManholePartsLayer is already in the viewer adds only
            // the inspection and observation layers.
            var layersToAdd = isVisible
                ? layers.Where(layer => layer != null && !_tatukViewer.Items.Contains(layer)).ToArray()
                : Array.Empty<TGIS_LayerVector>();
            var layersToRemove = isVisible
                ? Array.Empty<TGIS_LayerVector>()
                : layers.Where(layer => layer != null && _tatukViewer.Items.Contains(layer)).ToArray();

            // Nothing to change: the viewer is unlocked and no redraw happens.
            if (layersToAdd.Length == 0 && layersToRemove.Length == 0)
            {
                _tatukViewer.Unlock();
                return;
            }

            if (isVisible)
                layersToAdd.ForEach(layer => _tatukViewer.Add(layer));
            else
                layersToRemove.ForEach(layer => _tatukViewer.Items.Remove(layer));

            // Unlock, the double invalidate and the legend refresh run only while the viewer still
            // holds items.
            if (_tatukViewer.Items.Count > 0)
            {
                _tatukViewer.Unlock();
                _tatukViewer.InvalidateWholeMap();
                _tatukViewer.InvalidateWholeMap();
                _viewer.Legend.Invalidate();
            }
        }
        #endregion

        /// <summary>
        ///     Gets or sets the project theme path.
        /// </summary>
        /// <value>
        ///     The project theme path.
        /// </value>
        public string ProjectThemePath { get; set; }

        /// <summary>
        ///     Gets the selected section.
        /// </summary>
        /// <value>
        ///     The selected section.
        /// </value>
        public Section SelectedSection { get; private set; }

        /// <summary>
        ///     Gets the vx project.
        /// </summary>
        /// <value>
        ///     The vx project.
        /// </value>
        public Project Project { get; private set; }

        /// <summary>
        ///     Gets the vx coordinate system.
        /// </summary>
        /// <value>
        ///     The vx coordinate system.
        /// </value>
        public TGIS_CSCoordinateSystem VxCoordinateSystem { get; internal set; }

        /// <summary>
        ///     Gets or sets the filter fromVx.
        /// </summary>
        /// <value>
        ///     The filter fromVx.
        /// </value>
        public FilterFromVx FilterFromVX { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether a non VX layer has unsaved changes.
        ///     Saves the project when the viewer uses the project file and nothing is pending.
        /// </summary>
        public bool HaveChanges
        {
            get
            {
                // WinCan layers, including sublayers under a WinCan parent, are not checked. The
                // first other layer whose MustSave is true makes the result true at once, and
                // nothing is saved in that case.
                foreach (TGIS_LayerAbstract layerObj in _tatukViewer.Items)
                {
                    var layer = layerObj as TGIS_Layer;
                    if (layer != null && !IsWinCanLayer(layer) && layer.MustSave())
                        return true;
                }

                // Reading this property can therefore write the project file. The cast requires
                // ProjectFile to be a TGIS_Config.
                if (((TGIS_Config)_tatukViewer.ProjectFile).FileName == _tatukViewer.ProjectName)
                    _tatukViewer.SaveProject();

                return false;
            }
        }

        #region Layers

        /// <summary>
        ///     Gets the manhole layer.
        /// </summary>
        /// <value>
        ///     The manhole layer.
        /// </value>
        public TGIS_LayerVector ManholeLayer { get; private set; }

        /// <summary>
        ///     Gets the manhole original layer.
        /// </summary>
        /// <value>
        ///     The manhole original layer.
        /// </value>
        public TGIS_LayerVector ManholeOriginalLayer { get; private set; }

        /// <summary>
        ///     Gets the manhole parts layer.
        /// </summary>
        /// <value>
        ///     The manhole parts layer.
        /// </value>
        public TGIS_LayerVector ManholePartsLayer { get; private set; }

        /// <summary>
        ///     Gets the manhole inspection layer.
        /// </summary>
        /// <value>
        ///     The manhole inspection layer.
        /// </value>
        public TGIS_LayerVector ManholeInspectionLayer { get; private set; }

        /// <summary>
        ///     Gets the manhole Observation layer.
        /// </summary>
        /// <value>
        ///     The manhole Observation layer.
        /// </value>
        public TGIS_LayerVector ManholeObservationLayer { get; private set; }

        /// <summary>
        ///     Gets the section Measurement layer.
        /// </summary>
        /// <value>
        ///     The section Measurement layer.
        /// </value>
        public TGIS_LayerVector SectionMeasurementLayer { get; private set; }

        /// <summary>
        ///     Gets the observation layer.
        /// </summary>
        /// <value>
        ///     The observation layer.
        /// </value>
        public TGIS_LayerVector ObservationLayer { get; private set; }

        /// <summary>
        ///     Gets the section layer.
        /// </summary>
        /// <value>
        ///     The section layer.
        /// </value>
        public TGIS_LayerVector SectionLayer { get; private set; }

        /// <summary>
        /// Gets the workorders layer.
        /// </summary>
        public TGIS_LayerVector WorkOrdersLayer { get; private set; }

        /// <summary>
        ///     Gets the inspection layer.
        /// </summary>
        /// <value>
        ///     The inspection layer.
        /// </value>
        public TGIS_LayerVector InspectionLayer { get; private set; }

        /// <summary>
        ///     Gets or sets the upper remediations layer group.
        /// </summary>
        /// <value>
        ///     The remediation layer.
        /// </value>
        private TGIS_LayerVector RemediationLayer { get; set; }

        #endregion

        #region Layer Captions

        /// <summary>
        ///     Gets the section layer caption.
        /// </summary>
        public static string SectionLayerCaption
        {
            // Rebuilt on every read from the layer prefix and the translated name, so a language
            // change shows on the next read.
            get { return WinCan_Settings.WinCanLayerPrefix + " " + Translation.Txt(CLASS_NAME, "SectionAndLateralLayerName", "Sections & Laterals"); }
        }

        /// <summary>
        ///     Gets the section inspection layer caption.
        /// </summary>
        public static string SectionInspectionLayerCaption
        {
            get { return WinCan_Settings.WinCanLayerPrefix + " " + Translation.Txt(CLASS_NAME, "InspectionLayerName", "Inspections"); }
        }

        /// <summary>
        ///     Gets the section observation layer caption.
        /// </summary>
        public static string SectionObservationLayerCaption
        {
            get { return WinCan_Settings.WinCanLayerPrefix + " " + Translation.Txt(CLASS_NAME, "ObservationLayerName", "Observations"); }
        }

        /// <summary>
        ///     Gets the node layer caption.
        /// </summary>
        public static string NodeLayerCaption
        {
            get { return WinCan_Settings.WinCanLayerPrefix + " " + Translation.Txt(CLASS_NAME, "NodeLayerName", "Nodes"); }
        }

        /// <summary>
        ///     Gets the imported node layer caption.
        /// </summary>
        public static string NodeOriginalLayerCaption
        {
            get { return WinCan_Settings.WinCanLayerPrefix + " " + Translation.Txt(CLASS_NAME, "NodeOriginalLayerName", "Imported Nodes"); }
        }

        /// <summary>
        ///     Gets the node inspection layer caption.
        /// </summary>
        public static string NodeInspectionLayerCaption
        {
            get { return WinCan_Settings.WinCanLayerPrefix + " " + Translation.Txt(CLASS_NAME, "NodeInspectionLayerName", "Node Inspections"); }
        }

        /// <summary>
        ///     Gets the node observation layer caption.
        /// </summary>
        public static string NodeObservationLayerCaption
        {
            get { return WinCan_Settings.WinCanLayerPrefix + " " + Translation.Txt(CLASS_NAME, "NodeObservationLayerName", "Node Observations"); }
        }

        /// <summary>
        ///     Gets the section measurement layer caption.
        /// </summary>
        public static string SectionMeasurementLayerCaption
        {
            get { return WinCan_Settings.WinCanLayerPrefix + " " + Translation.Txt(CLASS_NAME, "SectionMeasurementLayerName", "Section Measurements"); }
        }

        /// <summary>
        ///     Gets the remediation layer caption.
        /// </summary>
        public static string RemediationLayerCaption
        {
            get { return WinCan_Settings.WinCanLayerPrefix + " " + Translation.Txt(CLASS_NAME, "RemediationsLayers", "Remediations Layers"); }
        }

        /// <summary>
        ///     Gets the work order layer caption.
        /// </summary>
        public static string WorkOrderLayerCaption
        {
            // Unlike the other captions, this text doesn't go through Translation and no space is
            // put after the prefix.
            get { return WinCan_Settings.WinCanLayerPrefix + "Work Order"; }
        }

        /// <summary>
        ///     Gets the node parts layer caption.
        /// </summary>
        public static string NodePartsLayerCaption
        {
            get { return WinCan_Settings.WinCanLayerPrefix + " " + Translation.Txt(CLASS_NAME, "NodePartLayerName", "Node Parts"); }
        }

        #endregion

        #region Remediation Layer

        /// <summary>
        ///     The remediation layers dictionaroy. Maps remediation variant (as shown in the job position) to remediation layers
        ///     and the group layer.
        /// </summary>
        private Dictionary<string, RemediationLayer> _remediationLayers { get; }

        #endregion

        #region Prepare Layers

        /// <summary>
        ///     Prepare layers for data
        /// </summary>
        private void PrepareLayers(Guid projectId)
        {
            // Creation order is fixed here, but layers only enter the viewer in AddLayers.
            // Creation uses the current VxCoordinateSystem and reads settings files from the
            // current ProjectThemePath.
            try
            {
                _tatukViewer.Lock();

                PrepareSectionLayer(false);
                PrepareManholeOriginalLayer(false);
                PrepareSectionMeasurementLayer(false);
                PrepareManholeLayer(false);
                PrepareInspectionLayer(false);
                PrepareObservationLayer(false);
                PrepareManholeInspectionLayer(false);
                PrepareManholeObservationLayer(false);
                PrepareManholePartsLayer(false);

                AddLayers(projectId);
                // A theme received before the layers existed is applied now, under the same lock
                // OnReceivedTheme uses.
                lock (_applyThemeLock)
                {
                    ApplyVxTheme();
                }
            }
            finally
            {
                // Runs even if preparation threw. The imported-manholes layer, which AddLayers
                // always adds, stays only when ShowOriginalManholeLayer is true, and the viewer is
                // then unlocked.
                SwitchVisibilityOfManholeOriginalLayer(_settings["ShowOriginalManholeLayer", false]);
                _tatukViewer.Unlock();
            }
        }

        private void AddLayers(Guid projectId)
        {
            // These five layers are always added, in array order.
            new[] { SectionLayer, InspectionLayer, ObservationLayer, ManholeLayer, ManholeOriginalLayer }
                .ForEach(l => _tatukViewer.Add(l));
            // The node detail layers are added only when ShowManholeDetailLayers exists and equals
            // true ignoring case; a missing key counts as false.
            if (!_viewer.m_Settings.ContainsKey("ShowManholeDetailLayers") ? false :
                _viewer.m_Settings["ShowManholeDetailLayers"].ToLower() == "true")
                new[] { ManholeInspectionLayer, ManholeObservationLayer, ManholePartsLayer }
                        .ForEach(l => _tatukViewer.Add(l));

            // The measurement layer needs the VX licence.
            if (WinCan_MapLicence.HaveLiceseFor(Modules.VX))
                _tatukViewer.Add(SectionMeasurementLayer);

            // Every WinCan layer in the viewer, including ones loaded from the project file, takes
            // the VX coordinate system. The viewer's own CS follows only if at least one such
            // layer was found.
            bool csChange = false;
            foreach (TGIS_LayerAbstract layerObj in _tatukViewer.Items)
            {
                var layer = layerObj as TGIS_Layer;
                if (layer != null && IsWinCanLayer(layer))
                {
                    layer.CS = VxCoordinateSystem;
                    csChange = true;
                }
            }
            // Saved parameter lists are loaded after the layers are in the viewer: first from the
            // project extension, then from temporary storage keyed by the project id, so the
            // temporary lists are applied last.
            _viewer.MainForm.WinCanLayer.LoadVxLayersParamsListFromWinCanProjectExt();
            _viewer.MainForm.WinCanLayer.ParamsManager.LoadVxLayersParamsListFromTmp(projectId);
            if (csChange)
                _tatukViewer.CS = VxCoordinateSystem;
        }

        #endregion

        #region Vx Project

        /// <summary>
        ///     Update project data
        /// </summary>
        /// <param name="project">The project.</param>
        public void UpdateProject(Project project)
        {
            // A package without a project leaves Project and the coordinate system unchanged.
            if (project == null)
                return;

            Project = project;
            // A non-blank CS string is parsed and pushed to the viewer and to every WinCan vector
            // layer before the project file is considered.
            if (!String.IsNullOrWhiteSpace(project.CoordinateSystem))
            {
                VxCoordinateSystem = GetCoordinateSystem(project.CoordinateSystem);
                _tatukViewer.CS = VxCoordinateSystem;
                UpdateVxLayersCoordinateSystem();
            }

            // The project file is opened only while the viewer has no items, for example after
            // ClearVxLayersData.
            if (_tatukViewer.Items.Count == 0)
                OpenVxMapProject(project);

            // Without a CS from VX, the local VX CS is reset and SetVxProjectCoordinateSystem
            // proposes a default, a layer's CS or the user's choice to VX.
            if (String.IsNullOrWhiteSpace(project.CoordinateSystem))
            {
                VxCoordinateSystem = null;
                SetVxProjectCoordinateSystem();
            }

            ProjectObjectChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        ///     Opens the vx map project.
        /// </summary>
        /// <param name="project">The project.</param>
        private void OpenVxMapProject(CDLAB.WinCan.SDK.GIS.Model.Project project)
        {
            string projectFile = GetVxMapProjectPath();
            // Reopens when the viewer shows a different project file, the file doesn't exist yet,
            // or the manhole layer hasn't been built.
            if (projectFile != _tatukViewer.ProjectName || !File.Exists(projectFile) || ManholeLayer == null)
            {
                _tatukViewer.Parent.FindForm().Text = @"WinCan Map - " + project?.Key;
                // Picks a theme package from the VX template while no custom theme path is set.
                // LoadProjectTheme may override it after the file is opened.
                DefaultTemplateTheme();
                TGIS_CSCoordinateSystem csAs = VxCoordinateSystem;
                // A new file falls back to the helper's default CS when VX gave none or the WKT
                // reads 0 or UNKNOWN.
                if (csAs == null || csAs.FullWKT == "0" || csAs.FullWKT == "UNKNOWN")
                    csAs = CoordinateSystemHelper.GetDefaultCoordinateSystem();

                if (!File.Exists(projectFile))
                    CreateProjectFile(projectFile, csAs);

                try
                {
                    // From here csAs holds the viewer's CS from before Open, and the finally block
                    // restores it if the opened project leaves the viewer with EPSG 0.
                    csAs = _tatukViewer.CS;
                    _tatukViewer.Open(projectFile);
                    LoadProjectTheme();
                    _viewer.OpenWinCanProjectExtensions();
                    _viewer.ResolveProjectWMTSLayers(projectFile);
                }
                catch (EGIS_Exception ex)
                {
                    // TatukGIS exceptions while opening are logged and not rethrown; other
                    // exception types propagate after the finally block.
                    clsLogging.WriteException(enmClassTypes.VX, CLASS_NAME, MethodBase.GetCurrentMethod().Name, "", ex);
                }
                finally
                {
                    if (_tatukViewer.CS.EPSG == 0)
                        _tatukViewer.CS = csAs;
                }
                // Every layer now in the viewer, whether it came from the project file or from a
                // plan import, is passed to AddWinCanObjectList.
                if (_tatukViewer.Items.Count > 0)
                {
                    for (Int32 i = 0; i < _tatukViewer.Items.Count; i++)
                    {
                        var layer = (TGIS_Layer)_tatukViewer.Items[i];
                        _viewer.AddWinCanObjectList(layer);
                    }
                }
            }
        }

        private void LoadProjectTheme()
        {
            // Reads the ProjectTheme entry from the WinCanMap section of the opened configuration;
            // an empty or missing entry keeps the current path.
            var config = (TGIS_Config)_tatukViewer.ProjectFile;
            config.Section = "WinCanMap";

            string themePath = config.ReadString("ProjectTheme", string.Empty);
            if (!string.IsNullOrEmpty(themePath))
            {
                ProjectThemePath = themePath;
            }
        }

        /// <summary>
        ///     Sets the vx project coordinate system.
        /// </summary>
        private void SetVxProjectCoordinateSystem()
        {
            // Runs only while no VX coordinate system is known.
            if (VxCoordinateSystem != null)
                return;

            TGIS_CSCoordinateSystem cs = null;
            var defaultCS = CoordinateSystemHelper.GetDefaultCoordinateSystem();
            // A configured default CS is sent to VX straight away, without a dialog, and
            // VxCoordinateSystem is not set here in that case.
            if (defaultCS != null)
            {
                UpdateCoodinateSystemForVxProject(defaultCS);
                return;
            }
            else
            {
                // Otherwise the first viewer layer with a non-zero EPSG code supplies the
                // proposal.
                cs = GetActiveCS();
            }

            // With the wizard off, that layer CS is sent without asking; if no layer had one,
            // nothing is sent.
            if (!IsSetShowWizard())
            {
                if (cs != null)
                    UpdateCoodinateSystemForVxProject(cs);
                return;
            }

            string caption = Translation.Txt(CLASS_NAME, "HeaderSelectCoordianteSystem", "Please select coordinate system");
            // The dialog starts from the layer CS or from nothing. On OK the choice is sent before
            // VxCoordinateSystem is set, because UpdateCoodinateSystemForVxProject only sends a CS
            // that differs from VxCoordinateSystem. Cancel changes nothing.
            var result = CoordinateSystemDialogWrapper.ShowCoordinateSystemDialog(cs, caption, _viewer.MainForm);
            if (result.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                var selectedCS = result.CoordinateSystem;
                UpdateCoodinateSystemForVxProject(selectedCS);
                VxCoordinateSystem = selectedCS;
                if (result.SetAsDefaultCoordinateSystem)
                {
                    CoordinateSystemHelper.SetDefaultCoordinateSystem(selectedCS);
                }
            }
        }

        private TGIS_CSCoordinateSystem GetActiveCS()
        {
            // Layers are scanned in viewer order, and a layer without a CS counts as EPSG 0 and is
            // skipped.
            foreach (TGIS_LayerAbstract layerObj in _tatukViewer.Items)
            {
                TGIS_LayerVector layer = layerObj as TGIS_LayerVector;
                if (layer != null)
                {
                    int epsg = layer.CS?.EPSG ?? 0;
                    if (epsg != 0)
                        return layer.CS;
                }
            }
            return null;

        }

        /// <summary>
        ///     Create project file on a specified path
        /// </summary>
        /// <param name="projectPath">The project path.</param>
        /// <param name="cs">coordinate system</param>
        private void CreateProjectFile(string projectPath, TGIS_CSCoordinateSystem cs)
        {
            // With the wizard on, the user confirms the coordinate system and can choose plan
            // files before the file is written. Otherwise the current viewer state is saved as it
            // is.
            if (IsSetShowWizard())
            {
                using (var dlg = new VXInitProjectDialog())
                {
                    dlg.MapViewer = _viewer;
                    dlg.ProjectFilePath = projectPath;
                    dlg.CS = cs;
                    dlg.ShowDialog();
                    // A changed CS is sent to VX before VxCoordinateSystem is updated, for the
                    // same reason as in SetVxProjectCoordinateSystem.
                    if (dlg.CS != VxCoordinateSystem)
                    {
                        UpdateCoodinateSystemForVxProject(dlg.CS);
                        VxCoordinateSystem = dlg.CS;
                    }
                    this._tatukViewer.CS = cs;
                    AddPlan(dlg);
                }
            }

            // The project file is written at the given path whatever the dialog outcome, and
            // OpenVxMapProject then opens it.
            this._tatukViewer.SaveProjectAs(projectPath);
        }

        /// <summary>
        ///     Add plan to vxlayer
        /// </summary>
        /// <param name="dialog">The project dialog.</param>
        private void AddPlan(VXInitProjectDialog dialog)
        {
            var planFiles = dialog.PlanFiles;
            // A dialog without plan files leaves the existing layers alone.
            if (planFiles == null)
                return;

            if (_tatukViewer.Items.Count > 0)
            {
                // Layers are deleted from the last index down, so the indices still to visit stay
                // valid while items disappear.
                for (int i = _tatukViewer.Items.Count; i > 0; i--)
                {
                    ((_tatukViewer.Items[i - 1]) as TGIS_Layer).DeleteLayer();
                }
            }

            // Copies go into the map module folder and the layers are built from those copies;
            // otherwise layers refer to the chosen files where they are.
            if (dialog.CopyPlanFile)
            {
                try
                {
                    // The loading box is closed in finally even when a copy or import fails.
                    LoadingBoxGateway.Show(_viewer.MainForm, Translation.Txt(CLASS_NAME, "msqCopingPlan", "Copping plan"), 0);

                    var vxMapModulePath = GetVxMapModulePath();
                    foreach (string file in planFiles)
                    {
                        if (File.Exists(file))
                        {
                            FileInfo fi = new FileInfo(file);
                            if (fi.Extension.ToLower() == ".shp")
                            {
                                // A shapefile is copied with its companion files. For plan.shp the
                                // name minus its last three characters plus * gives plan.*, so
                                // plan.dbf, plan.shx and the rest go along. fi then switches to
                                // the copied .shp, so the layer is built from the copy.
                                foreach (var f in fi.Directory.GetFiles(fi.Name.Substring(0, fi.Name.Length - 3) + "*"))
                                {
                                    // Files that already exist in the module folder are
                                    // overwritten.
                                    var ff = f.CopyTo(Path.Combine(vxMapModulePath, f.Name), true);
                                    if (ff.Name == fi.Name)
                                        fi = ff;
                                }
                            }
                            else
                            {
                                fi = fi.CopyTo(Path.Combine(vxMapModulePath, fi.Name), true);
                            }

                            // A null result becomes an exception. In this branch the catch below
                            // logs it, and no further files are processed.
                            TGIS_Layer layerNew = TGIS_Utils.GisCreateLayer(null, fi.FullName);
                            if (layerNew == null)
                                throw new Exception(Translation.Txt(CLASS_NAME, "FailedToImportProject", "Failed importing project on shape file {0}", fi.FullName));
                            _tatukViewer.Add(layerNew);
                        }
                    }
                }
                catch (Exception ex)
                {
                    clsLogging.WriteException(enmClassTypes.VX, CLASS_NAME, MethodBase.GetCurrentMethod().Name, "", ex);
                }
                finally
                {
                    LoadingBoxGateway.Close();
                }
            }
            else
            {
                foreach (string file in planFiles)
                {
                    if (File.Exists(file))
                    {
                        // In this branch the exception for an unreadable file is not caught and
                        // leaves AddPlan.
                        TGIS_Layer layerNew = TGIS_Utils.GisCreateLayer(null, file);
                        if (layerNew == null)
                            throw new Exception(Translation.Txt(CLASS_NAME, "FailedToImportProject", "Failed importing project on shape file {0}", file));
                        _tatukViewer.Add(layerNew);
                    }
                }
            }

            // Zooms to the combined extent of the imported plan layers.
            _tatukViewer.FullExtent();
        }

        private void DefaultTemplateTheme()
        {
            // Runs only while no custom theme is set, meaning the path is empty or is the base
            // theme folder itself.
            if (!string.IsNullOrEmpty(ProjectThemePath) && ProjectThemePath != WinCan_Settings.ThemeFolder)
                return;

            var templateName = this._vxConnector.LayerFieldsPovider.TemplateName;
            var catalogName = this._vxConnector.LayerFieldsPovider.CatalogName;

            // Without a template name there is nothing to match against.
            if(templateName == null)
                return;

            var themeName = GetThemeName();
            // If the current theme's name already appears in the template or catalog name, the
            // current theme is kept.
            if (templateName.ContainsCaseLess(themeName))
                return;

            if (catalogName != null && catalogName.ContainsCaseLess(themeName))
                return;

            // Otherwise the first installed package whose name appears, ignoring case, in the
            // template or catalog name becomes the project theme, and without a match the path is
            // unchanged. For example, template City Sewer with a package named Sewer selects
            // ThemeFolder\Sewer.
            var themesPackage = ThemeManager.GetThemesPackage();

            foreach (string package in themesPackage)
            {
                if (templateName.ContainsCaseLess(package) || catalogName.ContainsCaseLess(package))
                {
                    ProjectThemePath = Path.Combine(WinCan_Settings.ThemeFolder, package);
                    break;
                }
            }
        }

        private string GetThemeName()
        {
            // Examples: X\Themes\Sewer gives Sewer, X\Themes gives Default, and a path without a
            // backslash is returned whole.
            if (string.IsNullOrWhiteSpace(ProjectThemePath))
                return string.Empty;

            var slashIndex = ProjectThemePath.LastIndexOf('\\');
            if (slashIndex < 0)
                return ProjectThemePath;

            // Always true once a backslash was found, so a trailing backslash yields an empty
            // name.
            if (slashIndex < ProjectThemePath.Length)
            {
                string themeName = ProjectThemePath.Substring(slashIndex + 1);
                if (themeName == "Themes")
                    return "Default";
                return themeName;
            }

            return string.Empty;
        }

        /// <summary>
        ///     Update vx layers coordinate systems
        /// </summary>
        private void UpdateVxLayersCoordinateSystem()
        {
            // Only vector layers that count as WinCan layers are changed; foreign layers keep
            // their own CS.
            foreach (TGIS_LayerAbstract layerObj in _tatukViewer.Items)
            {
                var layer = layerObj as TGIS_LayerVector;
                if (layer != null && IsWinCanLayer(layer))
                {
                    layer.CS = VxCoordinateSystem;
                }
            }
        }

        #endregion

        #region Update Shape

        /// <summary>
        ///   Gets the selected sections shapes.
        /// </summary>
        /// <returns>
        ///   <see cref="List" /> of sections.
        /// </returns>
        internal List<TGIS_Shape> GetSelectedSectionsShapes()
        {
            // Gives an empty list when there is no section layer. Only selected shapes whose
            // TagPointer is a Section are included.
            return SectionLayer?.Items.Where(secItem => secItem.IsSelected && secItem.TagPointer is Section).ToList() ?? new List<TGIS_Shape>();
        }

        /// <summary>
        ///   Sends a changed coordinate system of the project to VX.
        /// </summary>
        /// <param name="cs">The coordinate system.</param>
        internal void UpdateCoodinateSystemForVxProject(TGIS_CSCoordinateSystem cs)
        {
            // Nothing is sent when the CS equals the current VX one or VX is disconnected. The
            // message uses the WKT: prefix that GetCoordinateSystem parses when it comes back.
            if (VxCoordinateSystem != cs && _vxConnector.IsConnected)
                _vxConnector.UpdateProjectCoordinateSystem("WKT:" + cs?.FullWKT);
        }

        /// <summary>
        /// Updates shapes.
        /// </summary>
        /// <param name="gisObjects">The gis objects.</param>
        /// <param name="layer">The layer.</param>
        /// <param name="shapeFields">The shape fields.</param>
        /// <param name="addOnlyWithShape">When true, skips creating new shapes for objects without shape data.</param>
        private void UpdateShapes(IEnumerable<IGisObject> gisObjects, TGIS_LayerVector layer, List<ShapeFieldDefinition> shapeFields, bool addOnlyWithShape = false)
        {
            // Objects are updated one by one. An exception is logged with the object's key and id,
            // and the loop continues.
            foreach (var gisObject in gisObjects)
            {
                try
                {
                    UpdateShape(gisObject, layer, shapeFields, addOnlyWithShape);
                }
                catch (Exception ex)
                {
                    _logger.Error($"Error while updating shape for {gisObject.Key} with id {gisObject.Id}", ex);
                }
            }
        }

        /// <summary>
        /// Places new shape points to the original shape.
        /// </summary>
        /// <param name="originalShape">Original shape.</param>
        /// <param name="shapePoints">New shape points.</param>
        public void UpdateShapePoints(TGIS_Shape originalShape, List<TGIS_Point> shapePoints)
        {
            // Null or empty input leaves the shape untouched.
            if (originalShape == null)
                return;

            if (shapePoints == null)
                return;

            if (!shapePoints.Any())
                return;

            _tatukViewer.Lock();
            // Reset drops the existing geometry, and one new part takes all points in list order,
            // so a multi-part shape becomes single-part.
            originalShape.Reset();
            originalShape.AddPart();

            shapePoints.ForEach(p => originalShape.AddPoint(p));

            _tatukViewer.Unlock();
            // As in UpdateVxData, Unlock repeats until no lock level remains, and then the map is
            // redrawn.
            while (_tatukViewer.IsLocked)
                _tatukViewer.Unlock();

            _tatukViewer.SuspendLayout();
            _tatukViewer.InvalidateWholeMap();
            _tatukViewer.InvalidateWholeMap();
            _tatukViewer.PerformLayout();
        }

        /// <summary>
        /// Places new shape points to the original shape.
        /// </summary>
        /// <param name="originalShape">Original shape.</param>
        /// <param name="shapePoints">New shape points.</param>
        public void UpdateShape(TGIS_Shape originalShape, List<TGIS_Point3D> shapePoints)
        {
            if (originalShape == null)
                return;

            if (shapePoints == null)
                return;

            if (!shapePoints.Any())
                return;

            _tatukViewer.Lock();

            var wasShapeSelected = false;

            // The current WKT supplies the geometry type and the measurement setting, so the new
            // points keep the shape's kind.
            var shapeWKT = ShapeWKT.Parse(originalShape.ExportToWKT());
            // This early return unlocks the viewer before leaving.
            if(shapeWKT == null)
            {
                _logger.Error("Cannot parse wkt of shape to valid shape. WKT: " + originalShape.ExportToWKT());
                _tatukViewer.Unlock();
                return;
            }

            // For example, a LINESTRING with new points (0,0,0) and (5,5,1) becomes a LINESTRING
            // WKT built from those two points, with the original measurement setting.
            var shapeWKTStr = ShapeWKT.ToWKTString(
                shapePoints.Select(x => new Point3D(x.X, x.Y, x.Z)).ToList(), 
                shapeWKT.WKTType, 
                shapeWKT.Measurement);

            // A single NaN coordinate discards the whole WKT.
            if (shapeWKTStr != null && shapeWKTStr.Contains("NaN"))
                shapeWKTStr = null;

            var originalShp = originalShape;
            // When parsing fails or gives the same type, the existing shape is reloaded in place.
            // A different type is added to the layer as a new shape, the fields are copied over
            // and the old shape is deleted.
            var tmpShp = WinCan_WKT.GetShapeFromWKT(shapeWKTStr);
            if (tmpShp == null || tmpShp.GetType() == originalShp.GetType())
            {
                originalShp.LoadShapeFromWkt(shapeWKTStr);
            }
            else //new type of shape
            {
                tmpShp = originalShp.Layer.AddShape(tmpShp);
                tmpShp.CopyFields(originalShp);

                // Selection is carried over only in the replacement branch, because the new shape
                // is a different object.
                wasShapeSelected = originalShp.IsSelected;
                originalShp.Delete();
                originalShp = tmpShp;
            }

            if (wasShapeSelected)
            {
                _selection.AddToSelection(originalShp);
            }

            _tatukViewer.Unlock();
            while (_tatukViewer.IsLocked)
                _tatukViewer.Unlock();

            _tatukViewer.SuspendLayout();
            _tatukViewer.InvalidateWholeMap();
            _tatukViewer.InvalidateWholeMap();
            _tatukViewer.PerformLayout();
        }

        /// <summary>
        /// Updates the shape.
        /// </summary>
        /// <param name="gisObject">The gis object.</param>
        /// <param name="layer">The layer.</param>
        /// <param name="shapeFields">The shape fields.</param>
        /// <param name="addOnlyWithShape">When true, skips creating a shape for gisObjects without incoming shape data.</param>
        private void UpdateShape(IGisObject gisObject, TGIS_LayerVector layer, List<ShapeFieldDefinition> shapeFields, bool addOnlyWithShape = false)
        {
            // Without a prepared layer the object is ignored.
            if (layer == null)
                return;

            var block_selection = false;
            // Invisible objects are skipped completely, and any shape they already have is left as
            // it is.
            if (!gisObject.Visible)
                return;

            // The displayed geometry comes from RenderedShapeGeometry. A NaN anywhere turns it
            // into null, so that geometry is treated as missing.
            string shapeWKT = RenderedShapeGeometry.GetDisplayWkt(gisObject);

            if (shapeWKT != null && shapeWKT.Contains("NaN"))
                shapeWKT = null;

            var shapeObj = gisObject.ExternalItem as TGIS_Shape;
            var isExistingShape = shapeObj != null;
            if (gisObject is Node loggedNode)
            {
                Logger.Get<VxLayersHandler>(VXComponent.MAP).Debug(
                    "Node map update. Id={0}, Key={1}, ModelHasShape={2}, IncomingShape={3}, ExistingMapShape={4}, AddOnlyWithShape={5}",
                    loggedNode.Id,
                    loggedNode.Key,
                    loggedNode.Shape != null && loggedNode.Shape.Points.Any(),
                    !string.IsNullOrWhiteSpace(shapeWKT),
                    isExistingShape,
                    addOnlyWithShape);
            }

            // For an object not yet linked, parsed geometry is added to the layer, and the shape
            // AddShape returns is the one that gets linked.
            if (shapeObj == null)
            {
                shapeObj = WinCan_WKT.GetShapeFromWKT(shapeWKT);
                if (shapeObj != null)
                {
                    shapeObj = layer.AddShape(shapeObj);
                }
				else
				{
				    // With addOnlyWithShape, an object without usable geometry gets neither a
				    // shape nor a link.
				    if (addOnlyWithShape)
				    {
				        if (gisObject is Node nodeWithoutShape)
				        {
				            Logger.Get<VxLayersHandler>(VXComponent.MAP).Debug(
				                "Node map update skipped. Id={0}, reason=missing incoming shape",
				                nodeWithoutShape.Id);
				        }
				        return;
				    }
				    // Otherwise an empty Unknown shape with XYZM dimensions and one part serves as
				    // a placeholder that still carries attributes.
				    shapeObj = layer.CreateShape(TGIS_ShapeType.Unknown, TGIS_DimensionType.XYZM);
				    shapeObj.AddPart();
				}

                // Two-way link: the object reaches its shape through ExternalItem and the Uid, and
                // the shape reaches the object through TagPointer, which GetSelectedSectionsShapes
                // and the selection actions read.
                gisObject.ExternalItem = shapeObj;
                gisObject.ExternalItemId = shapeObj.Uid;
                shapeObj.TagPointer = gisObject;
            }
            else
            {
                // Example: an existing node shape that receives a WKT containing NaN had it set to
                // null above and is deleted here. ExternalItem is cleared, so a later valid WKT
                // creates a new shape.
                if (addOnlyWithShape && string.IsNullOrWhiteSpace(shapeWKT))
                {
                    if (gisObject is Node nodeWithoutShape)
                    {
                        Logger.Get<VxLayersHandler>(VXComponent.MAP).Debug(
                            "Node map shape deleted. Id={0}, reason=empty incoming shape",
                            nodeWithoutShape.Id);
                    }
                    shapeObj.Delete();
                    gisObject.ExternalItem = null;
                    return;
                }
                var tmpShp = WinCan_WKT.GetShapeFromWKT(shapeWKT);
                // Selection state is captured before a possible replacement and restored after the
                // fields are written.
                block_selection = shapeObj.IsSelected;
                // Same-type or unparsable geometry is reloaded in place. A type change adds a new
                // shape, relinks the object to it and deletes the old one.
                if (tmpShp == null || tmpShp.GetType() == shapeObj.GetType())
                {
                    shapeObj.LoadShapeFromWkt(shapeWKT);
                }
                else //new type of shape
                {
                    tmpShp = layer.AddShape(tmpShp);
                    gisObject.ExternalItem = tmpShp;
                    gisObject.ExternalItemId = tmpShp.Uid;
                    tmpShp.TagPointer = gisObject;

                    shapeObj.Delete();
                    shapeObj = tmpShp;
                }
            }

            // Attributes are written on every add and update, after the geometry.
            SetShapeFieldsValues(shapeObj, shapeFields, gisObject);

            if (block_selection)
            {
                _selection.AddToSelection(shapeObj);
            }

            if (gisObject is Node loggedGisNode)
            {
                Logger.Get<VxLayersHandler>(VXComponent.MAP).Debug(
                    "Node map shape applied. Id={0}, Action={1}",
                    loggedGisNode.Id,
                    isExistingShape ? "Update" : "Add");
            }
        }

        private void UpdateImportedNodeShapes(IEnumerable<IGisObject> gisObjects)
        {
            // The as-cast succeeds only when the runtime type of the sequence implements
            // IEnumerable<Node>; otherwise no imported shapes are created.
            var nodes = gisObjects as IEnumerable<Node>;
            if (nodes != null)
            {
                foreach (var node in nodes)
                {
                    // Nodes already linked to an imported shape are skipped, so a node gets at
                    // most one imported shape while the link holds.
                    if (node.ExternalImportedItem == null)
                    {
                        // Each ImportedNode gets the node's imported and current WKT, its type and
                        // its id, and a key made of the translated Imported label, a space and the
                        // node key.
                        var tgisShape = new ImportedNode() { ImportedShapeWKT = node.ImportedShapeWKT, CurrentShapeWKT = node.ShapeWKT, OBJ_Type = node.Type, OBJ_Key = this._importedText + " " + node.Key, OBJ_PK = node.Id };
                        var shapeWKT = tgisShape.ImportedShapeWKT;
                        var shapeObj = WinCan_WKT.GetShapeFromWKT(shapeWKT);
                        if (shapeObj != null)
                        {
                            shapeObj = ManholeOriginalLayer.AddShape(shapeObj);
                            shapeObj.TagPointer = tgisShape;
                            // Only type and key are written as fields, and the shape's TagPointer
                            // points at the ImportedNode, not at the Node.
                            shapeObj.SetField(nameof(tgisShape.OBJ_Type), tgisShape.OBJ_Type);
                            shapeObj.SetField(nameof(tgisShape.OBJ_Key), tgisShape.OBJ_Key);
                            node.ExternalImportedItem = shapeObj;
                            // Overwrites the ExternalItemId that UpdateShape set with the imported
                            // shape's Uid.
                            node.ExternalItemId = shapeObj.Uid;
                        }
                        else
                        {
                            // Unparsable imported geometry is logged, and the node stays unlinked,
                            // so the next update tries again.
                            this._logger.Warning("Cannot parse shapeWKT to TGIS_Shape. WKT: " + shapeWKT);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the coordinate system.
        /// </summary>
        /// <param name="coordinateSystem">The coordinate system.</param>
        private TGIS_CSCoordinateSystem GetCoordinateSystem(string coordinateSystem)
        {
            // A throwaway vector layer builds the coordinate system from an EPSG code or WKT, and
            // its CS is returned.
            TGIS_LayerVector v = new TGIS_LayerVector();
            Int32 EPSG;
            // A bare integer is taken as an EPSG code, so 31467 is used as is.
            if (Int32.TryParse(coordinateSystem, out EPSG))
            {
                v.SetCSByEPSG(EPSG);
                return v.CS;
            }

            // Otherwise the first three characters choose the format. EPSG:31467 yields 31467 from
            // index 5, WKT:<text> passes everything after index 4 to SetCSByWKT, and any other
            // prefix falls back to EPSG 0. A non-numeric string shorter than three characters
            // makes Substring throw.
            switch (coordinateSystem.Substring(0, 3))
            {
                case "EPS":
                    EPSG = Convert.ToInt32(coordinateSystem.Substring(5, coordinateSystem.Length - 5));
                    v.SetCSByEPSG(EPSG);
                    break;
                case "WKT":
                    string wkt = coordinateSystem.Substring(4, coordinateSystem.Length - 4);
                    v.SetCSByWKT(wkt);
                    break;
                default:
                    v.SetCSByEPSG(0);
                    break;
            }

            return v.CS;
        }

        #endregion

        #region WinCan Data Interaction

        /// <summary>
        /// Selects the manhole layer.
        /// </summary>
        /// <param name="selectedShape">The selected shape.</param>
        internal bool SelectManholeLayer(TGIS_Shape selectedShape)
        {
            // Returns false only when there is no manhole layer.
            if (ManholeLayer == null)
                return false;

            // When the manhole layer is already active nothing changes, and the given shape is not
            // marked selected.
            if (_viewer.SelectionLayer == ManholeLayer)
                return true;

            _viewer.SelectionLayer = ManholeLayer;

            // The legend follows the newly active layer, and then the given shape, if any, is
            // marked selected.
            _viewer.Legend.GIS_Layer = ManholeLayer;

            if (selectedShape != null)
                selectedShape.IsSelected = true;

            return true;
        }

        #endregion

        #region Prepare Layes impl

        /// <summary>
        ///     Prepare inspection layer
        /// </summary>
        /// <param name="clearexisting">if set to <c>true</c> the existing layer is deleted.</param>
        public TGIS_LayerVector PrepareInspectionLayer(bool clearexisting)
        {
            // With clearexisting false an existing layer is returned unchanged; with true it is
            // deleted and rebuilt. New layers are not added to the viewer here.
            if (InspectionLayer != null)
            {
                if (clearexisting)
                    InspectionLayer.DeleteLayer();
                else
                    return InspectionLayer;
            }

            InspectionLayer = new TGIS_LayerVector()
            {
                Name = "WinCan_Inspections",
                Caption = SectionInspectionLayerCaption,
                CS = VxCoordinateSystem,
                DefaultShapeType = TGIS_ShapeType.Arc
            };
            // Fields come from the connector's field provider, and the rendering settings from
            // inspections.ini in the theme folder or the common documents fallback.
            SetFields(InspectionLayer, _vxConnector.LayerFieldsPovider.InspectionShapeFields);
            InspectionLayer.ZOrder = 0;
            SetDefaultSettings(InspectionLayer, "inspections.ini");

            return InspectionLayer;
        }

        /// <summary>
        ///     Prepare observation layer
        /// </summary>
        /// <param name="clearexisting">if set to <c>true</c> the existing layer is deleted.</param>
        public TGIS_LayerVector PrepareObservationLayer(bool clearexisting)
        {
            if (ObservationLayer != null)
            {
                if (clearexisting)
                    ObservationLayer.DeleteLayer();
                else
                    return ObservationLayer;
            }

            ObservationLayer = new TGIS_LayerVector()
            {
                Name = "WinCan_Observations",
                Caption = SectionObservationLayerCaption,
                CS = VxCoordinateSystem,
            };
            // Unlike the inspection layer, no default shape type is set here.
            SetFields(ObservationLayer, _vxConnector.LayerFieldsPovider.ObservationShapeFields);
            ObservationLayer.ZOrder = 0;
            SetDefaultSettings(ObservationLayer, "observations.ini");

            return ObservationLayer;
        }

        /// <summary>
        ///     Prepare manhole layer
        /// </summary>
        /// <param name="clearexisting">if set to <c>true</c> the existing layer is deleted.</param>
        public TGIS_LayerVector PrepareManholeLayer(bool clearexisting)
        {
            if (ManholeLayer != null)
            {
                if (clearexisting)
                    ManholeLayer.DeleteLayer();
                else
                    return ManholeLayer;
            }

            ManholeLayer = new TGIS_LayerVector()
            {
                Name = "WinCan_Manholes",
                Caption = NodeLayerCaption,
                CS = VxCoordinateSystem
            };
            SetFields(ManholeLayer, _vxConnector.LayerFieldsPovider.NodeShapeFields);
            // MapVxLayerData lets IsReadonly consult a VX flag and carries the node field mapping
            // from settings.
            var layerData = new MapVxLayerData();
            ManholeLayer.UserObject = layerData;
            layerData.WinCanMapping = _settings.NodeMapping;
            ManholeLayer.ZOrder = 0;
            SetDefaultSettings(ManholeLayer, "nodes.ini");

            return ManholeLayer;
        }

        /// <summary>
        ///     Prepare Manhole Original layer
        /// </summary>
        /// <param name="clearexisting">if set to <c>true</c> the existing layer is deleted.</param>
        public TGIS_LayerVector PrepareManholeOriginalLayer(bool clearexisting)
        {
            if (ManholeOriginalLayer != null)
            {
                if (clearexisting)
                    ManholeOriginalLayer.DeleteLayer();
                else
                    return ManholeOriginalLayer;
            }

            ManholeOriginalLayer = new TGIS_LayerVector()
            {
                Name = "WinCan_OriginalManholes",
                Caption = NodeOriginalLayerCaption,
                CS = VxCoordinateSystem,
                ZOrder = 0
            };
            SetFields(ManholeOriginalLayer, _vxConnector.LayerFieldsPovider.OriginalNodeShapeFields);

            // Falls back to the regular nodes.ini when no dedicated file exists.
            if (!SetDefaultSettings(ManholeOriginalLayer, "nodesoriginal.ini"))
                SetDefaultSettings(ManholeOriginalLayer, "nodes.ini");

            return ManholeOriginalLayer;
        }

        /// <summary>
        ///     Prepare Manhole inspection layer
        /// </summary>
        /// <param name="clearexisting">if set to <c>true</c> the existing layer is deleted.</param>
        public void PrepareManholeInspectionLayer(bool clearexisting)
        {
            // There is no early return here, so every call builds a new layer and replaces the
            // property. The old one is deleted first only when clearexisting is true.
            if (ManholeInspectionLayer != null)
            {
                if (clearexisting)
                    ManholeInspectionLayer.DeleteLayer();
            }

            var layer = new TGIS_LayerVector()
            {
                Name = "WinCan_Manhole_Inspections",
                Caption = NodeInspectionLayerCaption,
                CS = VxCoordinateSystem,
                ZOrder = 0,
                DefaultShapeType = TGIS_ShapeType.Point
            };
            SetFields(layer, _vxConnector.LayerFieldsPovider.NodeInspectionShapeFields);
            SetDefaultSettings(layer, "nodeinspections.ini");

            ManholeInspectionLayer = layer;
        }

        /// <summary>
        ///     Prepare Manhole Observation layer
        /// </summary>
        /// <param name="clearexisting">if set to <c>true</c> the existing layer is deleted.</param>
        public void PrepareManholeObservationLayer(bool clearexisting)
        {
            // Same pattern as PrepareManholeInspectionLayer: every call produces a new layer.
            if (ManholeObservationLayer != null)
            {
                if (clearexisting)
                    ManholeObservationLayer.DeleteLayer();
            }

            var layer = new TGIS_LayerVector()
            {
                Name = "WinCan_Manhole_Observations",
                Caption = NodeObservationLayerCaption,
                CS = VxCoordinateSystem,
                ZOrder = 0,
                DefaultShapeType = TGIS_ShapeType.Point
            };
            SetFields(layer, _vxConnector.LayerFieldsPovider.NodeObservationShapeFields);
            SetDefaultSettings(layer, "nodeobservations.ini");

            ManholeObservationLayer = layer;
        }

        /// <summary>
        ///     Prepare Section Measurement layer
        /// </summary>
        /// <param name="clearexisting">if set to <c>true</c> the existing layer is deleted.</param>
        public void PrepareSectionMeasurementLayer(bool clearexisting)
        {
            if (SectionMeasurementLayer != null)
            {
                if (clearexisting)
                    SectionMeasurementLayer.DeleteLayer();
            }

            SectionMeasurementLayer = new TGIS_LayerVector()
            {
                Name = "WinCan_SectionMeasurments",
                Caption = SectionMeasurementLayerCaption,
                CS = VxCoordinateSystem,
                ZOrder = 0,
                DefaultShapeType = TGIS_ShapeType.Arc
            };
            SetFields(SectionMeasurementLayer, _vxConnector.LayerFieldsPovider.SectionMeasurementShapeFields);
            // Without a theme file, the section parameters from settings are assigned. The legend
            // is then pointed at this layer.
            if (!SetDefaultSettings(SectionMeasurementLayer, "sectionmeasurments.ini"))
                SectionMeasurementLayer.Params.Assign(_settings.SectionParams);
            _viewer.Legend.GIS_Layer = SectionMeasurementLayer;
        }

        /// <summary>
        ///     Prepare Manhole Part layer
        /// </summary>
        /// <param name="clearexisting">if set to <c>true</c> the existing layer is deleted.</param>
        public TGIS_LayerVector PrepareManholePartsLayer(bool clearexisting)
        {
            if (ManholePartsLayer != null)
            {
                if (clearexisting)
                    ManholePartsLayer.DeleteLayer();
                else
                    return ManholePartsLayer;
            }

            ManholePartsLayer = new TGIS_LayerVector()
            {
                Name = "WinCan_Manhole_Parts",
                Caption = NodePartsLayerCaption,
                CS = VxCoordinateSystem,
                DefaultShapeType = TGIS_ShapeType.Point
            };
            // No settings file is loaded for the parts layer.
            SetFields(ManholePartsLayer, _vxConnector.LayerFieldsPovider.NodePartsShapeFields);
            return ManholePartsLayer;
        }

        /// <summary>
        ///     Prepare remedition layer
        /// </summary>
        private TGIS_LayerVector PrepareRemediationLayer(bool clearExisting)
        {
            // With clearExisting true the whole remediation tree is removed before a new group is
            // made.
            if (RemediationLayer != null)
            {
                if (clearExisting)
                {
                    ClearRemediationLayers();
                }
                else
                    return RemediationLayer;
            }

            RemediationLayer = new TGIS_LayerVector()
            {
                Name = "WinCan_Remediations",
                Caption = RemediationLayerCaption,
                CS = VxCoordinateSystem,
                SubLayers = new TObjectList<TGIS_LayerAbstract>()
            };

            // Unlike the base layers, the group goes into the viewer at once, and the legend
            // switches to group mode.
            _tatukViewer.Add(RemediationLayer);

            SwitchToLayerGroupsMode();

            return RemediationLayer;
        }

        /// <summary>
        ///     Preparre the workorders layer.
        /// </summary>
        private void PrepareGeoareaLayer()
        {
            // Created at most once, until ReinitializeGeoareaRequired or a clear event drops it.
            if (WorkOrdersLayer != null)
            {
                return;
            }

            WorkOrdersLayer = new TGIS_LayerVector()
            {
                Name = "WinCan_WorkOders",
                Caption = WorkOrderLayerCaption,
                CS = VxCoordinateSystem,
            };

            SetFields(WorkOrdersLayer, _vxConnector.LayerFieldsPovider.GeoareaShapeFields);

            // The layer is added before its settings are loaded, and listeners then receive true.
            _tatukViewer.Add(WorkOrdersLayer);

            SetDefaultSettings(WorkOrdersLayer, "geoareas.ini");
            WorkOrdersLayerAvailabilityChanged.Invoke(this, true);
        }

        /// <summary>
        ///     Prepare the section layer.
        /// </summary>
        /// <param name="clearexisting"> if set to <c>true</c> will clear the existing layers.</param>
        public TGIS_LayerVector PrepareSectionLayer(bool clearexisting)
        {
            if (SectionLayer != null)
            {
                if (clearexisting)
                    SectionLayer.DeleteLayer();
                else
                    return SectionLayer;
            }

            SectionLayer = new TGIS_LayerVector()
            {
                Name = "WinCan_Sections",
                Caption = SectionLayerCaption,
                CS = VxCoordinateSystem
            };
            SetFields(SectionLayer, _vxConnector.LayerFieldsPovider.SectionShapeFields);
            var layerData = new MapVxLayerData();
            SectionLayer.UserObject = layerData;
            layerData.WinCanMapping = _settings.SectionMapping;
            SectionLayer.ZOrder = 0;
            SectionLayer.DefaultShapeType = TGIS_ShapeType.Arc;
            // Without sections.ini, the section parameters from settings are assigned.
            if (!SetDefaultSettings(SectionLayer, "sections.ini"))
                SectionLayer.Params.Assign(_settings.SectionParams);

            return SectionLayer;
        }
        /// <summary>
        ///     Set default layer setting from file
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <param name="settingFileName">The setting file name.</param>
        private bool SetDefaultSettings(TGIS_LayerVector layer, string settingFileName)
        {
            // The theme folder is tried first, then a fixed subfolder of the common documents
            // folder.
            var filePath = Path.Combine(ProjectThemePath, settingFileName);
            if (!File.Exists(filePath))
            {
                var commonDocFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                filePath = $@"{commonDocFolder}\{@"CDLAB\WinCanMapVX"}\{settingFileName}";
            }

            if (!File.Exists(filePath))
                return false;

            // Parameters are cleared and reset to defaults before loading, so values missing from
            // the file don't survive from earlier. ConfigName records the file that was used.
            layer.ParamsList.Clear();
            layer.ParamsList.ClearAndSetDefaults();
            layer.ParamsList.LoadFromFile(filePath);
            layer.ConfigName = filePath;
            return true;
        }

        /// <summary>
        ///   Create layer fields
        /// </summary>
        /// <param name="layer">The layer.</param>
        /// <param name="fields">The field definitions.</param>
        private void SetFields(TGIS_LayerVector layer, List<ShapeFieldDefinition> fields)
        {
            foreach (var f in fields)
            {
                // Child-list definitions never become columns, and existing fields are kept, so a
                // repeated call adds nothing twice.
                if (!f.IsChildrenList)
                {
                    if (layer.FindField(f.Key) < 0)
                        layer.AddField(f.Key, f);
                }
            }
        }

        /// <summary>
        ///     Sets the shape fields values.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="fieldsDef">The fields.</param>
        /// <param name="entity">The entity.</param>
        public static void SetShapeFieldsValues(TGIS_Shape shape, IEnumerable<ShapeFieldDefinition> fieldsDef, IGisObject entity)
        {
            foreach (var fi in fieldsDef)
            {
                if (!fi.IsChildrenList)
                {
                    // Non-string values are converted to the field's declared type with the
                    // invariant culture, so the string 2.5 for a Double field becomes 2.5 whatever
                    // the user's decimal separator. Null and string values are stored unchanged.
                    object value = entity.GetValue(fi);
                    if (value != null && fi.DataType != typeof(String))
                        shape.SetField(fi.Key, Convert.ChangeType(value, fi.DataType, CultureInfo.InvariantCulture));
                    else
                        shape.SetField(fi.Key, value);
                }
            }
        }

        #endregion

        public void DeleteWinCanShapes()
        {
            // Requires a live VX connection; otherwise the user sees the missing-connection
            // message.
            if (!_vxConnector.IsConnected)
            {
                MessageBox.Show(MAPVXGisViewer.MissingVXConnectionMessage);
                return;
            }

            if (_selection.Count == 0)
                return;

            EntityType mqTable;
            string sKeyField, sWKTField;
            // Only sections and manholes are handled; any other active layer ends silently.
            switch (_selection.Layer.Name)
            {
                case "WinCan_Sections":
                    mqTable = EntityType.Section;
                    sKeyField = "OBJ_PK";
                    sWKTField = "OBJ_Shape_WKT";
                    break;
                case "WinCan_Manholes":
                    mqTable = EntityType.Node;
                    sKeyField = "OBJ_PK";
                    sWKTField = "OBJ_Shape_WKT";
                    break;
                default:
                    return;
            }
            // One batch holds a record per selected object, keyed by OBJ_PK with OBJ_Shape_WKT set
            // to null, asking VX to clear the geometry. The map itself is not changed here.
            var updateBatch = new CDLAB.WinCan.SDK.GIS.Model.UpdateBatch();

            foreach (var shp in _selection.SelectedShapes)
            {
                var gisObject = shp.TagPointer as CDLAB.WinCan.SDK.GIS.Model.IGisObject;
                // Shapes with no linked GIS object are skipped.
                if (gisObject != null)
                {
                    Dictionary<string, Object> m_Data = new Dictionary<string, Object>
                    {
                        [sKeyField] = gisObject.Id,
                        [sWKTField] = null,
                    };
                    updateBatch.AddItem(mqTable, m_Data);
                }
            }
            _vxConnector.SendBatchToWinCanVX(updateBatch);
        }

        private bool IsSetShowWizard()
        {
            // The wizard is on when ShowMissingEPSG is missing or exactly True, so a lowercase
            // true turns it off.
            return !_settings.ContainsKey("ShowMissingEPSG") || _settings["ShowMissingEPSG"] == "True";
        }

        internal void InspectParcel(WinCan_Selection selection)
        {
            if (WorkOrdersLayer == null)
                return;

            foreach (var shp in selection.SelectedShapes)
            {
                var geoarea = shp.TagPointer as CDLAB.WinCan.SDK.GIS.Model.GeoArea;
                if (geoarea != null)
                {
                    // Geoareas with a non-null, non-zero InspectionRequired are skipped. Null or 0
                    // is sent as GEA_InspectionRequired 2, one message per geoarea.
                    if (geoarea.InspectionRequired != null)
                    {
                        if (geoarea.InspectionRequired != 0)
                            continue;
                    }

                    Dictionary<string, Object> m_Data = new Dictionary<string, Object>();
                    m_Data["GEA_PK"] = geoarea.Id;
                    m_Data["GEA_InspectionRequired"] = 2;
                    _vxConnector.SendToWinCanVX(EntityType.Geoarea, m_Data);
                }
            }
        }

        internal void FilterInWinCan()
        {
            if (!_vxConnector.IsConnected)
            {
                MessageBox.Show(MAPVXGisViewer.MissingVXConnectionMessage);
                return;
            }

            if (_selection.Count == 0)
                return;

            string sQuery;
            string sKeyField = string.Empty;
            // Each supported layer maps to a VX table name and a key field, and that key field is
            // read from every selected shape. Inspections are sent with the section table name and
            // INS_PK.
            switch (_selection.Layer.Name)
            {
                case "WinCan_Sections":
                    sQuery = CDLAB.WinCan.MQData.MQSection.sTableName;
                    sKeyField = "OBJ_PK";
                    break;
                case "WinCan_Manholes":
                    sQuery = CDLAB.WinCan.MQData.MQNode.sTableName;
                    sKeyField = "OBJ_PK";
                    break;
                case "WinCan_Observations":
                    sQuery = CDLAB.WinCan.MQData.MQSectionObservation.sTableName;
                    sKeyField = "OBS_PK";
                    break;
                case "WinCan_Inspections":
                    sQuery = CDLAB.WinCan.MQData.MQSection.sTableName;
                    sKeyField = "INS_PK";
                    break;
                default:
                    MessageBox.Show(Translation.Txt(CLASS_NAME, "SetWinCanPositionNoDataOrInvalid", "No data selected or data is not compatible with WinCan VX"));
                    return;
            }

            //find keys
            List<string> keys = new List<string>();
            foreach (var shp in _selection.SelectedShapes)
            {
                // Keys are sent as strings, in selection order.
                keys.Add(shp.GetField(sKeyField).ToString());
            }
            _vxConnector.SendFilterMessage(sQuery, keys);
        }

        #region Remediations Layers

        private TGIS_LayerVector PrepareJobLayer(JobPosition jobPosition)
        {
            // Each distinct RehabVariants value gets one group, which is added under the top
            // remediation layer the first time it appears. RemediationLayer must exist, which
            // UpdateJobPositions ensures before this is called.
            if (!_remediationLayers.TryGetValue(jobPosition.RehabVariants, out var layers))
            {
                // The coordinate system is passed as a delegate, so RemediationLayer reads
                // VxCoordinateSystem each time it calls it; SetFields is passed for creating
                // fields.
                layers = new RemediationLayer(jobPosition.RehabVariants, this._tatukViewer, () => this.VxCoordinateSystem, (l, f) => this.SetFields(l, f), this._vxConnector.LayerFieldsPovider.RemediationShapeFields);

                _remediationLayers[jobPosition.RehabVariants] = layers;

                this.RemediationLayer.SubLayers.Add(layers.GroupLayer);
            }

            // A Length of 0 means a point job, and any other length a line job: 0 goes to the
            // point layer, 3.2 to the line layer.
            if (jobPosition.Length == 0)
            {
                return layers.GetPointRemediationLayer(jobPosition);
            }
            else
            {
                return layers.GetLineRemediationLayer(jobPosition);
            }
        }

        private void SwitchToLegendsLayerMode()
        {
            // Only switches from Groups back to Layers; the group definitions are left in the
            // hierarchy.
            if (_viewer.Legend.Mode == TGIS_ControlLegendMode.Groups)
            {
                _viewer.Legend.Mode = TGIS_ControlLegendMode.Layers;
            }
        }

        private void SwitchToLayerGroupsMode()
        {
            if (_viewer.Legend.Mode == TGIS_ControlLegendMode.Layers)
            {
                // Group mode rebuilds the hierarchy: existing groups are cleared and every current
                // viewer item goes into a single translated Main group.
                _tatukViewer.Hierarchy.ClearGroups();
                _viewer.Legend.Mode = TGIS_ControlLegendMode.Groups;

                var mainGroup = _tatukViewer.Hierarchy.CreateGroup(Translation.Txt(CLASS_NAME, "GetRemediationGroupLayerMain", "Main"));
                foreach (TGIS_Layer layer in _tatukViewer.Items)
                {
                    mainGroup.AddLayer(layer);
                }
            }
        }

        #endregion


        /// <summary>
        /// Adds or removes the imported-manholes layer without locking; both callers in this class
        /// lock the viewer around it.
        /// </summary>
        private void SwitchVisibilityOfManholeOriginalLayer(bool show)
        {
            if (show)
            {
                if (!this._tatukViewer.Items.Contains(this.ManholeOriginalLayer))
                    this._tatukViewer.Items.Add(this.ManholeOriginalLayer);
            }
            else
            {
                if (this._tatukViewer.Items.Contains(this.ManholeOriginalLayer))
                    this._tatukViewer.Items.Remove(this.ManholeOriginalLayer);
            }
        }

        public void SwitchManholeOriginalLayer(bool show)
        {
            // The choice is saved first, so PrepareLayers applies it on the next project load.
            _settings["ShowOriginalManholeLayer"] = show.ToString();
            _tatukViewer.Lock();
            SwitchVisibilityOfManholeOriginalLayer(show);
            _tatukViewer.Unlock();
            _tatukViewer.InvalidateWholeMap();
            _tatukViewer.InvalidateWholeMap();
            _viewer.Legend.Invalidate();
        }

        /// <summary>
        /// Raised with true when PrepareGeoareaLayer adds the work-orders layer and with false
        /// whenever it is deleted.
        /// </summary>
        public event EventHandler<bool> WorkOrdersLayerAvailabilityChanged;

        /// <summary>
        /// Raised from UpdateLayerVisibility for the OriginalManholesLayer group, with the
        /// requested visibility.
        /// </summary>
        public event EventHandler<bool> OriginalManholesLayerVisibilityChanged;

        /// <summary>
        /// Raised at the end of UpdateProject and of ClearVxLayers.
        /// </summary>
        public event EventHandler ProjectObjectChanged;

        /// <summary>
        /// Forwards the connector's section measurement additions.
        /// </summary>
        public event EventHandler<ReceivedSectionMeasurementEventArgs> SectionMeasurementAdded;
    }

}
