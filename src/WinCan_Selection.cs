/*
 * Selects, deselects, hides, copies, pastes, deletes and zooms to shapes on one active vector
 * layer (the public Layer field) shown in a TatukGIS viewer. Most selection methods share one
 * pattern: optionally clear the current selection, reproject or locate the input into the layer's
 * coordinate system, lock the viewer, set IsSelected on editable shape copies, unlock in a finally
 * block, then invalidate the map, refresh the layer's attached data grid and raise
 * SelectionChanged. The SelectionType argument decides whether hits replace, toggle or narrow the
 * current selection. Deletion is delegated to reversible command objects, and a copy buffer keeps
 * shape references between CopyToBuffer and PasteFromBuffer.
 */
using CDLAB.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TatukGIS.NDK;
using TatukGIS.RTL;
using System.Windows.Forms;
using PeldeVex.Integration.VX;
using PeldeVex.Features.ReversibleCommands.LayerShapeCommands;
using PeldeVex.Features.ReversibleCommands.VxShapeCommands;

namespace PeldeVex
{
    /// <summary>
    /// Wraps selection operations for the map viewer and legend passed to the constructor; every
    /// operation acts on whatever layer is currently stored in Layer, so callers must set Layer
    /// first or most methods silently do nothing.
    /// </summary>
    public class WinCan_Selection
    {
        /// <summary>
        /// Scope key passed to Translation.Txt so the user messages in DeleteSelection can be
        /// looked up per class.
        /// </summary>
        private const string CLASS_NAME = "WinCanMapVX.WinCan_Selection";

        private TatukGIS.NDK.WinForms.TGIS_ViewerWnd m_GISViewer = null;
        private MAPVXGisViewer m_MAPVXGisViewer = null;
        private TatukGIS.NDK.WinForms.TGIS_ControlLegend m_GISLegend = null;

        /// <summary>
        /// Holds references to the shapes selected at the last CopyToBuffer call, not copies, so
        /// copies are only made at paste time.
        /// </summary>
        private ArrayList m_CopyBuffer = null;
        /// <summary>
        /// Active layer; counting, deselection, querying and deletion all use it, and a null value
        /// makes those methods return early.
        /// </summary>
        public TatukGIS.NDK.TGIS_LayerVector Layer = null;
        /// <summary>
        /// Scratch list used only inside SelectByQuery in subselect mode; it is cleared before and
        /// after use.
        /// </summary>
        public ArrayList m_SubSelection = null;

        public event EventHandler SelectionChanged;

        /// <summary>
        /// Reads the layer's own SelectedList, so it reports 0 when no layer is set.
        /// </summary>
        public int Count
        {
            get
            {
                if (Layer == null)
                    return 0;
                return Layer.SelectedList.Count;
            }
        }

        /// <summary>
        /// Builds a new list on each call by filtering Layer.Items on IsSelected, so callers may
        /// modify the list without touching the layer.
        /// </summary>
        public List<TGIS_Shape> SelectedShapes
        {
            get
            {
                if (Layer != null && Layer.Items != null)
                {
                    return Layer.Items.Where(x => x.IsSelected).ToList();
                }
                else
                    return new List<TGIS_Shape>();
            }
        }

