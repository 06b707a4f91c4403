/*
 * Imports SQL Server geodatabase layers into TatukGIS. EstablishConnection must run first: it gets
 * a connection string from a dialog and opens the ADO connection that the other methods use.
 * GetImportTables reads GDB_ITEMS and maps each usable item to an import row. CreateLayer writes a
 * .ttkls descriptor at the row's path and opens it as a TatukGIS layer. Dispose closes the
 * connection if one was opened.
 */
using ADODB;
using CDLAB.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Integration.GeoDatabase
{
    internal class SQLImporter : IGeoDatabaseImporter, IDisposable
    {
        private ISqlConnector _sqlConnector = new MSSqlConnector();
        private string _connectionString;
        private Connection _connection;

        /// <summary>
        /// Storage kinds are tried in this order when creating a layer.
        /// </summary>
        private static readonly string[] STORAGES = new string[]
        {
            "SdeBinary", "Katmai", "SdeRaster",
            "Native", "OracleGeoraster", "OracleSpatial", "OpenGisBlob", "OpenGisNormalized", "OpenGisWkt",
            "PostGIS", "GeoMedia", "PersonalGdb", "SdeOgcWkkb", "PixelStore2", "SpatialWare", "DB2SpatialExtender",
            "IfxSpatialDataBlade"
        };

        public bool EstablishConnection(Form parentForm)
        {
            using (var ansiDlg = new GeoDatabaseImportSqlDialog(parentForm, _sqlConnector))
            {
                if (ansiDlg.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                _connectionString = ansiDlg.ConnectionString;

                _connection = new Connection();
                // Open can throw; in that case the method does not return true.
                _connection.Open(_connectionString);

                return true;
            }
        }

        public IReadOnlyList<GeoDatabaseTableToImport> GetImportTables()
        {
            return GetShapesTablesNames().Select(_sqlConnector.GetTableImport).ToList();
        }

        public TGIS_Layer CreateLayer(GeoDatabaseTableToImport table)
        {
            TGIS_Layer _tatukLayer = null;
            foreach (var x in STORAGES)
            {
                // Creation is tried only while no layer exists yet. After the first non-null
                // result, the remaining storages are skipped and that layer is returned.
                if (_tatukLayer == null)
                {
                    // Each attempt rewrites the same file with the next storage value.
                    CreateTtklsFile(table, x);
                    _tatukLayer = TGIS_Utils.GisCreateLayer(table.NewName, table.ImportFilePath);
                }
            }

            return _tatukLayer;
        }

        /// <summary>
        /// Gets Layers to import
        /// </summary>
        /// <returns>List of ShapeLayers to Import</returns>
        private IReadOnlyList<ImportLayerIdentity> GetShapesTablesNames()
        {
            // Items without a path or a physical name are dropped.
            return GetLayers().Where(r => !string.IsNullOrEmpty(r.Path) && !string.IsNullOrEmpty(r.PhysicalName))
                .ToList();
        }

        /// <summary>
        /// Layers in GeoDatabase
        /// </summary>
        private IEnumerable<ImportLayerIdentity> GetLayers()
        {
            // The iterator is lazy: the query runs when enumeration starts, and the recordset
            // closes only if enumeration runs to the end, as ToList makes it do.
            var gItems = new Recordset();
            gItems.Open("SELECT * FROM GDB_ITEMS", _connection, CursorTypeEnum.adOpenUnspecified,
                LockTypeEnum.adLockUnspecified);
            while (!gItems.EOF)
            {
                yield return new ImportLayerIdentity(gItems.Fields["PhysicalName"].Value as string,
                    gItems.Fields["Name"].Value as string,
                    gItems.Fields["Path"].Value as string);
                gItems.MoveNext();
            }

            gItems.Close();
        }

        private void CreateTtklsFile(GeoDatabaseTableToImport table, string storage)
        {
            // Any existing file at the path is overwritten.
            using (var sw = new StreamWriter(table.ImportFilePath))
            {
                sw.WriteLine("[TatukGIS Layer]");
                // The full connection string goes into the file, so TatukGIS opens the same source
                // as the importer.
                sw.WriteLine(@"ADO = " + _connectionString);
                sw.WriteLine("Dialect = " + _sqlConnector.GetDialectName());
                sw.WriteLine(@"Layer = " + table.LayerName);
                sw.WriteLine(@"Storage = " + storage);
            }
        }

        public void Dispose()
        {
            // The connection is null if EstablishConnection never opened one.
            _connection?.Close();
        }
    }
}
