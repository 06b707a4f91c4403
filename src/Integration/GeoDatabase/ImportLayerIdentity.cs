/*
 * Read-only record of a geodatabase item's physical name, name and path. SQLImporter fills it from
 * a GDB_ITEMS row, and a connector turns it into an import row.
 */
namespace PeldeVex.Integration.GeoDatabase
{
    internal class ImportLayerIdentity
    {
        public string PhysicalName { get; }
        public string Name { get; }
        public string Path { get; } 
        public ImportLayerIdentity(string physicalName, string name, string path)
        {
            PhysicalName = physicalName;
            Name = name;
            Path = path;
        }
    }
}
