/*
 * Presents one shape of a TatukGIS vector layer as a grid row, holding only the layer and the
 * shape's uid and calling GetShape again on each GetValue or SetValue. Reads return the column's
 * bound field, with DBNull turned into null; writes go through an editable copy of the shape. A
 * uid missing from the layer reads as null and ignores writes.
 */
using CDLAB.Core.UI.Infrastructure;
using CDLAB.Core.UI.Model;
using TatukGIS.NDK;

namespace PeldeVex
{
    internal class GisShapeModel : IBaseGridRowModel
    {
        #region Fields

        /// <summary>
        /// Layer in which Uid is resolved on every field access.
        /// </summary>
        private TGIS_LayerVector _dataLayer;

        #endregion Fields

        public long Uid { get; private set; }

        public object DataObject
        {
            get
            {
                // ValvaRia.Map doesn't support data objects
                return null;
            }
        }

        public bool IsClone
        {
            get
            {
                // ValvaRia.Map doesn't support grid row clones
                return false;
            }
        }

        public System.Guid Id
        {
            get;
            set;
        }

        #region Constructor

        public GisShapeModel(TGIS_LayerVector dataLayer, long uid)
        {
            Uid = uid;
            _dataLayer = dataLayer;
        }

        #endregion Constructor

        #region Public methods

        public object GetValue(GridColumnInfo column)
        {
            TGIS_Shape shape = _dataLayer.GetShape(Uid);

            if (shape != null)
            {
                object value = shape.GetFieldEx(column.BoundColumn);
                // A field with no value comes back as DBNull, so it becomes null for the grid.
                if (value.GetType() == typeof(System.DBNull))
                {
                    return null;
                }
                return value;
            }
            return null;
        }

        /// <summary>
        /// Nothing to refresh here, since no field values are cached between calls.
        /// </summary>
        public void Invalidate()
        {
        }

        public void SetValue(GridColumnInfo column, object value)
        {
            TGIS_Shape shape = _dataLayer.GetShape(Uid);
            // MakeEditable is called before SetField so the change is made on an editable shape;
            // as in GetValue, a shape removed from the layer is skipped.
            if (shape != null)
            {
                shape.MakeEditable().SetField(column.BoundColumn, value);
            }
        }

        public void Update(object dataObject)
        {
        }

        #endregion Public methods
    }
}
