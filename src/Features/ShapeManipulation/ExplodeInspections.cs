/*
 * Draws an on-screen exploded view of a pipe's inspections. Each inspection line is copied and
 * shifted by a growing multiple of the base vector, so inspections that overlap are laid out side
 * by side in red. A small circle marks the first point of each of their survey defects. Only
 * ShowEditingHandles does any work; the mouse-move and end hooks are empty, so nothing on the map
 * changes.
 */
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TatukGIS.NDK;

namespace PeldeVex.Features.ShapeManipulation
{
    internal class ExplodeInspections : BaseShapeManipulator
    {
        public override bool CleanOnMouseClick => true;

        private IEnumerable<SectionInspection> _inspections;

        public ExplodeInspections(MAPVXGisViewer viewer, VxConnector vxConnector, TGIS_Point3D manipultionCenterPoint, Vector3 sectionPerpendicularVector, List<IGisObject> inspections)
            : base(viewer, vxConnector, manipultionCenterPoint, sectionPerpendicularVector, inspections)
        {
            // The cast and the ordering are deferred and run again on every repaint. An object
            // that is not a SectionInspection therefore throws while drawing, not here.
            _inspections = inspections.Select(x => (SectionInspection)x).OrderBy(x => x.SortOrder);
        }

        public override void EndEdit()
        {
        }

        public override void OnMouseMove(TGIS_Point3D mouseMapPosition)
        {
        }

        public override void ShowEditingHandles(TGIS_RendererAbstract renderer)
        {
            renderer.CanvasPen.Width = 1;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            renderer.CanvasPen.Color = TGIS_Color.Red;
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;

            // Offsets accumulate: the first inspection is already shifted by 12 base vectors, the
            // second by 24, and so on.
            var inspectionTranslation = 12 * _baseVector;
            var translation = new Vector3();
            foreach (var inspection in _inspections)
            {
                translation += inspectionTranslation;
                DrawInspection(renderer, translation, inspection);
            }
        }

        private void DrawInspection(TGIS_RendererAbstract renderer, Vector3 translation, SectionInspection inspection)
        {
            // The offset is truncated to whole pixels. For example, 12 × (0.6, -0.8) = (7.2, -9.6)
            // becomes (7, -9).
            var translateX = (int)translation.X;
            var translateY = (int)translation.Y;
            if (inspection.ExternalItem is TGIS_Shape shape)
            {
                var screenPoints = shape.GetScreenPoints(_viewer.GISViewer)
                    .Select(p => new Point(p.X + translateX, p.Y + translateY))
                    .ToArray();

                // Only consecutive screen points are joined, so a shape with fewer than two points
                // draws no line.
                for (int i = 0; i < screenPoints.Length - 1; i++)
                {
                    var point1 = screenPoints[i];
                    var point2 = screenPoints[i + 1];
                    renderer.CanvasDrawLine(point1.X, point1.Y, point2.X, point2.Y);
                }

                // Defects are looked up by inspection id and drawn with the same offset, so they
                // stay on their shifted inspection. Defects without a map shape are skipped, and
                // First throws for a defect shape with no screen points.
                foreach (var defect in _vxConnector.GetGisObjects(CDLAB.WinCan.MQ.EntityType.Surveydefect, inspection.Id).Where(x => x.ExternalItem != null))
                {
                    var screenPoint = ((TGIS_Shape)defect.ExternalItem).GetScreenPoints(_viewer.GISViewer)
                                        .Select(p => new Point(p.X + translateX, p.Y + translateY))
                                        .First();

                    renderer.CanvasDrawCircle(screenPoint, 3);
                }
            }
        }
    }
}
