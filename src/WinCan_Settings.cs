/*
 * Keeps the application's settings as a string-to-string dictionary persisted to WinCanMapVX.xml,
 * together with TatukGIS display parameters read from per-layer .ini files and a list of node
 * templates stored inside the same XML. The constructor ensures the settings folder exists and
 * calls LoadSettings, which parses the XML through ParseXmlSettings and then fills the parameter
 * sections through LoadParams. When the XML cannot be read, DefaultSettings refills the dictionary
 * and SaveSettings writes it back. All file paths derive from SettingsDirectoryPath, and the two
 * indexers give typed reads with a fallback value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using CDLAB.Core;
using TatukGIS.NDK;
using System.Drawing;
using System.Windows;
using System.Security.Permissions;
using System.Windows.Media;
using TatukGIS.RTL;

using Application = System.Windows.Application;
using Thickness = System.Windows.Thickness;
using Size = System.Windows.Size;
using Color = System.Drawing.Color;
using PeldeVex.Forms;
using CDLAB.Core.Logs;
using PeldeVex.Classes;


namespace PeldeVex
{
    /// <remarks>
    /// A dictionary for storing persistent settings. Internal structure is key/value as in Dictionary.
    /// Settings are stored in XML format by file.
    /// </remarks>
    public class WinCan_Settings 
                  : Dictionary<string, string>
    {
        /// <summary>
        /// Fallback for ThemeDirectoryPath when no ThemePath setting is stored.
        /// </summary>
        public static string ThemeFolder
        {
            get { return Path.Combine(SettingsDirectoryPath, "Themes"); }
        }

        /// <summary>
        /// Root folder for every settings file, theme folder and node template folder used here.
        /// </summary>
        public static string SettingsDirectoryPath
        {
            get { return Path.Combine(VXRootPathsProvider.DocumentsRootPath, "WinCanMapVX"); }
        }

        /// <summary>
        /// The path for the settings xml file "WinCanMapVX.xml"
        /// </summary>
        public string SettingsFilePath
        {
            get { return Path.Combine(SettingsDirectoryPath, "WinCanMapVX.xml"); }
        }

        public static string ScreenSettingsPath
        {
            get {return Path.Combine(SettingsDirectoryPath, "ScreenSettings.xml"); }
        }

        public static string DockManagerLayout
        {
            get { return Path.Combine(SettingsDirectoryPath, "DockManagerSettings.xml"); }
        }

        /// <summary>
        /// The getter returns the stored ThemePath value or, if absent, ThemeFolder. Setting null,
        /// empty or whitespace removes the key so the getter falls back again; nothing reaches disk
        /// until SaveSettings.
        /// </summary>
        public string ThemeDirectoryPath
        {
            get
            {
                string path;
                if (!TryGetValue(THEME_PATH, out path))
                {
                    path = ThemeFolder;
                }

                return path;
            }
            set
            {
                if (String.IsNullOrWhiteSpace(value))
                {
                    if (this.ContainsKey(THEME_PATH))
                        this.Remove(THEME_PATH);
                }
                else
                    this[THEME_PATH] = value;
            }
        }

        /// <summary>
        /// Display parameters for the layers, filled from the .ini files by LoadParams or by its
        /// built-in fallbacks.
        /// </summary>
        public TGIS_ParamsSectionVector NodeParams = new TGIS_ParamsSectionVector();
        public TGIS_ParamsSectionVector NodeOriginalParams = new TGIS_ParamsSectionVector();
        public TGIS_ParamsSectionVector InspectionParams = new TGIS_ParamsSectionVector();
        public TGIS_ParamsSectionVector ObservationParams = new TGIS_ParamsSectionVector();
        public TGIS_ParamsVector SectionParams = new TGIS_ParamsVector();
        /// <summary>
        /// Both mappings start empty; nothing in this class loads or saves them.
        /// </summary>
        public WinCan_Mapping SectionMapping = new WinCan_Mapping();
        public WinCan_Mapping NodeMapping = new WinCan_Mapping();        
        /// <summary>
        /// Template name to template file name, for example "default" to "default.xml"; stored in
        /// the XML as "name;file" items.
        /// </summary>
        public Dictionary<string, string> NodeTemplates = new Dictionary<string, string>();

        private ILogger _logger = Logger.Get<WinCan_Settings>(VXComponent.WinCanMap);

        public static string WinCanLayerPrefix = String.Empty;

        /// <summary>
        /// Element name used both when writing the template block and when recognising it during
        /// parsing.
        /// </summary>
        const string NodeTemplateXmlName = "NodeTemplatesSettings";

		// Used commonly to access settings stored with the stored key:
		//
		// WinCan_Settings[key] == "rbNone"
		public const string AutoReconnect = "AutoReconnect";
        public const string ManholeRadius = "ManholeRadius";        
        /// <summary>
        /// A numeric format string for doubles with three decimals, not a settings key.
        /// </summary>
        public const string DefaultDoubleFormatting = "F3";
        public const string ProjectFilesPath = "ProjectFilesPath";
        public const string NetworkMessageAction = "NetworkMessageAction";
		public const string AutoConnectLateral = "AutoConnectLateralOnCONSnapping";
        public const string CacheTilesInVxProject = "CacheTilesInVxProject";
        public const string TileCachePath = "Tilecache";
        /// <summary>
        /// Private because the value is read and written only through ThemeDirectoryPath.
        /// </summary>
        private const string THEME_PATH = "ThemePath";
        public const string ShowManholeDetailLayers = "ShowManholeDetailLayers";
        public const string Show3DMeasurementLayer = "Show3DMeasurementLayer";
        public const string ShowOriginalManholeLayer = "ShowOriginalManholeLayer";
        public const string BatchProcessingTimeout = "BatchProcessingTimeout";
        public const string ConnectionInitializationTimeout = "ConnectionInitializationTimeoutMilliseconds";
        public const string TGIS_Renderer = "TGIS_Renderer";
        public const string FixReversedPipeShapes = "FixReversedPipeShapes";

        /// <summary>
        /// Any exception from creating the folder or loading ends in DefaultSettings followed by
        /// SaveSettings; errors inside the XML are already handled within ParseXmlSettings.
        /// </summary>
        public WinCan_Settings()
        {
            try
            {
                if (!System.IO.Directory.Exists(SettingsDirectoryPath))
                {
                    Directory.CreateDirectory(SettingsDirectoryPath);
                }
                
                LoadSettings();
            }
            catch (Exception)
            {
                DefaultSettings();
                SaveSettings();
            }
        }

		/// <summary>
		/// Callback slot for layer visibility changes; this class only holds it and never invokes
		/// it.
		/// </summary>
		public Action<LayerVisibility, bool> UpdateLayersVisibility;

        /// <summary>
        /// Load xml settings and params.
        /// </summary>
        public void LoadSettings() 
        {
            _logger.Info("Loading settings from file '" + this.SettingsFilePath + "'");

            // OpenOrCreate creates an empty file when none exists; reading that empty file fails
            // in ParseXmlSettings, which then falls back to defaults.
            using (var settingsfilestream = new FileStream(SettingsFilePath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read))
                ParseXmlSettings(settingsfilestream);
            
            // The five parameter sets are read from <name>.ini files in this folder; each call
            // fills a separate field, so their order does not affect the result.
            string path = SettingsDirectoryPath;

            // nodes loads into NodeParams and nodesoriginal into NodeOriginalParams.
            LoadParams("sections", path);
            LoadParams("inspections", path);
            LoadParams("nodes", path);
            LoadParams("nodesoriginal", path);
            LoadParams("observations", path);
        }

        /// <summary>
        /// Flattens the WinCanMap element: each element name is remembered and the next text node
        /// is stored under it, so &lt;ManholeRadius&gt;0&lt;/ManholeRadius&gt; becomes
        /// ["ManholeRadius"] = "0". Nesting is ignored and elements without text add no key. A
        /// repeated element name makes Add throw, which, like any malformed XML, leads to defaults
        /// being restored and saved.
        /// </summary>
        public void ParseXmlSettings(Stream xmlstream)
        {
            string lastTag = string.Empty;

            var settings = new XmlReaderSettings()
                {
                    IgnoreComments = true
                    , IgnoreProcessingInstructions = true
                    , IgnoreWhitespace = true
                };

            using (XmlReader myreader = XmlReader.Create(xmlstream, settings))
            {
                // Previous settings are discarded before reading, so only values present in the
                // stream remain.
                this.Clear();
                try
                {
                    if (myreader.ReadToFollowing("WinCanMap"))
                    {
                        // ReadSubtree ends the loop at the close of WinCanMap, ignoring anything
                        // after it.
                        XmlReader settingsreader = myreader.ReadSubtree();

                        while (settingsreader.Read())
                        {
                            switch (settingsreader.NodeType)
                            {
                                case XmlNodeType.Element:
                                    lastTag = settingsreader.Name;

                                    if (lastTag == NodeTemplateXmlName)
                                    {
                                        // LoadNodeTemplatesSettings consumes the block through its
                                        // closing tag, so its TemplateItem texts are not added as
                                        // plain settings.
                                        LoadNodeTemplatesSettings(settingsreader);
                                    }

                                    break;
                                case XmlNodeType.Text:
                                    // An anonymous object formats as, for example, "preset {
                                    // lastTag = ManholeRadius, value = 0 }".
                                    _logger.Debug(String.Format("preset {0}", new { lastTag, value = settingsreader.Value}));

                                    this.Add(lastTag, settingsreader.Value);
                                    break;
                            }
                        }
                    }
                    // Without a template block the defaults are loaded, so NodeTemplates always
                    // holds at least the default entry.
                    if (NodeTemplates.Count == 0)
                    {
                        LoadNodeTemplatesSettings(null);
                    }
                }
                catch (Exception ex)
                {
                    _logger.Exception(ex, "Cannot deserialize settings. Restoring default options.");

                    this.DefaultSettings();
                    this.SaveSettings();
                }
            }
        }

        /// <summary>
        /// Replaces every setting with built-in values; colours are stored as ARGB integers in
        /// text, e.g. White gives "-1" and (255,128,0,0) gives "-8388608". Nothing is written to
        /// disk here, and besides the dictionary only the node template list and three parameter
        /// sets are reset.
        /// </summary>
        public void DefaultSettings()
        {
            this.Clear();

            this.Add(NetworkMessageAction, "rbNone");
            this.Add(ManholeRadius, "0");
            
            this.Add("IgnoreBendsForMainSewers", "false");
            this.Add("Selectioncolor", Color.FromArgb(255, 128, 0, 0).ToArgb().ToString());
            this.Add("Selectiontransparency", "50");

            this.Add("Backcolor", Color.White.ToArgb().ToString());
            this.Add(TGIS_Renderer, "TGIS_RendererSharpDX");
            this.Add("DefaultEPSG", "0");

            this.Add("UseStartupProject", "false");
            this.Add("StartupProject", "");
            this.Add(TileCachePath, ".");
            this.Add("TileTimeout", "10");

            this.Add("InvertMouseWheelZoom", "false");
            this.Add(ShowManholeDetailLayers, "false");
            this.Add("ShowOriginalManholesLayer", "false");

            this.Add("PrintLabelSettings", "");

            this.Add(FixReversedPipeShapes, "true");

            LoadNodeTemplatesSettings(null);

            DefaultParams();
        }

        private void DefaultParams()
        {
            InspectionParams.Line.Color = TGIS_Color.Black;

            ObservationParams.Marker.Style = TGIS_MarkerStyle.Circle;
            ObservationParams.Marker.Size = -6;
            ObservationParams.Marker.Color = TGIS_Color.Green;
            ObservationParams.Marker.SmartSize = 0;

            NodeParams.Marker.Style = TGIS_MarkerStyle.Circle;
            NodeParams.Marker.Size = 12;
            NodeParams.Marker.Color = TGIS_Color.Blue;
        }

        /// <summary>
        /// Each known name reads &lt;settingsPath&gt;\&lt;name&gt;.ini into its parameter field
        /// through a config created for a new, otherwise unused vector layer; when the file is
        /// missing, inspections, nodes, nodesoriginal and observations get fixed styles while
        /// SectionParams keeps whatever it already holds. Unknown names do nothing.
        /// </summary>
        private void LoadParams(string layerName, string settingsPath)
        {
            TGIS_LayerVector layer = new TGIS_LayerVector();

            switch (layerName)
            {
                case "sections":
                    if (File.Exists(settingsPath + @"\sections.ini"))
                    {
                        var config = TGIS_ConfigFactory.CreateConfig(layer, settingsPath + @"\sections.ini");
                        SectionParams.LoadFromConfig(config);
                    }
                    
                    break;
                case "inspections":
                    if (File.Exists(settingsPath + @"\inspections.ini"))
                    {
                        var config = TGIS_ConfigFactory.CreateConfig(layer, settingsPath + @"\inspections.ini");
                        InspectionParams.LoadFromConfig(config);
                    }
                    else
                    {
                        InspectionParams.Line.Color = TGIS_Color.Black;
                    }
                    break;
                case "nodes":
                    if (File.Exists(settingsPath + @"\nodes.ini"))
                    {
                        var config = TGIS_ConfigFactory.CreateConfig(layer, settingsPath + @"\nodes.ini");
                        NodeParams.LoadFromConfig(config);
                    }
                    else
                    {
                        NodeParams.Marker.Style = TGIS_MarkerStyle.Circle;
                        NodeParams.Marker.Size = -10;
                        NodeParams.Marker.Color = TGIS_Color.Blue;
                    }
                    break;
                case "nodesoriginal":
                    if (File.Exists(settingsPath + @"\nodesoriginal.ini"))
                    {
                        var config = TGIS_ConfigFactory.CreateConfig(layer, settingsPath + @"\nodesoriginal.ini");
                        NodeOriginalParams.LoadFromConfig(config);
                    }
                    else
                    {
                        NodeOriginalParams.Marker.Style = TGIS_MarkerStyle.Circle;
                        NodeOriginalParams.Marker.Size = -10;
                        NodeOriginalParams.Marker.Color = TGIS_Color.Maroon;
                    }
                    break;
                case "observations":
                    if (File.Exists(settingsPath + @"\observations.ini"))
                    {
                        var config = TGIS_ConfigFactory.CreateConfig(layer, settingsPath + @"\observations.ini");
                        ObservationParams.LoadFromConfig(config);
                    }
                    else
                    {
                        ObservationParams.Marker.Style = TGIS_MarkerStyle.Circle;
                        ObservationParams.Marker.Size = -6;
                        ObservationParams.Marker.Color = TGIS_Color.Green;
                        ObservationParams.Marker.SmartSize = 0;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Writes each pair as an element named by its key, then the template block, all under
        /// WinCanMap, which is the layout ParseXmlSettings reads. Keys must therefore be valid XML
        /// names; any exception while writing is caught and discarded, so the caller receives no
        /// error.
        /// </summary>
        public void SaveSettings()
        {
            try
            {
                using (XmlWriter writer = XmlWriter.Create(SettingsFilePath))
                {
                    writer.WriteStartElement("WinCanMap");

                    foreach (var setting in this)
                    {
                        writer.WriteElementString(setting.Key, setting.Value);
                    }

                    this.SaveNodeTemplateSettings(writer);
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Flush();
                }
            }
            catch (Exception)
            {
            }
        }

        private void SaveNodeTemplateSettings(XmlWriter mywriter)
        {
            mywriter.WriteStartElement(NodeTemplateXmlName);

            foreach (var template in NodeTemplates)
            {
                // Stored as "name;file", e.g. "default;default.xml", and split back on ';' when
                // loading.
                mywriter.WriteElementString("TemplateItem", String.Format("{0};{1}", template.Key, template.Value));
            }

            mywriter.WriteEndElement();
        }

        /// <summary>
        /// Ensures the NodeTemplates folder and its default.xml exist, then rebuilds NodeTemplates.
        /// With a reader positioned on the template block, each text is split on ';' into name and
        /// file; "a;b;c" keeps only "a" to "b", and text without ';' or a repeated name throws.
        /// With a null reader, or when nothing was read, only the default entry is added.
        /// </summary>
        private void LoadNodeTemplatesSettings(XmlReader settingsreader)
        {
            String nodetemplatefilespath = Path.Combine(SettingsDirectoryPath, "NodeTemplates");

            if (!Directory.Exists(nodetemplatefilespath))
            {
                Directory.CreateDirectory(nodetemplatefilespath);
            }

            String defaulttemplatefile = Path.Combine(nodetemplatefilespath, "default.xml");

            if (!File.Exists(defaulttemplatefile))
            {
                var creator = new NodeTemplateDefaultSettingsHelper();
                creator.CreateDefaultTemplate(defaulttemplatefile);
            }

            NodeTemplates.Clear();

            if (settingsreader != null)
            {
                // Depth below the template block's start: +1 per element, -1 per end element;
                // dropping below zero means the block's own closing tag was read.
                int Oldindent = 0;
                while (settingsreader.Read())
                {
                    switch (settingsreader.NodeType)
                    {
                        case XmlNodeType.Element:
                            Oldindent++;
                            break;
                        case XmlNodeType.EndElement:
                            Oldindent--;
                            break;
                        case XmlNodeType.Text:
                            String[] node = settingsreader.Value.Split(';');
                            NodeTemplates.Add(node[0], node[1]);
                            break;
                    }
                    if (Oldindent < 0) // only read the NodeTemplatesSettings tag
                        break;
                }
            }

            if (NodeTemplates.Count == 0)
                NodeTemplates.Add("default", "default.xml");
        }

        #region indexers

        /// <summary>
        /// Read a setting or return supplied default value.
        /// </summary>
        public bool this[string key, bool defaultValue]
        {
            // bool.TryParse accepts "true" or "False" in any case; a missing key or text like
            // "yes" returns defaultValue.
            get
            {
                string val;

                bool result;
                if (this.TryGetValue(key, out val)
                    && bool.TryParse(val, out result))
                    return result;
                else
                    return defaultValue;
            }
        }

        /// <summary>
        /// Overwrites an existing key instead of throwing, storing "True" or "False", which the
        /// bool indexer reads back.
        /// </summary>
        internal void Add(string key, bool value)
        {
            this[key] = value.ToString();
        }

        /// <summary>
        /// Read a setting or return supplied default value.
        /// </summary>
        public string this[string key, string defaultValue]
        {
            // A stored empty string is returned as is; defaultValue applies only when the key is
            // absent.
            get
            {
                string val;
                if (this.TryGetValue(key, out val))
                    return val;
                else
                    return defaultValue;
            }
        }
        #endregion
    }
}
