/*
 * Owns the data provider for one linked file and the list of pending edits for it. The constructor
 * picks a provider by extension and loads the file at once. UpdateValueWithoutSaving records an
 * edit and mirrors it into the loaded table, and Save hands every recorded edit to the provider.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PeldeVex.Features.LinkData.DataProviders;

namespace PeldeVex.Features.LinkData
{
    internal class LinkedDataHandler
    {
        /// <summary>
        /// Must be set before UpdateValueWithoutSaving, which reads its field names.
        /// </summary>
        public LinkedDataMapping Link { get; set; } = null;

        public IDataProvider DataProvider { get; }

        private List<LinkedDataChanges> _changes = new List<LinkedDataChanges>();

        public LinkedDataHandler(string filePath)
        {
            var dataProvider = DataProviderFactory.Create(filePath);
            DataProvider = dataProvider;
            DataProvider.LoadDataFromFile(filePath);
        }

        public void Save()
        {
            // The list is not cleared here, so a later save sends the same updates again along
            // with any new ones.
            DataProvider.SaveData(_changes);
        }

        public void UpdateValueWithoutSaving(string lookupFieldValue, string additionalLookupValue, string fieldName, object newValue)
        {
            // Keeps one record per key pair; null and empty additional values compare as different
            // strings, so they get separate records.
            var change = _changes.FirstOrDefault(c => c.AdditionalLookupValue == additionalLookupValue && c.LookupFieldValue == lookupFieldValue);
            if (change == null)
            {
                change = new LinkedDataChanges(Link, lookupFieldValue, additionalLookupValue);
                _changes.Add(change);
            }
            change.SetValue(fieldName, newValue);
            if (string.IsNullOrEmpty(additionalLookupValue))
            {
                // Link must be set before any update; a null cell in the key column never matches.
                DataProvider.Data.AsEnumerable().FirstOrDefault(r => string.Equals(r.Field<string>(Link.LinkedField), lookupFieldValue))?.SetField(fieldName, newValue);
            }
            else
            {
                // Only the first row matching both key columns is changed; if none matches, the
                // edit is still recorded for saving.
                DataProvider.Data.AsEnumerable().FirstOrDefault(r => string.Equals(r.Field<string>(Link.LinkedField), lookupFieldValue) && string.Equals(r.Field<string>(Link.LinkedAdditionalField), additionalLookupValue))?.SetField(fieldName, newValue);
            }
        }
    }
}
