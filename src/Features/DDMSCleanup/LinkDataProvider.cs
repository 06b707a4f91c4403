/*
 * Reads and writes rows of a dBASE table named LINKDATA through the ACE OLE DB provider.
 * SetLinkDataFile checks that a chosen file's folder can be queried for that table and, only then,
 * stores the folder in LinkDataFolder. The other methods open a fresh connection for each call, to
 * that folder or to a folder passed in. Rows are keyed by ASSET_REF and travel as LinkDataRowModel
 * objects with every column held as a string.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Windows;

namespace PeldeVex.Features.DDMSCleanup
{
    class LinkDataProvider
    {
        /// <summary>
        /// Folder, not file, holding the LINKDATA table; it is null until SetLinkDataFile succeeds
        /// and again after ClearLinkDataFilePath.
        /// </summary>
        public string LinkDataFolder { get; internal set; }

        public LinkDataRowModel GetLinkedData(string assetNumber, string linkDataPath = null)
        {
            // An explicit path overrides LinkDataFolder. With neither set, the method returns
            // null, which callers must handle apart from the empty row returned when the reference
            // is absent.
            if (linkDataPath == null)
            {
                linkDataPath = LinkDataFolder;
            }
            
            if(linkDataPath == null)
            {
                return null;
            }

            


            // With the dBASE IV extended property the data source is a folder, and a table name
            // refers to a file in it.
            using (var connection = new OleDbConnection($"Provider=Microsoft.ACE.OLEDB.16.0;Data Source={linkDataPath};Extended Properties=dBASE IV"))
            {
                using (var command = connection.CreateCommand())
                {
                    connection.Open();
                    command.CommandText = "SELECT ASSET_REF, PRIREGSTAT, NUM_DOCS, SUPP_REF, ASSET_TYPE, ITEM_TY_CO FROM LINKDATA WHERE ASSET_REF = ?";
                    // OLE DB matches parameters by position, so the name is only a label for the
                    // single ? placeholder.
                    command.Parameters.Add(new OleDbParameter("@assetRef", assetNumber));

                    using (var reader = command.ExecuteReader())
                    {
                        // Only the first matching row is read if several share the reference.
                        if (reader.Read())
                        {
                            var j = 0;
                            // Columns are read in SELECT order; any value that is not a string,
                            // including DBNull, becomes null.
                            var assetRef = reader.GetValue(j++) as string;
                            var priorityStatus = reader.GetValue(j++) as string;
                            var numDocs = reader.GetValue(j++) as string;
                            var suppRef = reader.GetValue(j++) as string;
                            var assetType = reader.GetValue(j++) as string;
                            var itemTyCo = reader.GetValue(j++) as string;

                            return new LinkDataRowModel() 
                            { 
                                ASSET_REF = assetRef, 
                                PRIREGSTAT = priorityStatus, 
                                NUM_DOCS = numDocs, 
                                SUPP_REF = suppRef, 
                                ASSET_TYPE = assetType,
                                ITEM_TY_CO = itemTyCo
                            };
                        }
                        else
                        {
                            // No matching row gives a model whose properties are all null, which
                            // callers test through ASSET_REF.
                            return new LinkDataRowModel();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inserts a row only for a reference not yet present; a duplicate makes it throw before
        /// anything is written.
        /// </summary>
        public void AddLinkedData(LinkDataRowModel assetData, string linkDataPath = null)
        {
            if (linkDataPath == null)
            {
                linkDataPath = LinkDataFolder;
            }

            using (var connection = new OleDbConnection($"Provider=Microsoft.ACE.OLEDB.16.0;Data Source={linkDataPath};Extended Properties=dBASE IV"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT ASSET_REF FROM LINKDATA WHERE ASSET_REF = ?";
                    command.Parameters.Add(new OleDbParameter("@assetRef", assetData.ASSET_REF));

                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            throw new Exception($"Asset {assetData.ASSET_REF} already exists in LINKDATA file");
                        }
                    }
                }
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "INSERT INTO LINKDATA (ASSET_REF, PRIREGSTAT, NUM_DOCS, SUPP_REF, ASSET_TYPE, ITEM_TY_CO) VALUES (?, ?, ?, ?, ?, ?)";
                    command.Parameters.Add(new OleDbParameter("@assetRef", assetData.ASSET_REF));
                    // Null fields are mapped to DBNull.
                    command.Parameters.Add(new OleDbParameter("@priregstat", (object)assetData.PRIREGSTAT ?? DBNull.Value));
                    command.Parameters.Add(new OleDbParameter("@numDocs", (object)assetData.NUM_DOCS ?? DBNull.Value));
                    command.Parameters.Add(new OleDbParameter("@suppRef", (object)assetData.SUPP_REF ?? DBNull.Value));
                    command.Parameters.Add(new OleDbParameter("@assetType", (object)assetData.ASSET_TYPE ?? DBNull.Value));
                    command.Parameters.Add(new OleDbParameter("@itemTyCo", (object)assetData.ITEM_TY_CO ?? DBNull.Value));

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Deletes any row for fromAssetLinkData's reference and, when toAssetLinkData has a
        /// reference, the row for it too. It then inserts fromAssetLinkData with NUM_DOCS replaced
        /// by the sum of both counts, so no row for toAssetLinkData's reference remains.
        /// </summary>
        internal void TransferDocuments(LinkDataRowModel toAssetLinkData, LinkDataRowModel fromAssetLinkData, string linkDataPath)
        {
            if (linkDataPath == null)
            {
                linkDataPath = LinkDataFolder;
            }

            using (var connection = new OleDbConnection($"Provider=Microsoft.ACE.OLEDB.16.0;Data Source={linkDataPath};Extended Properties=dBASE IV"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // Deleting first lets the later insert succeed when a row for this reference
                    // already exists.
                    command.CommandText = "DELETE FROM LINKDATA WHERE ASSET_REF = ?";
                    command.Parameters.Add(new OleDbParameter("@assetRef", fromAssetLinkData.ASSET_REF));

                    command.ExecuteNonQuery();
                }

                // A null reference marks a model read for an asset with no row, so there is
                // nothing to delete.
                if (toAssetLinkData.ASSET_REF != null)
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "DELETE FROM LINKDATA WHERE ASSET_REF = ?";
                        command.Parameters.Add(new OleDbParameter("@assetRef", toAssetLinkData.ASSET_REF));

                        command.ExecuteNonQuery();
                    }
                }

                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "INSERT INTO LINKDATA (ASSET_REF, PRIREGSTAT, NUM_DOCS, SUPP_REF, ASSET_TYPE, ITEM_TY_CO) VALUES (?, ?, ?, ?, ?, ?)";
                    command.Parameters.Add(new OleDbParameter("@assetRef", fromAssetLinkData.ASSET_REF));
                    command.Parameters.Add(new OleDbParameter("@priregstat", (object)fromAssetLinkData.PRIREGSTAT ?? DBNull.Value));
                    // The stored count is the sum of both rows' counts, not either one alone.
                    command.Parameters.Add(new OleDbParameter("@numDocs", GetNewDocNum(fromAssetLinkData?.NUM_DOCS, toAssetLinkData?.NUM_DOCS)));
                    command.Parameters.Add(new OleDbParameter("@suppRef", (object)fromAssetLinkData.SUPP_REF ?? DBNull.Value));
                    command.Parameters.Add(new OleDbParameter("@assetType", (object)fromAssetLinkData.ASSET_TYPE ?? DBNull.Value));
                    command.Parameters.Add(new OleDbParameter("@itemTyCo", (object)fromAssetLinkData.ITEM_TY_CO ?? DBNull.Value));

                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Counts are text, and a null, empty or unparsable value counts as 0; so "3" and "2" give
        /// "5", and "3" and "x" give "3".
        /// </summary>
        private string GetNewDocNum(string docs1, string docs2)
        {
            int.TryParse(docs1 ?? "0", out var doc1Num);
            int.TryParse(docs2 ?? "0", out var doc2Num);
            return (doc1Num + doc2Num).ToString();
        }

        /// <summary>
        /// Removes every row with the given reference; nothing changes when there is none.
        /// </summary>
        public void DeleteLinkedData(string assetNum, string linkDataPath = null)
        {
            if (linkDataPath == null)
            {
                linkDataPath = LinkDataFolder;
            }

            using (var connection = new OleDbConnection($"Provider=Microsoft.ACE.OLEDB.16.0;Data Source={linkDataPath};Extended Properties=dBASE IV"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "DELETE FROM LINKDATA WHERE ASSET_REF = ?";
                    command.Parameters.Add(new OleDbParameter("@assetRef", assetNum));
                    command.ExecuteNonQuery();
                }
            }

        }

        /// <summary>
        /// Checks if selected file is linkDataFile by
        /// sets LinkDataFolder to selected path
        /// </summary>
        internal bool SetLinkDataFile(string fileName)
        {
            // Cleared first so that a failed check leaves no folder set.
            LinkDataFolder = null;

            var fileInfo = new FileInfo(fileName);
            if(!fileInfo.Exists)
            {
                MessageBox.Show("Can't find selected file. Operation aborted.");
                return false;
            }

            try
            {
                // Only the folder is used: the chosen file name does not pick the table, which is
                // always LINKDATA.
                using (var connection = new OleDbConnection($"Provider=Microsoft.ACE.OLEDB.16.0;Data Source={fileInfo.DirectoryName};Extended Properties=dBASE IV"))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        // Querying these three columns tests that the folder holds a LINKDATA
                        // table with them; any failure to open or read is caught below.
                        command.CommandText = $"SELECT TOP 1 ASSET_REF, PRIREGSTAT, NUM_DOCS FROM LINKDATA";

                        var reader = command.ExecuteReader();
                        reader.Read();
                        reader.Close();
                    }
                }
            }
            catch
            {
                MessageBox.Show("Selected file is not linkData file or it's corrupted.");
                return false;
            }

            LinkDataFolder = fileInfo.DirectoryName;

            return true;
        }

        internal void ClearLinkDataFilePath()
        {
            LinkDataFolder = null;
        }
    }    
}
