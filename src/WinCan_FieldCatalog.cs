using System.Collections.Generic;
using System.Linq;
using CDLAB.WinCan.SDK.GIS;
using CDLAB.WinCan.SDK.GIS.Model;

namespace PeldeVex
{
    /// <summary>
    /// The VX fields a layer can be mapped to, per mapping type; the key is the mapping type's
    /// name, e.g. "sections".
    /// </summary>
    public class WinCan_FieldCatalog : Dictionary<string, List<MappingFieldDef>>
    {
        /// <summary>
        /// Fills the catalog from the connected project's field definitions. The key field of
        /// sections and manholes is required.
        /// </summary>
        public void LoadFromObjects(VxConnector vxConnector)
        {
            Clear();
            var fields = vxConnector.LayerFieldsPovider;
            Add(WinCanMappingType.sections, fields.SectionShapeFields);
            Add(WinCanMappingType.observations, fields.ObservationShapeFields);
            Add(WinCanMappingType.manholes, fields.NodeShapeFields);
            Add(WinCanMappingType.inspections, fields.InspectionShapeFields);
        }

        private void Add(WinCanMappingType mappingType, IEnumerable<ShapeFieldDefinition> fields)
        {
            bool hasKey = mappingType == WinCanMappingType.sections || mappingType == WinCanMappingType.manholes;
            this[mappingType.ToString()] = fields
                .Where(f => !f.IsHidden)
                .Select(f => new MappingFieldDef(f.Key, f.Key, hasKey && f.Key == "OBJ_Key"))
                .ToList();
        }
    }
}
