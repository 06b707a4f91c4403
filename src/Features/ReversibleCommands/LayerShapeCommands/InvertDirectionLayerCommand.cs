/*
 * Command that changes the winding of every part of each selected polygon; shapes of any other
 * type are skipped.
 */
using System.Collections.Generic;
using CDLAB.WinCan.SDK.GIS.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.LayerShapeCommands
{
    public class InvertDirectionLayerCommand : ReversibleCommand
    {
        public InvertDirectionLayerCommand(List<TGIS_Shape> selectedShapes, TGIS_LayerVector layer, MainForm_Ribbon mainForm) : base(layer, mainForm)
        {
            SelectedShapes = selectedShapes;
        }

        public List<TGIS_Shape> SelectedShapes { get; }

        public override string Name { get { return "Invert Shape"; } }

        /// <summary>
        /// The undo flag is not read, so undo runs the same winding change as redo. Each part is
        /// changed on the editable shape returned by MakeEditable.
        /// </summary>
        protected override bool ExecuteCommand(bool undo)
        {
            foreach (TGIS_Shape shape in SelectedShapes)
            {
                if (shape.ShapeType == TGIS_ShapeType.Polygon)
                {
                    TGIS_Shape eShape = shape.MakeEditable();
                    for (int i = 0; i < eShape.GetNumParts(); i++)
                    {
                        eShape.ChangeWinding(i);
                    }
                }
            }
            return true;
        }
    }
}
