/*
 * Draws a red arrow on the map canvas at a screen size that does not change with zoom. One
 * overload draws a short arrow from a point at a given angle; the other draws a line from a start
 * point to an end point with an arrowhead at the end. Both build the arrow from a small template,
 * scale it so one template unit is three pixels, rotate it about its base and convert it to screen
 * points. ShowDirectionArrow joins those points into a polyline after circling the first one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using TatukGIS.NDK;

namespace PeldeVex.Features.Measurement
{
    internal class DirectionArrow
    {
        const string CLASS_NAME = "PeldeVex.Features.Measurement";

        public static void Draw(TGIS_RendererAbstract renderer, MAPVXGisViewer viewer, TGIS_Point rotationCenter, double rotationAngle, double nodeWidth = 0)
        {
            // Half the node width, divided by 1000, is passed as an offset along the template's Y
            // axis.
            var points = GetArrowPoints(viewer, rotationAngle, rotationCenter, false, (nodeWidth / 2) / 1000);
            ShowDirectionArrow(renderer, points);
        }

        public static void Draw(TGIS_RendererAbstract renderer, MAPVXGisViewer viewer, TGIS_Point start, TGIS_Point end)
        {
            var direction = new Vector3D(end.X - start.X, end.Y - start.Y, 0);
            direction.Normalize();
            // The angle is measured from the +Y axis; the mirror below makes it run clockwise over
            // the full circle, e.g. an end due east of the start gives 90 and due west gives 270.
            var angle = Vector3D.AngleBetween(new Vector3D(0, 1, 0), direction);
            if (direction.X < 0)
            {
                angle = 360 - angle;
            }
            // The start point on screen is put first, so the polyline begins there and the circle
            // marks it.
            var points = new List<Point>() { viewer.GISViewer.MapToScreen(start) };
            points.AddRange(GetArrowPoints(viewer, angle, end, true));
            ShowDirectionArrow(renderer, points);
        }

        private static void ShowDirectionArrow(TGIS_RendererAbstract renderer, List<Point> points)
        {
            renderer.CanvasPen.Width = 2;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            renderer.CanvasPen.Color = TGIS_Color.Red;
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;

            // The first point is marked with a 6-pixel circle; lines then join each point to the
            // next.
            renderer.CanvasDrawCircle(points[0], 6);
            renderer.CanvasPen.Width = 3;
            for (int i = 1; i < points.Count; i++)
            {
                renderer.CanvasDrawLine(points[i - 1], points[i]);
            }
        }

        private static List<Point> GetArrowPoints(MAPVXGisViewer viewer, double angle, TGIS_Point startPoint, bool arrowFromStart = false, double offset = 0)
        {
            var scale = CalculateScale(viewer, startPoint);
            var transformation = new Vector3D(startPoint.X, startPoint.Y, 0);

            Point3D[] points;
            // Head-only template: the repeated origin gives a zero-length segment after the
            // prepended start, then the two barbs.
            if (arrowFromStart)
            {
                points = new Point3D[]
                {
                    new Point3D(0, 0, 0),
                    new Point3D(0, 0, 0),
                    new Point3D(-3, -3, 0),
                    new Point3D(0, 0, 0),
                    new Point3D(3, -3, 0)
                };
            }
            else
            {
                // The shaft rises 25 units from the base to the tip; the points then go to the
                // left barb, back to the tip and to the right barb, so one polyline draws both
                // barbs.
                points = new Point3D[]
                {
                    new Point3D(0, 0, 0),
                    new Point3D(0, 25, 0),
                    new Point3D(-3, 22, 0),
                    new Point3D(0, 25, 0),
                    new Point3D(3, 22, 0)
                };
            }

            for (int i = 0; i < points.Length; i++)
            {
                points[i] = points[i] + transformation;
            }

            var transformationMatrix = new Matrix3D();
            transformationMatrix.ScaleAt(new Vector3D(scale, scale, 1), new Point3D(startPoint.X, startPoint.Y, 0));
            transformationMatrix.Translate(new Vector3D(0, offset, 0));
            // Rotation is about the negative Z axis, so a positive angle turns the arrow
            // clockwise: 90 turns it from north to east.
            transformationMatrix.RotateAt(new Quaternion(new Vector3D(0, 0, -1), angle), new Point3D(startPoint.X, startPoint.Y, 0));
            transformationMatrix.Transform(points);

            return points.Select(p => viewer.GISViewer.MapToScreen(new TGIS_Point(p.X, p.Y))).ToList();
        }

        private static double CalculateScale(MAPVXGisViewer viewer, TGIS_Point startPoint)
        {
            var start = viewer.GISViewer.MapToScreen(startPoint);
            // Measures how many pixels one map unit spans along X; scale = 3 / pixels makes one
            // template unit three pixels, e.g. 0.5 pixels per unit gives scale 6 and a 75-pixel
            // shaft.
            var end = viewer.GISViewer.MapToScreen(new TGIS_Point(startPoint.X + 1, startPoint.Y));
            double length = (end.X - start.X);
            // A zero span would divide by zero, so the template is used unscaled.
            if (length == 0) { return 1; };
            return 3 / length;
        }
    }
}
