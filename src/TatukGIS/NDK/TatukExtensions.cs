/*
 * Extension helpers for TatukGIS shapes, viewers and renderers: copying and converting geometry,
 * affine moves, drawing small screen markers and picking shapes at a screen or map position.
 * Picking runs in stages. GetSelectionShape turns a screen point into a small square in map
 * coordinates. FindNearestShapes collects, per vector layer, the uids of visible shapes that pass
 * the filters and intersect that square. FindNearest then measures each candidate and returns the
 * closest. The map-point overloads first turn a map search distance into a pixel radius so they
 * can reuse the screen-based path.
 */
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

namespace TatukGIS.NDK
{
    public static class TatukExtensions
    {
        /// <summary>
        /// Replaces the geometry of the editable shape with the parts and points parsed from wkt,
        /// keeping each part's type.
        /// </summary>
        public static void LoadShapeFromWkt(this TGIS_Shape shape, string wkt)
        {
            // Projection is locked so that points are read and written in the shape's own
            // coordinates, not the viewer's. The finally block always releases the lock, even on
            // an early return.
            // Only the local variable is reassigned. The caller's reference still points to
            // the object passed in.
            shape = shape.MakeEditable();
            shape.Lock(TGIS_Lock.Projection);
            try
            {
                // Reset the shape to empty
                shape.Reset();
                TGIS_Shape wktShape = TGIS_Utils.GisCreateShapeFromWKT(wkt);
                // When parsing yields no shape, the method returns here and leaves the target
                // empty because Reset has already run. The finally block still unlocks it.
                if (wktShape == null) return;
                for (int p = 0; p <= wktShape.GetNumParts() - 1; p++)
                {
                    // Copy each part and its points
                    shape.AddPart();
                    // The shape was reset, so the part just added has index p and takes the source
                    // part's type by the same index.
                    shape.SetPartType(p, wktShape.GetPartType(p));
                    for (int ipt = 0; ipt <= wktShape.GetPartSize(p) - 1; ipt++)
                    {
                        shape.AddPoint3D(wktShape.GetPoint3D(p, ipt));
                    }
                }
            }
            finally
            {
                shape.Unlock();
            }
        }
        public static TGIS_Color ToTatukColor(this System.Drawing.Color color)
        {
            // Alpha is copied too, so transparent .NET colors stay transparent.
            return TGIS_Color.FromARGB(color.A, color.R, color.G, color.B);
        }
        public static void CanvasDrawCircle(this TGIS_RendererAbstract renderer, System.Drawing.Point position, int radius)
        {
            // The ellipse is given by its bounding box, so its top-left corner is the centre minus
            // the radius. Example: centre (10, 10) with radius 3 draws in the 6 × 6 box starting
            // at (7, 7).
            int diameter = 2 * radius;
            renderer.CanvasDrawEllipse(position.X - radius, position.Y - radius, diameter, diameter);
        }
        public static void CanvasDrawLine(this TGIS_RendererAbstract renderer, System.Drawing.Point position1, System.Drawing.Point position2)
        {
            renderer.CanvasDrawLine(position1.X, position1.Y, position2.X, position2.Y);
        }
        public static void CanvasDrawSnapPoint(this TGIS_RendererAbstract renderer, System.Drawing.Point position, int size)
        {
            // Draws a plus-shaped marker: one horizontal and one vertical stroke, each 2 × size
            // pixels long, crossing at the position.
            renderer.CanvasDrawLine(position.X - size, position.Y, position.X + size, position.Y);
            renderer.CanvasDrawLine(position.X, position.Y - size, position.X, position.Y + size);
        }
        public static T GetField<T>(this TGIS_Shape shape, string fieldName)
        {
            // This is a plain cast. A boxed value type unboxes only to its exact type, otherwise
            // InvalidCastException is thrown, and a null value cannot be cast to a value type.
            return (T)shape.GetField(fieldName);
        }
        public static TGIS_Point Get2DPointOn3DLine(this TGIS_Shape shape, double distance)
        {
            // The distance is measured along a polyline built in the viewer's projection, and the
            // Z of the resulting point is dropped.
            var res = PeldeVex.Vector3.getPointOnPolyline(PeldeVex.Vector3.GetPolylineFromShapeWithViewerProjection(shape), distance, true);
            return new TGIS_Point(res.X, res.Y);
        }
        public static void Translate(this TGIS_Shape shape, double dx, double dy, double dz)
        {
            // The rotation and scale part of the matrix is the identity and the offsets sit in the
            // last row, so points are moved by (dx, dy, dz). The first point is only passed as the
            // required origin.
            TGIS_Point3D pt0 = shape.GetFirstPoint3D();
            shape.Transform(pt0,
                1.0, 0.0, 0.0, // |a b c|
                0.0, 1.0, 0.0, // |d e f|
                0.0, 0.0, 1.0, // |g h i|
                dx, dy, dz,    // | l m n|
                false);
        }
        /// <summary>
        /// The matrix turns X and Y around rotateCenter by angle, taken in radians. The third row
        /// and column leave Z unchanged.
        /// </summary>
        public static void Rotate(this TGIS_Shape shape, TGIS_Point3D rotateCenter, double angle)
        {
            // gMaths.DEGTORAD nelkül a szögek eleve radiánban vannak
            shape.Transform(rotateCenter,
                Math.Cos(angle), Math.Sin(angle), 0.0,
                -Math.Sin(angle), Math.Cos(angle), 0.0,
                0.0, 0.0, 1.0,
                0.0, 0.0, 0.0,
                false);
        }
        /// <summary>
        /// Scales X and Y about rotateCenter while keeping Z. Example: factor 2 doubles each
        /// point's horizontal offset from the centre.
        /// </summary>
        public static void Scale(this TGIS_Shape shape, TGIS_Point3D rotateCenter, double scalefactor)
        {
            shape.Transform(rotateCenter,
                scalefactor, 0.0, 0.0,
                0.0, scalefactor, 0.0,
                0.0, 0.0, 1.0,
                0.0, 0.0, 0.0,
                false);
        }

