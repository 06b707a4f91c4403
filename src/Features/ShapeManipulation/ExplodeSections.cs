/*
 * Draws an on-screen exploded view of several pipe sections in SortOrder. Each section is shifted
 * by a further 30 base-vector steps and drawn in its own colour, together with a label, the
 * laterals that reference it, and its inspections with their survey defects. The inspections of
 * one section are spread inside that section's 30-step slot and drawn with dotted lines. Pen style
 * and colour are shared renderer state, so each helper sets the style it needs and DrawInspections
 * restores a solid pen when it ends. Only ShowEditingHandles draws; the map itself is not changed.
 */
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TatukGIS.NDK;

namespace PeldeVex.Features.ShapeManipulation
{
    internal class ExplodeSections : BaseShapeManipulator
    {
        public override bool CleanOnMouseClick => true;

        //pipe with all inspections will take on part in manipulation process
        private const int SPACE_FOR_SECTION = 30;

        private IEnumerable<Section> _sections;
        /// <summary>
        /// These fixed colours are used for the first five sections in draw order; later sections
        /// get random colours.
        /// </summary>
        private readonly TGIS_Color[] _explodeColors =
        [
            TGIS_Color.Blue,
            TGIS_Color.Purple,
            TGIS_Color.Olive,
            TGIS_Color.Silver,
            TGIS_Color.Yellow,
        ];

        private Random _random = new Random();

        public ExplodeSections(MAPVXGisViewer viewer, VxConnector vxConnector, TGIS_Point3D manipultionCenterPoint, Vector3 sectionPerpendicularVector, List<Section> sections)
            : base(viewer, vxConnector, manipultionCenterPoint, sectionPerpendicularVector, sections.Select(x => (IGisObject)x).ToList())
        {
            // The ordering is deferred and is redone on each repaint.
            _sections = sections.Select(x => x).OrderBy(x => x.SortOrder);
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
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;

            // Offsets accumulate: the first section is shifted by 30 base vectors, the second by
            // 60, and so on.
            var sectionTranslation = SPACE_FOR_SECTION * _baseVector;
            var translation = new Vector3();
            var colorIndex = 0;
            foreach (var section in _sections)
            {
                // The font takes the same colour, so each label matches its section's lines.
                renderer.CanvasFont.Color = renderer.CanvasPen.Color = GetColor(colorIndex);
                translation += sectionTranslation;
                DrawSection(renderer, translation, section);
                colorIndex++;
            }
        }

        private TGIS_Color GetColor(int colorIndex)
        {
            // Indexes 0 to 4 map straight into the five-entry palette. From index 5 on, a new
            // random RGB value is drawn on every call, so those sections change colour at each
            // repaint.
            if (colorIndex < 5)
                return _explodeColors[colorIndex];

            return TGIS_Color.FromRGB((uint)_random.Next());
        }

        private void DrawSection(TGIS_RendererAbstract renderer, Vector3 translation, Section section)
        {
            if (section.ExternalItem is TGIS_Shape shape)
            {
                // The offset is truncated to whole pixels. The same offset is handed to the
                // laterals and inspections so they move together with their section.
                var translateX = (int)translation.X;
                var translateY = (int)translation.Y;

                var screenPoints = shape.GetScreenPoints(_viewer.GISViewer)
                    .Select(p => new Point(p.X + translateX, p.Y + translateY))
                    .ToArray();

                // Section lines are solid; setting the style here makes it independent of what was
                // drawn before.
                renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
                for (int i = 0; i < screenPoints.Length - 1; i++)
                {
                    var point1 = screenPoints[i];
                    var point2 = screenPoints[i + 1];
                    renderer.CanvasDrawLine(point1.X, point1.Y, point2.X, point2.Y);
                }

                DrawSectionLabel(renderer, section, screenPoints);

                DrawConnectedLateras(renderer, translation, section);

                DrawInspections(renderer, translation, section);


            }
        }

        private void DrawInspections(TGIS_RendererAbstract renderer, Vector3 translation, Section section)
        {
            renderer.CanvasPen.Style = TGIS_PenStyle.Dot;
            // This integer step fans the inspections across the 30-unit slot. Three inspections
            // give a step of 10, and four give 7 (30 / 4 truncated). A single inspection gets 0,
            // so it lies on top of the section.
            var translationStep = section.Inspections.Count() <= 1 ? 0 : SPACE_FOR_SECTION / section.Inspections.Count();
            foreach (var inspection in section.Inspections)
            {
                int translateX;
                int translateY;
                // Inspections without a map shape are skipped and do not advance the offset.
                if (inspection.ExternalItem is TGIS_Shape shape)
                {
                    translateX = (int)translation.X;
                    translateY = (int)translation.Y;

                    var screenPoints = shape.GetScreenPoints(_viewer.GISViewer)
                        .Select(p => new Point(p.X + translateX, p.Y + translateY))
                        .ToArray();

                    for (int i = 0; i < screenPoints.Length - 1; i++)
                    {
                        var point1 = screenPoints[i];
                        var point2 = screenPoints[i + 1];
                        renderer.CanvasDrawLine(point1.X, point1.Y, point2.X, point2.Y);
                    }

                    // Defect circles use the current inspection's offset rather than the
                    // section's, so they sit on the shifted inspection line.
                    foreach (var defect in _vxConnector.GetGisObjects(EntityType.Surveydefect, inspection.Id).Where(x => x.ExternalItem != null))
                    {
                        var screenPoint = ((TGIS_Shape)defect.ExternalItem).GetScreenPoints(_viewer.GISViewer)
                                            .Select(p => new Point(p.X + translateX, p.Y + translateY))
                                            .First();

                        renderer.CanvasDrawCircle(screenPoint, 3);
                    }

                    // The step is added after drawing, so the first inspection shares the
                    // section's offset and each later one moves one step further.
                    translation += translationStep * _baseVector;
                }
            }
            // Restores the solid pen for whatever is drawn next.
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;

        }

        private static void DrawSectionLabel(TGIS_RendererAbstract renderer, Section section, Point[] screenPoints)
        {
            var pointA = screenPoints.First();
            var pointB = screenPoints.Last();

            // The text box, 200 by 32, starts at whichever end point lies further left on screen.
            // For example, ends at x = 400 and x = 120 place it at 120.
            var textPoint = pointA.X < pointB.X ? pointA : pointB;
            var rect = new Rectangle(textPoint.X, textPoint.Y, 200, 32);
            renderer.CanvasDrawText(rect, $"{section.Key} {section.Number}");
        }

        private void DrawConnectedLateras(TGIS_RendererAbstract renderer, Vector3 translation, Section section)
        {
            // Every lateral is fetched, then filtered to those that have a map shape and whose
            // SectionReference equals this section's id.
            var laterals = _vxConnector.GetGisObjects(EntityType.Lateral)
                .Where(x => ((Section)x).SectionReference == section.Id && x.ExternalItem != null)
                .Select(x => (TGIS_Shape)x.ExternalItem)
                .ToList();

            var translateX = (int)translation.X;
            var translateY = (int)translation.Y;
            foreach (var lateral in laterals)
            {
                var screenPoints = lateral.GetScreenPoints(_viewer.GISViewer)
                    .Select(p => new Point(p.X + translateX, p.Y + translateY))
                    .ToArray();

                for (int i = 0; i < screenPoints.Length - 1; i++)
                {
                    var point1 = screenPoints[i];
                    var point2 = screenPoints[i + 1];
                    renderer.CanvasDrawLine(point1.X, point1.Y, point2.X, point2.Y);
                }
            }
        }
    }
}
