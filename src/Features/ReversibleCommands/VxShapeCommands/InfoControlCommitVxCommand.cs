/*
 * Commits edits made in a shape info form to WinCan VX as one field update for the shape's tagged
 * object. The constructor stores the changed row indices and row collections for both the
 * attribute grid and the coordinate grid. SaveVxShape does the work in this order: it picks the
 * entity type, primary key field and WKT field from the tagged object's runtime type; it copies
 * each changed attribute row into the field set; it rebuilds the geometry when coordinate rows
 * changed; it applies template-specific updates; then it sends the result. In Strang projects, an
 * edited group or asset number also regenerates OBJ_Key. Undo is not supported and throws.
 */
using CDLAB.Core;
using CDLAB.Core.Logs;
using CDLAB.WinCan.MQ;
using CDLAB.WinCan.SDK.GIS.Infrastructure;
using CDLAB.WinCan.SDK.GIS.Infrastructure.Dimension;
using CDLAB.WinCan.SDK.GIS.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using PeldeVex.Features.Helpers;
using PeldeVex.Forms.ShapeInfo;

namespace PeldeVex.Features.ReversibleCommands.VxShapeCommands
{
    public partial class InfoControlCommitVxCommand : ReversibleCommand
    {
        /// <summary>
        /// A static logger shared by all instances. Within this class it hides the inherited
        /// _logger field.
        /// </summary>
        static readonly ILogger _logger = CDLAB.Core.Logs.Logger.Get<InfoControlCommitVxCommand>(VXComponent.MapWinCanVX);
        /// <summary>
        /// Read once from the project at construction and used for every later commit of this
        /// command.
        /// </summary>
        private bool _isStrang;
        private TGIS_Shape _shape;
        DataGridViewRowCollection _shapeRows;
        DataGridViewRowCollection _gisRows;
        /// <summary>
        /// Row indices into _shapeRows, one for each edited attribute row.
        /// </summary>
        ArrayList _shapeChangeList;
        /// <summary>
        /// This list is only checked for being non-empty. The geometry itself is rebuilt from every
        /// row of _gisRows.
        /// </summary>
        ArrayList _gisChangeList;
        public string ErrorMessage;

        //Constructors
        public InfoControlCommitVxCommand(TGIS_Shape shape, InfoCommitModel infoControlModel, MainForm_Ribbon mainForm) : base(shape.Layer, mainForm)
        {
            _shape = shape;
            _shapeChangeList = infoControlModel.ShapeDataChangeList;
            _shapeRows = infoControlModel.ShapeDataRowCollection;
            _gisChangeList = infoControlModel.GisChangeList;
            _gisRows = infoControlModel.GisRowCollection;
            _isStrang = mainForm.MAPVXGisViewer.VxLayers.Project.IsStrang;
        }

        public override string Name => "Info control edit";

        protected override bool ExecuteCommand(bool undo)
        {
            // Throws instead of returning false, so undoing this command raises
            // NotImplementedException to its caller.
            if (undo)
                throw new NotImplementedException();

            SaveVxShape();
            return true;
        }

