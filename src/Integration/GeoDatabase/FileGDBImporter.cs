/*
 * Imports tables from an Esri file geodatabase folder as TatukGIS layers. EstablishConnection must
 * succeed first: it opens the chosen folder and keeps the database, the folder and a FileInfo for
 * the same path, which the other methods read. GetImportTables reads GDB_Items rows that have a
 * non-empty Path and PhysicalName, keeps those whose table opens, and proposes a .ttkls layer file
 * for each. CreateLayer writes that file and opens it through TatukGIS, and Dispose closes the
 * database.
 */
using Esri.FileGDB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CDLAB.Core.UI;
using TatukGIS.NDK;
using PeldeVex.Features.Helpers;

namespace PeldeVex.Integration.GeoDatabase
{
    class FileGDBImporter : IGeoDatabaseImporter, IDisposable
    {
        /// <summary>
        /// Null until EstablishConnection opens a database; Dispose checks for null before
        /// disposing.
        /// </summary>
        private Geodatabase _db;
        private FileInfo _fileInfo;
        private DirectoryInfo _directory;

        public bool EstablishConnection(Form parentForm)
        {
            // The folder picker starts in an ArcGIS folder under the user's documents folder.
            var folderBrowserDialog = new FolderSelectDialog() { InitialDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ArcGIS") };
            if (folderBrowserDialog.ShowDialog(parentForm.Handle))
            {
                string gdbDirectoryPath = folderBrowserDialog.FileName;
                var directoryInfo = new DirectoryInfo(gdbDirectoryPath);
                // If the chosen folder does not exist, the method returns false and leaves the
                // fields as they were.
                if (directoryInfo.Exists)
                {
                    _directory = directoryInfo;
                    // This wraps the directory path, not a file; CreateLayer reads only its
                    // FullName.
                    _fileInfo = new FileInfo(gdbDirectoryPath);
                    _db = Geodatabase.Open(gdbDirectoryPath);
                    return true;
                }
            }
            return false;
        }

        IReadOnlyList<ImportLayerIdentity> GetShapesTablesNames()
        {
            // Only catalog rows with both a non-null, non-empty Path and a non-empty PhysicalName
            // are kept.
            var rows = _db.ExecuteSQL("SELECT * from GDB_Items").Where(r=> !r.IsNull("Path") && r.GetString("Path") != string.Empty && !r.IsNull("PhysicalName") && r.GetString("PhysicalName") != string.Empty);
            return rows.Select(r => new ImportLayerIdentity(r.GetString("PhysicalName"), r.GetString("Name"), r.GetString("Path"))).ToList();
        }

        public IReadOnlyList<GeoDatabaseTableToImport> GetImportTables()
        {
            // Tables that fail to open are filtered out before a GeoDatabaseTableToImport is built
            // for them.
            return GetShapesTablesNames().Where(CanConnect).Select(GetTable).ToList();
        }

        bool CanConnect(ImportLayerIdentity layerIdentity)
        {
            try
            {
                // The table is opened and disposed at once only as a probe; any exception marks it
                // as not importable.
                using (var tabl = _db.OpenTable(layerIdentity.PhysicalName)) { }
            }
            catch
            {
                return false;
            }

            return true;
        }

        GeoDatabaseTableToImport GetTable(ImportLayerIdentity layerIdentity)
        {
            return new GeoDatabaseTableToImport
            {
                Name = layerIdentity.PhysicalName,
                NewName = layerIdentity.Name,
                ImportFilePath = Path.Combine(_directory.Parent.FullName, layerIdentity.PhysicalName + ".ttkls"),
                Import = true,
            };
        }

        public TGIS_Layer CreateLayer(GeoDatabaseTableToImport table)
        {
            // The Path entry written below comes from FileHelper.MakeRelativePath, applied to the
            // layer file path and the database folder path.
            string relativePath = FileHelper.MakeRelativePath(table.ImportFilePath, _fileInfo.FullName);

            // The writer replaces any existing file at this path and is closed before
            // GisCreateLayer reads the file.
            using (var sw = new StreamWriter(table.ImportFilePath))
            {
                sw.WriteLine("[TatukGIS Layer]");
                sw.WriteLine("Dialect = FILEGDB");
                // A verbatim string, so the backslash is literal; for table ROADS the line reads
                // "Layer =\ROADS".
                sw.WriteLine(@"Layer =\" + table.Name);
                sw.WriteLine(@"Path = " + relativePath);
                sw.WriteLine("Storage = FileGDB");
            }

            // The new layer takes NewName, the catalog Name, as its caption rather than the
            // physical table name.
            return TGIS_Utils.GisCreateLayer(table.NewName, table.ImportFilePath);
        }

        public void Dispose()
        {
            _db?.Dispose();
        }
    }
}
