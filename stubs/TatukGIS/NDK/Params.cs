// Stand-in for the TatukGIS GIS engine: layer display parameters (sections of line/area/marker/label settings) saved to and read from ini text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TatukGIS.RTL;

namespace TatukGIS.NDK
{
    public class TGIS_ParamsFeature
    {
        public TGIS_Color Color { get; set; } = TGIS_Color.Gray;

        public TGIS_Color OutlineColor { get; set; } = TGIS_Color.Black;

        public int OutlineWidth { get; set; } = 1;

        public bool ShowLegend { get; set; }

        public string OutlineWidthAsText
        {
            get => "SIZE:" + OutlineWidth.ToString(CultureInfo.InvariantCulture);
            set => OutlineWidth = TGIS_ParamsVector.ParseSize(value, OutlineWidth);
        }
    }

    public class TGIS_ParamsLine : TGIS_ParamsFeature
    {
        public int Width { get; set; } = 1;

        public TGIS_PenStyle Style { get; set; } = TGIS_PenStyle.Solid;

        public string WidthAsText
        {
            get => "SIZE:" + Width.ToString(CultureInfo.InvariantCulture);
            set => Width = TGIS_ParamsVector.ParseSize(value, Width);
        }
    }

    /// <summary>
    /// In this stub an area has only the colour, outline width and legend flag it inherits, unlike
    /// TatukGIS, whose area parameters also carry fill-pattern and outline-style settings.
    /// </summary>
    public class TGIS_ParamsArea : TGIS_ParamsFeature
    {
    }

    public class TGIS_ParamsMarker : TGIS_ParamsFeature
    {
        public int Size { get; set; } = 6;

        public int SmartSize { get; set; }

        public TGIS_MarkerStyle Style { get; set; } = TGIS_MarkerStyle.Box;

        public string SizeAsText
        {
            get => "SIZE:" + Size.ToString(CultureInfo.InvariantCulture);
            set => Size = TGIS_ParamsVector.ParseSize(value, Size);
        }
    }

    public class TGIS_Font
    {
        public TGIS_Color Color { get; set; } = TGIS_Color.Black;
    }

    public class TGIS_ParamsLabel
    {
        public bool Visible { get; set; } = true;

        public string Field { get; set; } = string.Empty;

        public string Value { get; set; } = string.Empty;

        public TGIS_Color Color { get; set; } = TGIS_Color.Black;

        public TGIS_Font Font { get; } = new TGIS_Font();
    }

    public class TGIS_ParamsPixel
    {
        public TStrings AltitudeMapZones { get; } = new TStrings();

        public bool GridShadow { get; set; } = true;

        public int GridBand { get; set; }
    }

    public class TGIS_ParamsVector
    {
        public string Query { get; set; } = string.Empty;

        public string Legend { get; set; } = string.Empty;

        public bool Visible { get; set; } = true;

        public TGIS_ParamsLine Line { get; private set; } = new TGIS_ParamsLine();

        public TGIS_ParamsArea Area { get; private set; } = new TGIS_ParamsArea();

        public TGIS_ParamsMarker Marker { get; private set; } = new TGIS_ParamsMarker();

        public TGIS_ParamsLabel Labels { get; private set; } = new TGIS_ParamsLabel();

        public TGIS_ParamsPixel Pixel { get; private set; } = new TGIS_ParamsPixel();

