/*
 * Adapts the import to SQL Server through OLE DB and ADO. ConstructConnectionString builds the
 * server part, and ExtendConnectionString later appends the database. GetGeoDatabasesNames lists
 * the databases that hold a GDB_Items table. GetTableImport turns an item identity into an import
 * row that points at a temporary .ttkls file.
 */
using ADODB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace PeldeVex.Integration.GeoDatabase
{
    internal class MSSqlConnector : ISqlConnector
    {
        public GeoDatabaseTableToImport GetTableImport(ImportLayerIdentity layerIdentity)
        {
            // Both names are split on dots. For PhysicalName "db.dbo.Roads", Name becomes "Roads",
            // the file becomes Roads.ttkls in the temp folder, and LayerName becomes
            // "Roads;dbo;db".
            var names = layerIdentity.PhysicalName.Split('.');
            var namesNew = layerIdentity.Name.Split('.');
            return new GeoDatabaseTableToImport()
            {
                Name = names.Last(),
                NewName = namesNew.Last(),
                ImportFilePath = Path.Combine(Path.GetTempPath(), names.Last() + ".ttkls"),
                Import = true,
                LayerName = string.Join(";", names.Reverse())
            };
        }

        public string GetDialectName()
        {
            return "MSSQL";
        }

        public string ConstructConnectionString(string server, bool useCredentials, string username, string password)
        {
            var sb = new StringBuilder("Provider=SQLOLEDB;");
            // Data Source is left out when the server is blank.
            if (!string.IsNullOrWhiteSpace(server)) sb.Append("Data Source=").Append(server).Append(';');
            if (useCredentials)
                sb.Append("User Id=").Append(username)
                    .Append(";Password=").Append(password).Append(';');
            else
                sb.Append("Integrated Security=SSPI;Persist Security Info=False;");
            // The string always ends with ';', and ExtendConnectionString depends on that because
            // it appends without a separator.
            return sb.ToString();
        }

        public string ExtendConnectionString(string connectionString, string databaseName)
        {
            return connectionString + "Initial Catalog=" + databaseName;
        }

        public IReadOnlyList<string> GetGeoDatabasesNames(Connection connection)
        {
            var result = new List<string>();
            var recordSet = new Recordset();
            // Reads every database name on the server first, then probes each one separately.
            recordSet.Open("SELECT name FROM master.dbo.sysdatabases", connection, CursorTypeEnum.adOpenUnspecified,
                LockTypeEnum.adLockUnspecified);

            var dbs = new List<string>();
            while (!recordSet.EOF)
            {
                var name = recordSet.Fields["name"].Value;
                dbs.Add(name);
                recordSet.MoveNext();
            }

            recordSet.Close();
            dbs.ForEach(delegate(string db)
            {
                recordSet = new Recordset();
                try
                {
                    // The name is bracket-quoted with ']' doubled, so names holding brackets still
                    // form one identifier. The query returns 1 when the database has a GDB_Items
                    // table.
                    recordSet.Open("SELECT IIF (EXISTS (SELECT * FROM [" + db.Replace("]", "]]") +
                                   "].INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'GDB_Items'), 1, 0)", connection,
                        CursorTypeEnum.adOpenUnspecified,
                        LockTypeEnum.adLockUnspecified);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    // A database the login cannot open, or one that is offline, is skipped.
                    return;
                }

                if (recordSet.Fields[0].Value == 1)
                {
                    result.Add(db);
                }

                recordSet.Close();
            });
            return result;
        }
    }
}
