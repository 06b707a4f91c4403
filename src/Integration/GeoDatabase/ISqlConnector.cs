using System.Collections.Generic;

namespace PeldeVex.Integration.GeoDatabase
{
    /// <summary>
    /// Each implementation handles one SQL dialect, named by GetDialectName.
    /// </summary>
    internal interface ISqlConnector
    {
        /// <summary>
        /// Gets the info about the table from datbase by layer identity.
        /// </summary>
        /// <param name="layerIdentity">The layer identity.</param>
        /// <returns>Return <see cref="GeoDatabaseTableToImport"/> or null if not found.</returns>
        GeoDatabaseTableToImport GetTableImport(ImportLayerIdentity layerIdentity);

        /// <summary>
        /// Gets the dialect name of this SQL connector.
        /// </summary>
        /// <returns></returns>
        string GetDialectName();

        /// <summary>
        /// Constructs connection string for the SQL connector.
        /// </summary>
        /// <param name="server">The server name</param>
        /// <param name="useCredentials">True in case of using username in password for connection string</param>
        /// <param name="username">The used name</param>
        /// <param name="password">The password</param>
        /// <returns>New connection string customized for the SQL connector.</returns>
        string ConstructConnectionString(string server, bool useCredentials, string username, string password);

        /// <summary>
        /// Adds the database name to a string from ConstructConnectionString, once a database has
        /// been chosen.
        /// </summary>
        string ExtendConnectionString(string connectionString, string databaseName);

        /// <summary>
        /// Takes an already opened ADO connection.
        /// </summary>
        IReadOnlyList<string> GetGeoDatabasesNames(ADODB.Connection connection);
    }
}
