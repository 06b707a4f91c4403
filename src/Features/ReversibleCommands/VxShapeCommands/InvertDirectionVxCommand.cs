/*
 * Asks the VX connector to invert pipe direction for every selected shape tagged with a Section.
 * The undo flag is never read, so undo and redo send the same inversion request.
 */
using System;
using System.Collections.Generic;
using CDLAB.Core.Logs;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.VxShapeCommands
{
    public class InvertDirectionVxCommand : ReversibleCommand
    {
        public InvertDirectionVxCommand(List<TGIS_Shape> selectedShapes, TGIS_LayerVector layer,
            MainForm_Ribbon mainForm) :
            base(layer, mainForm)
        {
            SelectedShapes = selectedShapes;
        }

        public List<TGIS_Shape> SelectedShapes { get; }

        public override string Name => "Invert VX shape";

        protected override bool ExecuteCommand(bool undo)
        {
            var ids = new List<Guid>();
            foreach (var shape in SelectedShapes)
            {
                // Shapes tagged with anything else are skipped; if none qualify, an empty id list
                // is still sent.
                if (shape.TagPointer is Section section)
                {
                    ids.Add(section.Id);
                }
            }

            _mainForm.VxConnector.SendInvertPipesDirectionMessage(ids);
            return true;
        }
    }
}
