/*
 * Reads and writes a dBASE table through the ACE OLE DB provider, working on a copy of the file.
 * Each load or save copies the source into a hidden TEMP folder beside it, queries or updates that
 * copy and deletes it afterwards. A save then copies the edited file back over the source. Data
 * holds the DataTable from the last load or save, so callers see saved values without reloading.
 * The constructor only checks that the file exists, so LoadDataFromFile must run before Data holds
 * anything.
 */
using CDLAB.Core.Logs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;

namespace PeldeVex.Features.LinkData.DataProviders
{
    public class DbfDataProvider : IDataProvider
    {
        /// <summary>
        /// Set by the constructor and by each load; saves write back to this path.
        /// </summary>
        public string Source { get; private set; }

        /// <summary>
        /// Stays null until a query returns at least one table.
        /// </summary>
        private DataTable _table;
        public DataTable Data { 
            get { return _table; } 
        }

        private ILogger _logger = Logger.Get("DbfDataProvider", VXComponent.Map);

        public DbfDataProvider(string filePath) 
        {
            ValidateFile(filePath);
            Source = filePath;
        }

        public void LoadDataFromFile(string path)
        {
            ValidateFile(path);

            Source = path;
            // The query runs against the copy, not against the source file.
            var tempFileName = CreateTempFileName(path);
            string connectionString = GetConnectionString(tempFileName);

            var dataSet = new DataSet();
            try
            {
                using (var connection = new OleDbConnection(connectionString))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        var filenameWithoutExtension = Path.GetFileNameWithoutExtension(tempFileName);
                        // The table name is the copy's file name without extension, because the
                        // connection's data source is the folder.
                        command.CommandText = $"SELECT * FROM [" + filenameWithoutExtension + "]";
                        OleDbDataAdapter dataAdapter = new OleDbDataAdapter(command);
                        dataAdapter.Fill(dataSet);
                        if (dataSet.Tables.Count > 0)
                        {
                            _table = dataSet.Tables[0];
                        }
                    }
                }
            }
            finally
            {
                // Runs even when the query fails, so the copy does not remain behind.
                DeleteTempFiles(tempFileName);
            }
        }

        /// <summary>
        /// Applies every pending change as one UPDATE each on a temp copy, reloads Data from that
        /// copy and then overwrites Source with it. Source is only replaced after all updates and
        /// the reload succeed, and any failure is rethrown as a DataException.
        /// </summary>
        public void SaveData(IEnumerable<LinkedDataChanges> changes)
        {
            string tempFileName = null;
            try
            {
                tempFileName = CreateTempFileName(Source);
                var connectionString = GetConnectionString(tempFileName);
                var tableName = Path.GetFileNameWithoutExtension(tempFileName);
                using (var connection = new OleDbConnection(connectionString))
                {
                    connection.Open();
                    foreach (var change in changes)
                    {
                        var additionalField = change.Link.LinkedAdditionalField;
                        var additionalValue = change.AdditionalLookupValue;

                        var linkedField = change.Link.LinkedField;
                        var linkedValue = change.LookupFieldValue;

                        // Changes is enumerated for both the SET list and the values, so
                        // placeholders and values line up. Example: Changes {DEPTH: 2.5, MAT: PVC}
                        // with key MH1 and LinkedField ID give "UPDATE [t] SET DEPTH = ?, MAT = ?
                        // WHERE ID = ?;" with values "2.5", "PVC", "MH1".
                        var changeList = string.Join(", ", change.Changes.Select(x => string.Format("{0} = ?", x.Key)));
                        // Every value is sent as its string form.
                        var parameters = change.Changes.Select(x => (object)Convert.ToString(x.Value)).ToList();
                        // The lookup value follows the SET values; a null key is sent as an empty
                        // string.
                        parameters.Add(linkedValue ?? string.Empty);

                        string command;
                        if (string.IsNullOrEmpty(additionalValue))
                        {
                            command = $"UPDATE [{tableName}] SET {changeList} WHERE {linkedField} = ?;";
                        }
                        else
                        {
                            command = $"UPDATE [{tableName}] SET {changeList} WHERE {linkedField} = ? AND {additionalField} = ?;";
                            // Added last to match the final placeholder.
                            parameters.Add(additionalValue);
                        }
                        SaveData(connection, command, parameters);
                    }
                    // Rereads the table over the same connection so Data shows the saved rows.
                    UpdateTable(connection, tableName);
                }
                File.Copy(tempFileName, Source, true);
            }
            catch (Exception ex)
            {
                throw new DataException("Error saving data to dbf", ex);
            }
            finally
            {
                // tempFileName is null if creating the copy failed; File.Exists returns false for
                // null, so cleanup returns early.
                DeleteTempFiles(tempFileName);
            }
        }

        private void SaveData(OleDbConnection dbConnection, string command, IEnumerable<object> parameters)
        {
            using (var dbCommand = dbConnection.CreateCommand())
            {
                dbCommand.CommandText = command;
                foreach (var parameter in parameters)
                {
                    // OLE DB placeholders are positional, so the parameter name plays no part and
                    // only the order of adding counts.
                    dbCommand.Parameters.AddWithValue("?", parameter);
                }
                dbCommand.ExecuteNonQuery();
            }
        }

        private void UpdateTable(OleDbConnection dbConnection, string tableName)
        {
            using (var dbCommand = dbConnection.CreateCommand())
            {
                var dataSet = new DataSet();
                dbCommand.CommandText = $"SELECT * FROM [" + tableName + "]";
                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(dbCommand);
                dataAdapter.Fill(dataSet);
                if (dataSet.Tables.Count > 0)
                {
                    _table = dataSet.Tables[0];
                }
            }
        }

        private void ValidateFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException($"File {filePath} does not exist");
            }
        }

        private string CreateTempFileName(string source)
        {
            // The copy lives in a TEMP subfolder of the source's own folder.
            var path = Path.Combine(Path.GetDirectoryName(source), "TEMP");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
                Directory.CreateDirectory(path).Attributes |= FileAttributes.Hidden;
            }
            var extension = Path.GetExtension(source);
            var fileName = Path.GetFileNameWithoutExtension(source);
            // The name is cut to eight characters, e.g. "manholes_north.dbf" becomes
            // "TEMP\manholes.dbf" and the table [manholes].
            if (fileName.Length > 8)
            {
                fileName = fileName.Substring(0, 8);
            }
            var tempFileName = Path.Combine(path, fileName + extension);
            // The copy is always refreshed from the source, so the current file is what gets read.
            File.Copy(source, tempFileName, true);
            return tempFileName;
        }

        private void DeleteTempFiles(string fileName)
        {
            try
            {
                if (!File.Exists(fileName)) { return; }
                File.Delete(fileName);
                var directory = Path.GetDirectoryName(fileName);
                // The folder is removed only once no files remain in it.
                if (Directory.GetFiles(directory).Length == 0)
                {
                    Directory.Delete(directory);
                }
            }
            catch (Exception ex)
            {
                // Cleanup errors are logged rather than thrown, so they do not replace the result
                // or exception of the load or save.
                _logger.Exception(ex, "");
            }
        }

        private string GetConnectionString(string filePath)
        {
            var folderName = Path.GetDirectoryName(filePath);
            // Data Source is a folder; the dBASE IV driver treats each file in it as a table.
            var connectionString = $"Provider=Microsoft.ACE.OLEDB.16.0;Data Source={folderName};Extended Properties=dBASE IV; User ID=Admin;";
            return connectionString;
        }
    }
}
