/*
 * Deletes one or more section or manhole shapes in WinCan VX by sending their geometry as null,
 * and puts them back on undo from WKT captured when the command is built. The constructor records
 * each tagged shape's model WKT, keyed by object id, before anything changes. ExecuteCommand then
 * chooses the entity type from the layer name and builds an UpdateBatch. The delete batch also
 * clears the geometry of inspections whose parent is a deleted object, and of observations found
 * under those inspections, by searching the viewer's inspection and observation layers. Undo sends
 * back only the object geometries, and nothing is sent in either direction while the VX connector
 * is offline.
 */
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using TatukGIS.NDK;
using PeldeVex.Integration.VX;

namespace PeldeVex.Features.ReversibleCommands.VxShapeCommands
{
    internal class DeleteVxShapeCommand : ReversibleCommand
    {
        /// <summary>
        /// Model WKT of each shape's tagged object, keyed by object id and captured before
        /// deletion. When two shapes share an id, the first entry is kept. Untagged shapes get no
        /// entry, so undo does not restore them.
        /// </summary>
        private readonly Dictionary<Guid, string> _shapesWktBeforeDelete = new Dictionary<Guid, string>();
        private List<TGIS_Shape> _shapes;
        public override string Name => "Delete VX shape";

        //Constructors
        public DeleteVxShapeCommand(IEnumerable<TGIS_Shape> shapes, MainForm_Ribbon mainForm) : base(shapes.First().Layer, mainForm)
        {
            // The List constructor copies the sequence, so later changes to the caller's
            // collection do not alter what is deleted or restored. The base constructor takes its
            // layer from the first shape, so an empty sequence throws in First before this line
            // runs.
            _shapes = new List<TGIS_Shape>(shapes);
            foreach (var shape in _shapes)
            {
                if (shape.TagPointer is IGisObject tagPointer && !_shapesWktBeforeDelete.ContainsKey(tagPointer.Id))
                    _shapesWktBeforeDelete.Add(tagPointer.Id, RenderedShapeGeometry.GetModelWkt(shape));
            }
        }
        /// <summary>
        /// Wraps the single shape in a one-element list and reuses the main constructor.
        /// </summary>
        public DeleteVxShapeCommand(TGIS_Shape shape, MainForm_Ribbon mainForm) : this(new List<TGIS_Shape>() { shape }, mainForm) { }

        // Methods

        /// <summary>
        /// Updates the selected shapes' geometry to null and as a consequence deletes the shapes from the layer
        /// </summary>
        /// <param name="type">Entity type of the selected shapes</param>
        /// <param name="shapeField">Name of the shape field</param>
        /// <param name="guidField">Name of the primary key field</param>
        /// <returns>Batch of updates for the shapes and their inspections and observations</returns>
        private UpdateBatch UpdateSelectedShapes(EntityType type, string shapeField, string guidField)
        {
            var updateBatch = new UpdateBatch();
            foreach (var shape in _shapes)
            {
                if (shape.TagPointer is IGisObject item)
                {
                    // Each object is identified by its primary key, and its shape field is set to
                    // null, which removes its geometry from the layer.
                    var fields = new Dictionary<string, object>() { { guidField, item.Id }, { shapeField, null } };
                    updateBatch.AddItem(type, fields);
                    // Sections lead to section inspections, and manholes (Node) lead to node
                    // inspections. The lambda builds the null-geometry field set for each
                    // inspection that is found.
                    GetCorrespondedItemsToUpdate(ref updateBatch, _mainForm.MAPVXGisViewer.VxLayers.InspectionLayer.Items, type == EntityType.Section ? EntityType.SectionInspection : EntityType.NodeInspection, item.Id, corespondedObject => new Dictionary<string, object>() { { "INS_PK", corespondedObject.Id }, { "INS_Shape_WKT", null } });
                }
            }
            return updateBatch;
        }
        private void GetCorrespondedItemsToUpdate(ref UpdateBatch updateBatch, List<TGIS_Shape> shapes, EntityType type, Guid parentId, Func<IGisObject, Dictionary<string, object>> fields)
        {
            // Untagged shapes yield a null ParentId here and never match.
            foreach (var shape in shapes.FindAll((TGIS_Shape s) => ((s.TagPointer as IGisObject)?.ParentId == parentId)))
            {
                if (shape.TagPointer is IGisObject item)
                {
                    GetCorrespondedItemsToUpdate(ref updateBatch, _mainForm.MAPVXGisViewer.VxLayers.ObservationLayer.Items, type == EntityType.SectionInspection ? EntityType.Observation : EntityType.NodeObservation, item.Id, corespondedObject => new Dictionary<string, object>() { { "OBS_PK", corespondedObject.Id }, { "OBS_Shape_WKT", null } });
                    updateBatch.AddItem(type, fields(item));
                }
            }
        }
        protected override bool ExecuteCommand(bool undo)
        {
            //if VxConnector is not connected, don't delete the shape or undo the deletion
            if (!_mainForm.VxConnector.IsConnected)
            {
                // The message is modal, and returning false means neither the delete nor the
                // restore is sent.
                System.Windows.MessageBox.Show(MAPVXGisViewer.MissingVXConnectionMessage);
                return false;
            }

            if (undo)
            {
                return UndoCommand();
            }

            // Only the section and manhole layers produce a batch. Any other layer name gives
            // null, and the command sends nothing.
            string layerName = ((TGIS_Layer)Layer).Name;

            UpdateBatch batch = layerName switch
            {
                "WinCan_Sections" => UpdateSelectedShapes(EntityType.Section, "OBJ_Shape_WKT", "OBJ_PK"),
                "WinCan_Manholes" => UpdateSelectedShapes(EntityType.Node, "OBJ_Shape_WKT", "OBJ_PK"),
                _ => null
            };

            if (batch == null) { return false; }

            SendToVx(batch);
            return true;
        }
        /// <summary>
        /// Rebuilds the object fields from the WKT captured at construction. Inspections and
        /// observations that were cleared by the delete are not part of this batch.
        /// </summary>
        bool UndoCommand()
        {
            string layerName = ((TGIS_Layer)Layer).Name;

            EntityType type;
            string shapeKey;
            string guidKey;

            switch (layerName)
            {
                case "WinCan_Sections":
                    guidKey = "OBJ_PK";
                    shapeKey = "OBJ_Shape_WKT";
                    type = EntityType.Section;
                    break;
                case "WinCan_Manholes":
                    guidKey = "OBJ_PK";
                    shapeKey = "OBJ_Shape_WKT";
                    type = EntityType.Node;
                    break;
                default:
                    return false;
            }

            UpdateBatch batch = new UpdateBatch();
            foreach (TGIS_Shape shape in _shapes)
            {
                IGisObject tagPointer = shape.TagPointer as IGisObject;
                string wkt;
                // Shapes without a captured id are skipped, so the batch that is sent may be
                // empty.
                if (tagPointer != null && _shapesWktBeforeDelete.TryGetValue(tagPointer.Id, out wkt))
                {
                    var fields = new Dictionary<string, object>() { [guidKey] = tagPointer.Id, [shapeKey] = wkt };
                    batch.AddItem(type, fields);
                }
            }

            SendToVx(batch);
            return true;
        }
    }
}
