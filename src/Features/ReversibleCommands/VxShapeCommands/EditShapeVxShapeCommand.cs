/*
 * Changes the geometry of one section or node in WinCan VX and keeps the previous WKT so undo can
 * restore it. Callers build the command with the old WKT and then call ExecuteForSection or
 * ExecuteForNode with the new WKT. Those methods set the target WKT and entity type, then run
 * Execute, which records the command for undo. Undo resends the before value and redo resends the
 * after value.
 */
using System;
using CDLAB.WinCan.MQ;
using TatukGIS.NDK;

namespace PeldeVex.Features.ReversibleCommands.VxShapeCommands
{
    public class EditShapeVxShapeCommand : ReversibleCommand
    {
        // Fields
        private readonly string _sectionId;
        private string _wktBefore;
        private string _wktAfter;
        private EntityType _entityType;
        
        //Constructors

        public EditShapeVxShapeCommand(TGIS_LayerVector layer, MainForm_Ribbon mainForm, string sectionId, string oldWkt) : base(layer,
            mainForm)
        {
            _sectionId = sectionId;
            _wktBefore = oldWkt;
        }

        // Properties

        public override string Name => "Edit shape";

        // Methods
        protected override bool ExecuteCommand(bool undo = false)
        {
            // An id that does not parse as a Guid sends nothing, yet the method still returns
            // true.
            if (Guid.TryParse(_sectionId, out var sectionGuid))
            {
                var fields = new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "OBJ_PK", sectionGuid }, 
                    { "OBJ_Shape_WKT", undo ? _wktBefore : _wktAfter }
                };
                // Node edits carry an extra field naming the edit source. Section edits send only
                // the key and the geometry.
                if (_entityType == EntityType.Node)
                {
                    fields["ProtectedGeometryChangeSource"] = "MapNodeShapeEdit";
                }

                _mainForm.VxConnector.SendToWinCanVX(_entityType, fields);
            }

            return true;
        }

        public bool ExecuteForSection(string newWkt)
        {
            // The new WKT must be stored before Execute, because ExecuteCommand reads it on
            // execute and again on redo.
            _wktAfter = newWkt;

            _entityType = EntityType.Section;

            return Execute();
        }

        public bool ExecuteForNode(string newWkt)
        {
            _wktAfter = newWkt;
            _entityType = EntityType.Node;
            
            return Execute();
        }
    }
}
