/*
 * Per-project settings stored in an XML file next to the project file: layer states, plus node
 * templates kept as two-element key/value string arrays. Static helpers build that file's path and
 * turn a template dictionary into pair arrays. UpdateSettingsNodeTemplates merges the stored pairs
 * back into a dictionary.
 */
using CDLAB.Core.Logs;
using CDLAB.WinCan.SDK.GIS.Model;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace PeldeVex.Classes
{
    public class WinCanProjectExtensions
    {
        const int NODE_TEMPLATE_KEY_INDEX = 0;
        const int NODE_TEMPLATE_VALUE_INDEX = 1;

        public List<LayerData> LayersData { get; set; }
        public List<string[]> NodeTemplate { get; set; }

        public static string GetProjectExtensionsPath(string projectName)
        {
            // Example: a project at dir/site.ext gives dir/site.xml.
            var dir = Path.GetDirectoryName(projectName);
            var fileName = Path.GetFileNameWithoutExtension(projectName) + ".xml";


            return Path.Combine(dir, fileName);
        }

        public static List<string[]> GetNodeTemplateList(Dictionary<string, string> settingsNodeTemplates)
        {
            // A null dictionary yields an empty list rather than null.
            return settingsNodeTemplates?.Select(t => new[] { t.Key, t.Value }).ToList() ?? new List<string[]>();
        }

        public void UpdateSettingsNodeTemplates(Dictionary<string, string> settingsNodeTemplates)
        {
            if (settingsNodeTemplates == null) return;

            // Stored pairs overwrite existing keys and add missing ones; keys that appear only in
            // the dictionary are kept.
            foreach (var nodeTemplateEntry in NodeTemplate)
            {
                // Skips entries that are null or not exactly two elements long, since they cannot
                // be read as a key/value pair.
                if (nodeTemplateEntry == null || nodeTemplateEntry.Length != 2) continue;

                if (settingsNodeTemplates.ContainsKey(nodeTemplateEntry[NODE_TEMPLATE_KEY_INDEX]))
                    settingsNodeTemplates[nodeTemplateEntry[NODE_TEMPLATE_KEY_INDEX]] = nodeTemplateEntry[NODE_TEMPLATE_VALUE_INDEX];
                else
                    settingsNodeTemplates.Add(nodeTemplateEntry[NODE_TEMPLATE_KEY_INDEX], nodeTemplateEntry[NODE_TEMPLATE_VALUE_INDEX]);
            }
        }
    }
}
