/*
 * Adds a shape built by the caller. CreateShape keeps whatever AddShape returns rather than the
 * shape passed in, so undo and redo act on that returned shape.
 */
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.LayerShapeCommands
{
    public class DrawRectangleLayerCommand : DrawLayerCommand
    {
        private readonly TGIS_Shape _shapeToAdd;

        public DrawRectangleLayerCommand(TGIS_LayerVector layer, MainForm_Ribbon mainForm,
            TGIS_Shape shape) :
            base(layer, mainForm)
        {
            _shapeToAdd = shape;
        }

        public override string Name => "Draw rectangle";

        public override void CreateShape()
        {
            _shapeAdded = Layer.AddShape(_shapeToAdd);
        }
    }
}
