/*
 * Undoable translation of a set of shapes by a fixed 3D vector. Redo moves each shape by the
 * vector, and undo moves it by the negated vector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CDLAB.WinCan.SDK.GIS.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.LayerShapeCommands
{
    public class ShiftLayerCommand : ReversibleCommand
    {
        private Vector3D _shiftVector;
        private IEnumerable<TGIS_Shape> _shapes;

        /// <summary>
        /// The layer is taken from the first shape. A null or empty set logs an error and leaves
        /// _shapes unset, so ExecuteCommand later returns false.
        /// </summary>
        public ShiftLayerCommand(IEnumerable<TGIS_Shape> shapes, Vector3D shiftVector, MainForm_Ribbon mainForm) 
            : base(shapes?.FirstOrDefault()?.Layer, mainForm)
        {
            if(shapes == null || !shapes.Any())
            {
                _logger.Error("Trying to shift null shape");
                return;
            }

            this._shapes = shapes;
            this._shiftVector = shiftVector;
        }

        public override string Name { get { return "Shift shape"; } }

        protected override bool ExecuteCommand(bool undo)
        {
            if (_shapes == null)
            {
                return false;
            }

            // The enumerable is walked anew on every execution, and deleted shapes are skipped.
            // Example: the vector (2, -3, 0) moves a shape by +2, -3 on redo and by -2, +3 on
            // undo.
            foreach (TGIS_Shape shape in _shapes)
            {
                // A failure on one shape is logged and the loop continues with the rest; the
                // command still returns true.
                try
                {
                    if (!shape.IsDeleted)
                    {
                        TGIS_Shape editableShape = shape.MakeEditable();
                        Vector3D shiftVector = undo ? -_shiftVector : _shiftVector;
                        editableShape.Translate(shiftVector.X, shiftVector.Y, shiftVector.Z);
                    }
                }
                catch (Exception ex)
                {
                    _logger.Exception(ex, "");
                }
            }
            return true;
        }
    }
}
