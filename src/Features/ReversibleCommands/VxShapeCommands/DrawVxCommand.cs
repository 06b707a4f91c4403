/*
 * Sends a drawn object to WinCan VX and reverses the draw in one of two ways. Before sending, it
 * checks whether an object with the same OBJ_Key and type already exists. If one does, the draw
 * only gave that object a shape, and undo clears OBJ_Shape_WKT. Otherwise undo deletes every layer
 * object that carries that key.
 */
using System.Collections.Generic;
using System.Linq;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.VxShapeCommands
{
    /// <summary>
    /// Command for drawing a new point into the WinCan VX
    /// </summary>
    public class DrawVxCommand : ReversibleCommand
    {
        private Dictionary<string, object> _fields;
        private EntityType _type;
        /// <summary>
        /// Set on every execute and redo and read on undo. It stays false until the first execute.
        /// </summary>
        private bool _shapeOnly;

        public DrawVxCommand(TGIS_LayerVector layer, MainForm_Ribbon mainForm, EntityType type, Dictionary<string, object> fields) : base(layer, mainForm)
        {
            _fields = fields;
            _type = type;
        }
        public override string Name => "Draw point";

        protected override bool ExecuteCommand(bool undo)
        {
            if (undo)
            {
                // Without OBJ_Key neither undo path can find its object, so undo returns false.
                if (!_fields.ContainsKey("OBJ_Key"))
                    return false;

                if (_shapeOnly)
                    RemoveShapeOnly();
                else
                    RemoveObject();

                return true;
            }


            // The lookup runs before the send, so it reflects the state before this draw. A redo
            // repeats the check against the current VX data.
            _shapeOnly = _mainForm.VxConnector.GetObjectByKey(_fields["OBJ_Key"].ToString(), _type) != null;
            _mainForm.VxConnector.SendToWinCanVX(_type, _fields);
            return true;
        }

        private void RemoveShapeOnly()
        {
            // Targets the object by OBJ_Key rather than by a primary key and nulls only its
            // geometry, leaving the object and its attributes in place.
            var shapeField = new Dictionary<string, object>() { { "OBJ_Key", _fields["OBJ_Key"] }, { "OBJ_Shape_WKT", null } };
            UpdateBatch batch = new UpdateBatch();
            batch.AddItem(_type, shapeField);
            _mainForm.VxConnector.SendBatchToWinCanVX(batch);
        }

        private void RemoveObject()
        {
            // Every tagged shape on the layer whose Key equals OBJ_Key is deleted, whatever its
            // entity type.
            var guids = Layer.Items.Select(x => x.TagPointer)
                .OfType<IGisObject>()
                .Where(x => x.Key == _fields["OBJ_Key"].ToString())
                .ToDictionary(x => x.Id, x => x.EntityType);
            _mainForm.VxConnector.SendDeletedEntities(guids);
        }
    }
}
