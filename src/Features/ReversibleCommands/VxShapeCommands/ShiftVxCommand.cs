/*
 * Moves one VX node or section by a vector and moves the observations tied to it as well. The
 * constructor works everything out in advance: the shape's WKT before and after the shift, the
 * same pair for each non-deleted observation whose parent is one of the object's inspections, and,
 * under DDMS or GDMS templates, the key and number of the snap shape's section. ExecuteCommand
 * then sends the node fields or a section transformation with its WKT, followed by one observation
 * batch, and picks before or after values by the undo flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;
using CDLAB.Core;
using CDLAB.Core.Logs;
using PeldeVex.Integration.VX;

namespace PeldeVex.Features.ReversibleCommands.VxShapeCommands
{
    public class ShiftVxCommand : ReversibleCommand
    {
        private readonly IVxConnector _vxConnector;
        private readonly Vector3D _shiftVector;
        /// <summary>
        /// These stay null unless the template is DDMS or GDMS and the snap shape is tagged with a
        /// GIS object whose section is found.
        /// </summary>
        private readonly string snapSectionKey;
        private readonly string snapSectionNumber;
        /// <summary>
        /// Both geometries are computed once at construction, so every undo and redo resends the
        /// same strings instead of reading the shape again.
        /// </summary>
        private readonly string beforeShapeWKT;
        private readonly string afterShapeWKT;

        // Observations related to a protected node/section that have to be moved as well
        // Dictonary which holds observation ids (keys) and it's current WKT (values) (needed to create VX command and Undo)
        private readonly Dictionary<Guid, string> beforeObsShapeWKT;
        // Dictonary which holds observation ids (keys) and it's new changed WKT (values) (needed to create VX command and Redo)
        private readonly Dictionary<Guid, string> afterObsShapeWKT;

        /// <summary>
        /// When the tag is neither a node nor a section, both flags are false. No node or section
        /// update is sent, and only the observation batch, if any, goes out.
        /// </summary>
        private readonly bool isNode;
        private readonly bool isSection;
        private readonly Guid PK;

        public override string Name => "Shift VX shape";

        public ShiftVxCommand(TGIS_Shape shape, TGIS_Shape snapShape, IVxConnector vxConnector,
            Vector3D shiftVector, MainForm_Ribbon mainForm) : base(shape.Layer, mainForm)
        {
            if (shape == null)
            {
                this._logger.Error($"Trying to shift null shape");
                return;
            }

            _vxConnector = vxConnector;
            _shiftVector = shiftVector;
            beforeShapeWKT = RenderedShapeGeometry.GetModelWkt(shape);
            afterShapeWKT = RenderedShapeGeometry.GetModelWktMovedBy(shape, shiftVector);

            isSection = shape.TagPointer is Section;
            isNode = shape.TagPointer is Node;

            // Guid.Empty when the tag is not a GIS object.
            PK = (shape.TagPointer as IGisObject)?.Id ?? Guid.Empty;
            if (isNode)
            {
                // For nodes, observations are matched against node inspections on the manhole
                // observation layer.
                List<IGisObject> inspections = vxConnector.GetGisObjects(EntityType.NodeInspection, PK)?.ToList();
                beforeObsShapeWKT = new Dictionary<Guid, string>();
                afterObsShapeWKT = new Dictionary<Guid, string>();

                var observations = _mainForm.MAPVXGisViewer.VxLayers.ManholeObservationLayer.Items
                                                .Where((x) => !x.IsDeleted).ToList();
                // An observation is taken when its tag's ParentId equals some inspection's Id. For
                // example, with inspections A and B, an observation under A moves and one under C
                // stays.
                foreach (TGIS_Shape obs in observations.FindAll(delegate (TGIS_Shape s)
                {
                    return inspections.Any(delegate (IGisObject x) { return (s.TagPointer as IGisObject)?.ParentId == x.Id; });
                }))
                {
                    // Both dictionaries get an entry only together, so they always hold the same
                    // ids.
                    if (obs.TagPointer is IGisObject gisObject && !beforeObsShapeWKT.ContainsKey(gisObject.Id))
                    {
                        beforeObsShapeWKT.Add(gisObject.Id, RenderedShapeGeometry.GetModelWkt(obs));
                        afterObsShapeWKT.Add(gisObject.Id, RenderedShapeGeometry.GetModelWktMovedBy(obs, shiftVector));
                    }
                }
            }
            else
            {
                // Everything that is not a node uses the Inspection entity type and the general
                // observation layer.
                List<IGisObject> inspections = vxConnector.GetGisObjects(EntityType.Inspection, PK)?.ToList();
                beforeObsShapeWKT = new Dictionary<Guid, string>();
                afterObsShapeWKT = new Dictionary<Guid, string>();

                var observations = _mainForm.MAPVXGisViewer.VxLayers.ObservationLayer.Items
                                                .Where((x) => !x.IsDeleted).ToList();
                foreach (TGIS_Shape obs in observations.FindAll(delegate (TGIS_Shape s)
                {
                    return inspections.Any(delegate (IGisObject x) { return (s.TagPointer as IGisObject)?.ParentId == x.Id; });
                }))
                {
                    if (obs.TagPointer is IGisObject gisObject && !beforeObsShapeWKT.ContainsKey(gisObject.Id))
                    {
                        beforeObsShapeWKT.Add(gisObject.Id, RenderedShapeGeometry.GetModelWkt(obs));
                        afterObsShapeWKT.Add(gisObject.Id, RenderedShapeGeometry.GetModelWktMovedBy(obs, shiftVector));
                    }
                }
            }

            if (_vxConnector.LayerFieldsPovider.TemplateName.ContainsCaseLess("DDMS") ||
                _vxConnector.LayerFieldsPovider.TemplateName.ContainsCaseLess("GDMS"))
            {
                if (snapShape?.TagPointer is IGisObject snapGisObj)
                {
                    var snapSection = snapGisObj.GetSection(_vxConnector);
                    snapSectionKey = snapSection?.Key;
                    snapSectionNumber = snapSection?.Number;
                }
            }
        }

        protected override bool ExecuteCommand(bool undo)
        {
            // Without a starting geometry, nothing is sent and the command reports failure.
            if (string.IsNullOrEmpty(beforeShapeWKT)) return false;

            // A connection is required only for node or section updates; the nested if belongs to
            // the outer one.
            if (isNode || isSection)
                if (!_vxConnector.IsConnected)
                {
                    _logger.Warning(MAPVXGisViewer.MissingVXConnectionMessage);
                    return false;
                }

            if (isNode)
            {
                var node = new Dictionary<string, object>()
                {
                    { "OBJ_PK", PK},
                    { "OBJ_Shape_WKT", undo ? beforeShapeWKT : afterShapeWKT},
                    { "ProtectedGeometryChangeSource", "MapNodeShift"} // change source comment - MSCA-1833
                };

                // The snap section fields go only with the forward shift. Undo leaves them out, so
                // it does not change whatever those fields hold.
                if (!string.IsNullOrWhiteSpace(snapSectionKey) && !undo)
                {
                    node.Add("OBJ_Spare10", snapSectionKey);
                    node.Add("OBJ_Spare9", snapSectionNumber);
                }

                _vxConnector.HandleFeature(FeatureType.NodeInfo, node);
            }
            else if (isSection)
            {
                Matrix3D transformation = new Matrix3D();
                // Undo translates by the negated vector; for example, a shift of (5,0,0) is
                // reversed with (-5,0,0).
                transformation.Translate((undo ? -1 : +1) * _shiftVector);
                // The WKT item is added to the batch the transformation returns, so one SendToVx
                // carries both.
                UpdateBatch updateBatch = (UpdateBatch)_vxConnector.HandleFeature(FeatureType.TransformationIntoGis,
                    _vxConnector.GetGisObject(PK, EntityType.SectionInfo) as Section, transformation);

                updateBatch.AddItem(EntityType.SectionInfo, new Dictionary<string, object>
                {
                    {"OBJ_PK", PK},
                    {"OBJ_Shape_WKT", undo ? beforeShapeWKT : afterShapeWKT}
                });
                SendToVx(updateBatch);
            }

            // Skipped when no observation was captured.
            if (beforeObsShapeWKT.Any())
            {
                UpdateBatch updateBatch = new UpdateBatch();
                foreach (var pair in undo ? beforeObsShapeWKT : afterObsShapeWKT)
                {
                    updateBatch.AddItem(EntityType.Observation, new Dictionary<string, object>
                    {
                        { "OBS_PK", pair.Key},
                        { "OBS_Shape_WKT", pair.Value}
                    });
                }

                SendToVx(updateBatch);
            }

            return true;
        }
    }
}
