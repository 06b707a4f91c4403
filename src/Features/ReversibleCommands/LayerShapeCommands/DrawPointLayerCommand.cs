/*
 * Adds one point shape at stored 3D coordinates. CreateShape builds it on the layer with a single
 * part, and the base class re-adds or removes that shape on undo and redo.
 */
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.LayerShapeCommands
{
    public class DrawPointLayerCommand : DrawLayerCommand
    {
        private TGIS_Point3D _pointCoordinates;

        public DrawPointLayerCommand(TGIS_LayerVector layer, MainForm_Ribbon mainForm,
            TGIS_Point3D pointCoordinates) : base(layer, mainForm)
        {
            _pointCoordinates = pointCoordinates;
        }

        public override string Name => "Draw point";

        public override void CreateShape()
        {
            _shapeAdded = Layer.CreateShape(TGIS_ShapeType.Point);
            _shapeAdded.AddPart();
            _shapeAdded.AddPoint3D(_pointCoordinates);
        }
    }
}
