/*
 * Approximates a circle of a given radius around a stored map point and adds it to the layer as a
 * reversible command. The first run builds the polygon and, when the layer supports arcs, copies
 * its points into a new Arc shape; otherwise the polygon is added through AddShape. The resulting
 * shape is kept, so redo re-adds that same object to Layer.Items and undo removes it.
 */
using System;
using System.Collections.Generic;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.LayerShapeCommands
{
    public class DrawCircleLayerCommand : ReversibleCommand
    {
        private TGIS_Point3D _lastMapPosition;
        private readonly double _radius;
        private TGIS_Shape _shapeAdded;

        public DrawCircleLayerCommand(TGIS_LayerVector layer, MainForm_Ribbon mainForm, TGIS_Point3D lastMapPosition, double radius) : base(layer, mainForm)
        {
            _lastMapPosition = lastMapPosition;
            _radius = radius;
        }

        public override string Name => "Draw circle";

        protected override bool ExecuteCommand(bool undo)
        {
            if (undo)
            {
                // Undo before any run has nothing to remove and reports failure.
                if (_shapeAdded == null)
                {
                    return false;
                }

                Layer.Items.Remove(_shapeAdded);
                return true;
            }
            if (_shapeAdded != null)
            {
                Layer.Items.Add(_shapeAdded);
            }
            else
            {
                DrawCircle();
            }

            return true;
        }

        private void DrawCircle()
        {
            _shapeAdded = PrepareCircleShape(_lastMapPosition, _radius, Layer);

            // In the arc case the created Arc shape is only stored here and is never passed to
            // AddShape.
            if (Layer.SupportedShapes.HasFlag(TGIS_ShapeType.Arc))
            {
                TGIS_Shape multiPolygonshape = Layer.CreateShape(TGIS_ShapeType.Arc);
                multiPolygonshape.AddPart();
                for (int i = 0; i < _shapeAdded.GetNumPoints(); i++)
                {
                    multiPolygonshape.AddPoint(_shapeAdded.GetPoint(0, i));
                }

                _shapeAdded = multiPolygonshape;
                return;
            }

            _shapeAdded = Layer.AddShape(_shapeAdded);
        }

        private TGIS_Shape PrepareCircleShape(TGIS_Point3D position, double radius, TGIS_LayerVector layer)
        {
            var shape = new TGIS_ShapePolygon(TGIS_DimensionType.XYZ);
            shape.Layer = layer;
            shape.Lock(TGIS_Lock.Extent);
            shape.AddPart();

            // Thirty steps of 12 degrees give 31 points, and the last one, at 2π, equals the
            // first, so the ring closes. With sine on x and cosine on y, radius 10 around (0,0)
            // starts at (0,10) and passes (0,-10) at step 15.
            for (int i = 0; i <= 30; i++)
            {
                double alpha = i * (2 * Math.PI / 30.0);

                double x = position.X + Math.Sin(alpha) * radius;
                double y = position.Y + Math.Cos(alpha) * radius;

                shape.AddPoint3D(new TGIS_Point3D(x, y, position.Z, 0));
            }

            shape.Unlock();
            return shape;
        }
    }
}
