/*
 * Holds data for a mapping grid row that pairs a map field name with an editor field, whose
 * translation the row exposes read-only.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace PeldeVex.Forms
{
    class MappedEditorGridRow
    {
        private string m_mapField;
        private MappingEditorFieldViewModel m_vxField;

        public string MapField { get => m_mapField; set => m_mapField = value; }

        /// <summary>
        /// VXField must be set before this is read, since a null field makes this getter throw
        /// NullReferenceException.
        /// </summary>
        public string VXFieldTranslation { get => m_vxField.Translation; }
        
        public MappingEditorFieldViewModel VXField { get => m_vxField; set => m_vxField = value; }
    }

    class MappingEditorFieldViewModel
    {
        public string FieldCode { get; set; }
        public string Translation { get; set; }
        public bool Required { get; set; }
    }
}
