/*
 * Shifts all GDMS shapes together with their nodes by one vector through a single connector
 * request. Execute asks for bulk protected-node confirmation. Undo sends the negated vector and
 * redo sends the original, and neither asks. Layer is never set, so it stays null.
 */
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.Core.Logs;
using PeldeVex.Features.ShapeManipulation;

namespace PeldeVex.Features.ReversibleCommands.VxShapeCommands
{
    class ShiftAllVxShapesCommand : ICommand
    {
        private readonly IVxConnector _vxConnector;
        private readonly Vector3D _shiftVector;
        private readonly Logger _logger;

        public string Name => "Shift all";
        public TatukGIS.NDK.TGIS_LayerVector Layer { get; }

        public ShiftAllVxShapesCommand(IVxConnector vxConnector, Vector3D shiftVector)
        {
            _vxConnector = vxConnector;
            _shiftVector = shiftVector;
            _logger = Logger.Get(nameof(ShiftAllVxShapesCommand), VXComponent.Map);
        }

        public bool Execute()
        {
            return ShiftShapes(_shiftVector, requireConfirmation: true);
        }

        public bool Undo()
        {
            // Negating reverses the move; for example, (2,-3,0) becomes (-2,3,0).
            return ShiftShapes(Vector3D.Negate(_shiftVector), requireConfirmation: false);
        }

        public bool Redo()
        {
            return ShiftShapes(_shiftVector, requireConfirmation: false);
        }

        private bool ShiftShapes(Vector3D shiftVector, bool requireConfirmation)
        {
            // This check comes before the connection check, so a zero vector such as (0,0,0) fails
            // even when connected. Negating a nonzero vector never gives zero.
            if (shiftVector.Length == 0)
            {
                _logger.Error("Shift vector is zero.");
                return false;
            }

            if (!_vxConnector.IsConnected)
            {
                _logger.Error("VxConnector is not connected.");
                return false;
            }

            if (requireConfirmation && !BulkProtectedNodeConfirmation.Confirm(_vxConnector))
            {
                return false;
            }

            // The payload is the vector followed by the change-source label.
            _vxConnector.HandleFeature(
                FeatureType.ShiftAllGdmsWithNodes,
                new object[]
                {
                    shiftVector,
                    "MapBulkShift"
                });

            return true;
        }
    }
}