        /// <summary>
        /// Same as Scale, but the Z term is scaled too, so heights relative to the centre change by
        /// the same factor.
        /// </summary>
        public static void Scale3d(this TGIS_Shape shape, TGIS_Point3D rotateCenter, double scalefactor)
        {
            shape.Transform(rotateCenter,
                scalefactor, 0.0, 0.0,
                0.0, scalefactor, 0.0,
                0.0, 0.0, scalefactor,
                0.0, 0.0, 0.0,
                false);
        }
        /// <summary>
        /// Stores the confidence as an M value by writing straight into the shape's private point
        /// buffer through reflection. Shapes without an M dimension are left unchanged.
        /// </summary>
        public static void SetConfidence(this TGIS_Shape shape, MeasurementType confidence)
        {
            int measurementTypeOffset = 0;
            // Get the private field 'FPoints'
            FieldInfo fieldInfo = null;
            // In a point shape the M value sits in FPoints after the coordinate doubles. The
            // offset skips three 8-byte values for XYZM and two for XYM.
            if (shape is TGIS_ShapePoint)
            {
                BindingFlags bindingFlags =
                    BindingFlags.Public |
                    BindingFlags.NonPublic |
                    BindingFlags.Instance |
                    BindingFlags.Static;

                fieldInfo = typeof(TGIS_Shape).GetField("FPoints", bindingFlags);

                if (shape.Dimension == TGIS_DimensionType.XYZM)
                {
                    //8+8+8
                    measurementTypeOffset = 3 * 8;
                }
                else if (shape.Dimension == TGIS_DimensionType.XYM)
                {
                    //8+8
                    measurementTypeOffset = 2 * 8;
                }
                else
                {
                    return;
                }
            }
            else
            {
                // Other shapes keep M values in the separate FPointsM buffer. The offset stays 0,
                // so only the first point's M is written.
                if (shape.Dimension != TGIS_DimensionType.XYZM && shape.Dimension != TGIS_DimensionType.XYM) return;

                BindingFlags bindingFlags =
                    BindingFlags.Public |
                    BindingFlags.NonPublic |
                    BindingFlags.Instance |
                    BindingFlags.Static;

                fieldInfo = typeof(TGIS_Shape).GetField("FPointsM", bindingFlags);
            }
            // If no field of that name is found, nothing is written.
            if (fieldInfo != null)
            {
                // Get the value of the private field from the instance
                TGIS_Bytes bytes = fieldInfo.GetValue(shape) as TGIS_Bytes;
                // The enum's numeric value is written as a double. Example: a member with value 3
                // is stored as 3.0.
                bytes.WriteDouble(measurementTypeOffset, (double)confidence);
            }
        }
        /// <summary>
        /// Returns a new XYZM shape of the same kind and uid that holds the source points in their
        /// original order.
        /// </summary>
        public static TGIS_Shape ToYXZM(this TGIS_Shape shape)
        {
            TGIS_Shape xyzmShape = null;
            if (shape == null)
            {
                return shape;
            }

            // Only points, multipoints, arcs and polygons are rebuilt. Any other shape type
            // returns null.
            switch (shape.ShapeType)
            {
                case TGIS_ShapeType.Point:
                    xyzmShape = new TGIS_ShapePoint(null, null, false, shape.Uid, null, TGIS_DimensionType.XYZM); break;
                case TGIS_ShapeType.MultiPoint:
                    xyzmShape = new TGIS_ShapeMultiPoint(null, null, false, shape.Uid, null, TGIS_DimensionType.XYZM); break;
                case TGIS_ShapeType.Arc:
                    xyzmShape = new TGIS_ShapeArc(null, null, false, shape.Uid, null, TGIS_DimensionType.XYZM); break;
                case TGIS_ShapeType.Polygon:
                    xyzmShape = new TGIS_ShapePolygon(null, null, false, shape.Uid, null, TGIS_DimensionType.XYZM); break;
            }
            if (xyzmShape == null)
            {
                return xyzmShape;
            }
            if (shape.ShapeType != TGIS_ShapeType.MultiPatch)
            {
                // Both shapes are locked so points are read and written in their own coordinates.
                // The finally block releases both even if copying throws.
                shape.Lock(TGIS_Lock.Projection);
                xyzmShape.Lock(TGIS_Lock.Projection);
                try
                {
                    // An arc gets a single part up front, so all source parts merge into one.
                    // Other types get one new part per source part. Example: an arc with parts of
                    // 3 and 2 points becomes one part of 5 points.
                    if (shape.ShapeType == TGIS_ShapeType.Arc)
                    {
                        xyzmShape.AddPart();
                    }
                    for (int part = 0; part < shape.GetNumParts(); part++)
                    {
                        if (shape.ShapeType != TGIS_ShapeType.Arc)
                        {
                            xyzmShape.AddPart();
                        }
                        for (int ipt = 0; ipt < shape.GetPartSize(part); ipt++)
                        {
                            xyzmShape.AddPoint3D(shape.GetPoint3D(part, ipt));
                        }
                    }
                }
                finally
                {
                    shape.Unlock();
                    xyzmShape.Unlock();
                }
            }
            // Points are copied while the new shape has no layer. The source's layer is attached
            // at the end.
            xyzmShape.Layer = shape.Layer;
            return xyzmShape;
        }

