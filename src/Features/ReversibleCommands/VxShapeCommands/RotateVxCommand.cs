/*
 * Rotates one VX section by sending whole WKT geometries. The constructor captures the model WKT
 * before rotation, and Execute(string) stores the rotated WKT before running. Undo sends the old
 * WKT and redo sends the new one, each as a SectionInfo update batch.
 */
using System.Collections.Generic;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;
using PeldeVex.Integration.VX;

namespace PeldeVex.Features.ReversibleCommands.VxShapeCommands
{
    public class RotateVxCommand : ReversibleCommand
    {
        private TGIS_Shape shape;
        private string oldShape;
        private string newShape;
        private readonly IVxConnector _vxConnector;

        public override string Name => "Rotate VX shape";

        public RotateVxCommand(TGIS_Shape org, IVxConnector vxConnector, MainForm_Ribbon mainForm) : base(org.Layer, mainForm)
        {
            shape = org;
            oldShape = RenderedShapeGeometry.GetModelWkt(org);
            _vxConnector = vxConnector;
        }

        protected override bool ExecuteCommand(bool undo = false)
        {
            var section = shape.TagPointer as Section;

            var currentWkt = undo ? oldShape : newShape;
            UpdateBatch updateBatch = new UpdateBatch();

            updateBatch.AddItem(EntityType.SectionInfo, new Dictionary<string, object>
            {
                {"OBJ_PK", section.Id},
                {"OBJ_Shape_WKT", currentWkt}
            });
            SendToVx(updateBatch);
            return true;
        }

        /// <summary>
        /// newShape stays null until this method sets it, so this overload is the one that starts
        /// the command with its target geometry.
        /// </summary>
        public bool Execute(string newShapeWkt)
        {
            newShape = newShapeWkt;
            return Execute();
        }
    }
}
