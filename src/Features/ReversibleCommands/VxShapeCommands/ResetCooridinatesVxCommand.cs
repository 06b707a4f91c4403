/*
 * Moves VX nodes back to their imported geometry and can return them to the geometry they had
 * before. Redo sends each node's imported WKT and records its current WKT the first time the node
 * is seen; undo sends those recorded values. Both paths build NodeInfo field dictionaries and hand
 * them to the connector in one call, and any exception is logged and turned into false.
 */
using System;
using System.Collections.Generic;
using CDLAB.Core.Logs;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using TatukGIS.NDK;
using PeldeVex.Integration.VX;

namespace PeldeVex.Features.ReversibleCommands.VxShapeCommands
{
    public class ResetCooridinatesVxCommand : ICommand
    {
        private readonly CDLAB.WinCan.SDK.GIS.VxConnector _vxConnector;

        /// <summary>
        /// Keyed by node id. Because an id is added only once, later redos keep the first recorded
        /// geometry. Only redo fills it, so undo before any redo sends an empty list.
        /// </summary>
        private readonly Dictionary<Guid, string> _nodesToUndo = new Dictionary<Guid, string>();
        private readonly Logger _logger = Logger.Get(nameof(ResetCooridinatesVxCommand), VXComponent.Map);

        private readonly IEnumerable<ImportedNode> _nodesToReset;

        public ResetCooridinatesVxCommand(CDLAB.WinCan.SDK.GIS.VxConnector vxConnector, IEnumerable<ImportedNode> nodesToReset)
        {
            _nodesToReset = nodesToReset;
            _vxConnector = vxConnector;
        }

        public string Name => "Reset Coordinates";
        public TGIS_LayerVector Layer => null;

        public bool Execute()
        {
            return Redo();
        }

        public bool Redo()
        {
            try
            {
                ResetCoordinates(undo: false);
                return true;
            }
            catch (Exception ex)
            {
                _logger.Exception(ex, "");
                return false;
            }
        }

        public bool Undo()
        {
            try
            {
                ResetCoordinates(undo: true);
                return true;
            }
            catch (Exception ex)
            {
                _logger.Exception(ex, "");
                return false;
            }
        }

        private void ResetCoordinates(bool undo)
        {
            var nodesToChange = new List<Dictionary<string, object>>();

            if (undo)
            {
                foreach (var pair in _nodesToUndo)
                {
                    // Nodes whose recorded geometry was empty are skipped and keep the imported
                    // coordinates.
                    if (!string.IsNullOrEmpty(pair.Value))
                    {
                        nodesToChange.Add(CreateNodeFields(
                            nodeId: pair.Key, shapeWkt: pair.Value));
                    }
                }
            }
            else
            {
                foreach (var node in _nodesToReset)
                {
                    // Nodes without imported WKT are neither sent nor recorded.
                    if (!string.IsNullOrEmpty(node.ImportedShapeWKT))
                    {
                        nodesToChange.Add(CreateNodeFields(
                            nodeId: node.OBJ_PK.ToString(), shapeWkt: node.ImportedShapeWKT));

                        if (!_nodesToUndo.ContainsKey(node.OBJ_PK))
                        {
                            _nodesToUndo.Add(node.OBJ_PK, node.CurrentShapeWKT);
                        }
                    }
                }
            }

            _logger.Info($"Resetting coordinates, {(undo ? "undoing" : "redoing")} for {nodesToChange.Count} nodes.");

            _vxConnector.HandleFeature(FeatureType.NodeInfo, nodesToChange);
        }

        /// <summary>
        /// Each dictionary carries the node id, the new WKT and a change-source label that marks
        /// the edit as a map reset of imported coordinates.
        /// </summary>
        internal static Dictionary<string, object> CreateNodeFields(object nodeId, string shapeWkt)
        {
            return new Dictionary<string, object>
            {
                { "OBJ_PK", nodeId },
                { "OBJ_Shape_WKT", shapeWkt },
                { "ProtectedGeometryChangeSource", "MapResetImportedCoordinates" } // change source comment - MSCA-1833
            };
        }
    }
}
