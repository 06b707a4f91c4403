/*
 * Holds four field names that tie a layer's records to rows of a linked table, and raises a
 * property-change notification whenever one is set. LinkedField and LinkedAdditionalField name the
 * key columns of the linked table that lookups and updates match on.
 */
using WinCan.WPF;

namespace PeldeVex.Features.LinkData
{
    public class LinkedDataMapping : NotifyBase
    {
        private string _primaryField;
        public string PrimaryField 
        { 
            get => _primaryField;
            set
            {
                _primaryField = value;
                OnPropertyChanged();
            }
        }

        private string _additionalPrimaryField;

        public string AdditionalPrimaryField
        {
            get => _additionalPrimaryField;
            set
            {
                _additionalPrimaryField = value;
                OnPropertyChanged();
            }
        }

        private string _linkedField;
        public string LinkedField
        {
            get => _linkedField;
            set
            {
                _linkedField = value;
                OnPropertyChanged();
            }
        }

        private string _linkedAdditionalField;
        public string LinkedAdditionalField
        {
            get => _linkedAdditionalField;
            set
            {
                _linkedAdditionalField = value;
                OnPropertyChanged();
            }
        }

        public LinkedDataMapping(string primaryField, string additionalPrimaryField, string linkedField, 
            string linkedAdditionalField)
        {
            // The fields are written directly, so no notifications are raised while the mapping is
            // built.
            _primaryField = primaryField;
            _additionalPrimaryField = additionalPrimaryField;
            _linkedField = linkedField;
            _linkedAdditionalField = linkedAdditionalField;
        }
    }
}