        internal static int ParseSize(string _text, int _default)
        {
            var t = (_text ?? string.Empty).Trim();
            if (t.StartsWith("SIZE:", StringComparison.OrdinalIgnoreCase)) t = t.Substring(5);
            return double.TryParse(new string(t.TakeWhile(c => char.IsDigit(c) || c == '-' || c == '.').ToArray()), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : _default;
        }

        public void Assign(TGIS_ParamsVector _source)
        {
            var lines = new List<string>();
            _source.Save(lines);
            Load(lines.Select(SplitLine).ToList());
        }

        public TGIS_ParamsVector CreateCopy()
        {
            var p = (TGIS_ParamsVector)Activator.CreateInstance(GetType());
            p.Assign(this);
            return p;
        }

        public void LoadFromConfig(TGIS_Config _config) => Load(_config.SectionValues());

        private static KeyValuePair<string, string> SplitLine(string _line)
        {
            int i = _line.IndexOf('=');
            return new KeyValuePair<string, string>(_line.Substring(0, i), _line.Substring(i + 1));
        }

        private IEnumerable<(string key, object owner, PropertyInfo prop)> Settings()
        {
            foreach (var p in typeof(TGIS_ParamsVector).GetProperties().Where(p => p.CanWrite && p.SetMethod.IsPublic))
                yield return (p.Name, this, p);
            foreach (var group in new object[] { Line, Area, Marker, Labels, Labels.Font, Pixel })
            {
                string prefix = group == Labels.Font ? "Labels.Font." : group.GetType().Name.Replace("TGIS_Params", "").Replace("Label", "Labels") + ".";
                foreach (var p in group.GetType().GetProperties().Where(p => p.CanWrite && !p.Name.EndsWith("AsText")))
                    yield return (prefix + p.Name, group, p);
            }
        }

        /// <summary>Writes each setting as key=value, colours as ARGB hex.</summary>
        internal void Save(IList<string> _lines)
        {
            foreach (var (key, owner, prop) in Settings())
            {
                var v = prop.GetValue(owner);
                _lines.Add(key + "=" + (v is TGIS_Color c ? c.ARGB.ToString("X8") : Convert.ToString(v, CultureInfo.InvariantCulture)));
            }
            _lines.Add("Pixel.AltitudeMapZones=" + string.Join("|", Pixel.AltitudeMapZones));
        }

        internal void Load(IList<KeyValuePair<string, string>> _values)
        {
            var settings = Settings().ToDictionary(s => s.key, StringComparer.OrdinalIgnoreCase);
            foreach (var kv in _values)
            {
                if (kv.Key.Equals("Pixel.AltitudeMapZones", StringComparison.OrdinalIgnoreCase))
                {
                    Pixel.AltitudeMapZones.Clear();
                    Pixel.AltitudeMapZones.AddRange(kv.Value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
                    continue;
                }
                if (!settings.TryGetValue(kv.Key, out var s)) continue;
                var t = s.prop.PropertyType;
                object v;
                try
                {
                    if (t == typeof(TGIS_Color))
                    {
                        uint argb = uint.Parse(kv.Value.TrimStart('$', '#'), NumberStyles.HexNumber);
                        v = TGIS_Color.FromARGB((int)(argb >> 24), (int)((argb >> 16) & 0xFF), (int)((argb >> 8) & 0xFF), (int)(argb & 0xFF));
                    }
                    else if (t.IsEnum) v = Enum.Parse(t, kv.Value, true);
                    else v = Convert.ChangeType(kv.Value, t, CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
                {
                    // A value this stand-in does not read keeps the current setting.
                    continue;
                }
                s.prop.SetValue(s.owner, v);
            }
        }
    }

    public class TGIS_ParamsSectionVector : TGIS_ParamsVector
    {
    }

    /// <summary>The sections of a layer's parameters; there is always at least one.</summary>
    public class TGIS_ParamsList : List<TGIS_ParamsSectionVector>
    {
        public TGIS_ParamsList()
        {
            Add(new TGIS_ParamsSectionVector());
        }

        public new void Clear()
        {
            base.Clear();
            Add(new TGIS_ParamsSectionVector());
        }

        public void ClearAndSetDefaults() => Clear();

        public void SaveToStrings(TStrings _strings)
        {
            _strings.Clear();
            for (int i = 0; i < Count; i++)
            {
                _strings.Add(i == 0 ? "[TatukGIS Layer]" : "[TatukGIS Layer" + i + "]");
                this[i].Save(_strings);
            }
        }

        public void LoadFromStrings(TStrings _strings)
        {
            base.Clear();
            var cfg = new TGIS_Config();
            cfg.LoadFromLines(_strings);
            foreach (var section in cfg.SectionNames().Where(n => n.StartsWith("TatukGIS Layer", StringComparison.OrdinalIgnoreCase)))
            {
                cfg.Section = section;
                var p = new TGIS_ParamsSectionVector();
                p.LoadFromConfig(cfg);
                Add(p);
            }
            if (Count == 0) Add(new TGIS_ParamsSectionVector());
        }

        public void SaveToFile(string _path)
        {
            var s = new TStrings();
            SaveToStrings(s);
            File.WriteAllLines(_path, s);
        }

        public void LoadFromFile(string _path)
        {
            var s = new TStrings();
            s.AddRange(File.ReadAllLines(_path));
            LoadFromStrings(s);
        }
    }
}
