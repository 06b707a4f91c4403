/*
 * Collects pending field edits for one row of linked data, found by its lookup value and an
 * optional second lookup value, together with the mapping that names the key columns.
 */
using System.Collections.Generic;

namespace PeldeVex.Features.LinkData
{
    public class LinkedDataChanges
    {
        /// <summary>
        /// Captured at creation, so replacing the handler's mapping later does not change records
        /// already made.
        /// </summary>
        public LinkedDataMapping Link { get; }

        public string AdditionalLookupValue { get; }

        public string LookupFieldValue { get; }

        public Dictionary<string, object> Changes { get; set; } = new Dictionary<string, object>();

        public LinkedDataChanges(LinkedDataMapping link, string lookupFieldValue, string additionalLookupValue)
        {
            Link = link;
            LookupFieldValue = lookupFieldValue;
            AdditionalLookupValue = additionalLookupValue;
        }

        public void SetValue(string fieldName, object value)
        {
            // A second value for the same field replaces the first, so only the latest edit is
            // saved.
            Changes[fieldName] = value;
        }
    }
}
