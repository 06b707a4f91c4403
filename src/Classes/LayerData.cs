/*
 * Captures a map layer's name, draw order and, for WinCan layers, its parameter list as text, so
 * these values can later be put back onto a layer. UpdateLayer reloads the parameters only when
 * text was captured and sets the draw order with an optional offset.
 */
using TatukGIS.NDK;
using PeldeVex.Integration.VX;

namespace PeldeVex.Classes
{
    public class LayerData
    {
        public LayerData() {}

        public LayerData(TGIS_Layer layer)
        {
            // Only WinCan layers have their parameter list written out; the result is assigned
            // to LayerConfig.
            if (VxLayersHandler.IsWinCanLayer(layer))
            {
                var configList = new TatukGIS.RTL.TStrings();

                layer.ParamsList.SaveToStrings(configList);
                LayerConfig = configList.Text;
            }

            ZOrder = layer.ZOrder;
            Name = layer.Name;
        }

        public string LayerConfig { get; set; }

        public string Name { get; set; }

        public int ZOrder { get; set; }


        public void UpdateLayer(TGIS_Layer layer, int difference = 0)
        {
            // A null or empty LayerConfig, which is what the constructor leaves for non-WinCan
            // layers, leaves the layer's parameters untouched.
            if (!string.IsNullOrEmpty(LayerConfig))
            {
                var configStr = new TatukGIS.RTL.TStrings();
                configStr.Text = LayerConfig;
                layer.ParamsList.LoadFromStrings(configStr);
            }
            // Example: a stored ZOrder of 3 with difference 2 gives the layer ZOrder 5, and the
            // default offset of 0 restores the stored value.
            layer.ZOrder = this.ZOrder + difference;
        }
    }
}
