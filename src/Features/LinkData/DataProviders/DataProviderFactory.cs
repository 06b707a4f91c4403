/*
 * Picks an IDataProvider implementation from a file's extension, using a table that maps each
 * supported extension to a constructor call.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PeldeVex.Features.LinkData.DataProviders
{
    internal static class DataProviderFactory
    {
        internal static IDataProvider Create(string stringPath) 
        {
            // The leading dot is removed and the text lowercased, so "Pipes.DBF" maps to the "dbf"
            // key; a path without an extension gives an empty key and ends in the exception below.
            string extension = Path.GetExtension(stringPath).TrimStart('.').ToLower();
            if (_map.ContainsKey(extension))
            {
                return _map[extension](stringPath);
            }
            throw new NotSupportedException("File type not supported.");
        }

        private static Dictionary<string, Func<string, IDataProvider>> _map = new Dictionary<string, Func<string, IDataProvider>>
        {
            { "dbf", filePath => new DbfDataProvider(filePath) },
        };
    }
}
