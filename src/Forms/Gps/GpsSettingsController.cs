/*
 * GpsSettings holds named GPS profiles and the name of the current one. GpsSettingsHelper reads
 * and writes them as serialized XML in GPS.ini under the documents root's PeldeVex folder. If that
 * file can't be loaded as XML, it falls back to a single "Default" profile, filled from any
 * key=value lines in the file. CurrentGpsSettings, RemoveCurrent and AddNewGps all depend on
 * LastUsed naming an entry in Items.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System;
using System.Linq;
using CDLAB.Core;

namespace PeldeVex.Forms.Gps
{
    /// <summary>
    /// These initializers are what AddNewGps profiles get, and what the load fallback starts from
    /// before ini values override them.
    /// </summary>
    public class GpsItem
    {
        public string Name { get; set; } = "Default";
        public string ComPort { get; set; } = "COM1";
        public int Baudrate { get; set; } = 19200;
        public int Elevation { get; set; } = 2;
        public bool BeepOnNewPosition { get; set; }
        public bool FollowGpsPosition { get; set; }
        public int Precision { get; set; } = 1;
        public string ZOffset { get; set; } = "-1";
        public bool ShowGpsPositionOnMap { get; set; } = true;
    }
    public class GpsSettings
    {
        public string LastUsed { get; set; }
        public List<GpsItem> Items { get; set; }

        [XmlIgnore]
        public List<string> GpsNames { get => Items.Select(x => x.Name).ToList(); }

        /// <summary>
        /// First throws when no profile carries the LastUsed name; with duplicate names the
        /// earliest one wins.
        /// </summary>
        [XmlIgnore]
        internal GpsItem CurrentGpsSettings { get => Items.First(x => x.Name == LastUsed); }

        internal void RemoveCurrent()
        {
            var current = CurrentGpsSettings;
            var delIndex = Items.IndexOf(current);
            Items.RemoveAt(delIndex);

            // The index is kept only while another item still follows it. For example, removing
            // index 0 of 3 selects the new index 0, and removing index 1 of 3 selects index 0.
            // Removing the sole profile leaves Items empty, so Items[0] throws.
            delIndex = Math.Max(0, (Items.Count - 1 > delIndex) ? delIndex : delIndex - 1);
            LastUsed = Items[delIndex].Name;
        }

        /// <summary>
        /// The new profile takes GpsItem defaults and becomes current; a duplicate name is not
        /// rejected.
        /// </summary>
        internal void AddNewGps(string text)
        {
            Items.Add(new GpsItem() { Name = text });
            LastUsed = text;
        }
    }

    internal class GpsSettingsHelper
    {
        public static GpsSettings LoadSettings()
        {
            var path = Path.Combine(VXRootPathsProvider.DocumentsRootPath, "PeldeVex", "GPS.ini");
            try
            {
                var xmlDoc = new XmlDocument { XmlResolver = null };
                xmlDoc.Load(path);
                using (StringReader sr = new StringReader(xmlDoc.OuterXml))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(GpsSettings));
                    using (XmlReader reader = new XmlTextReader(sr) { XmlResolver = null })
                    {
                        GpsSettings settings = xs.Deserialize(reader) as GpsSettings;
                        reader.Close();
                        sr.Close();
                        return settings;
                    }
                }
            }
            catch
            {
                //Settings couldnt be loaded
                var settings = new GpsSettings();
                settings.Items = new List<GpsItem>();
                settings.LastUsed = "Default";
                var defaultSettings = new GpsItem();

                // A file that exists but isn't the XML form is read as key=value lines, so its
                // values carry into the Default profile.
                if (File.Exists(path))
                {
                    ReadGPSIniFile(path, defaultSettings);
                }
                settings.Items.Add(defaultSettings);
                return settings;
            }
        }

        /// <summary>
        /// The whole object is written in XML form over the same path, replacing any key=value
        /// content, so the next load succeeds through the XML branch.
        /// </summary>
        public static void SaveSettings(GpsSettings settings)
        {
            var path = Path.Combine(VXRootPathsProvider.DocumentsRootPath, "PeldeVex", "GPS.ini");
            var xmlDoc = new XmlDocument();
            var xmlSerializer = new XmlSerializer(typeof(GpsSettings));
            using (var stream = new MemoryStream())
            {
                xmlSerializer.Serialize(stream, settings);
                stream.Position = 0;
                xmlDoc.Load(stream);
                xmlDoc.Save(path);
                stream.Close();
            }
        }
        private static void ReadGPSIniFile(string path, GpsItem defaultSettings)
        {
            var lines = File.ReadAllLines(path);
            foreach (var line in lines)
            {
                if (line is null || string.IsNullOrEmpty(line))
                    continue;
                // Empty parts are dropped, so "Key=" is skipped; "OffsetZ=-1.5" yields ["OffsetZ",
                // "-1.5"].
                var values = line.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (values.Length < 2)
                    continue;
                switch (values[0])
                {
                    case "MinFixQuality":
                        defaultSettings.Precision = Convert.ToInt32(values[1]);
                        break;
                    case "AltitudeVersion":
                        defaultSettings.Elevation = Convert.ToInt32(values[1]);
                        break;
                    case "OffsetZ":
                        defaultSettings.ZOffset = values[1];
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