        private bool SaveVxShape()
        {
            EntityType type = EntityType.Section;
            string assetNumberStrang = string.Empty;
            bool rebuildPk = false;
            string shapeKey = string.Empty;
            string groupStrang = string.Empty;
            // These defaults remain when no case matches. GeoArea sets only its key and leaves
            // shapeKey empty, so no geometry is written for it.
            WKTType wktType = default;

            if (_shape.TagPointer == null)
            {
                _logger.Error("Shape is missing Reference to WinCan VX");
                return false;
            }

            var fields = new Dictionary<string, object>();

            // Sections and both inspection types use polyline WKT. Both observation types use
            // point WKT, and nodes use PointZ.
            switch (_shape.TagPointer)
            {
                case Section section:
                    type = EntityType.Section;
                    fields["OBJ_PK"] = section.Id;
                    shapeKey = "OBJ_Shape_WKT";
                    wktType = WKTType.PolyLine;
                    // Seeds the Strang group and asset number with the stored values, so editing
                    // only one of them still yields a complete key.
                    CopyStrangFields(ref assetNumberStrang, ref groupStrang, section);
                    break;

                case SectionInspection inspection:
                    type = EntityType.SectionInspection;
                    fields["INS_PK"] = inspection.Id;
                    shapeKey = "INS_Shape_WKT";
                    wktType = WKTType.PolyLine;
                    break;

                case Observation observation:
                    type = EntityType.Observation;
                    fields["OBS_PK"] = observation.Id;
                    shapeKey = "OBS_Shape_WKT";
                    wktType = WKTType.Point;
                    break;

                case NodeInspection nodeInspection:
                    type = EntityType.NodeInspection;
                    fields["INS_PK"] = nodeInspection.Id;
                    shapeKey = "INS_Shape_WKT";
                    wktType = WKTType.PolyLine;
                    break;
                case NodeObservation observation:
                    type = EntityType.NodeObservation;
                    fields["OBS_PK"] = observation.Id;
                    shapeKey = "OBS_Shape_WKT";
                    wktType = WKTType.Point;
                    break;
                case Node node:
                    type = EntityType.Node;
                    fields["OBJ_PK"] = node.Id;
                    shapeKey = "OBJ_Shape_WKT";
                    wktType = WKTType.PointZ;
                    CopyStrangFields(ref assetNumberStrang, ref groupStrang, node);
                    break;

                case GeoArea geoArea:
                    type = EntityType.GeoArea;
                    fields["GEA_PK"] = geoArea.Id;
                    break;
            }

            for (int i = 0; i < _shapeChangeList.Count; i++)
            {
                int row_no = Convert.ToInt32(_shapeChangeList[i]);
                DataGridViewRow row = _shapeRows[row_no];
                // Column 2 holds the field key. When it is DBNull, the text in column 0 is used as
                // the key instead. Column 1 holds the new value.
                object value = row.Cells[2].Value == DBNull.Value ? row.Cells[0].Value : row.Cells[2].Value;
                if (value is double)
                {
                    _logger.Warning($"SaveVxShape() - Cell value is expected to be of type string but is double. Value: {value}, Row: {row.Index}");
                }
                var item = value?.ToString() ?? string.Empty;
                // Values are sent as strings, with an empty string for a null cell. A later row
                // with the same key overwrites an earlier one.
                fields[item] = row.Cells[1].Value?.ToString() ?? string.Empty;
                if (_isStrang)
                {
                    rebuildPk = rebuildPk || item == "OBJ_Group" || item == "OBJ_AssetNumber";
                    if (item == "OBJ_Group")
                        groupStrang = fields[item]?.ToString() ?? string.Empty;
                    if (item == "OBJ_AssetNumber")
                        assetNumberStrang = fields[item]?.ToString() ?? string.Empty;
                }
            }

            if (_isStrang && rebuildPk)
            {
                // Example: with stored group G1 and asset number 17, editing only OBJ_AssetNumber
                // to 18 sets rebuildPk, and the key becomes G1__18.
                fields["OBJ_Key"] = groupStrang + "__" + assetNumberStrang;
            }

            // Geometry is written after the attributes, so a coordinate-grid edit replaces any
            // shape field entered in the attribute rows. The DDMS step then reads the completed
            // field set.
            HandleShapeUpdates(fields, shapeKey, wktType);
            TemplateSpecificUpdates(type, fields);
            if (type == EntityType.Node)
            {
                // Written last, so every node commit carries this marker whatever the edited rows
                // contain.
                fields["ProtectedGeometryChangeSource"] = "MapNodeFormEdit";
            }
            _mainForm.VxConnector.SendToWinCanVX(type, fields);
            return true;
        }

        private void CopyStrangFields(ref string assetNumberStrang, ref string groupStrang, IGisObject gisObject)
        {
            if (!_isStrang)
                return;
            // The direct cast means a stored value that is not a string throws
            // InvalidCastException.
            assetNumberStrang = (string)gisObject.GetValue(new ShapeFieldDefinition { Key = "OBJ_AssetNumber" });
            groupStrang = (string)gisObject.GetValue(new ShapeFieldDefinition { Key = "OBJ_Group" });

        }

        private void HandleShapeUpdates(Dictionary<string, object> fields, string shapeKey, WKTType wktType)
        {
            // With no edited coordinate rows, or an entity type that has no WKT field, the
            // geometry is left untouched.
            if (_gisChangeList.Count < 1 || string.IsNullOrEmpty(shapeKey))
                return;

            // Rows that DataGridRowToPoint3D does not turn into a TGIS_Point3D are dropped by
            // OfType.
            var points = _gisRows.OfType<DataGridViewRow>().Select(row => ShapeInfoControlHelpers.DataGridRowToPoint3D(row)).OfType<TGIS_Point3D>().ToArray();
            // Nodes get their geometry and depth from the helper, which also receives the field
            // set. Other types build WKT from 2D points, taking the measurement type from the
            // first point's M value, so an empty point list throws in First.
            fields[shapeKey] = _shape.TagPointer is Node node
                ? ShapeInfoControlHelpers.UpdateNodeShapeAndDepth(node, points, fields)
                : points.Select(x => x.ToPoint()).ToList().ToWKTString(wktType, (MeasurementType)(int)points.First().M);
        }

        /// <summary>
        /// DDMS nodes keep the section they connect to as its key (OBJ_Spare10) and number
        /// (OBJ_Spare9). An edited key brings along the number of that section, or clears it when
        /// no section has that key.
        /// </summary>
        private void UpdateDDMSAssetConn(Dictionary<string, object> fields)
        {
            // Runs only when OBJ_Spare10 is among the edited fields. An untouched key leaves
            // OBJ_Spare9 as it is.
            if (!fields.TryGetValue("OBJ_Spare10", out object sectionKey))
                return;

            var section = _mainForm.VxConnector.GetObjectByKey(sectionKey?.ToString(), EntityType.Section) as Section;
            fields["OBJ_Spare9"] = section?.Number ?? string.Empty;
        }

        /// <summary>
        /// Only node commits in templates whose name contains DDMS get the connected section's
        /// number refreshed.
        /// </summary>
        private void TemplateSpecificUpdates(EntityType type, Dictionary<string, object> fields)
        {
            //TemplateSpecificUpdates

            //update related table to node in DDMS template
            if (type == EntityType.Node & _mainForm.VxConnector.LayerFieldsPovider.TemplateName.ContainsCaseLess("DDMS"))
                UpdateDDMSAssetConn(fields);
        }
    }
}
