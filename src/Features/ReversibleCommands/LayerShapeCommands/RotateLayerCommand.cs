/*
 * Undoable rotation of one shape. The pre-rotation geometry is cloned at construction and the
 * rotated shape is kept, and execution copies one or the other onto the live shape.
 */
using CDLAB.WinCan.SDK.GIS.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.LayerShapeCommands
{
    public class RotateLayerCommand : ReversibleCommand
    {
        private TGIS_Shape shape;
        private TGIS_Shape oldShape;
        private TGIS_Shape newShape;

        public RotateLayerCommand(TGIS_Shape org, TGIS_Shape modified, MainForm_Ribbon mainForm) : base(org.Layer, mainForm)
        {
            shape = org;
            // Cloned now so the pre-rotation geometry survives later edits of org. The modified
            // shape is kept as given, not copied.
            oldShape = org.CloneGeometry();
            newShape = modified;
        }

        public override string Name { get { return "Rotate layer"; } }

        protected override bool ExecuteCommand(bool undo = false)
        {
            // A deleted shape is left alone, yet the command still reports success.
            if (shape.IsDeleted == false)
            {
                TGIS_Shape eShape = shape.MakeEditable();
                if (undo)
                {
                    eShape.CopyGeometry(oldShape);
                }
                else
                {
                    eShape.CopyGeometry(newShape);
                }
            }
            return true;
        }
    }
}
