using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TatukGIS.NDK;

namespace PeldeVex.Integration.GeoDatabase
{
    /// <summary>
    /// Disposing releases the database connection opened by EstablishConnection.
    /// </summary>
    interface IGeoDatabaseImporter : IDisposable
    {
        /// <summary>
        /// Creates a new connection to the database.
        /// </summary>
        /// <returns>True if the connection is successfully established, otherwise false</returns>
        bool EstablishConnection(Form parentForm);

        /// <summary>
        /// Gets the information about all importable tables in the database.
        /// </summary>
        /// <returns>The list of tables provided with import information</returns>
        IReadOnlyList<GeoDatabaseTableToImport> GetImportTables();

        /// <summary>
        /// Creates a new TatukGIS Layer from the table provided.
        /// </summary>
        /// <param name="table">Information about the table from GeoDatabase</param>
        /// <returns>The new layer with the information from the table</returns>
        TGIS_Layer CreateLayer(GeoDatabaseTableToImport table);
    }
}
