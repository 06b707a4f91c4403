using System.Collections.Generic;
using System.Data;

namespace PeldeVex.Features.LinkData.DataProviders
{
    // Interface, to unify access to the table regardless of its source (Database, Excel, etc.)
    public interface IDataProvider
    {
        /// <summary>
        /// Gets the description of the data source.
        /// </summary>
        string Source { get; }

        /// <summary>
        /// Gets the where data are stored.
        /// </summary>
        DataTable Data { get; }

        /// <summary>
        /// Loads the data from file.
        /// </summary>
        /// <param name="path">The path to the file with data.</param>
        void LoadDataFromFile(string path);

        /// <summary>
        /// Saves the data.
        /// </summary>
        /// <param name="changes">The changes to save.</param>
        void SaveData(IEnumerable<LinkedDataChanges> changes);
    }
}
