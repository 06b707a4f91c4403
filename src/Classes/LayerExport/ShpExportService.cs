/*
 * Writes one map layer (sections, manholes, inspections or observations) to a shapefile with short
 * column names. ExportToSHP picks one of six name mappings from the source layer's exact name. It
 * keeps only the provider's field definitions whose key that mapping knows, renames them and adds
 * them as columns to a new TGIS_LayerSHP. It then passes layer, mapping, extent, scope, node
 * lookup and target shape type to the inherited ImportLayerWithMapping, and finally saves to the
 * given path. The six mappings sit in static fields, are built on first use and are shared by
 * every instance.
 */
using System;
using System.Collections.Generic;
using CDLAB.Core;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;
using static CDLAB.WinCan.SDK.GIS.Model.LayerFieldsProvider;

namespace PeldeVex.Classes.LayerExport
{
	/// <summary>
	/// Derives from ExportService: ExportToSHP relies on the inherited ImportLayerWithMapping, and
	/// ConvertShape overrides a base member. The only per-instance state is the field provider. One
	/// instance can run any number of exports, because each export builds and disposes its own
	/// output layer and reads the shared static mappings.
	/// </summary>
	internal class ShpExportService : ExportService
    {
        /// <summary>
        /// Passed as the first argument of every Translation.Txt call in this class, together with
        /// a message key such as NoShpMappingFound or ShpExportError and an English text. Editing
        /// the string changes what every one of those lookups receives, so it has to stay in step
        /// with wherever the translations are keyed.
        /// </summary>
        private const string CLASS_NAME = "CDLAB.App.WinCanMap.VX.Classes.LayerExport.ShpExportService";

		/// <summary>
		/// Source of the full field definition lists for each layer kind (SectionShapeFields,
		/// NodeShapeFields and so on). Only the one-argument constructor sets it. ExportToSHP reads
		/// it in every switch case, so an instance made with the parameterless constructor cannot
		/// export any of the six recognised layer names; the access would throw
		/// NullReferenceException.
		/// </summary>
		LayerFieldsProvider _layerFieldsPovider;

		/// <summary>
		/// Caches for the six default mappings, one per layer kind, each filled by the matching
		/// Default...Mapping property below. Because the fields are static, the first export of a
		/// kind builds its mapping and every later export, from any instance, gets the same object
		/// back. Anything that modifies a returned mapping therefore changes it for all later
		/// exports too.
		/// </summary>
		private static MapVxLayerData _defaulSectionMapping;
		private static MapVxLayerData _defaultNodeMapping;
		private static MapVxLayerData _defaultSectionInspectionMapping;
		private static MapVxLayerData _defaultNodeInspectionMapping;
		private static MapVxLayerData _defaultSectionObservationMapping;
		private static MapVxLayerData _defaultNodeObservationMapping;

		/// <summary>
		/// Leaves the field provider unset. Such an instance can still use CreateExportLayer and
		/// ConvertShape, which never read it, but not ExportToSHP.
		/// </summary>
		public ShpExportService() { }

        /// <summary>
        /// Stores the provider whose field lists ExportToSHP later filters through a mapping. No
        /// null check is made here; a null provider shows up only when ExportToSHP reads a field
        /// list.
        /// </summary>
        public ShpExportService(LayerFieldsProvider layerFieldsProvider)
		{
			_layerFieldsPovider = layerFieldsProvider;
		}
	    
        /// <summary>
        /// Makes an empty shapefile layer. Its coordinate system is the caller's choice when one is
        /// given and the source layer's otherwise. It adds no fields and sets no path; ExportToSHP
        /// does both afterwards, so the returned layer is not ready to save on its own.
        /// </summary>
        internal TGIS_LayerSHP CreateExportLayer(TGIS_CSCoordinateSystem mycoordsys, TGIS_CSCoordinateSystem selectionLayerCoordsys)
        {
            TGIS_LayerSHP shpLayer = new TGIS_LayerSHP();
            // Worked case: with mycoordsys null and the source layer in some system S, the output
            // CS is S. With mycoordsys set to T, the output CS is T whatever S is. If both are
            // null, the CS property is simply assigned null.
            if (mycoordsys != null)
                shpLayer.CS = mycoordsys;
            else
                shpLayer.CS = selectionLayerCoordsys;

            return shpLayer;
        }

