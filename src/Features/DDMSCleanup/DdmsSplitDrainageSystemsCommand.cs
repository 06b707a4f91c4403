using System.Collections.Generic;

using System.Runtime.CompilerServices;
using System.Windows.Forms;


using TatukGIS.NDK;
using PeldeVex.Features.ReversibleCommands;


namespace PeldeVex.Features.DDMSCleanup
{
    /// <summary>
    /// Reversible command that splits the drainage system at the base node by moving the chosen
    /// pipe sections.
    /// </summary>
    internal class DdmsSplitDrainageSystemsCommand : ReversibleCommand
    {
        private readonly TGIS_LayerVector _pipesLayer;
        private readonly long _baseNodeId;
        private readonly List<long> _splitSectionsIds;
        private TGIS_Shape _ghostNode;

        public override string Name => "DDMS Split Drainage Systems";

        public DdmsSplitDrainageSystemsCommand(TGIS_Shape baseNode, TGIS_LayerVector pipesLayer, List<long> splitSectionsIds, MainForm_Ribbon mainForm) : base(baseNode.Layer, mainForm)
        {
            // Only the node's Uid is kept, so the command looks the node up again by id instead of
            // keeping the shape object.
            _baseNodeId = baseNode.Uid;
            _pipesLayer = pipesLayer;
            _splitSectionsIds = splitSectionsIds;
        }

        /// <summary>
        /// How far, in map units, a split pipe's end is moved along the pipe away from the base
        /// node.
        /// </summary>
        private const double GhostNodeOffset = 0.5;
        private readonly Dictionary<long, TGIS_Shape> _originalPipes = new Dictionary<long, TGIS_Shape>();

        /// <summary>
        /// Splits at the base node: the end of each chosen pipe that meets the node moves
        /// GhostNodeOffset along the pipe, and a ghost node, a copy of the base node with its
        /// fields, is placed at the moved end, so these pipes no longer meet the base node. Undo
        /// puts the pipe ends back and removes the ghost node.
        /// </summary>
        protected override bool ExecuteCommand(bool undo)
        {
            if (undo)
            {
                foreach (var original in _originalPipes)
                {
                    _pipesLayer.GetShape(original.Key).CopyGeometry(original.Value);
                }
                _ghostNode?.Delete();
                _ghostNode = null;
                Refresh();
                return true;
            }

            var baseNode = Layer.GetShape(_baseNodeId);
            var nodePoint = baseNode.Centroid();
            var ghostPoint = baseNode.GetFirstPoint3D();
            foreach (var id in _splitSectionsIds)
            {
                var pipe = _pipesLayer.GetShape(id).MakeEditable();
                _originalPipes[id] = pipe.CreateCopy();
                ghostPoint = MovePipeEndAwayFromNode(pipe, nodePoint);
            }

            _ghostNode = Layer.AddShape(baseNode.CreateCopy(), true);
            _ghostNode.Reset();
            _ghostNode.AddPart();
            _ghostNode.AddPoint3D(ghostPoint);
            Refresh();
            return true;
        }

        /// <summary>
        /// Moves whichever end of the pipe's first part lies nearer the node and returns its new
        /// position; it moves at most as far as the next vertex.
        /// </summary>
        private static TGIS_Point3D MovePipeEndAwayFromNode(TGIS_Shape pipe, TGIS_Point node)
        {
            int last = pipe.GetPartSize(0) - 1;
            var first = pipe.GetPoint3D(0, 0);
            var end = pipe.GetPoint3D(0, last);
            bool atStart = TGIS_Utils.GisPoint2Point(node, new TGIS_Point(first.X, first.Y)) <= TGIS_Utils.GisPoint2Point(node, new TGIS_Point(end.X, end.Y));
            int index = atStart ? 0 : last;
            var point = atStart ? first : end;
            var next = pipe.GetPoint3D(0, atStart ? 1 : last - 1);

            var length = TGIS_Utils.GisPoint2Point3D(point, next);
            var factor = length == 0 ? 0 : System.Math.Min(1, GhostNodeOffset / length);
            var moved = new TGIS_Point3D(point.X + (next.X - point.X) * factor, point.Y + (next.Y - point.Y) * factor, point.Z + (next.Z - point.Z) * factor);
            pipe.SetPoint3D(0, index, moved);
            return moved;
        }

        private void Refresh()
        {
            _mainForm.MAPVXGisViewer.Update();
            // The layer's data panel refreshes only when a LayerDataControl is attached through
            // TagPointer.
            if (Layer.TagPointer != null)
            {
                ((ShapeData.LayerDataControl)Layer.TagPointer).ShowData();
            }
        }
    }
}