        /// <summary>
        /// Replaces the selection with the given shape ids on a possibly different layer and raises
        /// SelectionChanged once at the end.
        /// </summary>
        internal void ClearSelectionAndSelect(List<long> shapesIds, TGIS_LayerVector layer)
        {
            // Quiet deselection runs on the previous Layer before it is replaced, so the old layer
            // is cleared without firing an extra event.
            DeselectAll(true);

            this.Layer = layer;
            try
            {
                // Lock holds back viewer redraws while many shapes change; the matching Unlock
                // sits in finally so an exception cannot leave the viewer locked.
                this.m_GISViewer.Lock();

                foreach (var id in shapesIds)
                {
                    // Each shape is made editable, un-deleted and re-indexed before it is
                    // selected, so a previously deleted shape with that id is restored as part of
                    // the selection.
                    var shape = Layer.GetShape(id).MakeEditable();
                    shape.IsDeleted = false;
                    shape.UpdateIndex();
                    shape.IsSelected = true;
                }
            }
            finally
            {
                this.m_GISViewer.Unlock();
            }

            SelectionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Same filter as SelectedShapes but returned lazily, so it is evaluated against the layer
        /// each time it is enumerated.
        /// </summary>
        public IEnumerable<TGIS_Shape> SelectedShapesEnumerator
        {
            get
            {
                if (Layer != null && Layer.Items != null)
                {
                    return Layer.Items.Where(x => x.IsSelected);
                }
                else
                    return new List<TGIS_Shape>();
            }
        }

        /// <summary>
        /// Resolves the first entry of the layer's SelectedList through GetShape; returns null when
        /// there is no layer or nothing is selected.
        /// </summary>
        public TGIS_Shape GetFirstSelected()
        {
            if (this.Layer?.SelectedList?.Count > 0)
            {
                return this.Layer.GetShape(this.Layer.SelectedList[0]);
            }

            return null;
        }

        /// <summary>
        /// Takes the inner TatukGIS viewer from the wrapper and creates the two working lists so
        /// later calls can use them without null checks.
        /// </summary>
        public WinCan_Selection(MAPVXGisViewer p_viewer, TatukGIS.NDK.WinForms.TGIS_ControlLegend p_legend)
        {
            m_MAPVXGisViewer = p_viewer;
            m_GISViewer = m_MAPVXGisViewer.GISViewer;
            m_GISLegend = p_legend;
            m_SubSelection = new ArrayList();
            m_CopyBuffer = new ArrayList();
        }

        #region Menu Functions
        /// <summary>
        /// Replaces the buffer contents with the current selection of the active layer.
        /// </summary>
        public void CopyToBuffer()
        {
            m_CopyBuffer.Clear();
            SelectedShapes.ForEach(x => { m_CopyBuffer.Add(x); });
        }

        /// <summary>
        /// Pastes into the active Layer, which may differ from the layer the shapes were copied
        /// from.
        /// </summary>
        public void PasteFromBuffer()
        {
            TGIS_Shape l_shape;
            bool l_cando = true;
            if (m_CopyBuffer.Count == 0)
            {
                MessageBox.Show("Clipboard is Empty");
                return;
            }
            // All buffered shape types are checked before anything is added, so a single
            // unsupported type aborts the whole paste and leaves the target layer unchanged.
            for (int il_i = 0; il_i < m_CopyBuffer.Count; il_i++)
            {
                l_shape = (TGIS_Shape)m_CopyBuffer[il_i];
                if (!Layer.SupportedShapes.HasFlag(l_shape.ShapeType))
                {
                    l_cando = false;
                }
            }
            if (!l_cando)
            {
                MessageBox.Show("Clipboard contains Shape-Types not supported by the Target layer ");
                return;
            }
            for (int il_i = 0; il_i < m_CopyBuffer.Count; il_i++)
            {
                // Each buffered shape is duplicated and its TagPointer cleared so the pasted copy
                // does not carry the object attached to the original.
                l_shape = ((TGIS_Shape)m_CopyBuffer[il_i]).CreateCopy();
                l_shape.TagPointer = null;
                Layer.AddShape(l_shape, true);
            }
            m_GISViewer.Update();
        }

        /// <summary>
        /// Returns at once when nothing is selected, so no SelectionChanged is raised in that case;
        /// quietMode suppresses the event when a caller raises its own later.
        /// </summary>
        public void DeselectAll(bool quietMode = false)
        {
            if (Layer == null || Layer.SelectedList == null || Layer.SelectedList.Count == 0)
                return;

            Layer.DeselectAll();
            // A layer's TagPointer, when set, holds its LayerDataControl, whose grid must be
            // refreshed to match the new selection.
            if (Layer.TagPointer != null)
                ((PeldeVex.Features.ShapeData.LayerDataControl)Layer.TagPointer).RefreshGrid();

            if (!quietMode)
                SelectionChanged?.Invoke(this, new EventArgs());

        }

        /// <summary>
        /// Clears the whole viewer's selection, not just Layer, then selects one shape, points the
        /// legend at its layer and shows it in the info control.
        /// </summary>
        internal void Select(TGIS_Shape shape)
        {
            m_MAPVXGisViewer.DeselectAll();

            // The deselection above still happens for a null or pointless shape, so passing one
            // simply clears the selection.
            if (shape == null || shape.PointsSize == 0)
                return;

            m_MAPVXGisViewer.Legend.GIS_Layer = shape.Layer;

            try
            {
                // Exceptions from setting IsSelected are swallowed, so the event and info display
                // still run.
                shape.IsSelected = true;
            }
            catch { }

            this.SelectionChanged?.Invoke(this, new EventArgs());
            m_MAPVXGisViewer.InfoControl.ShowData(new List<TGIS_Shape>() { shape });
        }

        internal void SelectAndZoom(TGIS_Shape shape)
        {
            this.Select(shape);
            this.Zoom(shape);
        }

        /// <summary>
        /// Points, and shapes whose first part collapses to one position, have no usable extent, so
        /// the view is centred on the centroid at fixed Zoom 10 instead.
        /// </summary>
        internal void Zoom(TGIS_Shape shape)
        {
            if (shape == null || shape.PointsSize == 0)
                return;

            if ((shape.ShapeType == TGIS_ShapeType.Point) || this.AreAllPointsInTheSamePosition(shape))
            {
                m_GISViewer.Center = shape.Centroid();
                m_GISViewer.Zoom = 10;
            }
            else
            {
                var visibleExtent = shape.Extent;

                // The extent is taken as being in the selection layer's coordinate system and
                // converted only when that differs from the viewer's.
                if (m_MAPVXGisViewer.SelectionLayer.CS != m_GISViewer.CS)
                {
                    visibleExtent = m_MAPVXGisViewer.SelectionLayer.CS.ExtentToCS(m_GISViewer.CS, visibleExtent);
                }

                m_GISViewer.VisibleExtent = visibleExtent;
                // Scaling Zoom by 0.8 widens the view slightly after fitting the extent; for
                // example Zoom 2.0 becomes 1.6.
                m_GISViewer.Zoom = m_GISViewer.Zoom * 0.8;
            }
        }

        /// <summary>
        /// Adds one shape without clearing others, then shows every selected shape of Layer in the
        /// info control.
        /// </summary>
        internal void AddToSelection(TGIS_Shape shape)
        {
            try
            {
                shape.IsSelected = true;
            }
            catch { }

            this.SelectionChanged?.Invoke(this, new EventArgs());
            m_MAPVXGisViewer.InfoControl.ShowData(this.SelectedShapes);
        }

        /// <summary>
        /// Only part 0 is examined: each of its points is compared with the first point, and any
        /// difference returns false; a one-point part returns true.
        /// </summary>
        private bool AreAllPointsInTheSamePosition(TGIS_Shape shape)
        {
            var boundaryPoint = shape.GetFirstPoint();
            var pointCount = shape.GetPartSize(0);

            for (int i = 1; i < pointCount; i++)
            {
                if (!boundaryPoint.Equals(shape.GetPoint(0, i)))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Iterates every shape of the layer through Loop and marks an editable copy selected
        /// inside a viewer lock.
        /// </summary>
        public void SelectAll()
        {
            if (Layer == null)
                return;

            try
            {
                TGIS_LayerVectorEnumerator shapeEnumerator = Layer.Loop().GetEnumerator();
                this.m_GISViewer.Lock();
                while (shapeEnumerator.MoveNext())
                    shapeEnumerator.GetCurrent().MakeEditable().IsSelected = true;

            }
            finally
            {
                this.m_GISViewer.Unlock();
            }

            SelectionChanged?.Invoke(this, new EventArgs());
            Layer.InvalidateSelection();
            m_GISViewer.InvalidateWholeMap();

        }

        /// <summary>
        /// Shows a translated message and stops when nothing is selected or the layer is read-only;
        /// otherwise deletion runs through a command object chosen by layer kind.
        /// </summary>
        public void DeleteSelection()
        {
            if (Count == 0)
            {
                MessageBox.Show(
                    Translation.Txt(CLASS_NAME, "MissingShapeToDelete", "Please select shape to delete"));
                return;
            }

            if (VxLayersHandler.IsReadonly(Layer))
            {
                MessageBox.Show(
                    Translation.Txt(CLASS_NAME, "CantDeleteLayer", "Selected layer is marked as readonly. Delete operation is forbidden."));
                return;
            }
            // Both command classes receive the current SelectedShapes list and the main form; the
            // branch only decides which command type handles the layer.
            if (VxLayersHandler.IsWinCanLayer(Layer))
            {
                var deleteCommand = new DeleteVxShapeCommand(this.SelectedShapes, m_MAPVXGisViewer.MainForm);

                deleteCommand.Execute();

                this.SelectionChanged?.Invoke(this, new EventArgs());
            }
            else
            {
                var deleteCommand = new DeleteLayerShapeCommand(this.SelectedShapes, m_MAPVXGisViewer.MainForm);

                deleteCommand.Execute();

                this.SelectionChanged?.Invoke(this, new EventArgs());
            }
        }



        /// <summary>
        /// Flips IsHidden on each selected shape, then deselects everything and repaints.
        /// </summary>
        public void RevertSelection()
        {
            SelectedShapes.ForEach(x => { x.IsHidden = !x.IsHidden; });
            DeselectAll();
            m_GISViewer.InvalidateWholeMap();
        }

        /// <summary>
        /// Flips IsSelected on every shape of the layer; unlike SelectAll it raises no
        /// SelectionChanged.
        /// </summary>
        public void InvertSelection()
        {
            if (Layer == null)
                return;

            try
            {

                TGIS_LayerVectorEnumerator shapeEnumerator = Layer.Loop().GetEnumerator();
                this.m_GISViewer.Lock();
                while (shapeEnumerator.MoveNext())
                {
                    var shape = shapeEnumerator.GetCurrent().MakeEditable();
                    shape.IsSelected = !shape.IsSelected; ;
                }
            }
            finally
            {
                this.m_GISViewer.Unlock();
            }

            Layer.InvalidateSelection();
            m_GISViewer.InvalidateWholeMap();
        }
        #endregion

        #region Selection Functions

        /// <summary>
        /// Keeps only the first selected point shape; when no point is selected the selection is
        /// left as it is.
        /// </summary>
        public void TrySetToFirstPoint()
        {
            TGIS_Shape shapeToSet = null;
            foreach (var shape in this.SelectedShapesEnumerator)
            {
                if (shape is TGIS_ShapePoint ptShape)
                {
                    shapeToSet = ptShape;
                    break;
                }
            }

            if (shapeToSet != null)
            {
                // DeselectAll raises SelectionChanged before the point is reselected.
                this.DeselectAll();
                shapeToSet.IsSelected = true;
            }
        }

        /// <summary>
        /// Padding added on each side when the selected extent has zero width or height.
        /// </summary>
        double zeroSizeBuffer = 10;
        /// <summary>
        /// Computes the union of the selected shapes' extents and pads flat sides; for example one
        /// point at (100, 200) gives the extent (90, 190)–(110, 210).
        /// </summary>
        public TGIS_Extent SelectedExtent()
        {

            double xMin = double.MaxValue;
            double yMin = double.MaxValue;
            double xMax = double.MinValue;
            double yMax = double.MinValue;
            double envWidth = 0, envHeight = 0;
            foreach (var shape in SelectedShapes)
            {
                if (shape.Extent.XMin < xMin)
                    xMin = shape.Extent.XMin;
                if (shape.Extent.XMax > xMax)
                    xMax = shape.Extent.XMax;
                if (shape.Extent.YMin < yMin)
                    yMin = shape.Extent.YMin;
                if (shape.Extent.YMax > yMax)
                    yMax = shape.Extent.YMax;
            }
            envWidth = xMax - xMin;
            envHeight = yMax - yMin;
            if (envWidth == 0)
            {
                xMin -= zeroSizeBuffer;
                xMax += zeroSizeBuffer;
            }
            if (envHeight == 0)
            {
                yMin -= zeroSizeBuffer;
                yMax += zeroSizeBuffer;
            }
            return new TGIS_Extent(xMin, yMin, xMax, yMax);

        }

        /// <summary>
        /// Selects every visible shape intersecting the given shape, which is reprojected from the
        /// viewer's into the layer's coordinate system when they differ; returns whether any shape
        /// matched.
        /// </summary>
        public bool SelectShapes(TGIS_Shape p_selectionshape, SelectionType stMode)
        {
            bool l_selected = false;
            if (this.Layer == null || this.Layer.SelectedList == null)
                return l_selected;

            if (stMode == SelectionType.SelectNew)
                DeselectAll(true);

            TGIS_Shape selectionshape;
            if (m_GISViewer.CS != Layer.CS)
                selectionshape = TGIS_Utils.GisCreateReprojectedShape(p_selectionshape, m_GISViewer.CS, Layer.CS);
            else
                selectionshape = p_selectionshape;

            try
            {
                this.m_GISViewer.Lock();
                // The spatial query uses the selection shape's extent as a prefilter and the
                // intersect relation for the exact test, with an empty attribute filter.
                var shapeEnumerator = Layer.Loop(selectionshape.Extent, "", selectionshape, TGIS_Utils.GIS_RELATE_INTERSECT(), true).GetEnumerator();
                
                // Delegates to the private enumerator overload, which applies stMode to each hit.
                l_selected = SelectShapes(shapeEnumerator, stMode);
            }
            finally
            {
                this.m_GISViewer.Unlock();
            }

            Layer.InvalidateSelection();
            m_GISViewer.InvalidateWholeMap();

            if (Layer.TagPointer != null)
                ((PeldeVex.Features.ShapeData.LayerDataControl)Layer.TagPointer).RefreshGrid();

            SelectionChanged?.Invoke(this, new EventArgs());

            return l_selected;
        }

        /// <summary>
        /// First it check if some Arcs or Annotations are hit, if yes then they are selected.
        /// (They are filtered first because if somewhere near Arc or Annotations there is a point detected, it is also selected, this is not what the user wants)
        /// If no Arcs or Annotations are found, it searches again trough all and selects what it finds (like points)
        /// </summary>
        /// <param name="selectionshape"></param>
        /// <param name="stMode"></param>
        /// <returns></returns>
        public bool SelectShapesFromPointClick(TGIS_Shape selectionshape, SelectionType stMode)
        {
            bool l_selected = false;
            if (this.Layer == null || this.Layer.SelectedList == null)
                return l_selected;

            if (stMode == SelectionType.SelectNew)
                DeselectAll(true);

            TGIS_Shape l_selectionshape;
            if (m_GISViewer.CS != Layer.CS)
                l_selectionshape = TGIS_Utils.GisCreateReprojectedShape(selectionshape, m_GISViewer.CS, Layer.CS);
            else
                l_selectionshape = selectionshape;


            try
            {
                this.m_GISViewer.Lock();

                //first try to find all the shapes which contain the selection shape (which is a Point in this case) in between. (Arcs, Annotations, Chambers, Pipes are typically in this group)
                //Arcs are usually containing the points in between, but they do not intersect
                var shapeEnumerator = Layer.Loop(l_selectionshape.Extent, "", l_selectionshape, TGIS_Utils.GIS_RELATE_INTERSECT3(), true).GetEnumerator();
                l_selected = SelectShapes(shapeEnumerator, stMode);

                //after we already selected Arcs, Annotations etc. etc., then select the Points. (Sometimes when we press near the Arc, the Point is also detected, we should add it only if no other Arcs are detected.)
                // Second pass uses plain intersection but keeps only Point and Text shapes. It runs
                // only when the first (INTERSECT3) pass found nothing.
                if (!l_selected)
                {
                    shapeEnumerator = Layer.Loop(l_selectionshape.Extent, "", l_selectionshape, TGIS_Utils.GIS_RELATE_INTERSECT(), true).GetEnumerator();
                    // The filter keeps only Point and Text shapes; hidden shapes are still skipped
                    // by the overload.
                    l_selected = SelectShapes(shapeEnumerator, stMode, x => x.ShapeType == TGIS_ShapeType.Point || x.ShapeType == TGIS_ShapeType.Text);
                }

                //in the case when there is nothing found yet, lets add it the usual way, trough single pass. It will find pipe profiles, record profiles and other undesired things.
                if (!l_selected)
                {
                    // At this point shapeEnumerator is the plain INTERSECT enumerator from the
                    // second pass, so resetting it reruns that query without the Point/Text
                    // filter.
                    shapeEnumerator.Reset();
                    l_selected = SelectShapes(shapeEnumerator, stMode);
                }
            }
            finally
            {
                this.m_GISViewer.Unlock();
            }

            Layer.InvalidateSelection();
            m_GISViewer.InvalidateWholeMap();

            if (Layer.TagPointer != null)
                ((PeldeVex.Features.ShapeData.LayerDataControl)Layer.TagPointer).RefreshGrid();

            SelectionChanged?.Invoke(this, new EventArgs());

            return l_selected;
        }

        /// <summary>
        /// Applies stMode to each non-hidden hit that passes the optional condition and returns
        /// true if any such hit was seen, even in a mode other than SelectNew or SelectToggle,
        /// which leave the shape unchanged.
        /// </summary>
        private bool SelectShapes(TGIS_LayerVectorEnumerator shapeEnumerator, SelectionType stMode, Func<TGIS_Shape, bool> condition = null)
        {
            bool l_selected = false;
            while (shapeEnumerator.MoveNext())
            {
                TGIS_Shape shape = shapeEnumerator.GetCurrent();
                if (shape.IsHidden)
                    continue;
                
                if (condition != null && !condition(shape))
                    continue;

                // The editable copy is what receives the IsSelected change.
                shape = shape.MakeEditable();
                l_selected = true;
                switch (stMode)
                {
                    case SelectionType.SelectNew:
                        shape.IsSelected = true;
                        break;
                    case SelectionType.SelectToggle:
                        shape.IsSelected = !shape.IsSelected;
                        break;
                }
            }

            return l_selected;
        }




        /// <summary>
        /// Locates the single nearest shape in Layer within a tolerance of 5 divided by the
        /// viewer's Zoom, for example 10 map units at Zoom 0.5, and applies stMode to it.
        /// </summary>
        public void SelectLocalizeLayer(TGIS_Point p_point, SelectionType stMode)
        {
            if (Layer == null)
                return;

            // The non-quiet DeselectAll can raise SelectionChanged here and again at the end of
            // the method.
            if (stMode == SelectionType.SelectNew)
                DeselectAll();

            TGIS_Shape shape = Layer.Locate(p_point, 5 / m_GISViewer.Zoom, true);

            if (shape == null)
                return;

            shape = shape.MakeEditable();

            switch (stMode)
            {
                case SelectionType.SelectNew:
                    shape.IsSelected = true;
                    break;
                case SelectionType.SelectToggle:
                    shape.IsSelected = !shape.IsSelected;
                    break;
            }

            if (Layer.TagPointer != null)
                ((PeldeVex.Features.ShapeData.LayerDataControl)Layer.TagPointer).RefreshGrid();

            SelectionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Selects an arc near the click; the result is false only when an arc with non-zero length
        /// was hit and the click is not closer to its last point than to its first.
        /// </summary>
        public bool SelectLocalizeLayerEx(TGIS_Point p_point, SelectionType stMode)
        {
            if (Layer == null)
                return true;

            if (stMode == SelectionType.SelectNew)
                DeselectAll();

            TGIS_Shape shape = Layer.Locate(p_point, 5 / m_GISViewer.Zoom, true);

            // No layer, no hit, or a non-arc hit all return true without changing the selection
            // beyond the optional deselection above.
            if (shape == null)
            {
                return true;
            }
            else if (!(shape is TGIS_ShapeArc))
            {
                return true;
            }
            else
            {
                shape = shape.MakeEditable();
            }

            switch (stMode)
            {
                case SelectionType.SelectNew:
                    shape.IsSelected = true;
                    break;
                case SelectionType.SelectToggle:
                    shape.IsSelected = !shape.IsSelected;
                    break;
            }

            Layer.InvalidateSelection();
            m_GISViewer.InvalidateWholeMap();

            if (shape.Length() == 0)
            {
                return true;
            }
            // Compares the click's distances to both ends; for example, 3 units from the last
            // point and 8 from the first returns true.
            if (TGIS_Utils.GisPoint2Point(p_point, shape.GetLastPoint()) < TGIS_Utils.GisPoint2Point(p_point, shape.GetFirstPoint()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Locates a shape with the same tolerance but changes no selection state.
        /// </summary>
        public TGIS_Shape SelectLocalizeLayer(TGIS_Point p_point)
        {
            if (this.Layer == null)
                return null;

            TGIS_Shape shape = this.Layer.Locate(p_point, 5 / m_GISViewer.Zoom, true);

            return shape;
        }

        /// <summary>
        /// Searches all viewer layers, not only Layer, and returns quietly when nothing is within 5
        /// divided by Zoom.
        /// </summary>
        public void SelectLocalize(TGIS_Point p_point, SelectionType stMode)
        {
            if (stMode == SelectionType.SelectNew)
                this.DeselectAll();

            TGIS_Shape shape = (TGIS_Shape)this.m_GISViewer.Locate(p_point, 5 / m_GISViewer.Zoom, true);
            if (shape == null)
                return;

            shape = shape.MakeEditable();
            // A hit on another layer forces a fresh selection and points the legend at that layer.
            if (shape.Layer != this.Layer)
            {
                stMode = SelectionType.SelectNew;
                this.DeselectAll();
                m_GISLegend.GIS_Layer = shape.Layer;
            }

            switch (stMode)
            {
                case SelectionType.SelectNew:
                    shape.IsSelected = true;
                    break;
                case SelectionType.SelectToggle:
                    if (!shape.IsSelected)
                        shape.IsSelected = true;
                    else
                        shape.IsSelected = false;
                    break;
            }

            if (this.Layer.TagPointer != null)
                ((PeldeVex.Features.ShapeData.LayerDataControl)this.Layer.TagPointer).RefreshGrid();

            this.SelectionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Selects shapes within an extent that match an attribute query; in subselect mode the
        /// query is narrowed to already selected shapes, for example "TYPE='A'" becomes "(TYPE='A')
        /// and GIS_SELECTED=TRUE".
        /// </summary>
        public void SelectByQuery(TGIS_Extent selectionextent, string QueryString, SelectionType stMode)
        {
            TGIS_LayerVectorEnumerator shapeEnumerator = null;
            if (Layer == null)
                return;

            if (stMode == SelectionType.SelectNew)
                DeselectAll();

            if (stMode == SelectionType.SelectSubselect)
            {
                m_SubSelection.Clear();
                // An empty query is not narrowed, so a subselect with no query collects every
                // shape within the extent.
                if (QueryString != String.Empty)
                    QueryString = "(" + QueryString + ") and GIS_SELECTED=TRUE";
                else
                    QueryString = String.Empty;
            }

            try
            {
                // Only building the enumerator is guarded, so a query that fails to parse
                // deselects everything and ends the method without raising SelectionChanged.
                shapeEnumerator = Layer.Loop(selectionextent, QueryString).GetEnumerator();
            }
            catch (Exception)
            {
                MessageBox.Show("{0} Exception caught.");
                this.DeselectAll();
                this.m_GISViewer.Update();
                return;
            }

            try
            {
                this.m_GISViewer.Lock();
                while (shapeEnumerator.MoveNext())
                {
                    TGIS_Shape shape = shapeEnumerator.GetCurrent();
                    shape = shape.MakeEditable();
                    switch (stMode)
                    {
                        case SelectionType.SelectNew:
                            shape.IsSelected = true;
                            break;
                        case SelectionType.SelectSubselect:
                            // Subselect matches are only collected here; the selection is not
                            // changed while the query that reads GIS_SELECTED is still being
                            // enumerated.
                            m_SubSelection.Add(shape);
                            break;
                    }
                }
            }
            finally
            {
                this.m_GISViewer.Unlock();
            }

            // After the loop the old selection is cleared and exactly the collected matches are
            // selected, then the scratch list is emptied.
            if (stMode == SelectionType.SelectSubselect)
            {
                try
                {
                    this.m_GISViewer.Lock();
                    DeselectAll();
                    for (int il_i = 0; il_i < m_SubSelection.Count; il_i++)
                        ((TGIS_Shape)m_SubSelection[il_i]).IsSelected = true;
                    m_SubSelection.Clear();
                }
                finally
                {
                    this.m_GISViewer.Unlock();
                }
            }

            Layer.InvalidateSelection();
            m_GISViewer.InvalidateWholeMap();

            if (Layer.TagPointer != null)
                ((PeldeVex.Features.ShapeData.LayerDataControl)(Layer.TagPointer)).RefreshGrid();

            SelectionChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Hides all selected shapes, then clears the selection and repaints.
        /// </summary>
        public void HideSelection()
        {
            SelectedShapes.ForEach(x => { x.IsHidden = true; });
            DeselectAll();
            m_GISViewer.InvalidateWholeMap();
        }

        /// <summary>
        /// Walks all shapes within the layer's full extent and clears IsHidden on each, making
        /// previously hidden shapes selectable again.
        /// </summary>
        public void UnHideAll()
        {
            if (Layer == null)
                return;

            TGIS_LayerVectorEnumerator shapeEnumerator = Layer.Loop(Layer.Extent).GetEnumerator();
            while (shapeEnumerator.MoveNext())
            {
                TGIS_Shape shape = shapeEnumerator.GetCurrent();
                shape.IsHidden = false;
            }
            m_GISViewer.InvalidateWholeMap();
        }
        #endregion

        /// <summary>
        /// Casts each selected shape with as, so shapes that are not a T are added as null entries.
        /// </summary>
        public TObjectList<T> ToTObjectList<T>() where T : class
        {
            TObjectList<T> returnObject = new TObjectList<T>();

            SelectedShapes.ForEach(x => { returnObject.Add(x as T); });

            return returnObject;
        }
    }

}
