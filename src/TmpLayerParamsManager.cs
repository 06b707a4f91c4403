/*
 * Keeps a temporary copy of the parameter lists of WinCan layers, keyed by project id plus layer
 * name, so they can be put back later. Call SaveVxLayersParamsListToTmp to capture the parameters,
 * then LoadVxLayersParamsListFromTmp to restore them. Both methods walk the layer collection
 * passed to the constructor, which this class reads but does not own.
 */
using System;
using System.Collections.Generic;
using PeldeVex.Integration.VX;
using TatukGIS.NDK;
using TatukGIS.RTL;

namespace PeldeVex
{
    public class TmpLayerParamsManager
    {
        private Guid _currentProjectId;
        private readonly TObjectList<TGIS_LayerAbstract> _items;

        public TmpLayerParamsManager(TObjectList<TGIS_LayerAbstract> items)
        {
            _items = items;
        }

        /// <summary>
        /// Each key is the current project id string followed by the layer name. Each value is that
        /// layer's ParamsList saved as strings.
        /// </summary>
        private readonly Dictionary<string, TStrings> m_TmpParamsList = new Dictionary<string, TStrings>();


        public void SaveVxLayersParamsListToTmp()
        {
            // Saving discards any earlier snapshot. The keys use the project id set by the most
            // recent load.
            if (m_TmpParamsList.Count > 0)
                m_TmpParamsList.Clear();

            foreach (TGIS_LayerAbstract gisLayer in _items)
            {
                TGIS_Layer layer = gisLayer as TGIS_Layer;
                // If two layers share a name, only the first is stored. Non-vector layers and
                // non-WinCan layers are skipped.
                if (layer != null && VxLayersHandler.IsWinCanLayer(layer) && !ContainsTmpKey(layer.Name))
                {
                    TStrings strings = new TStrings();
                    layer.ParamsList.SaveToStrings(strings);
                    m_TmpParamsList.Add(GetTmpKey(layer.Name), strings);
                }
            }
        }

        public void LoadVxLayersParamsListFromTmp(Guid projectId)
        {
            // The id is set before the lookup, so saved parameters come back only under the same
            // project id and layer name.
            _currentProjectId = projectId;
            if (m_TmpParamsList.Count > 0)
            {
                foreach (TGIS_LayerAbstract gisLayer in _items)
                    if (gisLayer is TGIS_Layer layer && VxLayersHandler.IsWinCanLayer(layer) && ContainsTmpKey(layer.Name))
                        layer.ParamsList.LoadFromStrings(m_TmpParamsList[GetTmpKey(layer.Name)]);

                // The snapshot is used once. After a load, a second load restores nothing until
                // the next save.
                m_TmpParamsList.Clear();
            }
        }

        public bool ContainsTmpKey(string layerName)
        {
            return m_TmpParamsList.ContainsKey(GetTmpKey(layerName));
        }

        private string GetTmpKey(string layerName)
        {
            return _currentProjectId.ToString() + layerName;
        }
    }
}
