// Stand-in for the maker's SDK (CDLAB): a batch of entity changes the map sends to the host at once.
using System.Collections.Generic;
using CDLAB.WinCan.MQ;

namespace CDLAB.WinCan.SDK.GIS.Model
{
    public class UpdateBatch
    {
        internal readonly List<KeyValuePair<EntityType, Dictionary<string, object>>> Items = new List<KeyValuePair<EntityType, Dictionary<string, object>>>();

        public void AddItem(EntityType type, Dictionary<string, object> fields) => Items.Add(new KeyValuePair<EntityType, Dictionary<string, object>>(type, fields));
    }
}
