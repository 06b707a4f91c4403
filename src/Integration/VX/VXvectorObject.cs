using CDLAB.WinCan.SDK.GIS.Model;
using TatukGIS.NDK;

namespace PeldeVex.Integration.VX
{
    /// <summary>
    /// VX specific Arc shape that implements Arc geometry type
    /// </summary>
    public class VxArcShape : TGIS_ShapeArc
    {
        private IGisObject _gisObject;

        /// <summary>
        /// Creation of VX ARC shape
        /// </summary>
        /// <param name="_dim">Default dimension set 3D</param>
        public VxArcShape(TGIS_DimensionType _dim) : base(_dim)
        {
        }

        /// <summary>
        /// Gets the associated GIS object
        /// </summary>
        public IGisObject GisObject
        {
            get
            {
                // The object is read from TagPointer once and cached; a null result is not cached,
                // so the cast is retried on each access until a tag is set.
                if (_gisObject == null)
                {
                    _gisObject = TagPointer as IGisObject;
                }
                return _gisObject;
            }
        }

        /// <summary>
        /// Get field value
        /// </summary>
        /// <param name="name">Name of field to be returned</param>
        /// <returns></returns>
        public override object GetField(string name)
        {
            // GisObject is null when TagPointer holds no IGisObject, and this call then throws
            // instead of falling back to the base field lookup.
            return GisObject.GetValue(new ShapeFieldDefinition() { Key = name });
        }

        /// <summary>
        /// Import geometry in WKT format
        /// </summary>
        /// <param name="wkt"></param>
        public override void ImportFromWKT(string wkt)
        {
            // The WKT is parsed into a temporary shape so only its vertices are copied; this shape
            // keeps its own geometry and type.
            TGIS_Shape arc = (TGIS_Shape)CreateFromWKT(wkt);
            // The temporary shape is locked while its points are read and unlocked once copying
            // ends.
            arc.Lock(TGIS_Lock.Projection);
            // Reset clears any earlier geometry, so importing replaces the arc instead of
            // appending to it.
            Reset();
            AddPart();

            for (var i = 0; i < arc.GetPartSize(0); i++)
            {
                // Only part 0 of the parsed shape is read, so a multi-part WKT line comes in as
                // its first part alone.
                AddPoint3D(arc.GetPoint3D(0, i));
            }
            arc.Unlock();
        }
    }

    /// <summary>
    /// VX specific point shape that implements Point geometry type
    /// </summary>
    public class VxPointShape : TGIS_ShapePoint
    {
        private IGisObject _gisObject;

        /// <summary>
        /// Creation of VX POINT shape
        /// </summary>
        /// <param name="_dim">Default dimension set 3D</param>
        public VxPointShape(TGIS_DimensionType _dim) : base(_dim)
        {
        }

        /// <summary>
        /// Gets the associated GIS object
        /// </summary>
        public IGisObject GisObject
        {
            get
            {
                if (_gisObject == null)
                {
                    // Same lazy, non-null caching as the arc shape.
                    _gisObject = TagPointer as IGisObject;
                }
                return _gisObject;
            }
        }

        /// <summary>
        /// Get field value
        /// </summary>
        /// <param name="name">Name of field to be returned</param>
        /// <returns></returns>
        public override object GetField(string name)
        {
            // Throws when the shape's tag is not an IGisObject.
            return GisObject.GetValue(new ShapeFieldDefinition() { Key = name });
        }
    }

    /// <summary>
    /// VX specific polygon shape
    /// </summary>
    public class VxPolygon : TGIS_ShapePolygon
    {
        private IGisObject _gisObject;

        /// <summary>
        /// Get associated GIS object
        /// </summary>
        public IGisObject GisObject
        {
            get
            {
                if (_gisObject == null)
                {
                    // Same lazy, non-null caching as the arc shape.
                    _gisObject = TagPointer as IGisObject;
                }
                return _gisObject;
            }
        }

        /// <summary>
        /// Get field value
        /// </summary>
        /// <param name="name">Name of field to be returned</param>
        /// <returns></returns>
        public override object GetField(string name)
        {
            // Throws when the shape's tag is not an IGisObject.
            return GisObject.GetValue(new ShapeFieldDefinition() { Key = name });
        }
    }
}
