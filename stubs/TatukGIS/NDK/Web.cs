// Stand-in for the TatukGIS GIS engine: web map services (WMS, WFS, WMTS, tiles): capabilities read from the given address; the layers hold no pictures.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using TatukGIS.RTL;

namespace TatukGIS.NDK
{
    public class TGIS_LayerInfo
    {
        public string Name { get; set; }

        public string Caption { get; set; }
    }

    public class TGIS_WMSLayer
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public string Info { get; set; }

        public string CRS { get; set; }

        public string Style { get; set; }

        public TGIS_Extent LatLonBBox { get; set; }

        public int MaxScaleDenominator { get; set; }

        public int MinScaleDenominator { get; set; }

        public List<TGIS_WMSLayer> SubLayers { get; } = new List<TGIS_WMSLayer>();
    }

    public class TGIS_WFSFeature
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Keywords { get; set; }

        public string DefaultSRS { get; set; }

        public List<string> OtherSRS { get; } = new List<string>();

        public TGIS_Extent WGS84BBox { get; set; }
    }

    /// <summary>Reading of a service's capabilities document; a failed request leaves its message in Error.</summary>
    public abstract class TGIS_FileWebService
    {
        public int TimeOut { get; set; } = 40000;

        public string ProxyUrl { get; set; } = string.Empty;

        public string Path { get; protected set; } = string.Empty;

        public string Error { get; protected set; } = string.Empty;

        /// <summary>The base address with the request's "&amp;KEY=value" pairs merged in (a key of the base is replaced).</summary>
        public string MakeUrl(string _params, string _url)
        {
            var baseUrl = _url.Split('?')[0];
            var pairs = new List<KeyValuePair<string, string>>();
            foreach (var part in ((_url.Contains("?") ? _url.Substring(_url.IndexOf('?') + 1) : "") + "&" + _params).Split('&').Where(p => p.Length > 0))
            {
                int i = part.IndexOf('=');
                string k = i < 0 ? part : part.Substring(0, i), v = i < 0 ? "" : part.Substring(i + 1);
                pairs.RemoveAll(p => string.Equals(p.Key, k, StringComparison.OrdinalIgnoreCase));
                pairs.Add(new KeyValuePair<string, string>(k, v));
            }
            return baseUrl + "?" + string.Join("&", pairs.Select(p => p.Key + "=" + p.Value));
        }

        protected XElement Fetch(string _url, string _service)
        {
            Error = string.Empty;
            Path = _url;
            try
            {
                var req = WebRequest.Create(MakeUrl("SERVICE=" + _service + "&REQUEST=GetCapabilities", _url));
                req.Timeout = TimeOut;
                if (!string.IsNullOrEmpty(ProxyUrl)) req.Proxy = new WebProxy(ProxyUrl);
                using (var resp = req.GetResponse())
                using (var stream = resp.GetResponseStream())
                    return XDocument.Load(stream).Root;
            }
            catch (Exception e) when (e is WebException || e is System.Xml.XmlException || e is UriFormatException)
            {
                Error = e.Message;
                return null;
            }
        }

        protected static IEnumerable<XElement> All(XElement _e, string _name) => _e?.Descendants().Where(x => x.Name.LocalName == _name) ?? Enumerable.Empty<XElement>();

        protected static IEnumerable<XElement> Children(XElement _e, string _name) => _e?.Elements().Where(x => x.Name.LocalName == _name) ?? Enumerable.Empty<XElement>();

        protected static string Text(XElement _e, string _name) => Children(_e, _name).FirstOrDefault()?.Value ?? string.Empty;

        protected static double Num(string _s) => double.TryParse(_s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
    }

    public class TGIS_FileWMS : TGIS_FileWebService
    {
        private TGIS_WMSLayer FRoot = new TGIS_WMSLayer();

        public List<TGIS_WMSLayer> AllLayers { get; } = new List<TGIS_WMSLayer>();

        public List<string> AllSRS { get; } = new List<string>();

        public List<string> ImageFormats { get; } = new List<string>();

        public string DefaultSRS { get; private set; } = string.Empty;

        public void Load(string _url)
        {
            var root = Fetch(_url, "WMS");
            if (root == null) return;
            ImageFormats.AddRange(Children(All(root, "GetMap").FirstOrDefault(), "Format").Select(f => f.Value));
            var top = All(root, "Layer").FirstOrDefault();
            if (top != null) FRoot = ReadLayer(top);
            DefaultSRS = AllSRS.FirstOrDefault() ?? string.Empty;
        }

        private TGIS_WMSLayer ReadLayer(XElement _e)
        {
            var crs = Children(_e, "CRS").Concat(Children(_e, "SRS")).Select(c => c.Value).ToList();
            foreach (var c in crs) if (!AllSRS.Contains(c)) AllSRS.Add(c);
            var bbox = Children(_e, "EX_GeographicBoundingBox").FirstOrDefault();
            var l = new TGIS_WMSLayer
            {
                Name = Text(_e, "Name"),
                Title = Text(_e, "Title"),
                Info = Text(_e, "Abstract"),
                CRS = string.Join(", ", crs),
                Style = Text(Children(_e, "Style").FirstOrDefault(), "Name"),
                MaxScaleDenominator = (int)Num(Text(_e, "MaxScaleDenominator")),
                MinScaleDenominator = (int)Num(Text(_e, "MinScaleDenominator")),
                LatLonBBox = bbox == null ? new TGIS_Extent() : new TGIS_Extent(Num(Text(bbox, "westBoundLongitude")), Num(Text(bbox, "southBoundLatitude")), Num(Text(bbox, "eastBoundLongitude")), Num(Text(bbox, "northBoundLatitude")))
            };
            AllLayers.Add(l);
            foreach (var sub in Children(_e, "Layer")) l.SubLayers.Add(ReadLayer(sub));
            return l;
        }

        public TGIS_WMSLayer GetLayers() => FRoot;
    }

    public class TGIS_FileWFS : TGIS_FileWebService
    {

        public List<string> DataFormats { get; } = new List<string>();

        public List<TGIS_WFSFeature> Feature { get; } = new List<TGIS_WFSFeature>();

        public int FeaturesCount => Feature.Count;

        public void Load(string _url)
        {
            var root = Fetch(_url, "WFS");
            if (root == null) return;
            DataFormats.AddRange(All(All(root, "Operation").FirstOrDefault(o => (string)o.Attribute("name") == "GetFeature"), "Value").Select(v => v.Value));
            foreach (var ft in All(root, "FeatureType"))
            {
                var bbox = Children(ft, "WGS84BoundingBox").FirstOrDefault();
                var lo = Text(bbox, "LowerCorner").Split(' ');
                var hi = Text(bbox, "UpperCorner").Split(' ');
                var f = new TGIS_WFSFeature
                {
                    Name = Text(ft, "Name"),
                    Title = Text(ft, "Title"),
                    Description = Text(ft, "Abstract"),
                    Keywords = string.Join(", ", All(ft, "Keyword").Select(k => k.Value)),
                    DefaultSRS = Text(ft, "DefaultCRS") + Text(ft, "DefaultSRS"),
                    WGS84BBox = lo.Length == 2 && hi.Length == 2 ? new TGIS_Extent(Num(lo[0]), Num(lo[1]), Num(hi[0]), Num(hi[1])) : new TGIS_Extent()
                };
                f.OtherSRS.AddRange(Children(ft, "OtherCRS").Concat(Children(ft, "OtherSRS")).Select(k => k.Value));
                Feature.Add(f);
            }
        }
    }

    public class TGIS_LayerWMS : TGIS_Layer
    {
    }

    /// <summary>
    /// In this stub the WFS layer is empty and fetches no features, whereas TatukGIS downloads the
    /// service's features into the layer.
    /// </summary>
    public class TGIS_LayerWFS : TGIS_LayerVector
    {
    }

    public class TGIS_LayerWebTiles : TGIS_Layer
    {
        /// The path is the engine's layer parameter text ("Name=…", "Url1=…" lines); the layer takes its name from it.
        protected override void DoOpen()
        {
            var name = Path.Split('\r', '\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("Name=", StringComparison.OrdinalIgnoreCase));
            if (name != null) Name = name.Substring(5);
        }
    }

    public class TGIS_LayerWMTS : TGIS_LayerVector
    {
        private class Capabilities : TGIS_FileWebService
        {
            public XElement Read(string _url) => Fetch(_url, "WMTS");
        }

        public string Title { get; private set; } = string.Empty;

        /// <summary>The layers of the capabilities document, each named "identifier;format;tile matrix set".</summary>
        public TList<TGIS_LayerInfo> GetAvailableLayers()
        {
            var cap = new Capabilities();
            var root = cap.Read(Path);
            if (root == null) throw new EGIS_Exception(0, cap.Error, Path, 0);
            var list = new TList<TGIS_LayerInfo>();
            Title = root.Descendants().FirstOrDefault(e => e.Name.LocalName == "Title")?.Value ?? string.Empty;
            foreach (var l in root.Descendants().Where(e => e.Name.LocalName == "Layer"))
            {
                string Get(string _n) => l.Elements().FirstOrDefault(e => e.Name.LocalName == _n)?.Value ?? string.Empty;
                var tms = l.Descendants().FirstOrDefault(e => e.Name.LocalName == "TileMatrixSet")?.Value ?? string.Empty;
                list.Add(new TGIS_LayerInfo { Name = Get("Identifier") + ";" + Get("Format") + ";" + tms, Caption = Get("Title") });
            }
            return list;
        }
    }
}
