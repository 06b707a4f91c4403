/*
 * Rotates all GDMS shapes together with their nodes around a pivot, by the angle from a start
 * point to an end point around it, through one connector request. Execute asks for bulk
 * protected-node confirmation. Undo swaps start and end to turn back, and redo repeats the forward
 * turn; neither asks for confirmation. Each run first rejects a disconnected connector and
 * degenerate points, logging the reason and returning false.
 */
using CDLAB.Core.Logs;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using TatukGIS.NDK;
using PeldeVex.Features.ShapeManipulation;

namespace PeldeVex.Features.ReversibleCommands.VxShapeCommands
{
    class RotateAllVxShapesCommand : ICommand
    {
        public string Name => "Rotate all";

        private readonly IVxConnector _vxConnector;
        private readonly Logger _logger;
        private readonly Point3D _rotateAround;
        private readonly Point3D _rotationStart;
        private readonly Point3D _rotationEnd;

        public RotateAllVxShapesCommand(
            IVxConnector vxConnector,
            TGIS_LayerVector activeLayer,
            Point3D rotateAround, Point3D rotationStart, Point3D rotationEnd)
        {
            _vxConnector = vxConnector;
            Layer = activeLayer;
            _logger = Logger.Get(nameof(RotateAllVxShapesCommand), VXComponent.Map);
            _rotateAround = rotateAround;
            _rotationStart = rotationStart;
            _rotationEnd = rotationEnd;
        }

        public TGIS_LayerVector Layer { get; }

        public bool Execute()
        {
            return RotateShapes(
                _rotateAround, _rotationStart, _rotationEnd, requireConfirmation: true);
        }

        public bool Undo()
        {
            // Swapping the points reverses the angle. With pivot (0,0), start (1,0) and end (0,1),
            // the forward turn is 90 degrees one way, and undo turns 90 degrees back.
            return RotateShapes(
                _rotateAround, _rotationEnd, _rotationStart, requireConfirmation: false);
        }

        public bool Redo()
        {
            return RotateShapes(
                _rotateAround, _rotationStart, _rotationEnd, requireConfirmation: false);
        }

        private bool RotateShapes(
            Point3D rotateAround,
            Point3D rotationStart, Point3D rotationEnd,
            bool requireConfirmation)
        {
            if (!_vxConnector.IsConnected)
            {
                _logger.Error("VxConnector is not connected.");
                return false;
            }

            // Equal start and end points give no rotation, so nothing is sent.
            if (rotationStart == rotationEnd)
            {
                _logger.Error("Rotation start and end points are the same.");
                return false;
            }

            // A start or end point on the pivot has no direction, so the angle cannot be derived.
            if (rotationStart == rotateAround)
            {
                _logger.Error("Rotation start and rotate around points are the same.");
                return false;
            }

            if (rotationEnd == rotateAround)
            {
                _logger.Error("Rotation end and rotate around points are the same.");
                return false;
            }

            // Only Execute passes true; a declined confirmation stops before anything is sent.
            if (requireConfirmation && !BulkProtectedNodeConfirmation.Confirm(_vxConnector))
            {
                return false;
            }

            // The payload order is pivot, start, end, then the change-source label.
            _vxConnector.HandleFeature(
                FeatureType.RotateAllGdmsWithNodes,
                new object[]
                {
                    rotateAround,
                    rotationStart,
                    rotationEnd,
                    "MapBulkRotate"
                });

            // True is returned once the request is handed to the connector; it does not report the
            // rotation's outcome.
            return true;
        }
    }
}
