/*
 * Keeps one LinkedDataHandler per layer, keyed by layer caption, and routes calls made with a
 * layer name to it. A layer is first loaded with a file, then given a field mapping with
 * LinkFields. UpdateField records edits against that mapping, and SaveData writes them to the
 * file. For a layer name with no handler, the methods do nothing or return null or an empty
 * string.
 */
using System.Collections.Generic;
using System.Data;
using TatukGIS.NDK;

namespace PeldeVex.Features.LinkData
{
    public class GisDataLinker
    {
        /// <summary>
        /// Keys are layer captions; methods taking layerName expect that same caption.
        /// </summary>
        private Dictionary<string, LinkedDataHandler> _linkedDataHandlers = new Dictionary<string, LinkedDataHandler>();

        public bool CheckLayerLink(TGIS_LayerVector layer)
        {
            return _linkedDataHandlers.ContainsKey(layer.Caption);
        }

        public void LoadDataFromFile(TGIS_LayerVector layer, string filePath)
        {
            // The file is read here, before the dictionary is touched, so a load that throws
            // leaves any previous handler in place.
            var handler = new LinkedDataHandler(filePath);
            if (_linkedDataHandlers.ContainsKey(layer.Caption))
            {
                // Replacing the handler drops its mapping and any unsaved changes.
                _linkedDataHandlers[layer.Caption] = handler;
            }
            else
            {
                _linkedDataHandlers.Add(layer.Caption, handler);
            }
        }

        public void UnloadData(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) { return; }

            _linkedDataHandlers.Remove(layerName);
        }

        public void LinkFields(string layerName, LinkedDataMapping link)
        {
            // A mapping given for a layer without a handler is discarded.
            if (!_linkedDataHandlers.TryGetValue(layerName, out _))
            {
                return;
            }
            _linkedDataHandlers[layerName].Link = link;
        }

        public LinkedDataMapping GetLink(string layerName)
        {
            if (!_linkedDataHandlers.ContainsKey(layerName))
            {
                return null;
            }
            return _linkedDataHandlers[layerName].Link;
        }

        public string GetSource(string layerName)
        {
            if (!_linkedDataHandlers.ContainsKey(layerName)) { return string.Empty; }

            return _linkedDataHandlers[layerName].DataProvider.Source;
        }

        public void SaveData(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) { return; }

            if (!_linkedDataHandlers.ContainsKey(layerName)) { return; }

            _linkedDataHandlers[layerName].Save();
        }

        public DataTable GetLinkedData(string layerName)
        {
            if (!_linkedDataHandlers.ContainsKey(layerName)) { return null; }

            return _linkedDataHandlers[layerName].DataProvider.Data;
        }

        public void UpdateField(string layerName, string lookupFieldValue, string additionalLookupFieldValue, string fieldName, object newValue)
        {
            if (!_linkedDataHandlers.ContainsKey(layerName)) { return; }

            // Nothing reaches the file until SaveData; the handler needs a mapping set by
            // LinkFields first.
            _linkedDataHandlers[layerName].UpdateValueWithoutSaving(lookupFieldValue, additionalLookupFieldValue, fieldName, newValue);
        }

        public void RemoveAllLinks()
        {
            _linkedDataHandlers.Clear();
        }
    }
}
