/*
 * Creates an object in WinCan VX from a prepared field set. On undo, it deletes every object on
 * the layer whose Key equals the field set's OBJ_Key.
 */
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS.Model;
using System.Collections.Generic;
using System.Linq;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.VxShapeCommands
{
    public class DrawLineVxCommand(TGIS_LayerVector layer, MainForm_Ribbon mainForm, EntityType type, Dictionary<string, object> fields) : ReversibleCommand(layer, mainForm)
    {
        private Dictionary<string, object> _fields = fields;
        private EntityType _type = type;
        public override string Name => "Draw point";

        protected override bool ExecuteCommand(bool undo)
        {
            if (undo)
            {
                // Without OBJ_Key there is nothing to match, so undo returns false and sends
                // nothing.
                if (!_fields.ContainsKey("OBJ_Key"))
                    return false;

                // Collects the id and entity type of each matching tagged shape on the layer,
                // which is the form SendDeletedEntities takes.
                var guids = Layer.Items.Select(x => x.TagPointer)
                .OfType<IGisObject>()
                .Where(x => x.Key == _fields["OBJ_Key"].ToString())
                .ToDictionary(x => x.Id, x => x.EntityType);
                _mainForm.VxConnector.SendDeletedEntities(guids);
                return true;
            }

            _mainForm.VxConnector.SendToWinCanVX(_type, _fields);
            return true;
        }
    }
}