        /// <summary>
        /// All parts are flattened into one array in part order, so part boundaries are lost. Only
        /// X and Y are projected.
        /// </summary>
        public static System.Drawing.Point[] GetScreenPoints(this TGIS_Shape shape, TGIS_ViewerWnd viewer)
        {
            List<System.Drawing.Point> screenPoints = new List<System.Drawing.Point>();

            for (int part = 0; part < shape.GetNumParts(); part++)
            {
                for (int pos = 0; pos < shape.GetPartSize(part); pos++)
                {
                    screenPoints.Add(viewer.MapToScreen(shape.GetPoint(part, pos)));
                }
            }

            return screenPoints.ToArray();
        }
        public static TGIS_Shape CloneGeometry(this TGIS_Shape shape)
        {
            // A shape with no layer is copied as is. Otherwise the copy is made in the layer's
            // coordinate system.
            if (shape.Layer == null)
            {
                return shape.CreateCopy();
            }
            else
            {
                return shape.CreateCopyCS(((TGIS_Layer)shape.Layer).CS);
            }
        }

        public static TGIS_Point3D GetNearestPoint3D(this TGIS_Shape shape, TGIS_Point viewerPoint)
        {
            // The 2D point is raised to Z = 0 before snapping.
            TGIS_Point3D gisPoint = new TGIS_Point3D(viewerPoint.X, viewerPoint.Y, 0);
            return shape.GetNearestPoint3D(gisPoint);
        }
        public static TGIS_Point3D GetNearestPoint3D(this TGIS_Shape shape, TGIS_Point3D viewerPoint)
        {
            double distance = 0;

            // With an unlimited tolerance, no point on the shape is too far to be chosen. The
            // distance the snap reports back is discarded.
            return shape.GetSnapPoint3D(viewerPoint, double.MaxValue, ref distance);
        }

