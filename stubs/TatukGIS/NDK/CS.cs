// Stand-in for the TatukGIS GIS engine: coordinate systems from WKT or EPSG code, and point/extent transforms through ProjNET (WGS84 side in radians, as the engine gives it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace TatukGIS.NDK
{
    public class TGIS_CSUnits
    {
        public TGIS_CSUnits(string _symbol)
        {
            Symbol = _symbol;
        }

        public string Symbol { get; }
    }

    public class TGIS_CSAbstract
    {
        public int EPSG { get; protected set; }

        public string WKT { get; protected set; } = string.Empty;

        public string Description { get; protected set; } = string.Empty;
    }

    public class TGIS_CSCoordinateSystem : TGIS_CSAbstract
    {
        private static readonly CoordinateTransformationFactory FTransFactory = new CoordinateTransformationFactory();
        private readonly Dictionary<string, MathTransform> FTransforms = new Dictionary<string, MathTransform>();

        internal CoordinateSystem FSystem;

        public TGIS_CSCoordinateSystem() : this(0, null)
        {
        }

        internal TGIS_CSCoordinateSystem(int _epsg, CoordinateSystem _system)
        {
            EPSG = _epsg;
            FSystem = _system;
            WKT = _system?.WKT ?? string.Empty;
            Description = _system?.Name ?? "Unknown";
        }

        public string FullWKT => WKT;

        public string FriendlyName => EPSG > 0 ? $"{Description} (EPSG:{EPSG})" : Description;

        public override string ToString() => FriendlyName;

        public bool IsSame(TGIS_CSCoordinateSystem _cs)
        {
            if (_cs == null) return false;
            if (EPSG > 0 || _cs.EPSG > 0) return EPSG == _cs.EPSG;
            return FSystem == null ? _cs.FSystem == null : _cs.FSystem != null && FSystem.EqualParams(_cs.FSystem);
        }

        public void SaveAsWKTFile(string _path) => File.WriteAllText(_path, WKT);

        /// <summary>The transform from this system to the given one, or null where either side is unknown or both are the same.</summary>
        private MathTransform TransformTo(CoordinateSystem _target)
        {
            if (FSystem == null || _target == null || FSystem.EqualParams(_target)) return null;
            if (!FTransforms.TryGetValue(_target.WKT, out MathTransform t))
                FTransforms[_target.WKT] = t = FTransFactory.CreateFromCoordinateSystems(FSystem, _target).MathTransform;
            return t;
        }

        private static TGIS_Point3D Apply(MathTransform _t, TGIS_Point3D _p)
        {
            if (_t == null) return _p;
            double x = _p.X, y = _p.Y, z = _p.Z;
            _t.Transform(ref x, ref y, ref z);
            return new TGIS_Point3D(x, y, z, _p.M);
        }

        public TGIS_Point3D ToCS3D(TGIS_CSCoordinateSystem _cs, TGIS_Point3D _ptg) => Apply(TransformTo(_cs?.FSystem), _ptg);

        public TGIS_Point3D FromCS3D(TGIS_CSCoordinateSystem _cs, TGIS_Point3D _ptg) => _cs == null ? _ptg : _cs.ToCS3D(this, _ptg);

        public TGIS_Point ToCS(TGIS_CSCoordinateSystem _cs, TGIS_Point _ptg) => TGIS_Utils.GisPoint2DFrom3D(ToCS3D(_cs, TGIS_Utils.GisPoint3DFrom2D(_ptg)));

        public TGIS_Point FromCS(TGIS_CSCoordinateSystem _cs, TGIS_Point _ptg) => TGIS_Utils.GisPoint2DFrom3D(FromCS3D(_cs, TGIS_Utils.GisPoint3DFrom2D(_ptg)));

        private TGIS_Point3D ToWGS3D(TGIS_Point3D _ptg)
        {
            var p = Apply(TransformTo(GeographicCoordinateSystem.WGS84), _ptg);
            return new TGIS_Point3D(p.X * Math.PI / 180, p.Y * Math.PI / 180, p.Z, p.M);
        }

        private TGIS_Point3D FromWGS3D(TGIS_Point3D _ptg)
        {
            var deg = new TGIS_Point3D(_ptg.X * 180 / Math.PI, _ptg.Y * 180 / Math.PI, _ptg.Z, _ptg.M);
            return FSystem == null ? deg : Apply(TGIS_CSFactory.ByEPSG(4326).TransformTo(FSystem), deg);
        }

        public TGIS_Point ToWGS(TGIS_Point _ptg) => TGIS_Utils.GisPoint2DFrom3D(ToWGS3D(TGIS_Utils.GisPoint3DFrom2D(_ptg)));

        public TGIS_Point FromWGS(TGIS_Point _ptg) => TGIS_Utils.GisPoint2DFrom3D(FromWGS3D(TGIS_Utils.GisPoint3DFrom2D(_ptg)));

        private static TGIS_Extent MapExtent(TGIS_Extent _ext, Func<TGIS_Point, TGIS_Point> _f)
        {
            if (TGIS_Utils.GisIsEmptyExtent(_ext)) return _ext;
            // Corners and edge midpoints, so a curved edge keeps most of its reach.
            var pts = new List<TGIS_Point>();
            for (int i = 0; i <= 2; i++)
                for (int j = 0; j <= 2; j++)
                    pts.Add(_f(new TGIS_Point(_ext.XMin + (_ext.XMax - _ext.XMin) * i / 2, _ext.YMin + (_ext.YMax - _ext.YMin) * j / 2)));
            return new TGIS_Extent(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Max(p => p.X), pts.Max(p => p.Y));
        }

        public TGIS_Extent ExtentToCS(TGIS_CSCoordinateSystem _cs, TGIS_Extent _ext) => MapExtent(_ext, p => ToCS(_cs, p));

        public TGIS_Extent ExtentFromCS(TGIS_CSCoordinateSystem _cs, TGIS_Extent _ext) => MapExtent(_ext, p => FromCS(_cs, p));

        public TGIS_Extent ExtentToWGS(TGIS_Extent _ext) => MapExtent(_ext, ToWGS);

        public TGIS_Extent ExtentFromWGS(TGIS_Extent _ext) => MapExtent(_ext, FromWGS);
    }

    public class TGIS_CSUnknownCoordinateSystem : TGIS_CSCoordinateSystem
    {
        public TGIS_CSUnknownCoordinateSystem() : base(0, null)
        {
        }

        public string DescriptionEx { get; set; }

        public bool ReversedCoordinates { get; set; }
    }

    public class TGIS_CSGeographicCoordinateSystem : TGIS_CSCoordinateSystem
    {
        internal TGIS_CSGeographicCoordinateSystem(int _epsg, CoordinateSystem _system) : base(_epsg, _system)
        {
        }

        public TGIS_CSUnits Units => new TGIS_CSUnits("°");
    }

    public class TGIS_CSProjectedCoordinateSystem : TGIS_CSCoordinateSystem
    {
        internal TGIS_CSProjectedCoordinateSystem(int _epsg, CoordinateSystem _system) : base(_epsg, _system)
        {
        }

        public TGIS_CSUnits Units
        {
            get
            {
                var unit = (FSystem as ProjectedCoordinateSystem)?.LinearUnit;
                return new TGIS_CSUnits(unit == null || Math.Abs(unit.MetersPerUnit - 1) < 1e-9 ? "m" : unit.Name);
            }
        }
    }

    public static class TGIS_CSFactory
    {
        private const string WGS84_GEOGCS = "GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563,AUTHORITY[\"EPSG\",\"7030\"]],AUTHORITY[\"EPSG\",\"6326\"]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433],AUTHORITY[\"EPSG\",\"4326\"]]";
        private const string ETRS89_GEOGCS = "GEOGCS[\"ETRS89\",DATUM[\"European_Terrestrial_Reference_System_1989\",SPHEROID[\"GRS 1980\",6378137,298.257222101],TOWGS84[0,0,0,0,0,0,0]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]]";

        private static string Utm(int _epsg, int _zone) =>
            $"PROJCS[\"ETRS89 / UTM zone {_zone}N\",{ETRS89_GEOGCS},PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"latitude_of_origin\",0],PARAMETER[\"central_meridian\",{_zone * 6 - 183}],PARAMETER[\"scale_factor\",0.9996],PARAMETER[\"false_easting\",500000],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1],AUTHORITY[\"EPSG\",\"{_epsg}\"]]";

        private static string Swiss(string _name, string _towgs, double _fe, double _fn, int _epsg) =>
            $"PROJCS[\"{_name}\",GEOGCS[\"{_name}\",DATUM[\"{_name}\",SPHEROID[\"Bessel 1841\",6377397.155,299.1528128],TOWGS84[{_towgs}]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]],PROJECTION[\"Hotine_Oblique_Mercator_Azimuth_Center\"],PARAMETER[\"latitude_of_center\",46.9524055555556],PARAMETER[\"longitude_of_center\",7.43958333333333],PARAMETER[\"azimuth\",90],PARAMETER[\"rectified_grid_angle\",90],PARAMETER[\"scale_factor\",1],PARAMETER[\"false_easting\",{_fe}],PARAMETER[\"false_northing\",{_fn}],UNIT[\"metre\",1],AUTHORITY[\"EPSG\",\"{_epsg}\"]]";

        /// <summary>WKT of the EPSG codes the program names (3785 is the older code of 3857).</summary>
        internal static readonly Dictionary<int, string> EPSGTable = new Dictionary<int, string>
        {
            { 4326, WGS84_GEOGCS },
            { 3857, "PROJCS[\"WGS 84 / Pseudo-Mercator\"," + WGS84_GEOGCS + ",PROJECTION[\"Popular_Visualisation Pseudo-Mercator\"],PARAMETER[\"latitude_of_origin\",0],PARAMETER[\"central_meridian\",0],PARAMETER[\"scale_factor\",1],PARAMETER[\"false_easting\",0],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1],AUTHORITY[\"EPSG\",\"3857\"]]" },
            { 25832, Utm(25832, 32) },
            { 25833, Utm(25833, 33) },
            { 2056, Swiss("CH1903+ / LV95", "674.374,15.056,405.346,0,0,0,0", 2600000, 1200000, 2056) },
            { 21781, Swiss("CH1903 / LV03", "674.4,15.1,405.3,0,0,0,0", 600000, 200000, 21781) },
            { 27700, "PROJCS[\"OSGB 1936 / British National Grid\",GEOGCS[\"OSGB 1936\",DATUM[\"OSGB_1936\",SPHEROID[\"Airy 1830\",6377563.396,299.3249646],TOWGS84[446.448,-125.157,542.06,0.15,0.247,0.842,-20.489]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]],PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"latitude_of_origin\",49],PARAMETER[\"central_meridian\",-2],PARAMETER[\"scale_factor\",0.9996012717],PARAMETER[\"false_easting\",400000],PARAMETER[\"false_northing\",-100000],UNIT[\"metre\",1],AUTHORITY[\"EPSG\",\"27700\"]]" },
        };

        private static readonly Dictionary<int, TGIS_CSCoordinateSystem> FCache = new Dictionary<int, TGIS_CSCoordinateSystem>();

        /// <summary>The system of an EPSG code from the table; an unknown code raises the engine's exception.</summary>
        public static TGIS_CSCoordinateSystem ByEPSG(int _epsg)
        {
            if (_epsg == 0) return new TGIS_CSUnknownCoordinateSystem();
            if (_epsg == 3785) _epsg = 3857;
            if (FCache.TryGetValue(_epsg, out var cs)) return cs;
            // Only the seven codes of EPSGTable resolve here, plus 3785, which is mapped to 3857
            // above. Any other code raises EGIS_Exception, whereas TatukGIS looks codes up in its
            // full EPSG database.
            if (!EPSGTable.TryGetValue(_epsg, out string wkt))
                throw new EGIS_Exception(0, "Unknown coordinate system", "EPSG:" + _epsg, 0);
            return FCache[_epsg] = Create(_epsg, new CoordinateSystemFactory().CreateFromWkt(wkt));
        }

        public static TGIS_CSCoordinateSystem ByWKT(string _wkt)
        {
            if (string.IsNullOrWhiteSpace(_wkt)) return new TGIS_CSUnknownCoordinateSystem();
            CoordinateSystem sys;
            try
            {
                sys = new CoordinateSystemFactory().CreateFromWkt(_wkt);
            }
            catch (Exception e)
            {
                throw new EGIS_Exception(0, "Invalid coordinate system WKT: " + e.Message, null, 0);
            }
            int epsg = sys.AuthorityCode > 0 && string.Equals(sys.Authority, "EPSG", StringComparison.OrdinalIgnoreCase) ? (int)sys.AuthorityCode : 0;
            // Without an EPSG authority in the WKT, a code is found only by matching against the
            // seven table entries, so any other system keeps EPSG 0. TatukGIS matches against its
            // whole database.
            if (epsg == 0)
                foreach (var kv in EPSGTable)
                    if (ByEPSG(kv.Key).FSystem.EqualParams(sys)) { epsg = kv.Key; break; }
            return Create(epsg, sys);
        }

        public static TGIS_CSCoordinateSystem ByWKTFile(string _path) => ByWKT(File.Exists(_path) ? File.ReadAllText(_path) : string.Empty);

        private static TGIS_CSCoordinateSystem Create(int _epsg, CoordinateSystem _sys) =>
            _sys is ProjectedCoordinateSystem
                ? new TGIS_CSProjectedCoordinateSystem(_epsg, _sys)
                : (TGIS_CSCoordinateSystem)new TGIS_CSGeographicCoordinateSystem(_epsg, _sys);
    }
}
