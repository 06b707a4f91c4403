/*
 * One table shown in the import grid. Name, NewName, ImportFilePath and Import bind to grid
 * columns. LayerName is hidden from the grid by Browsable(false).
 */
using System.ComponentModel;

namespace PeldeVex.Integration.GeoDatabase
{
    internal class GeoDatabaseTableToImport
    {
        public string Name { get; set; }
        public string NewName { get; set; }
        public string ImportFilePath { get; set; }
        public bool Import { get; set; }
        [Browsable(false)]
        public string LayerName { get; set; }
    }
}
