/*
 * Copies TatukGIS shape geometry into Esri FileGDB shape buffers and stores them in a row. Points
 * and multipoints become a multipoint buffer. Arcs become a polyline buffer, and polygons and
 * multipatches become a polygon buffer. Only X and Y are carried over. FillShapePoints goes the
 * other way: it rebuilds a TatukGIS shape's parts and points from a multi-part buffer.
 */
using System;
using System.Collections.Generic;
using Esri.FileGDB;
using TatukGIS.NDK;
using ESRIPoint = Esri.FileGDB.Point;
using TGISPoint = TatukGIS.NDK.TGIS_Point;
using GISShape = TatukGIS.NDK.TGIS_Shape;

namespace PeldeVex.Integration.GeoDatabase
{
    internal class GeoDatabaseShape
    {
        /// <summary>
        /// Shape types not named in the switch leave the row's geometry unchanged.
        /// </summary>
        public static void UpdateGeometry(Row row, TGIS_Shape shape)
        {
            switch (shape.ShapeType)
            {
                case TGIS_ShapeType.Point:
                case TGIS_ShapeType.MultiPoint:
                    SetPointGeometry(row, shape);
                    break;
                case TGIS_ShapeType.Arc:
                case TGIS_ShapeType.Polygon:
                case TGIS_ShapeType.MultiPatch:
                    SetMultiPartGeometry(row, shape);
                    break;
            }
        }

        /// <summary>
        /// Multipatches are written as a polygon buffer as well; arcs are written as a polyline buffer.
        /// </summary>
        private static void SetMultiPartGeometry(Row row, TGIS_Shape shape)
        {
            var points = shape.GetNumPoints();
            var parts = shape.GetNumParts();
            var ms = new MultiPartShapeBuffer();
            ms.Setup(shape.ShapeType == TGIS_ShapeType.Arc ? ShapeType.Polyline : ShapeType.Polygon, parts, points);

            var geomPoints = new List<ESRIPoint>();
            var geomParts = new List<int>();
            for (var i = 0; i < parts; i++)
            {
                // Each part is recorded by the index of its first point. For example, parts of 4
                // and 3 points give Parts [0, 4] and 7 points.
                geomParts.Add(geomPoints.Count);
                var partSize = shape.GetPartSize(i);
                for (var j = 0; j < partSize; j++)
                {
                    TGISPoint pt = shape.GetPoint(i, j);
                    geomPoints.Add(new ESRIPoint(pt.X, pt.Y));
                }
            }

            ms.Points = geomPoints.ToArray();
            ms.Parts = geomParts.ToArray();
            // The extent is computed after the points are assigned, so that it covers them.
            ms.CalculateExtent();
            row.SetGeometry(ms);
        }

        private static void SetPointGeometry(Row row, TGIS_Shape shape)
        {
            var points = shape.GetNumPoints();
            var ms = new MultiPointShapeBuffer();
            ms.Setup(ShapeType.GeneralMultipoint, points);

            var geomPoints = new List<ESRIPoint>(points);
            for (var j = 0; j < points; j++)
            {
                // Each point is read from part 0 by its position j.
                TGISPoint pt = shape.GetPoint(0, j);
                geomPoints.Add(new ESRIPoint(pt.X, pt.Y));
            }

            ms.Points = geomPoints.ToArray();
            ms.CalculateExtent();
            row.SetGeometry(ms);
        }


        private static void FillShapePoints(TGIS_Shape shape, MultiPartShapeBuffer geometry)
        {
            var numPoints = geometry.NumPoints;
            var numParts = geometry.NumParts;
            var parts = geometry.Parts;
            ESRIPoint[] points = geometry.Points;

            var partIndex = 0;
            for (var i = 0; i < numPoints; i++)
            {
                // A new part starts when the point index reaches the next part offset. With Parts
                // [0, 4] and 7 points, parts start at i = 0 and i = 4. The partIndex bound stops
                // reads past the Parts array.
                if (partIndex < numParts && i == parts[partIndex])
                {
                    shape.AddPart();
                    partIndex++;
                }

                // The buffer holds no Z, so every point gets Z = 0.
                shape.AddPoint3D(new TGIS_Point3D(points[i].x, points[i].y, 0));
            }
        }
    }
}