        public static TGIS_Point3D GetFarthestPoint3D(this TGIS_Shape shape, TGIS_Point viewerPoint)
        {
            // Starting from the query point means that when the first part has no points, the
            // query point itself is returned with Z = 0.
            TGIS_Point3D farthestPointOnShape = new TGIS_Point3D(viewerPoint.X, viewerPoint.Y, 0);
            // -1 is below any distance, so the first point is taken before any real comparison.
            double max_distance = -1;
            // Only the first part is scanned, and distances are measured in 2D although the 3D
            // point is returned. The strict greater-than test means equal distances keep the
            // earlier point.
            for (int ptNum = 0; ptNum < shape.GetPartSize(0); ptNum++)
            {
                double distance = TGIS_Utils.GisPoint2Point(shape.GetPoint(0, ptNum), viewerPoint);
                if (distance > max_distance)
                {
                    farthestPointOnShape = shape.GetPoint3D(0, ptNum);
                    max_distance = distance;
                }
            }
            return farthestPointOnShape;
        }

        public static TGIS_Shape GetSelectionShape(this TGIS_ViewerWnd gisViewer, System.Drawing.Point screenPoint, int size)
        {
            // Builds a closed square ring in map coordinates whose corners lie size pixels from
            // the click on each axis. The fifth point repeats the first to close it. Example:
            // screen (100, 50) with size 5 gives (95, 45), (95, 55), (105, 55), (105, 45), then
            // (95, 45) again.
            TGIS_Shape shapeWs = new TGIS_ShapePolygon(TGIS_DimensionType.XY);
            shapeWs.AddPart();
            TGIS_Point gisPoint = gisViewer.ScreenToMap(new System.Drawing.Point(screenPoint.X - size, screenPoint.Y - size));
            shapeWs.AddPoint(gisPoint);

            gisPoint = gisViewer.ScreenToMap(new System.Drawing.Point(screenPoint.X - size, screenPoint.Y + size));
            shapeWs.AddPoint(gisPoint);

            gisPoint = gisViewer.ScreenToMap(new System.Drawing.Point(screenPoint.X + size, screenPoint.Y + size));
            shapeWs.AddPoint(gisPoint);

            gisPoint = gisViewer.ScreenToMap(new System.Drawing.Point(screenPoint.X + size, screenPoint.Y - size));
            shapeWs.AddPoint(gisPoint);

            //bal felso
            gisPoint = gisViewer.ScreenToMap(new System.Drawing.Point(screenPoint.X - size, screenPoint.Y - size));
            shapeWs.AddPoint(gisPoint);



            return shapeWs;
        }


        public static TGIS_Shape FindNearestShape(this TGIS_ViewerWnd gisViewer, TGIS_LayerVector layer, System.Drawing.Point screenPoint, int size)
        {
            TGIS_Shape shapeWs = GetSelectionShape(gisViewer, screenPoint, size);
            // Returns the first intersecting shape the layer yields, not a distance-ranked one.
            return layer.FindFirst(shapeWs.Extent, string.Empty, shapeWs, TGIS_Utils.GIS_RELATE_INTERSECT(), true);
        }

