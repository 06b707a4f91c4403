/*
 * Behaves exactly like RotateVxCommand and differs only in the name it reports; construction and
 * execution come from that base.
 */
using CDLAB.WinCan.SDK.GIS;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.VxShapeCommands
{
    internal class RotateBendCommand : RotateVxCommand
    {
        public RotateBendCommand(TGIS_Shape originalShape, IVxConnector vxConnector, MainForm_Ribbon mainForm)
                : base(originalShape, vxConnector, mainForm)
        {
        }

        public override string Name => "Rotate Bend";
    }
}