        /// <summary>
        /// Runs a whole export in a fixed order: build the output layer, choose mapping and column
        /// list from the source layer's name, add the columns, fill the layer through
        /// ImportLayerWithMapping, set the path, save, dispose. Extent, scope, getNode and
        /// selectedShape are not read here; they go straight through to ImportLayerWithMapping. On
        /// an empty or unknown layer name it shows a modal error box and returns before any column
        /// is added or any file is written.
        /// </summary>
        internal void ExportToSHP(TGIS_Layer selectionLayer, TGIS_CSCoordinateSystem mycoordsys, string filename, TGIS_Extent extent, string scope, Func<Guid, IGisObject> getNode, TGIS_ShapeType selectedShape)
        {
		    // Passing selectionLayer.CS as the fallback means a null mycoordsys gives an output in
		    // the source layer's coordinate system. The layer is created before the name is
		    // checked.
		    TGIS_LayerSHP shpLayer = CreateExportLayer(mycoordsys, selectionLayer.CS);

            // Declared without values on purpose. Every switch case assigns both mapping and
            // fieldsToAdd before break, and every other path returns, which is what lets the
            // compiler accept their use after the if/else. A new case must assign both variables
            // or return, or the method no longer compiles.
            MapVxLayerData mapping;
            List<ShapeFieldDefinition> fieldsToAdd;

            // A null or empty name cannot select a mapping. It goes to the else branch, with its
            // own message key NoShpLayerTypeFound, instead of reaching the switch's default.
            if (!string.IsNullOrEmpty(selectionLayer.Name))
            {
                // Exact, case-sensitive string match. A layer named wincan_sections, or one with a
                // trailing space, falls to default. Each case pairs a mapping with the provider
                // list of the same kind, for example WinCan_Sections with DefaultSectionMapping
                // and SectionShapeFields. Mixing them would keep only the keys the two lists
                // happen to share, so most columns would vanish from the output.
                switch (selectionLayer.Name)
                {
                    // Sections: the section table renames entries such as OBJ_Section_REF to
                    // Sect_REF, and GetDefaultStructureForSHP keeps only the SectionShapeFields
                    // entries it lists.
                    case "WinCan_Sections":
                        mapping = DefaultSectionMapping;
						fieldsToAdd = GetDefaultStructureForSHP(mapping, _layerFieldsPovider.SectionShapeFields);
                        break;
                    // Manhole layers use the node mapping built with WinCanMappingType.manholes,
                    // paired with NodeShapeFields, so manhole and node refer to the same layer
                    // kind in this class.
                    case "WinCan_Manholes":
                        mapping = DefaultNodeMapping;
						fieldsToAdd = GetDefaultStructureForSHP(mapping, _layerFieldsPovider.NodeShapeFields);                        
                        break;
                    // Both observation layers use observation mappings, but different ones.
                    // WinCan_Observations takes the section observation table, with
                    // OBS_DistanceToGo and Picture1/Picture2. WinCan_Manhole_Observations, below,
                    // takes the node table, with OBS_Depth and OBS_AtStep.
                    case "WinCan_Observations":
                        mapping = DefaultSectionObservationMapping;
						fieldsToAdd = GetDefaultStructureForSHP(mapping, _layerFieldsPovider.ObservationShapeFields);
                        break;
                    case "WinCan_Manhole_Observations":
                        mapping = DefaultNodeObservationMapping;
						fieldsToAdd = GetDefaultStructureForSHP(mapping, _layerFieldsPovider.NodeObservationShapeFields);
                        break;
                    // WinCan_Inspections goes with the section inspection table, which maps
                    // INS_Section_FK. WinCan_Manhole_Inspections uses the node table, with
                    // INS_Node_FK. Both tables are created with WinCanMappingType.inspections, so
                    // only the layer name decides which one is used.
                    case "WinCan_Inspections":
                        mapping = DefaultSectionInspectionMapping;
						fieldsToAdd = GetDefaultStructureForSHP(mapping, _layerFieldsPovider.InspectionShapeFields);
						break;
                    case "WinCan_Manhole_Inspections":
                        mapping = DefaultNodeInspectionMapping;
						fieldsToAdd = GetDefaultStructureForSHP(mapping, _layerFieldsPovider.NodeInspectionShapeFields);
                        break;
                    // Any other name, including a real layer that is not one of the six above,
                    // stops the export with an error box. Nothing is written and the file at
                    // filename is not touched.
                    default:
                        System.Windows.Forms.MessageBox.Show(Translation.Txt(CLASS_NAME, "NoShpMappingFound", "No default mapping found for the selected layer."),
                            Translation.Txt(CLASS_NAME, "ShpExportError", "Export Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return;
                }
            }
            else
            {
                // Reached only when the name is null or empty. It shows the same ShpExportError
                // caption as the switch's default, with a different message.
                System.Windows.Forms.MessageBox.Show(Translation.Txt(CLASS_NAME, "NoShpLayerTypeFound", "No layer type found for the selected layer."),
                            Translation.Txt(CLASS_NAME, "ShpExportError", "Export Error"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

			// Columns are added before any data is imported, so the output layer already has every
			// mapped column when ImportLayerWithMapping runs with the same mapping. If fieldsToAdd
			// is empty, because no provider key appears in the mapping, the layer gets no
			// attribute columns at all.
			CreateDefautStructure(shpLayer, fieldsToAdd);
			// The cast requires selectionLayer to be a TGIS_LayerVector. Any other layer type
			// throws InvalidCastException here, after the columns were added but before Path is
			// set or anything is saved.
			ImportLayerWithMapping(shpLayer, (TGIS_LayerVector)selectionLayer, mapping, extent, scope, getNode, selectedShape);

            // Path is set last, right before SaveAll, which writes the layer to this location.
            // Extent, scope and shape type have already been used by the import by this point.
            shpLayer.Path = filename;
            shpLayer.SaveAll();
            // The layer was created inside this method, so it is released here once it has been
            // saved.
            shpLayer.Dispose();
        }

        /// <summary>
        /// Gives a shape the geometry type asked for, using TatukGIS's AsPoint, AsMultiPoint, AsArc
        /// and AsPolygon. Only these four types are converted. This method makes no check of
        /// whether the source geometry suits the target; it returns whatever the chosen As... call
        /// returns.
        /// </summary>
        protected override TGIS_Shape ConvertShape(TGIS_Shape sourceShape, TGIS_ShapeType newType)
        {
            switch (newType)
            {
                // Example: with newType Point, an arc goes to sourceShape.AsPoint() and that
                // call's result is returned unchanged.
                case TGIS_ShapeType.Point:
                    {
                        return sourceShape.AsPoint();
                    }
                case TGIS_ShapeType.MultiPoint:
                    {
                        return sourceShape.AsMultiPoint();
                    }
                case TGIS_ShapeType.Arc:
                    {
                        return sourceShape.AsArc();
                    }
                case TGIS_ShapeType.Polygon:
                    {
                        return sourceShape.AsPolygon();
                    }
                // Every other TGIS_ShapeType value returns the very same shape instance, not a
                // copy. The caller receives the source shape, and changes to the result also
                // change the source.
                default:
                    {
                        return sourceShape;
                    }
            }
        }

		/// <summary>
		/// Builds the column list for one layer kind. It walks the provider's definitions in their
		/// order, keeps those whose Key is a source key of the mapping, and renames each to its
		/// mapped short name. Worked example with the section mapping: definitions OBJ_Key,
		/// OBJ_Size1 and an OBJ_Foo that the mapping lacks give two definitions, named Key and
		/// Size1, in that order. Column order thus follows the provider list, not the order of the
		/// Add calls.
		/// </summary>
		private List<ShapeFieldDefinition> GetDefaultStructureForSHP(MapVxLayerData mapping, List<ShapeFieldDefinition> definition)
		{
			
			// Capacity is the input count, which is the most the result can hold, since each
			// definition yields at most one output.
			List<ShapeFieldDefinition> shpFields = new List<ShapeFieldDefinition>(definition.Count);
			foreach (ShapeFieldDefinition field in definition)
			{
				// Fields missing from the mapping are skipped without notice. A provider field
				// reaches the shapefile only once its key has an entry in the matching
				// Default...Mapping. Mapping keys that the provider never lists are ignored in the
				// same way.
				if (mapping.WinCanMapping.TryGetValue(field.Key, out string mappedKey))
				{
					// Creates a fresh definition instead of renaming the provider's object. The
					// name comes from the mapping; Type, Length, UpdateDatatypeFromTemplate and
					// IsHidden are copied; the last three constructor arguments are fixed at null,
					// null and false. The provider's lists stay as they were for later exports.
					shpFields.Add(new ShapeFieldDefinition(mappedKey, field.Type, field.Length, field.UpdateDatatypeFromTemplate, field.IsHidden, null, null, false));
				}
			}
			// Returns an empty list, never null, when nothing matches, and ExportToSHP then adds
			// no columns.
			return shpFields;
		}

        /// <summary>
        /// Adds each definition as a column in list order. Its Key, already the mapped short name,
        /// becomes the column name, and the definition itself is passed along with it. Calling this
        /// after data is in the layer is not how ExportToSHP uses it; there it always runs on the
        /// empty new layer.
        /// </summary>
        private void CreateDefautStructure(TGIS_LayerVector layer, List<ShapeFieldDefinition> defaultFields)
        {
            foreach (ShapeFieldDefinition field in defaultFields)
            {
                layer.AddField(field.Key, field);
            }
        }

		/// <summary>
		/// Source-to-column name table for WinCan_Sections. Keys are the field keys the provider
		/// uses for sections, mostly with an OBJ_ prefix; values become the shapefile column names.
		/// Every value is at most ten characters, the field-name limit of the dBase table that
		/// holds shapefile attributes. That is why long keys are shortened, e.g.
		/// OBJ_PipeHeightOrDia becomes PipeHgtDia.
		/// </summary>
		private static MapVxLayerData DefaultSectionMapping
		{
			get
			{
				// Cache hit: later calls return the stored object and skip all the Add calls
				// below.
				if (_defaulSectionMapping != null)
					return _defaulSectionMapping;

				// A fresh MapVxLayerData whose only member set here is WinCanMapping.
				_defaulSectionMapping = new MapVxLayerData();
				// CreateNew gets WinCanMappingType.sections. The node table uses manholes, both
				// inspection tables use inspections and both observation tables use observations,
				// so the type follows the data kind, not the section/manhole split.
				_defaulSectionMapping.WinCanMapping = WinCan_Mapping.CreateNew(WinCanMappingType.sections);
				// OBJ_PK becomes PK in all six tables, so every export has a PK column as long as
				// the provider lists the matching key. The foreign keys keep their _FK ending
				// (Project_FK, TechAst_FK).
				_defaulSectionMapping.WinCanMapping.Add("OBJ_PK", "PK");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Project_FK", "Project_FK");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_TechAsst_FK", "TechAst_FK");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Property_REF", "Prop_REF");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Section_REF", "Sect_REF");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Key", "Key");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Type", "Type");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Zone", "Zone");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SubZone", "SubZone");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Network", "Network");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Group", "Group");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_PLRSuffix", "PLRSuffix");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_OldKey", "OldKey");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Number", "Number");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_State", "State");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_AssetNumber", "AssetNr");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Certificate", "Cert");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Importance", "Importance");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Length", "Length");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_CMPLength", "CMPLength");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_RealLength", "RealLength");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_LengthRef", "LengthRef");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_PropertyLine", "PropLine");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_CleanOut", "CleanOut");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_CleanOutRimInvert", "ClnRimInv");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_TapLocation", "TapLoc");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_LibraryID", "LibraryID");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Shape", "ObjShape");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Size1", "Size1");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Size2", "Size2");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Size3", "Size3");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Size4", "Size4");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Unit", "Unit");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Profile", "Profile");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ProfileState", "ProfState");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Drainage", "Drainage");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_DrainageArea", "DrainArea");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_WasteWaterType", "WastWatTyp");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ForeignWater", "FroeignWat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_GroundWater", "GroundWat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SectionType", "SectType");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Situation", "Situation");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Locality", "Locality");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Usage", "Usage");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_System", "System");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Ownership", "Ownership");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FlowDir", "FlowDir");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_CountryKey", "CountryKey");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Country", "Country");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_DistrictKey", "DistKey");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_District", "District");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_CommunityKey", "CommKey");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Community", "Community");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_CityKey", "CityKey");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_City", "City");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_StreetKey", "StreetKey");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Street", "Street");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_DivisionKey", "DivKey");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Division", "Division");
				// Node links use Up and Dn for From and To: OBJ_FromNodeDepth becomes UpNodeDeep
				// and OBJ_ToNode_REF becomes DnNode_REF. The location and point references below
				// differ: their From side uses Up (UpLoc_REF, UpPnt_REF), while the To side keeps
				// To (ToLoc_REF, ToPnt_REF), and FromMap/ToMap keep both words. A maintainer
				// adding a pair has to pick one of these patterns explicitly.
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FromNode_REF", "UpNode_REF");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FromNodeDepth", "UpNodeDeep");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FromNodeInvert", "UpNodeInv");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ToNode_REF", "DnNode_REF");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ToNodeDepth", "DnNodeDeep");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ToNodeInvert", "DnNodeInv");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_GroundDistance", "GroundDist");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FromLocation_REF", "UpLoc_REF");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ToLocation_REF", "ToLoc_REF");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FromPoint_REF", "UpPnt_REF");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_MidPoint_REF", "MidPnt_REF");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ToPoint_REF", "ToPnt_REF");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FromMap", "FromMap");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ToMap", "ToMap");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_MidDepth", "MidDepth");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_VerticalDatum", "VertDatum");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Catchment", "Catchment");

				_defaulSectionMapping.WinCanMapping.Add("OBJ_FloodArea", "FloodArea");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ProtectionArea", "ProtArea");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_AreaFixed", "AreaFixed");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_AreaRoof", "AreaRoof");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_AreaTotal", "AreaTotal");
				// Pipe keys all start with Pipe, with the rest shortened to fit ten characters:
				// OBJ_PipeJointLength becomes PipeJntLen and OBJ_PipeThickness becomes PipeThick.
				_defaulSectionMapping.WinCanMapping.Add("OBJ_PipeType", "PipeType");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_PipeLength", "PipeLength");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_PipeHeightOrDia", "PipeHgtDia");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_PipeJointLength", "PipeJntLen");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_PipeThickness", "PipeThick");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_PipeCount", "PipeCount");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SpecialPipe", "SpecPipe");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Steep", "Steep");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ConnectionType", "ConnType");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Fixing", "Fixing");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Control", "Control");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ConnectionName", "ConnName");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Material", "Material");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Protection", "Protection");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ProtectionMaterial", "ProtMat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_WaterLevelProtection", "WatLevProt");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_WaterFlow", "WaterFlow");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_WaterConsumption", "WatConsump");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Lining", "Lining");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_LiningType", "LiningType");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_LiningMaterial", "LiningMat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_LiningSelfSupporting", "LiningSupp");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Storage", "Storage");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Rating", "Rating");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_RatedPressure", "RatedPress");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_PressTestProcess", "PressTest");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Declination", "Declinat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Surface", "Surface");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Coverage", "Coverage");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SoilType", "SoilType");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ChannelGully", "ChannGully");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ChannelType", "ChannType");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FrictionCoefficient", "FrictCoeff");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_RoughnessCoefficient", "RoughCoeff");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ConstructionDate", "ConstDate");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ConstructionYearText", "ConstYrTxt");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_StartupDate", "StartUpDt");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_RenewDate", "RenewDate");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Population", "Population");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_TakeOffReference", "TakeOffRef");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FinalCategory", "FinalCat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Criticality", "Critcal");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_JointingMethod", "JointMeth");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_CoatingMethod", "CoatMeth");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_AccessPoint", "AccPoint");
				// Inflow keys share the Inf prefix plus a shortened stem: OBJ_InflowRainWater
				// becomes InfRainWat (ten characters) and OBJ_InflowDryWater becomes InfDryWea.
				_defaulSectionMapping.WinCanMapping.Add("OBJ_InflowDryWater", "InfDryWea");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_InflowForeignWater", "InfForWat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_InflowWasteWater", "InfWasWat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_InflowIndustryWater", "InfIndWat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_InflowRainWater", "InfRainWat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_InflowDomesticWater", "InfDomWat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_InflowCraftWater", "InfCrafWat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_InspInterval", "InspInt");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FlushInterval", "FlushInt");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_RepairCostFactor", "RepCostFac");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_OverallCostFactor", "OveCostFac");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Measuring", "Measuring");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_RetainIncidence", "RetIncid");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_AltCoord1", "AltCoord1");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_AltCoord2", "AltCoord2");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_AltNode1", "AltNode1");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_AltNode2", "AltNode2");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Distance", "Distance");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Offset", "Offset");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ClockPos", "ClockPos");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_AxialAngle", "AxialAngle");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_TangentAngle", "TangAng");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_TransformMatrix", "TransfMatr");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Shape_WKT", "Shape_WKT");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Complex_Shape", "CompShape");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Geo_ProcessDescription", "GeoProcDes");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Geo_ObjArt", "GeoObjArt");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Geo_ObjectType", "GeoObjTyp");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Geo_PositionAccuracy", "GeoPosAcc");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Geo_HeightAccuracy", "GeoHgtAcc");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Geo_Comment", "GeoComm");
				// OBJ_Spare1 to OBJ_Spare20 keep their numbered names without the prefix. Like
				// every entry here, each produces a column only if SectionShapeFields lists that
				// key.
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare1", "Spare1");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare2", "Spare2");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare3", "Spare3");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare4", "Spare4");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare5", "Spare5");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare6", "Spare6");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare7", "Spare7");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare8", "Spare8");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare9", "Spare9");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare10", "Spare10");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare11", "Spare11");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare12", "Spare12");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare13", "Spare13");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare14", "Spare14");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare15", "Spare15");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare16", "Spare16");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare17", "Spare17");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare18", "Spare18");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare19", "Spare19");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Spare20", "Spare20");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FunctionMask", "FuncMask");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Memo", "Memo");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_DataState", "DataState");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Inclination", "Inclin");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Difficulty", "Difficulty");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_GroupNo", "GroupNo");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SatType", "SatType");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SatSoilType", "SatSoilTyp");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_WorkGroup", "WorkGroup");
				// The three status keys keep their word order but change case: OBJ_GAEBStatus
				// becomes GaebStat, OBJ_MERGEStatus becomes MergeStat and OBJ_WORKStatus becomes
				// WorkStatus. The same three targets appear in all six tables.
				_defaulSectionMapping.WinCanMapping.Add("OBJ_GAEBStatus", "GaebStat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_MERGEStatus", "MergeStat");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_WORKStatus", "WorkStatus");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ClientKey", "ClientKey");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Outfall", "Outfall");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Perforated", "Perforated");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Porous", "Porous");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_LandOwner", "LandOwner");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FlowCertainty", "FlowCert");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ConnectionCertainty", "ConnCert");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_RouteNumber", "RouteNr");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SectionID", "SectionID");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SectionName", "SectName");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SewerID", "SewerID");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SewerName", "SewerName");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_BuildingID", "BuildingID");
				// Connection point names and IDs follow the Up/Dn rule with two-letter endings.
				// UpConnPtNa and UpConnPtID differ only in their last two characters, which keeps
				// each within ten characters.
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FromConnectionPointName", "UpConnPtNa");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FromConnectionPointID", "UpConnPtID");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ToConnectionPointName", "DnConnPtNa");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ToConnectionPointID", "DnConnPtID");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_PriorityRegister", "PrioReg");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Foreign_REF", "For_REF");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_LegOrder", "LegOrder");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_CoF", "CoF");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_MaterialBST", "MatBST");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_DimBST", "DimBST");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FromOffset", "FromOffset");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ToOffset", "ToOffset");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SortOrder", "SortOrder");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SysData", "SysData");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_SysControl", "SysControl");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Deleted", "Deleted");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_TimeStamp", "TimeStamp");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_FromHorizontalOffset", "UpHozOff");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ToHorizontalOffset", "DnHozOff");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_ActivityType", "ActType");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Instrumented", "Instrument");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_Maintenance", "Maint");
				_defaulSectionMapping.WinCanMapping.Add("OBJ_RequiresReview", "ReqReview");
				// Keys without the OBJ_ prefix, such as URL, nodeFromKey, upstream_ddms_node and
				// Inspected, are matched against provider keys exactly like the others. They
				// produce columns only when SectionShapeFields contains those exact strings. Here
				// too From/upstream become Up and To/downstream become Dn: nodeFromKey becomes
				// UpNodeKey and downstream_ddms_node becomes DnNodeNr.
				_defaulSectionMapping.WinCanMapping.Add("URL", "URL");
				_defaulSectionMapping.WinCanMapping.Add("nodeFromKey", "UpNodeKey");
				_defaulSectionMapping.WinCanMapping.Add("nodeToKey", "DnNodeKey");
				_defaulSectionMapping.WinCanMapping.Add("upstream_ddms_node", "UpNodeNr");
				_defaulSectionMapping.WinCanMapping.Add("downstream_ddms_node", "DnNodeNr");
				_defaulSectionMapping.WinCanMapping.Add("Inspected", "Inspected");
				// The V_OBJ_ keys map to ArrowRev, UpPipeZ and DnPipeZ, following the same Up/Dn
				// rule as the node links above.
				_defaulSectionMapping.WinCanMapping.Add("V_OBJ_ArrowReversed", "ArrowRev");
				_defaulSectionMapping.WinCanMapping.Add("V_OBJ_FromNodePipe_Z", "UpPipeZ");
				_defaulSectionMapping.WinCanMapping.Add("V_OBJ_ToNodePipe_Z", "DnPipeZ");

				// Returns the filled table, now also held in the static field for every later
				// call.
				return _defaulSectionMapping;
			}
		}

		/// <summary>
		/// Table for WinCan_Manholes, paired with NodeShapeFields. Many entries match the section
		/// table with the same short names (location keys, Spare1 to Spare20, statuses). Others
		/// appear only here, such as OBJ_DepthToInvert, OBJ_CoverShape and OBJ_StepsCount.
		/// </summary>
		private static MapVxLayerData DefaultNodeMapping
		{
			get
			{
				// Same caching as the section table: later calls return the stored object without
				// rebuilding it.
				if (_defaultNodeMapping != null)
					return _defaultNodeMapping;

				_defaultNodeMapping = new MapVxLayerData();
				// Created with WinCanMappingType.manholes, the one table of the six with this
				// type.
				_defaultNodeMapping.WinCanMapping = WinCan_Mapping.CreateNew(WinCanMappingType.manholes);
				_defaultNodeMapping.WinCanMapping.Add("OBJ_PK", "PK");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Project_FK", "Project_FK");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_TechAsst_FK", "TechAst_FK");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Property_REF", "Prop_REF");
				// OBJ_Node_REF maps to Node_REF where the section table has OBJ_Section_REF mapped
				// to Sect_REF.
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Node_REF", "Node_REF");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Key", "Key");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Type", "Type");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Zone", "Zone");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_SubZone", "SubZone");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Network", "Network");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Group", "Group");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Number", "Number");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_State", "State");
				// Depth and invert keys keep the To in the middle: OBJ_RimToInvert becomes
				// RimToInv and OBJ_RimToGradeExposed becomes RimToGrdEx, exactly ten characters.
				_defaultNodeMapping.WinCanMapping.Add("OBJ_DepthToInvert", "DepToInv");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_RimToInvert", "RimToInv");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_GradeToInvert", "GrdToInv");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_RimToGrade", "RimToGrade");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_RimToGradeExposed", "RimToGrdEx");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Material", "Material");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Shape", "ObjShape");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Size1", "Size1");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Size2", "Size2");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Size3", "Size3");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Size4", "Size4");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Unit", "Unit");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Profile", "Profile");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_ProfileState", "ProfState");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_OldKey", "OldKey");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_AssetNumber", "AssetNr");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Importance", "Importance");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Certificate", "Cert");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Condition", "Condition");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_NodeType", "NodeType");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_ConnectionType", "ConnType");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Situation", "Situation");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Locality", "Locality");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_System", "System");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Usage", "Usage");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_FlowControl", "FlowCont");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_WasteWaterType", "WastWatTyp");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Drainage", "Drainage");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Protection", "Protection");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_ProtectionMaterial", "ProtMat");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Sealing", "Sealing");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_GroundWater", "GroundWat");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_WaterLevelProtection", "WatLevProt");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Surface", "Surface");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_SurfaceType", "SurfType");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_SurfaceInflow", "SurfInf");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Catchment", "Catchment");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_FloodArea", "FloodArea");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_ProtectionArea", "ProtArea");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_CountryKey", "CountryKey");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Country", "Country");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_DistrictKey", "DistKey");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_District", "District");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_CommunityKey", "CommKey");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Community", "Community");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_CityKey", "CityKey");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_City", "City");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_StreetKey", "StreetKey");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Street", "Street");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_DivisionKey", "DivKey");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Division", "Division");
				// Nodes have single location, point and map references (Loc_REF, Point_REF, Map),
				// where the section table has From/To pairs.
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Location_REF", "Loc_REF");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Point_REF", "Point_REF");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Map", "Map");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_VerticalDatum", "VertDatum");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_LabelX", "LabelX");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_LabelY", "LabelY");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_SoilType", "SoilType");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Ownership", "Ownership");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_LandOwner", "LandOwner");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Transfer", "Transfer");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Control", "Control");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Measuring", "Measuring");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_FromBottom", "FromBottom");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_ReducingSlab", "RedSlab");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Benching", "Benching");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Rating", "Rating");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_ConstructionDate", "ConstDate");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_ConstructionYearText", "ConstYrTxt");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_RenewDate", "RenewDate");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_StartupDate", "StartUpDt");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_ConstrGrossCost", "ConGrssCst");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_StateSubsidies", "StateSub");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_RehabDemand", "RehabDemd");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_TransformMatrix", "TransfMatr");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Shape_WKT", "Shape_WKT");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Complex_Shape", "CompShape");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Geo_ProcessDescription", "GeoProcDes");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Geo_ObjArt", "GeoObjArt");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Geo_ObjectType", "GeoObjTyp");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Geo_PositionAccuracy", "GeoPosAcc");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Geo_HeightAccuracy", "GeoHgtAcc");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Geo_Comment", "GeoComm");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare1", "Spare1");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare2", "Spare2");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare3", "Spare3");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare4", "Spare4");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare5", "Spare5");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare6", "Spare6");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare7", "Spare7");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare8", "Spare8");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare9", "Spare9");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare10", "Spare10");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare11", "Spare11");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare12", "Spare12");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare13", "Spare13");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare14", "Spare14");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare15", "Spare15");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare16", "Spare16");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare17", "Spare17");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare18", "Spare18");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare19", "Spare19");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Spare20", "Spare20");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Inclination", "Inclin");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_FunctionMask", "FuncMask");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_RetainIncidence", "RetIncid");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_EntryCount", "EntryCount");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Accessible", "Accessible");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Access", "Access");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_AccessCount", "AccessCnt");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Memo", "Memo");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_DataState", "DataState");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Difficulty", "Difficulty");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_GroupNo", "GroupNo");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_WorkGroup", "WorkGroup");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_GAEBStatus", "GaebStat");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_MERGEStatus", "MergeStat");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_WORKStatus", "WorkStatus");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_RouteNumber", "RouteNr");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Headwall", "Headwall");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_StepsExist", "StepsExist");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_StepsCount", "StepsCount");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_LaddersExist", "LaddersEx");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_LaddersCount", "LaddersCnt");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_LandingExist", "LandingEx");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_LandingCount", "LandingCnt");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_FlowDevice", "FlowDevice");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_FlowDeviceType", "FloDevType");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Sign", "Sign");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Guardrail", "Guardrail");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_SafetyChain", "SafeChain");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_SafetyBar", "SafetyBar");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Sump", "Sump");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Trapped", "Trapped");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Vortex", "Vortex");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Vent", "Vent");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Channel", "Channel");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_ConstructionStyle", "ConstStyle");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Lining", "Lining");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_LiningMaterial", "LiningMat");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_LiningType", "LiningType");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_CoverDuty", "CoverDuty");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_CoverShape", "CoverShape");
				// Cover keys mostly keep whole words (CoverShape, CoverHinge, CoverLock), but
				// OBJ_CoverMaterial becomes CovMat and OBJ_CoversCount becomes CovCnt.
				_defaultNodeMapping.WinCanMapping.Add("OBJ_CoverMaterial", "CovMat");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_CoverHinge", "CoverHinge");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_CoverLock", "CoverLock");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_CoversCount", "CovCnt");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_SideEntry", "SideEntry");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_RegularCourses", "RegCourses");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_SoffitStyle", "SoffStyle");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_ClientKey", "ClientKey");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_NodeInvert", "NodeInvert");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_NodeID", "NodeID");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_PointID", "PointID");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_PointName", "PointName");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_CoF", "CoF");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_DimBST", "DimBST");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_MaterialBST", "MatBST");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_FlapValue", "FlapValue");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Orifice", "Orifice");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_SluiceGate", "SluiceGate");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Weir", "Weir");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Screens", "Screens");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Penstock", "Penstock");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Flume", "Flume");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Baffle", "Baffle");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_HangWall", "HangWall");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Grating", "Grating");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Throttle", "Throttle");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_HandStop", "HandStop");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_PriorityRegister", "PrioReg");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Offset", "Offset");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_AccessPoint", "AccPoint");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Foreign_REF", "For_REF");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_SortOrder", "SortOrder");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_SysData", "SysData");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_SysControl", "SysControl");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Deleted", "Deleted");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_TimeStamp", "TimeStamp");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_ActivityType", "ActType");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Instrumented", "Instrument");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_Maintenance", "Maint");
				_defaultNodeMapping.WinCanMapping.Add("OBJ_RequiresReview", "ReqReview");
				// Returns the node table, cached in _defaultNodeMapping from here on.
				return _defaultNodeMapping;
			}
		}

		/// <summary>
		/// Table for WinCan_Inspections, paired with InspectionShapeFields. Keys carry the INS_
		/// prefix, except Report and Video at the end. Many targets repeat names used in other
		/// tables (PK, Key, Memo, GeoObjArt). One export reads only one table, so a column name
		/// only has to be unique within its own table.
		/// </summary>
		private static MapVxLayerData DefaultSectionInspectionMapping
		{
			get
			{
				// Cached after the first build, like the other five tables.
				if (_defaultSectionInspectionMapping != null)
					return _defaultSectionInspectionMapping;

				_defaultSectionInspectionMapping = new MapVxLayerData();
				// Created with WinCanMappingType.inspections, the same type the node inspection
				// table uses.
				_defaultSectionInspectionMapping.WinCanMapping = WinCan_Mapping.CreateNew(WinCanMappingType.inspections);
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_PK", "PK");
				// The parent link INS_Section_FK maps to Section_FK. The node inspection table has
				// INS_Node_FK in its place.
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Section_FK", "Section_FK");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Job_FK", "Job_FK");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Key", "Key");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Type", "Type");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Standard", "Standard");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StandardVersion", "StandVer");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_OrigStandard", "OrigStand");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Number", "Number");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Catalog_REF", "Cat_REF");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Template_REF", "Temp_REF");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Variant_REF", "Var_REF");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StartDate", "StartDate");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StartTime", "StartTime");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_EndDate", "EndDate");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_EndTime", "EndTime");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_State", "State");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ProcessingState", "ProcState");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ProcessingMemo", "ProcMemo");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Operating", "Operating");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_AbortReason", "AbortReas");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Certificate", "Cert");
				// The start and end node entries appear only in this table: INS_StartManhole
				// becomes StartNode, INS_StartNode_REF becomes Start_REF and INS_EndNode_REF
				// becomes End_REF. INS_EstimatedLength, mapped to EstLeng, also has no node
				// inspection counterpart.
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StartManhole", "StartNode");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_InspectionDir", "InspDir");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StartNode_REF", "Start_REF");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_EndNode_REF", "End_REF");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_EstimatedLength", "EstLeng");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_InspectedLength", "InspLeng");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Method", "Method");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Purpose", "Purpose");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Drainage", "Drainage");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Operator_REF", "Op_REF");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Present_REF", "Pres_REF");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Equipment_REF", "Equip_REF");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Camera_REF", "Camera_REF");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_CameraPreset", "CamPres");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Weather", "Weather");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Temperature", "Temp");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Atmosphere", "Atmosphere");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_EvalType", "EvalType");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_EvalDate", "EvalDate");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Cleaned", "Cleaned");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_CleanedMethod", "ClndMeth");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_CleanedDate", "ClndDate");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Flushed", "Flushed");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Sucked", "Sucked");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Rehab", "Rehab");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_RehabMethod", "RehabMeth");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_RehabDate", "RehabDate");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Priority", "Priority");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Verified", "Verified");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Control", "Control");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_FromNodeDepthCust", "UpNdeDpCus");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ToNodeDepthCust", "DnNdeDpCus");
				// Two closely named keys get distinct targets: INS_HeightMeaLocationOperator
				// becomes HtLocCliOp and INS_HeightMeaLocationClient becomes HtLocCli.
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_HeightMeaLocationOperator", "HtLocCliOp");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_HeightMeaLocationClient", "HtLocCli");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_InfoQuality", "InfoQual");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_HeightDiff", "HeightDiff");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_HeightQuality", "HgtQual");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ErrorValue", "ErrorValue");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_CorrectionValue", "CorrValue");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_MaterialOrigin", "MatOrigin");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ShapeOrigin", "ShapeOrig");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ContractNumber", "ContractNr");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_SheetNumber", "SheetNr");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_MapNumber", "MapNumber");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_RapportNumber", "RapportNr");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_RapportType", "RapportTyp");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Demand", "Demand");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_DemandDate", "DemandDate");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Observer", "Observer");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Pressure", "Pressure");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_RateValue", "RateValue");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_RateManual", "RateManual");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_RateText", "RateText");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_RateDate", "RateDate");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_RateVisa", "RateVisa");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_HighestGrade", "HighGrade");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_TidalInfluence", "TidalInf");
				// The INS_Stat keys map to Stat plus short stems, mostly ten characters long, e.g.
				// INS_StatHydraulicCoeff becomes StatHydCoe and INS_StatDrainage becomes
				// StatDrain. The node inspection table repeats the same set with the same targets.
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatDrainage", "StatDrain");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatWaterLevel", "StatWatLev");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatWaterType", "StatWatTyp");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatProtArea", "StatProAre");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatSoilType", "StatSoiTyp");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatGroundWater", "StatGrdWat");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatDefectLength", "StatDefLen");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatDefectDensity", "StatDefDen");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatStatePoints", "StatStaPts");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatHydraulicCoeff", "StatHydCoe");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatDrainCoeff", "StatDraCoe");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatWaterCoeff", "StatWatCoe");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatConstrType", "StatConTyp");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatYearBuiltCoeff", "StatYeaCoe");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatOverlapCoeff", "StatOveCoe");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatTrafficGrade", "StatTraGrd");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StatTrafficFlow", "StatTraFlo");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_PhotoMedia", "PhotoMedia");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_PhotoRef", "PhotoRef");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_VideoMedia", "VideoMedia");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_VideoRef", "VideoRef");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_VideoType", "VideoType");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_VideoFormat", "VidFormat");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_InformationSource", "InfoSource");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_IsImperial", "IsImperial");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_RadialRef", "RadialRef");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_AxialRef", "AxialRef");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ReverseSetup", "RevSetup");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Memo", "Memo");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_SoftwareName", "SoftName");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_SoftwareVersion", "SoftVer");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_EndObject", "EndObject");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_EndObjectType", "EndObjType");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Geo_ProcessDescription", "GeoProcDes");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Geo_ObjArt", "GeoObjArt");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Geo_ObjectType", "GeoObjTyp");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Geo_PositionAccuracy", "GeoPosAcc");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Geo_HeightAccuracy", "GeoHgtAcc");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Geo_Comment", "GeoComm");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_TransformMatrix", "TransfMatr");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Shape_WKT", "Shape_WKT");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare1", "Spare1");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare2", "Spare2");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare3", "Spare3");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare4", "Spare4");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare5", "Spare5");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare6", "Spare6");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare7", "Spare7");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare8", "Spare8");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare9", "Spare9");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare10", "Spare10");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare11", "Spare11");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare12", "Spare12");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare13", "Spare13");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare14", "Spare14");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare15", "Spare15");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Spare16", "Spare16");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Material", "Material");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Shape", "ObjShape");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Size1", "Size1");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Size2", "Size2");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Height", "Height");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_DimBST", "DimBST");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_MaterialBST", "MatBST");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Measurement_REF", "Meas_REF");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ReviewedBy", "ReviewedBy");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ReviewerCertificateNumber", "RevCertNr");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ConsequenceOfFailure", "CoF");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Sat", "Sat");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_SatInUse", "SatInUse");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_SatNo", "SatNo");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Repair", "Repair");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Documentation", "Docu");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ReviewDate", "ReviewDate");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StartYear", "StartYear");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ProjectNo", "ProjectNo");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ConstructionNo", "ConstrNo");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_GroupNo", "GroupNo");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Municipality", "Minicipal");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_SectionType", "SectType");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_OrderNumber", "OrderNr");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_OrderType", "OrderType");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Present", "Present");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_SurveyType", "SurveyType");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Difficulty", "Difficulty");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Usage", "Usage");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_GAEBStatus", "GaebStat");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_MERGEStatus", "MergeStat");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_WORKStatus", "WorkStatus");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_LastCleaned", "LastClnd");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_LastRepaired", "LastRehab");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_DataSource", "DataSource");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_SurfaceCondition", "SurfCond");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_RequiresAttention", "ReqAtten");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_JointsTested", "JointsTest");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_JointsPassed", "JointsPass");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_JointsFailed", "JointsFail");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_TotalGallonsUsed", "GallonsUse");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_StructuralManualGrade", "StrManGrd");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ServiceManualGrade", "ServManGrd");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_OtherSource", "OtherSou");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Lining", "Lining");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_LiningType", "LiningType");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_LiningMaterial", "LiningMat");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_LiningSelfSupporting", "LiningSupp");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Foreign_REF", "For_REF");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_ImpExpCtrl", "ImpExpCtrl");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_SortOrder", "SortOrder");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_SysData", "SysData");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Deleted", "Deleted");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_TimeStamp", "TimeStamp");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_Condition", "Condition");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_WinCanVersion", "WinCanVer");
				_defaultSectionInspectionMapping.WinCanMapping.Add("INS_TextGenerator", "TextGen");
				// Report and Video have no INS_ prefix and keep their names. They give columns
				// only if InspectionShapeFields lists those exact keys; the node inspection table
				// has no such entries.
				_defaultSectionInspectionMapping.WinCanMapping.Add("Report", "Report");
				_defaultSectionInspectionMapping.WinCanMapping.Add("Video", "Video");
				// Returns the section inspection table, cached in its static field from here on.
				return _defaultSectionInspectionMapping;
			}
		}

		/// <summary>
		/// Table for WinCan_Manhole_Inspections, paired with NodeInspectionShapeFields. It is an
		/// instance property but caches in a static field, so the object one instance builds is
		/// returned to every other instance as well.
		/// </summary>
		private MapVxLayerData DefaultNodeInspectionMapping
		{
			get
			{
				if (_defaultNodeInspectionMapping != null)
					return _defaultNodeInspectionMapping;

				_defaultNodeInspectionMapping = new MapVxLayerData();
				// Same WinCanMappingType.inspections as the section inspection table; only the
				// entries tell the two apart.
				_defaultNodeInspectionMapping.WinCanMapping = WinCan_Mapping.CreateNew(WinCanMappingType.inspections);
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_PK", "PK");
				// INS_Node_FK maps to Node_FK, in place of the section table's INS_Section_FK.
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Node_FK", "Node_FK");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Job_FK", "Job_FK");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Key", "Key");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Type", "Type");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Standard", "Standard");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StandardVersion", "StandVer");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_OrigStandard", "OrigStand");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Catalog_REF", "Cat_REF");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Template_REF", "Temp_REF");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Variant_REF", "Var_REF");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StartDate", "StartDate");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StartTime", "StartTime");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_EndDate", "EndDate");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_EndTime", "EndTime");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_State", "State");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_ProcessingState", "ProcState");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_ProcessingMemo", "ProcMemo");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Operating", "Operating");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_AbortReason", "AbortReas");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Certificate", "Cert");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Method", "Method");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Purpose", "Purpose");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Drainage", "Drainage");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_InspectionDir", "InspDir");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Operator_REF", "Op_REF");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Present_REF", "Pres_REF");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Equipment_REF", "Equip_REF");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Camera_REF", "Camera_REF");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_InspectedLength", "InspLeng");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_CameraPreset", "CamPres");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Weather", "Weather");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Temperature", "Temp");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Atmosphere", "Atmosphere");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_EvalType", "EvalType");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_EvalDate", "EvalDate");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Cleaned", "Cleaned");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_CleanedMethod", "ClndMeth");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_CleanedDate", "ClndDate");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Flushed", "Flushed");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Sucked", "Sucked");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Rehab", "Rehab");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_RehabMethod", "RehabMeth");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_RehabDate", "RehabDate");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Priority", "Priority");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Verified", "Verified");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Control", "Control");
				// INS_Condition maps to Cond here, while the section inspection table maps it to
				// Condition. Exports of the two layer kinds therefore name this column
				// differently.
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Condition", "Cond");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_MaterialOrigin", "MatOrigin");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_ShapeOrigin", "ShapeOrig");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_ContractNumber", "ContractNr");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_SheetNumber", "SheetNr");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_MapNumber", "MapNumber");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_RapportNumber", "RapportNr");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_RapportType", "RapportTyp");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Demand", "Demand");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_DemandDate", "DemandDate");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Observer", "Observer");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Pressure", "Pressure");
				// This table maps INS_Rate to Rate, where the section inspection table maps
				// INS_RateValue to RateValue. The manual, text, date and visa entries that follow
				// are shared by both tables.
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Rate", "Rate");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_RateManual", "RateManual");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_RateText", "RateText");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_RateDate", "RateDate");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_RateVisa", "RateVisa");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_HighestGrade", "HighGrade");
				// INS_RunOff and INS_EvidenceSurcharge, like INS_EvidenceVermin and the INS_Depth
				// entries further down, appear only in this table.
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_RunOff", "RunOff");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_EvidenceSurcharge", "EvidSurch");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_TidalInfluence", "TidalInf");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatDrainage", "StatDrain");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatWaterLevel", "StatWatLev");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatWaterType", "StatWatTyp");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatProtArea", "StatProAre");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatSoilType", "StatSoiTyp");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatGroundWater", "StatGrdWat");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatDefectLength", "StatDefLen");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatDefectDensity", "StatDefDen");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatStatePoints", "StatStaPts");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatHydraulicCoeff", "StatHydCoe");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatDrainCoeff", "StatDraCoe");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatWaterCoeff", "StatWatCoe");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatConstrType", "StatConTyp");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatYearBuiltCoeff", "StatYeaCoe");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatOverlapCoeff", "StatOveCoe");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatTrafficGrade", "StatTraGrd");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StatTrafficFlow", "StatTraFlo");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_PhotoMedia", "PhotoMedia");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_PhotoRef", "PhotoRef");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_VideoMedia", "VideoMedia");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_VideoRef", "VideoRef");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_VideoType", "VideoType");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_VideoFormat", "VidFormat");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_InformationSource", "InfoSource");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_IsImperial", "IsImperial");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_RadialRef", "RadialRef");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_AxialRef", "AxialRef");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_ReverseSetup", "RevSetup");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Memo", "Memo");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_SoftwareName", "SoftName");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_SoftwareVersion", "SoftVer");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Geo_ProcessDescription", "GeoProcDes");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Geo_ObjArt", "GeoObjArt");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Geo_ObjectType", "GeoObjTyp");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Geo_PositionAccuracy", "GeoPosAcc");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Geo_HeightAccuracy", "GeoHgtAcc");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Geo_Comment", "GeoComm");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_TransformMatrix", "TransfMatr");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Shape_WKT", "Shape_WKT");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare1", "Spare1");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare2", "Spare2");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare3", "Spare3");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare4", "Spare4");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare5", "Spare5");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare6", "Spare6");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare7", "Spare7");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare8", "Spare8");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare9", "Spare9");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare10", "Spare10");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare11", "Spare11");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare12", "Spare12");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare13", "Spare13");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare14", "Spare14");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare15", "Spare15");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Spare16", "Spare16");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Measurement_REF", "Meas_REF");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_ReviewedBy", "ReviewedBy");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_ReviewerCertificateNumber", "RevCertNr");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_ConsequenceOfFailure", "CoF");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_GAEBStatus", "GaebStat");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_MERGEStatus", "MergeStat");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_WORKStatus", "WorkStatus");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_EvidenceVermin", "EvidVerm");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_DepthSurcharge", "DepthSur");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_DepthFlow", "DepthFlow");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_DepthSilt", "DepthSilt");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_LastCleaned", "LastClnd");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_LastRepaired", "LastRehab");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_DataSource", "DataSource");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_SurfaceCondition", "SurfCond");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_RequiresAttention", "ReqAtten");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_OtherSource", "OtherSou");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_ReviewDate", "ReviewDate");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_StartYear", "StartYear");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_ConstructionNo", "ConstrNo");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_GroupNo", "GroupNo");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Municipality", "Minicipal");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_OrderNumber", "OrderNr");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_OrderType", "OrderType");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_ProjectNo", "ProjectNo");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_SurveyType", "SurveyType");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Difficulty", "Difficulty");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Lining", "Lining");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_LiningType", "LiningType");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_LiningMaterial", "LiningMat");
				// INS_LongsideRef maps to Logside and INS_NorthRef to NorthRef; both appear only
				// in the node inspection table.
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_LongsideRef", "Logside");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_NorthRef", "NorthRef");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Foreign_REF", "For_REF");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_ImpExpCtrl", "ImpExpCtrl");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_SortOrder", "SortOrder");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_SysData", "SysData");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_Deleted", "Deleted");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_TimeStamp", "TimeStamp");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_WinCanVersion", "WinCanVer");
				_defaultNodeInspectionMapping.WinCanMapping.Add("INS_TextGenerator", "TextGen");
				// Returns the node inspection table, now held in the static field for later calls.
				return _defaultNodeInspectionMapping;
			}
		}

		/// <summary>
		/// Table for WinCan_Observations, paired with ObservationShapeFields. Like the node
		/// inspection table, it is an instance property over a static cache. Keys carry the OBS_
		/// prefix except Picture1 and Picture2.
		/// </summary>
		private MapVxLayerData DefaultSectionObservationMapping
		{
			get
			{
				if (_defaultSectionObservationMapping != null)
					return _defaultSectionObservationMapping;

				_defaultSectionObservationMapping = new MapVxLayerData();
				// Created with WinCanMappingType.observations, as is the node observation table.
				_defaultSectionObservationMapping.WinCanMapping = WinCan_Mapping.CreateNew(WinCanMappingType.observations);
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_PK", "PK");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Inspection_FK", "Insp_FK");
				// OBS_StartPoint_REF maps to Start_REF, the same target INS_StartNode_REF has in
				// the section inspection table. That overlap is harmless because the two tables
				// never feed the same file.
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_StartPoint_REF", "Start_REF");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_EndPoint_REF", "End_REF");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ReverseInsp", "RevInsp");
				// Position along the section is given by OBS_Distance and OBS_DistanceToGo
				// (DistToGo). The node observation table uses OBS_Depth and OBS_DepthToGo instead,
				// though it maps OBS_Distance too.
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Distance", "Distance");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_DistanceToGo", "DistToGo");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Class", "Class");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_OpCode", "OpCode");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Observation", "ObsText");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_VideoCtr", "VideoCtr");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_FrameRate", "FrameRate");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_TimeFrame", "TimeFrame");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_TimeCtr", "TimeCtr");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ClockPos1", "ClockPos1");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ClockPos2", "ClockPos2");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Char1", "Char1");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Char2", "Char2");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_C1_Value", "C1_Value");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_C2_Value", "C2_Value");
				// The lettered value keys (C1, C2, Q1 to Q3, U1 to U3, O1 to O3) keep their names
				// apart from the prefix. The node observation table maps the same set the same
				// way.
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Q1_Value", "Q1_Value");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Q2_Value", "Q2_Value");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Q3_Value", "Q3_Value");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_U1_Value", "U1_Value");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_U2_Value", "U2_Value");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_U3_Value", "U3_Value");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_O1_Value", "O1_Value");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_O2_Value", "O2_Value");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_O3_Value", "O3_Value");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_CD_Code1", "CD_Code1");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_CD_Code2", "CD_Code2");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ContDefectLength", "ContDefLen");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Control", "Control");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_AtJoint", "AtJoint");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_AtLining", "AtLining");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Altitude", "Altitude");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_BendClkH", "BendClkH");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_JointAngle", "JointAngle");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_TangentAngle", "TangAng");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Shape_WKT", "Shape_WKT");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_WaterLevel", "WaterLevel");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_MaterialChange", "MatChan");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ShapeChange", "ShapeChan");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_DimChange", "DimChange");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Report_REF", "Report_REF");
				// OBS_LateralSection_REF and OBS_ConnectedNode_REF appear only in this table and
				// are shortened to LatSec_REF and ConNod_REF, ten characters each.
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_LateralSection_REF", "LatSec_REF");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Entry_REF", "Entry_REF");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ConnectedNode_REF", "ConNod_REF");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Severity", "Severity");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_RateValue", "RateValue");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_RateText", "RateText");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_RateDate", "RateDate");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_RateVisa", "RateVisa");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Priority", "Priority");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Demand", "Demand");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_DemandDate", "DemandDate");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Observer", "Observer");
				// The H, S and O families each map four keys: grade, score and their Text-suffixed
				// forms. For example, OBS_GradeHText becomes GradeHText, exactly ten characters.
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_GradeH", "GradeH");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ScoreH", "ScoreH");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_GradeHText", "GradeHText");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ScoreHText", "ScoreHText");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_GradeS", "GradeS");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ScoreS", "ScoreS");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_GradeSText", "GradeSText");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ScoreSText", "ScoreSText");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_GradeO", "GradeO");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ScoreO", "ScoreO");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_GradeOText", "GradeOText");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ScoreOText", "ScoreOText");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Class_REF", "Class_REF");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Code_REF", "Code_REF");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_CodeTypeFlags", "CodeFlag");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Spare1", "Spare1");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Spare2", "Spare2");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Spare3", "Spare3");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Spare4", "Spare4");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Spare5", "Spare5");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Spare6", "Spare6");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Spare7", "Spare7");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Spare8", "Spare8");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Spare9", "Spare9");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Spare10", "Spare10");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_GAEBStatus", "GaebStat");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_MERGEStatus", "MergeStat");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_WORKStatus", "WorkStatus");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_OtherRef", "OtherRef");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ID", "ID");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Foreign_REF", "For_REF");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Memo", "Memo");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_SortOrder", "SortOrder");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_SysData", "SysData");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Deleted", "Deleted");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_TimeStamp", "TimeStamp");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_SoilVisible", "SoilVis");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_InRoofSlab", "InRoofSlab");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_ScoringValue", "ScoreVal");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_JointVisible", "JointVis");
				_defaultSectionObservationMapping.WinCanMapping.Add("OBS_Component", "Component");
				// Picture1 and Picture2 have no OBS_ prefix and appear only in this table. They
				// produce columns only if ObservationShapeFields lists those exact keys.
				_defaultSectionObservationMapping.WinCanMapping.Add("Picture1", "Picture1");
				_defaultSectionObservationMapping.WinCanMapping.Add("Picture2", "Picture2");
				// Returns the section observation table, cached in its static field from here on.
				return _defaultSectionObservationMapping;
			}
		}

		/// <summary>
		/// Table for WinCan_Manhole_Observations, paired with NodeObservationShapeFields. It is a
		/// static property over a static cache, like the section and node tables.
		/// </summary>
		private static MapVxLayerData DefaultNodeObservationMapping
		{
			get
			{
				if (_defaultNodeObservationMapping != null)
					return _defaultNodeObservationMapping;

				_defaultNodeObservationMapping = new MapVxLayerData();
				// Same observations type as the section observation table; the two differ only in
				// their entries.
				_defaultNodeObservationMapping.WinCanMapping = WinCan_Mapping.CreateNew(WinCanMappingType.observations);
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_PK", "PK");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Inspection_FK", "Insp_FK");
				// OBS_Depth and OBS_DepthToGo (Depth, DepthToGo) take the place of the section
				// table's distance pair. OBS_Distance is mapped further down as well.
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Depth", "Depth");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_DepthToGo", "DepthToGo");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_ClockPos1", "ClockPos1");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_ClockPos2", "ClockPos2");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Class", "Class");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_OpCode", "OpCode");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Observation", "ObsText");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_VideoCtr", "VideoCtr");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_FrameRate", "FrameRate");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_TimeFrame", "TimeFrame");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_TimeCtr", "TimeCtr");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Char1", "Char1");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Char2", "Char2");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_C1_Value", "C1_Value");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_C2_Value", "C2_Value");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Q1_Value", "Q1_Value");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Q2_Value", "Q2_Value");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Q3_Value", "Q3_Value");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_U1_Value", "U1_Value");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_U2_Value", "U2_Value");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_U3_Value", "U3_Value");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_O1_Value", "O1_Value");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_O2_Value", "O2_Value");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_O3_Value", "O3_Value");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_CD_Code1", "CD_Code1");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_CD_Code2", "CD_Code2");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_ContDefectLength", "ContDefLen");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Control", "Control");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_AtJoint", "AtJoint");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_AtLining", "AtLining");
				// OBS_AtStep is the one At... key that only this table has.
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_AtStep", "AtStep");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Altitude", "Altitude");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_BendClkH", "BendClkH");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_JointAngle", "JointAngle");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_TangentAngle", "TangAng");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Shape_WKT", "Shape_WKT");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_WaterLevel", "WaterLevel");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_MaterialChange", "MatChan");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_ShapeChange", "ShapeChan");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_DimChange", "DimChange");
				// OBS_Part_REF and OBS_PartType appear only in the node observation table.
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Part_REF", "Part_REF");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_PartType", "PartType");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Report_REF", "Report_REF");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Entry_REF", "Entry_REF");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Severity", "Severity");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_RateValue", "RateValue");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_RateText", "RateText");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_RateDate", "RateDate");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_RateVisa", "RateVisa");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Priority", "Priority");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Demand", "Demand");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_DemandDate", "DemandDate");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Observer", "Observer");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_GradeH", "GradeH");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_ScoreH", "ScoreH");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_GradeHText", "GradeHText");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_ScoreHText", "ScoreHText");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_GradeS", "GradeS");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_ScoreS", "ScoreS");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_GradeSText", "GradeSText");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_ScoreSText", "ScoreSText");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_GradeO", "GradeO");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_ScoreO", "ScoreO");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_GradeOText", "GradeOText");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_ScoreOText", "ScoreOText");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Class_REF", "Class_REF");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Code_REF", "Code_REF");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_CodeTypeFlags", "CodeFlag");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Spare1", "Spare1");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Spare2", "Spare2");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Spare3", "Spare3");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Spare4", "Spare4");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Spare5", "Spare5");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Spare6", "Spare6");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Spare7", "Spare7");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Spare8", "Spare8");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Spare9", "Spare9");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Spare10", "Spare10");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_GAEBStatus", "GaebStat");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_MERGEStatus", "MergeStat");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_WORKStatus", "WorkStatus");
				// OBS_Distance maps to Distance, as in the section observation table. Its late
				// position here has no effect on column order, which GetDefaultStructureForSHP
				// takes from the provider list.
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Distance", "Distance");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_OtherRef", "OtherRef");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_ID", "ID");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Foreign_REF", "For_REF");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Memo", "Memo");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_SortOrder", "SortOrder");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_SysData", "SysData");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Deleted", "Deleted");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_TimeStamp", "TimeStamp");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_SoilVisible", "SoilVis");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_InRoofSlab", "InRoofSlab");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_ScoringValue", "ScoreVal");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_JointVisible", "JointVis");
				_defaultNodeObservationMapping.WinCanMapping.Add("OBS_Component", "Component");
				// Returns the node observation table, now cached for every later call.
				return _defaultNodeObservationMapping;
			}
		}

	}
}
