/*
 * Holds the identity of one shape as a key, a group and asset number pair, and an entity type, all
 * fixed at construction. ToString returns a non-empty Key as is, otherwise joins Group and
 * AssetNumber with a double underscore, otherwise returns an empty string.
 */
using CDLAB.WinCan.MQ;
using System;
using System.Data.Common;
using System.Windows.Forms;
namespace PeldeVex.Forms.Draw
{
    public class MissingShapeItem
    {
        public MissingShapeItem(string key, string group, string assetNumber, EntityType entityType)
        {
            Key = key;
            Group = group;
            AssetNumber = assetNumber;
            EntityType = entityType;
        }

        public EntityType EntityType { get; private set; }
        public string Key { get; private set; }
        public string Group { get; private set; }
        public string AssetNumber { get; private set; }
        public override string ToString()
        {
            if (!String.IsNullOrEmpty(Key))
            {
                return Key;
            }
            else if (!String.IsNullOrEmpty(Group) && !String.IsNullOrEmpty(AssetNumber))
            {
                // Reached only when Key is null or empty and both parts are set: Group "A" with
                // AssetNumber "17" gives "A__17".
                return Group + "__" + AssetNumber;
            }
            else
            {
                return String.Empty;
            }
        }
    }
}
