/*
 * A two-click map tool that detaches pipes from a drainage node. The first left click, through
 * SelectNode, fills _node and _connectedPipes with a node on a point layer and the pipes meeting
 * it. The next click chooses which of those pipes to split off and passes them, with the node, to
 * DdmsSplitDrainageSystemsCommand. Draw shows whatever those fields and the two flags hold, and a
 * right press clears the pending selection.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using PeldeVex.Extensions;

namespace PeldeVex.Features.DDMSCleanup
{
    internal partial class DdmsSplitDrainageSystemsActionTool : BaseActionTool
    {
        /// <summary>
        /// Set and cleared together with _connectedPipes; Draw checks this one and OnMouseUp checks
        /// the other to tell whether a split is pending.
        /// </summary>
        private TGIS_Shape _node;
        private Dictionary<TGIS_LayerVector, List<long>> _connectedPipes;
        System.Random _random = new System.Random();
        /// <summary>
        /// Makes Draw show "Split complete"; it is reset at the start of every mouse-up, so it
        /// lasts only until the next click.
        /// </summary>
        private bool _assetSplited;
        /// <summary>
        /// Set by SelectNode when a node meets fewer than two pipes, and cleared only by the next
        /// SelectNode call.
        /// </summary>
        private bool _assetCannotBeSplited;


        public DdmsSplitDrainageSystemsActionTool(MAPVXGisViewer viewer) : base(viewer)
        {
        }

        public override void OnMouseDown(MouseEventArgs e, TGIS_Point3D position)
        {
            if (e.Button == MouseButtons.Right)
            {
                _node = null;
                _connectedPipes = null;
                this._viewer.GISViewer.InvalidateTopmost();

                return;
            }

        }

        public override void OnMouseUp(MouseEventArgs e, TGIS_Point3D position)
        {
            _assetSplited = false;

            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            if (_connectedPipes != null)
            {
                // Converts 5 screen pixels into a map distance by mapping two points 5 pixels
                // apart horizontally; that distance is the tolerance passed to FindNearest.
                var mapPosition = this._viewer.GISViewer.ScreenToMap(e.Location);
                var secondMapPosition = this._viewer.GISViewer.ScreenToMap(new Point(e.Location.X + 5, e.Location.Y));
                var mapDistance = System.Math.Abs(mapPosition.X - secondMapPosition.X);
                var nearestPipe = _connectedPipes.FindNearest(this._viewer.GISViewer.CS, mapPosition, mapDistance);

                // A click that hits none of the pending pipes keeps the node selected and does not
                // start a new selection.
                if (nearestPipe != null)
                {
                    // Every pipe on the hit pipe's layer that intersects the 5-pixel selection
                    // shape is split, not only the nearest one.
                    var selectionShape = this._viewer.GISViewer.GetSelectionShape(e.Location, 5);
                    var connectedPipesIds = _connectedPipes
                        .First(x => nearestPipe.Layer == x.Key)
                        .Value
                        .Where(shapeId => nearestPipe.Layer.GetShape(shapeId).Intersect(selectionShape))
                        .ToList();

                    var splitSectionCommandExecutor = new DdmsSplitDrainageSystemsCommand(_node,
                        nearestPipe.Layer,
                        connectedPipesIds,
                        this._viewer.MainForm);

                    if (splitSectionCommandExecutor.Execute())
                    {
                        this._assetSplited = true;
                    }

                    // The pending selection is dropped whether the command succeeded or not.
                    _node = null;
                    _connectedPipes = null;
                }

                return;
            }

            this.SelectNode(e.Location);
        }

        private bool IsPointLayer(TGIS_LayerVector layer)
        {
            // Node layers are DDMS or GDMS layers whose file name ends in point.shp, ignoring
            // case.
            return layer.Path.EndsWith("point.shp", System.StringComparison.InvariantCultureIgnoreCase)
                    && layer.IsDdmsOrGdmsLayer();
        }

        private bool IsPipeLayer(TGIS_LayerVector layer)
        {
            return layer.Path.EndsWith("continuous.shp", System.StringComparison.InvariantCultureIgnoreCase)
                    && layer.IsDdmsOrGdmsLayer();
        }

        public override void Draw(TGIS_RendererAbstract renderer)
        {
            // With nothing pending, only the outcome message of the last click is drawn.
            if (_node == null)
            {
                if (_assetSplited)
                {
                    DrawOperationCompletedText(renderer);
                }

                if (_assetCannotBeSplited)
                {
                    DrawCannotSplitAsset(renderer);
                }

                return;
            }

            DrawInfo(renderer);

            renderer.CanvasPen.Width = 3;
            renderer.CanvasPen.Style = TGIS_PenStyle.Solid; 
            renderer.CanvasBrush.Style = TGIS_BrushStyle.Clear;

            renderer.CanvasPen.Color = TGIS_Color.Red;
            DrawNode(renderer);

            // Exceptions while drawing the pipes are discarded, so the info text and node circle
            // already drawn stay on screen.
            try
            {
                foreach (var item in _connectedPipes)
                {
                    var pipeLayer = item.Key;

                    foreach (var objectUid in item.Value)
                    {
                        var shape = pipeLayer.GetShape(objectUid);

                        // The font colour is set too, so the pipe's label text matches its line.
                        renderer.CanvasFont.Color = renderer.CanvasPen.Color = TGIS_Color.Blue;
                        DrawPipe(renderer, shape);
                    }
                }

            }
            catch
            {
                //ignored
            }

        }

        private void DrawNode(TGIS_RendererAbstract renderer)
        {
            var point = this._viewer.GISViewer.MapToScreen(_node.Centroid());
            renderer.CanvasDrawCircle(point, 10);
        }


        private void DrawPipe(TGIS_RendererAbstract renderer, TGIS_Shape pipe)
        {
            // Joins consecutive screen vertices with lines; a shape with one vertex draws no line
            // but still gets a label.
            var points = pipe.GetScreenPoints(this._viewer.GISViewer).ToArray();

            renderer.CanvasPen.Style = TGIS_PenStyle.Solid; 

            for (int i = 0; i < points.Length - 1; i++)
            {
                var point1 = points[i];
                var point2 = points[i + 1];
                renderer.CanvasDrawLine(point1.X, point1.Y, point2.X, point2.Y);
            }

            DrawSectionLabel(renderer, pipe, points);
        }

        /// <summary>
        /// The first click picks the node within 5 pixels on a node layer and the pipes on pipe
        /// layers that meet it. A node with fewer than two pipes cannot be split.
        /// </summary>
        private void SelectNode(Point location)
        {
            _assetCannotBeSplited = false;
            _node = this._viewer.GISViewer.FindNearestShape(location, 5, IsPointLayer);

            if (_node != null)
            {
                var nodePoint = this._viewer.GISViewer.MapToScreen(_node.Centroid());
                // Pipes are searched within 5 pixels of the node's screen position, not of the
                // click, on every layer IsPipeLayer accepts.
                _connectedPipes = this._viewer.GISViewer.FindNearestShapes(nodePoint, 5, IsPipeLayer);

                // The count is summed over all pipe layers; a node meeting one pipe gives 1, so
                // the selection is dropped and the failure flagged.
                if (_connectedPipes.Sum(x => x.Value.Count) < 2)
                {
                    _assetCannotBeSplited = true;
                    _node = null;
                    _connectedPipes = null;
                }
            }

            this._viewer.GISViewer.InvalidateTopmost();
        }

        /// <summary>
        /// Writes the pipe's DDMS reference at whichever end lies further left on screen.
        /// </summary>
        private static void DrawSectionLabel(TGIS_RendererAbstract renderer, TGIS_Shape pipe, Point[] screenPoints)
        {
            if (screenPoints.Length == 0)
            {
                return;
            }

            // FindField gives -1 when the layer has no PIPE_REFER field, so ASSET_REF is read
            // instead.
            var keyField = pipe.Layer.FindField("PIPE_REFER") != -1 ? "PIPE_REFER" : "ASSET_REF";
            var pointA = screenPoints.First();
            var pointB = screenPoints.Last();
            // Example: ends at X 100 and X 40 put the label at the X 40 end; on equal X the last
            // vertex wins.
            var textPoint = pointA.X < pointB.X ? pointA : pointB;
            renderer.CanvasDrawText(new Rectangle(textPoint.X, textPoint.Y, 200, 32), pipe.GetField(keyField)?.ToString() ?? string.Empty);
        }

        private static void DrawInfo(TGIS_RendererAbstract renderer)
        {
            var rectangle = new Rectangle(5, 5, 400, 200);
            renderer.CanvasDrawText(rectangle, "Please select highlighted asset to create ghost node\nTo cancel click right mouse button");
        }

        private static void DrawOperationCompletedText(TGIS_RendererAbstract renderer)
        {
            var rectangle = new Rectangle(5, 5, 400, 200);
            renderer.CanvasDrawText(rectangle, "Split complete");
        }

        private static void DrawCannotSplitAsset(TGIS_RendererAbstract renderer)
        {
            // The font colour is restored afterwards so later text is not drawn red.
            var savedColor = renderer.CanvasFont.Color;
            renderer.CanvasFont.Color = TGIS_Color.Red;
            var rectangle = new Rectangle(renderer.Width - 200, 5, 200, 200);
            renderer.CanvasDrawText(rectangle, "It is not possible to split at this node");
            renderer.CanvasFont.Color = savedColor;
        }
    }
}
