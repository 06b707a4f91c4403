/*
 * Deletes a set of layer shapes as a reversible command while holding them only by uid, so every
 * run looks each shape up on the layer again. Both directions first pass a cleanup check, and undo
 * brings the shapes back through the map selection instead of recreating them.
 */
using System.Collections.Generic;
using System.Linq;
using TatukGIS.NDK;
using PeldeVex.Classes;
using PeldeVex.Extensions;

namespace PeldeVex.Features.ReversibleCommands.LayerShapeCommands
{
    class DeleteLayerShapeCommand : ReversibleCommand
    {
        private List<long> _shapesIds;

        public override string Name => "Delete layer";

        /// <summary>
        /// The layer comes from the first shape, so an empty sequence makes First throw.
        /// </summary>
        public DeleteLayerShapeCommand(IEnumerable<TGIS_Shape> shapes, MainForm_Ribbon mainForm) : base(shapes.First().Layer, mainForm)
        {
            _shapesIds = new List<long>(shapes.Select(x => x.Uid));
        }

        public DeleteLayerShapeCommand(TGIS_Shape shape, MainForm_Ribbon mainForm) :
            this(new List<TGIS_Shape> { shape }, mainForm)
        {
        }

        protected override bool ExecuteCommand(bool undo)
        {
            // The check guards undo as well, so a failed validation blocks both directions.
            if (!ValidateShapesBeforeDelete())
            {
                return false;
            }

            if (undo)
            {
                return UndoCommand();
            }

            foreach (var shapeId in _shapesIds)
            {
                Layer.GetShape(shapeId).MakeEditable().Delete();
            }

            return true;
        }

        private bool ValidateShapesBeforeDelete()
        {
            // Short-circuits to true when the licence module is missing or the layer is of another
            // kind; only otherwise does the cleanup validator decide.
            return !WinCan_MapLicence.HaveLiceseFor(CDLAB.Net.Enums.Modules.DDMS_12408_CleanUp)
                || !Layer.IsDdmsOrGdmsLayer()
                || Features.DDMSCleanup.CleanUpToolValidator.ValidateBeforeDelete(Layer, _shapesIds);
        }

        /// <summary>
        /// Undo does not rebuild the shapes; it finds them by uid on the layer, where
        /// ClearSelectionAndSelect marks them not deleted and selects them.
        /// </summary>
        private bool UndoCommand()
        {
            _mainForm.MAPVXGisViewer.Selection.ClearSelectionAndSelect(_shapesIds, Layer);
            return true;
        }
    }
}