        public static Dictionary<TGIS_LayerVector, List<long>> FindNearestShapes(this TGIS_ViewerWnd gisViewer, System.Drawing.Point screenPoint, int size,
            Func<TGIS_LayerVector, bool> ShouldSearchOnLayer,
            Func<TGIS_Shape, bool> ShouldReturnShape = null)
        {
            TGIS_Shape shapeWs = GetSelectionShape(gisViewer, screenPoint, size);

            Dictionary<TGIS_LayerVector, List<long>> result = new Dictionary<TGIS_LayerVector, List<long>> ();


            foreach (TGIS_LayerAbstract layer in gisViewer.Items)
            {
                // Only vector layers accepted by ShouldSearchOnLayer are searched. The predicate
                // is called for every vector layer.
                if (layer is TGIS_LayerVector layerV && ShouldSearchOnLayer(layerV))
                {
                    List<long> shapeUids = new List<long> ();
                    // The extent narrows the scan, and the intersect relation then tests each
                    // shape against the square itself.
                    foreach(TGIS_Shape shape in layerV.Loop(shapeWs.Extent, string.Empty, shapeWs, TGIS_Utils.GIS_RELATE_INTERSECT(), true))
                    {
                        // Hidden or invisible shapes are skipped before the optional filter. When
                        // the filter is null, every remaining hit is kept.
                        if (shape.IsHidden || !shape.Params.Visible)continue;
                        if(ShouldReturnShape == null || ShouldReturnShape(shape))
                        {
                            shapeUids.Add(shape.Uid);
                        }
                    }
                    // Layers with no hits are left out, so an empty dictionary means nothing was
                    // found.
                    if(shapeUids.Count > 0)
                    {
                        result[layerV] = shapeUids;
                    }
                }
            }
            return result;
        }
        public static Dictionary<TGIS_LayerVector, List<long>> FindNearestShapes(this TGIS_ViewerWnd gisViewer, TGIS_Point gisPoint, double searchDistance,
            Func<TGIS_LayerVector, bool> ShouldSearchOnLayer,
            Func<TGIS_Shape, bool> ShouldReturnShape = null)
        {
            System.Drawing.Point screenPoint = gisViewer.MapToScreen(gisPoint);
            // The map distance becomes a pixel radius by projecting a point searchDistance to the
            // right and taking the horizontal pixel difference. Example: if 10 map units span 25
            // pixels, searchDistance 10 gives radius 25.
            int screenSearchRadius = Math.Abs(screenPoint.X - gisViewer.MapToScreen(new TGIS_Point(gisPoint.X + searchDistance, gisPoint.Y)).X);
            // A distance shorter than one pixel gives 0, which is raised to 1 so the search square
            // never collapses to a point.
            if (screenSearchRadius == 0) screenSearchRadius = 1;

            return FindNearestShapes(gisViewer, screenPoint, screenSearchRadius,
                ShouldSearchOnLayer,
                ShouldReturnShape);
        }

        public static TGIS_Shape FindNearestShape(this TGIS_ViewerWnd gisViewer, TGIS_Point gisPoint, double searchDistance,
            Func<TGIS_LayerVector, bool> ShouldSearchOnLayer,
            Func<TGIS_Shape, bool> ShouldReturnShape = null)
        {
            System.Drawing.Point screenPoint = gisViewer.MapToScreen(gisPoint);
            int screenSearchRadius = Math.Abs(screenPoint.X - gisViewer.MapToScreen(new TGIS_Point(gisPoint.X + searchDistance, gisPoint.Y)).X);
            if (screenSearchRadius == 0) screenSearchRadius = 1;

            // Candidates are ranked with searchDistance 0, which FindNearest treats as no limit.
            // The square has already bounded them.
            return FindNearestShapes(gisViewer, screenPoint, screenSearchRadius,
                ShouldSearchOnLayer,
                ShouldReturnShape).FindNearest(gisViewer.CS, gisPoint, 0);
        }

        public static TGIS_Shape FindNearestShape(this TGIS_ViewerWnd gisViewer, System.Drawing.Point screenPoint, int size,
            Func<TGIS_LayerVector, bool> ShouldSearchOnLayer,
            Func<TGIS_Shape, bool> ShouldReturnShape = null)
        {
            Dictionary<TGIS_LayerVector, List<long>> list = FindNearestShapes(gisViewer, screenPoint, size, ShouldSearchOnLayer, ShouldReturnShape);

            // Distances are measured from the click point.
            TGIS_Point gisPoint = gisViewer.ScreenToMap(screenPoint);

            // The click position in map coordinates is the reference for ranking, and FindNearest
            // converts it into each layer's system.
            return list.FindNearest(gisViewer.CS, gisPoint, 0);
        }


