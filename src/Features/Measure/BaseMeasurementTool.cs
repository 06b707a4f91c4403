/*
 * Provides the shared flow for map measuring tools. Subclasses fill the point list from mouse
 * events. Draw renders those points as a translucent blue polygon, with optional vertex dots, and
 * then calls SetMeasurement. SetMeasurement closes the points into a polygon, stores its length
 * and area in Length and Area, and writes them with a unit symbol to the "MeasurementResult"
 * status bar panel. When a selection layer exists whose coordinate system differs from the map's,
 * points are converted into that system before measuring, and LengthUnitSymbol picks its unit from
 * the same system.
 */
using CDLAB.Core;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Features.Measure
{
    public abstract class BaseMeasurementTool : BaseActionTool
    {
        private const string CLASS_NAME = "WinCanMapVX.Features.Measure.BaseMeasurementTool";

        /// <summary>
        /// Subclasses that draw their own start marker set this to false so no dot is drawn at
        /// every vertex.
        /// </summary>
        protected bool _drawPoints = true;
        /// <summary>
        /// Holds the unit symbol cached by LengthUnitSymbol; nothing in this class sets it back to
        /// null once filled.
        /// </summary>
        private string _unit;

        public BaseMeasurementTool(MAPVXGisViewer viewer) : base(viewer)
        {

        }

        public string Length { get; protected set; }

        public string Area { get; protected set; }

        /// <summary>
        /// Fewer than two points clears Length and Area and shows the start prompt. Otherwise the
        /// points go into a new polygon, and the first point is appended again so the ring is
        /// closed before length and area are read.
        /// </summary>
        public virtual void SetMeasurement()
        {
            if (_points.Count < 2)
            {
                SetMeasurementTexts();
                return;
            }
            else
            {
                TGIS_ShapePolygon surface = new TGIS_ShapePolygon();
                surface.AddPart();

                TGIS_CSCoordinateSystem mapCS = _viewer.GISViewer.CS;

                // Converting into the selection layer's system and assigning that layer gives
                // results in its units rather than the map's. The same test appears in
                // LengthUnitSymbol so the number and its unit agree.
                if (_viewer.SelectionLayer != null && mapCS != _viewer.SelectionLayer.CS)
                {
                    surface.Layer = _viewer.SelectionLayer as TGIS_LayerVector;
                    foreach (TGIS_Point point in _points)
                    {
                        surface.AddPoint(mapCS.ToCS(_viewer.SelectionLayer.CS, point));
                    }
                    surface.AddPoint(mapCS.ToCS(_viewer.SelectionLayer.CS, _points[0]));
                }
                else
                {
                    
                    foreach (TGIS_Point point in _points)
                    {
                        surface.AddPoint(point);
                    }
                    surface.AddPoint(_points[0]);
                }

                // "0.###" keeps at most three decimals and drops trailing zeros, e.g. 3.14159
                // becomes "3.142" and 12.5 stays "12.5".
                SetMeasurementTexts(surface.Length().ToString("0.###"), surface.Area().ToString("0.###"));

            }
        }

        /// <summary>
        /// The brush alpha of 100 out of 255 lets the map show through the filled area.
        /// </summary>
        public override void Draw(TGIS_RendererAbstract renderer)
        {
            renderer.CanvasPen.Width = 1;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid;
            renderer.CanvasPen.Color = TGIS_Color.Blue;

            renderer.CanvasBrush.Style = TGIS_BrushStyle.Solid;
            renderer.CanvasBrush.Color = TGIS_Color.FromARGB(100, 0, 0, 255);

            int pointsCount = _points.Count;

            // A filled shape needs at least three vertices; with two or fewer only the vertex dots
            // are drawn.
            if (pointsCount > 2)
            {
                Point[] polyPoints;
                // A list already ending on its first point is drawn as is. Otherwise the first
                // screen point is appended to close the ring.
                if (_points[0].Equals(_points.Last()))
                {
                    polyPoints = _points.Select(p => _viewer.GISViewer.MapToScreen(p)).ToArray();
                }
                else
                {
                    polyPoints = new Point[_points.Count + 1];
                    for (int i = 0; i < _points.Count; i++)
                    {
                        polyPoints[i] = _viewer.GISViewer.MapToScreen(_points[i]);
                    }
                    polyPoints[polyPoints.Length - 1] = polyPoints[0];
                }

                renderer.CanvasDrawPolygon(polyPoints, new int[] { _points.Count });
            }

            if (_drawPoints)
            {
                foreach (TGIS_Point point in _points)
                {
                    renderer.CanvasDrawCircle(_viewer.GISViewer.MapToScreen(new TGIS_Point(point.X, point.Y)), 2);
                }
            }

            // Recomputes the texts on every redraw so the status bar follows the current points.
            SetMeasurement();
        }

        /// <summary>
        /// The lookup runs only while _unit is null. An unknown system, or one that is neither
        /// projected nor geographic, yields an empty symbol, and that empty symbol is cached too.
        /// </summary>
        public string LengthUnitSymbol
        {
            get
            {
                if (_unit != null)
                {
                    return _unit;
                }

                // The units follow the coordinate system the measurement is computed in.
                TGIS_CSCoordinateSystem cs = _viewer.GISViewer.CS;
                if (_viewer.SelectionLayer != null && cs != _viewer.SelectionLayer.CS)
                {
                    cs = _viewer.SelectionLayer.CS;
                }

                if (cs.FullWKT == "UNKNOWN")
                {
                    _unit = string.Empty;
                    return _unit;
                }

                _unit = string.Empty;

                TGIS_CSProjectedCoordinateSystem projectedCS = cs as TGIS_CSProjectedCoordinateSystem;
                if (projectedCS != null)
                {
                    _unit = projectedCS.Units.Symbol;
                } else
                {
                    TGIS_CSGeographicCoordinateSystem geogrSCS = cs as TGIS_CSGeographicCoordinateSystem;
                    if (geogrSCS != null)
                    {
                        _unit = geogrSCS.Units.Symbol;
                    }
                }

                return _unit;
            }
        }

        /// <summary>
        /// A null length shows the start prompt and stops. Otherwise the unit symbol is appended,
        /// and an area, when given, gets the squared symbol. With the default texts, "12.5" and "6"
        /// in metres give "Length: 12.5 m Area: 6 m²".
        /// </summary>
        protected void SetMeasurementTexts(string length = null, string area = null)
        {
            Length = length;
            Area = area;

            if (length == null)
            {
                _viewer.MainForm.ultraStatusBar.Panels["MeasurementResult"].Text =
                    Translation.Txt(CLASS_NAME, "LabelStartMeasurement", "Please start measurement");
                return;
            }

            length = length + " " + LengthUnitSymbol;
            string labelMesureLength = Translation.Txt(CLASS_NAME, "LabelMeasuredLength", "Length: {0}", length);
            if (area != null)
            {
                area = area + " " + LengthUnitSymbol + "²";
                labelMesureLength = labelMesureLength + " " + Translation.Txt(CLASS_NAME, "LabelMeasuresArea", "Area: {0}", area);
            }

            _viewer.MainForm.ultraStatusBar.Panels["MeasurementResult"].Text = labelMesureLength;

        }
    }
}
