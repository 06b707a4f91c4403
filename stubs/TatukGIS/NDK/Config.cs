// Stand-in for the TatukGIS GIS engine: ini-style config and project files (sections of key=value; a project lists its layers by path, name, caption and CS).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TatukGIS.NDK
{
    /// <summary>An ini document kept in memory: ordered sections of ordered key=value pairs.</summary>
    public class TGIS_Config
    {
        private const string LAYER_SECTION = "TatukGIS Layer";
        private readonly List<KeyValuePair<string, List<KeyValuePair<string, string>>>> FSections = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();

        public TGIS_Config()
        {
        }

        public TGIS_Config(string _path)
        {
            FileName = _path;
            if (File.Exists(_path)) LoadFromLines(File.ReadAllLines(_path));
        }

        public string FileName { get; set; } = string.Empty;

        public string Section { get; set; } = "TatukGIS";

        internal void LoadFromLines(IEnumerable<string> _lines)
        {
            FSections.Clear();
            string section = "TatukGIS";
            foreach (var raw in _lines)
            {
                var line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]")) { section = line.Substring(1, line.Length - 2); Values(section, true); continue; }
                int i = line.IndexOf('=');
                if (i > 0) Set(section, line.Substring(0, i), line.Substring(i + 1));
            }
        }

        internal IEnumerable<string> SectionNames() => FSections.Select(s => s.Key);

        internal List<KeyValuePair<string, string>> SectionValues() => Values(Section, false) ?? new List<KeyValuePair<string, string>>();

        private List<KeyValuePair<string, string>> Values(string _section, bool _create)
        {
            var s = FSections.FirstOrDefault(x => string.Equals(x.Key, _section, StringComparison.OrdinalIgnoreCase));
            if (s.Value == null && _create)
            {
                s = new KeyValuePair<string, List<KeyValuePair<string, string>>>(_section, new List<KeyValuePair<string, string>>());
                FSections.Add(s);
            }
            return s.Value;
        }

        internal void Set(string _section, string _key, string _value)
        {
            var v = Values(_section, true);
            int i = v.FindIndex(kv => string.Equals(kv.Key, _key, StringComparison.OrdinalIgnoreCase));
            if (_value == null) { if (i >= 0) v.RemoveAt(i); return; }
            var pair = new KeyValuePair<string, string>(_key, _value);
            if (i >= 0) v[i] = pair; else v.Add(pair);
        }

        internal string Get(string _section, string _key)
        {
            var v = Values(_section, false);
            return v?.FirstOrDefault(kv => string.Equals(kv.Key, _key, StringComparison.OrdinalIgnoreCase)).Value;
        }

        public string ReadString(string _key, string _default) => Get(Section, _key) ?? _default;

        /// <summary>A value equal to the default is not stored; a config with a file name is saved at once.</summary>
        public void WriteString(string _key, string _value, string _default)
        {
            Set(Section, _key, _value == _default ? null : _value);
            Save();
        }

        public bool ReadBoolean(string _key, bool _default)
        {
            var v = Get(Section, _key);
            return v == null ? _default : v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public void WriteBoolean(string _key, bool _value, bool _default)
        {
            Set(Section, _key, _value == _default ? null : (_value ? "True" : "False"));
            Save();
        }

        /// <summary>Makes the section of this layer (found by its name) the current one.</summary>
        public void SetLayer(TGIS_Layer _layer)
        {
            var name = FSections.Select(s => s.Key).FirstOrDefault(k => k.StartsWith(LAYER_SECTION, StringComparison.OrdinalIgnoreCase) && Get(k, "Name") == _layer.Name);
            if (name == null)
            {
                name = LAYER_SECTION + (FSections.Count(s => s.Key.StartsWith(LAYER_SECTION, StringComparison.OrdinalIgnoreCase)) + 1);
                Set(name, "Name", _layer.Name);
            }
            Section = name;
        }

        public void Save()
        {
            if (string.IsNullOrEmpty(FileName)) return;
            var lines = new List<string>();
            foreach (var s in FSections)
            {
                lines.Add("[" + s.Key + "]");
                lines.AddRange(s.Value.Select(kv => kv.Key + "=" + kv.Value));
            }
            File.WriteAllLines(FileName, lines);
        }

        /// <summary>Rewrites the project's layer list from the viewer's layers (keeping each layer's extra keys) and its CS, then saves.</summary>
        internal void WriteLayers(IEnumerable<TGIS_LayerAbstract> _layers, TGIS_CSCoordinateSystem _cs)
        {
            var old = FSections.Where(s => s.Key.StartsWith(LAYER_SECTION, StringComparison.OrdinalIgnoreCase)).ToList();
            FSections.RemoveAll(s => old.Contains(s));
            string dir = Path.GetDirectoryName(Path.GetFullPath(FileName));
            int n = 0;
            foreach (var l in _layers.OfType<TGIS_Layer>())
            {
                string section = LAYER_SECTION + (++n);
                var keep = old.FirstOrDefault(s => s.Value.Any(kv => kv.Key == "Name" && kv.Value == l.Name)).Value;
                if (keep != null) foreach (var kv in keep) Set(section, kv.Key, kv.Value);
                string path = l.Path ?? string.Empty;
                if (path.Length > 0 && Path.IsPathRooted(path) && path.StartsWith(dir + Path.DirectorySeparatorChar)) path = path.Substring(dir.Length + 1);
                Set(section, "Path", path);
                Set(section, "Name", l.Name);
                Set(section, "Caption", l.Caption);
                Set(section, "CS", CSText(l.CS));
                Set(section, "Active", l.Active ? "True" : "False");
            }
            Set("TatukGIS", "CS", CSText(_cs));
            Save();
        }

        private static string CSText(TGIS_CSCoordinateSystem _cs) => _cs == null ? string.Empty : _cs.EPSG > 0 ? "EPSG:" + _cs.EPSG : _cs.WKT;

        private static TGIS_CSCoordinateSystem ParseCS(string _text) =>
            string.IsNullOrEmpty(_text) ? new TGIS_CSUnknownCoordinateSystem()
            : _text.StartsWith("EPSG:") ? TGIS_CSFactory.ByEPSG(int.Parse(_text.Substring(5))) : TGIS_CSFactory.ByWKT(_text);

        internal TGIS_CSCoordinateSystem ReadCS() => ParseCS(Get("TatukGIS", "CS"));

        /// <summary>The project's layers, created by file type from their paths (relative to the project file).</summary>
        internal List<TGIS_Layer> ReadLayers()
        {
            var result = new List<TGIS_Layer>();
            string dir = Path.GetDirectoryName(Path.GetFullPath(FileName));
            foreach (var s in FSections.Where(x => x.Key.StartsWith(LAYER_SECTION, StringComparison.OrdinalIgnoreCase)).ToList())
            {
                string path = Get(s.Key, "Path") ?? string.Empty;
                if (path.Length > 0 && !Path.IsPathRooted(path) && !path.Contains("://")) path = Path.Combine(dir, path);
                var layer = TGIS_Utils.GisCreateLayer(Get(s.Key, "Name"), path);
                if (layer == null) continue;
                layer.Caption = Get(s.Key, "Caption");
                layer.CS = ParseCS(Get(s.Key, "CS"));
                layer.Active = Get(s.Key, "Active") != "False";
                result.Add(layer);
            }
            return result;
        }
    }

    /// <summary>A project's config (empty until saved under a name).</summary>
    public class TGIS_ConfigProjectXml : TGIS_Config
    {
    }

    /// <summary>
    /// CreateConfig ignores its layer argument and always opens the path as an ini file, whereas
    /// the engine's factory chooses the config format from the file.
    /// </summary>
    public static class TGIS_ConfigFactory
    {
        /// <summary>The config file of a layer; its current section is the layer's first parameter section.</summary>
        public static TGIS_Config CreateConfig(TGIS_Layer _layer, string _path) => new TGIS_Config(_path) { Section = "TatukGIS Layer" };
    }

    public class TGIS_IniFile : IDisposable
    {
        private readonly TGIS_Config FConfig;

        public TGIS_IniFile(string _path)
        {
            FConfig = new TGIS_Config(_path);
        }

        public string ReadString(string _section, string _key, string _default) => FConfig.Get(_section, _key) ?? _default;

        public void WriteString(string _section, string _key, string _value) => FConfig.Set(_section, _key, _value);

        public void UpdateFile() => FConfig.Save();

        public void Dispose()
        {
        }
    }
}
