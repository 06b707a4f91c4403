/*
 * Base for commands that add one shape. The first run calls the subclass's CreateShape, which has
 * to set _shapeAdded, and later runs re-add or remove that same object on Layer.Items. GetShape
 * exposes it to callers.
 */
using System.Collections.Generic;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.LayerShapeCommands
{
    public abstract class DrawLayerCommand : ReversibleCommand
    {
        protected TGIS_Shape _shapeAdded;

        protected DrawLayerCommand(TGIS_LayerVector layer, MainForm_Ribbon mainForm) : base(layer, mainForm)
        {
        }

        protected override bool ExecuteCommand(bool undo)
        {
            if (undo)
            {
                // Undo before the first run has nothing to remove and returns false.
                if (_shapeAdded == null)
                {
                    return false;
                }

                Layer.Items.Remove(_shapeAdded);
                return true;
            }
            if (_shapeAdded != null)
            {
                Layer.Items.Add(_shapeAdded);
            }
            else
            {
                CreateShape();
            }

            return true;
        }

        public abstract void CreateShape();

        public TGIS_Shape GetShape()
        {
            return _shapeAdded;
        }
    }
}