        /// <summary>
        /// Measures every listed uid against gisPoint and returns the closest shape. Returns null
        /// when there are no uids or none passes the limit.
        /// </summary>
        public static TGIS_Shape FindNearest(this Dictionary<TGIS_LayerVector, List<long>> selectionShapes, TGIS_CSCoordinateSystem cs, TGIS_Point gisPoint, double searchDistance)
        {
            TGIS_LayerVector resultLayer = null;
            long resultUid = -1;
            double minDistance = double.MaxValue;

            foreach (var v in selectionShapes)
            {
                TGIS_LayerVector layer = v.Key;
                // gisPoint is given in cs and converted once per layer, so each distance is
                // measured in that layer's own coordinates.
                TGIS_Point converted = cs.ToCS(layer.CS, gisPoint);
                foreach (var uid in v.Value)
                {
                    double currentShapeDistance = layer.GetShape(uid).Distance(converted, searchDistance);
                    // searchDistance 0 turns the limit off; otherwise only shapes closer than it
                    // qualify. Because the minimum test is strict, a tie keeps the shape seen
                    // first.
                    if (searchDistance == 0 || currentShapeDistance < searchDistance)
                    {
                        if (minDistance > currentShapeDistance)
                        {
                            resultUid = uid;
                            resultLayer = layer;
                            minDistance = currentShapeDistance;
                        }
                    }
                }

            }
            // The winning shape is fetched again by uid from its layer.
            if (resultLayer != null)
                return resultLayer.GetShape(resultUid);
            return null;
        }

        public static TGIS_Point3D RoundCoordinates(this TGIS_Point3D point, Project project, int precision = 3)
        {
            // Systems that look geographic are returned unrounded: the string contains 4326 or
            // starts with GEOGCS. Three decimals of a degree is a far coarser step than three
            // decimals of a metre. A null project or system falls through to rounding.
            if (project?.CoordinateSystem?.Contains("4326") == true
               || project?.CoordinateSystem?.StartsWith("GEOGCS") == true
               || project?.CoordinateSystem?.StartsWith("WKT:GEOGCS") == true)
            {
                //WGS84
                return point;
            }

            // X, Y and Z are rounded and M is kept. Example: 1234.56789 with precision 3 becomes
            // 1234.568. Math.Round rounds exact midpoints to even by default.
            return new TGIS_Point3D(
                Math.Round(point.X, precision),
                Math.Round(point.Y, precision),
                Math.Round(point.Z, precision),
                point.M);
        }

        public static TGIS_Extent EnsureExtentIsValid(this TGIS_Extent extent)
        {
            //see XM-5258, civil3d import
            if (extent.YMax == extent.YMin || extent.XMin == extent.XMax)
            {
                // An extent with zero width or height gets its maximum pushed out by 0.000001 on
                // that axis. Example: a single point at X = 5 gives XMin 5 and XMax 5.000001.
                // Valid extents are returned unchanged.
                var xMax = extent.XMin == extent.XMax ? extent.XMax + 0.000001 : extent.XMax;
                var yMax = extent.YMax == extent.YMin ? extent.YMax + 0.000001 : extent.YMax;

                // The rebuilt extent sets only the four X and Y bounds.
                return new TGIS_Extent()
                {
                    XMin = extent.XMin,
                    XMax = xMax,
                    YMin = extent.YMin,
                    YMax = yMax
                };
            }
            return extent;
        }

        /// <summary>
        /// Converts between the model's Point3D and the TatukGIS 3D point by copying X, Y and Z. M
        /// is not carried.
        /// </summary>
        public static Point3D GetPoint3D(this TGIS_Point3D point) 
        {
            return new Point3D(point.X, point.Y, point.Z);
        }

        public static TGIS_Point3D GetTGIS_Point3D(this Point3D point)
        {
            return new TGIS_Point3D(point.X, point.Y, point.Z);
        }
    }
}
