/*
 * Holds one filter condition as bindable state: logical connector, field, operator, value and
 * display flags. Each setter stores a value only when it differs and then raises PropertyChanged
 * with the property name, so bound editors and the owning row control react to real changes only.
 * FieldType drives the read-only IsDateField, and for date fields FieldValue is read through
 * DateTimeString, so both value properties share one backing field. Lookup is a plain
 * auto-property and raises no notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using TatukGIS.NDK;

namespace PeldeVex.Forms.Filter
{
    internal class QueryItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Defaults: a new item joins with "and", is typed String and shows its connector button.
        /// </summary>
        private string _logicalOperator = "and";
        private string _fieldName;
        private string _operator;
        private string _fieldValue;
        private TGIS_FieldType _fieldType = TGIS_FieldType.String;
        private bool _canAdd;
        private bool _canDelete;
        private bool _isDateField;
        private bool _showLogicalOperator = true;

        /// <summary>
        /// Key/value pairs offered as a fixed choice list; when null the row control hides its
        /// choice combo.
        /// </summary>
        public List<KeyValuePair<string, string>> Lookup { get; set; }

        public string DateTimeString
        {
            get
            {
                DateTime fieldValue;

                // A null or unparseable value yields today's date, so the getter never returns an
                // empty string; output uses the current culture's short date format.
                if (!DateTime.TryParse(_fieldValue, out fieldValue))
                {
                    fieldValue = DateTime.Today;
                }

                return fieldValue.ToShortDateString();
            }
            set
            {
                if (this._fieldValue != value)
                {
                    this._fieldValue = value;
                    // Both notifications are raised because DateTimeString and FieldValue read the
                    // same _fieldValue.
                    this.FirePropertyChanged(nameof(DateTimeString));

                    this.FirePropertyChanged(nameof(FieldValue));
                }
            }
        }

        public string LogicalOperator
        {
            get
            {
                return _logicalOperator;
            }
            set
            {
                if (_logicalOperator != value)
                {
                    _logicalOperator = value;
                    FirePropertyChanged("LogicalOperator");
                }
            }
        }

        public string FieldName
        {
            get
            {
                return _fieldName;
            }
            set
            {
                if (_fieldName != value)
                {
                    _fieldName = value;
                    FirePropertyChanged("FieldName");
                }
            }
        }

        public string Operator
        {
            get
            {
                return _operator;
            }
            set
            {
                if (_operator != value)
                {
                    _operator = value;
                    FirePropertyChanged("Operator");
                }
            }
        }

        public string FieldValue
        {
            get
            {
                // For date fields readers get the normalized date string, so an empty stored value
                // reads as today's date.
                if (IsDateField)
                {
                    return DateTimeString;
                }
                return _fieldValue;
            }
            set
            {
                if (_fieldValue != value)
                {
                    _fieldValue = value;
                    FirePropertyChanged("FieldValue");
                }
            }
        }

        public TGIS_FieldType FieldType
        {
            get
            {
                return _fieldType;
            }
            set
            {
                if (_fieldType != value)
                {
                    _fieldType = value;

                    // FieldType is announced before IsDateField is updated, so a FieldType
                    // listener still sees the old IsDateField; only Date sets it true, and
                    // switching from Date to Number sets it false.
                    FirePropertyChanged(nameof(FieldType));
                    this.IsDateField = _fieldType == TGIS_FieldType.Date;
                }
            }
        }

        public bool IsDateField
        {
            get
            {
                return _isDateField;
            }
            // Private setter: changing FieldType is the only way this flag changes.
            private set
            {
                if (_isDateField != value)
                {
                    _isDateField = value;
                    FirePropertyChanged(nameof(IsDateField));
                }
            }
        }

        public bool CanAdd
        {
            get
            {
                return _canAdd;
            }
            set
            {
                if (_canAdd != value)
                {
                    _canAdd = value;
                    FirePropertyChanged("CanAdd");
                }
            }
        }

        public bool CanDelete
        {
            get
            {
                return _canDelete;
            }
            set
            {
                if (_canDelete != value)
                {
                    _canDelete = value;
                    FirePropertyChanged("CanDelete");
                }
            }
        }

        public bool ShowLogicalOperator
        {
            get
            {
                return _showLogicalOperator;
            }
            set
            {
                if (_showLogicalOperator != value)
                {
                    _showLogicalOperator = value;
                    FirePropertyChanged("ShowLogicalOperator");
                }
            }
        }

        private void FirePropertyChanged(string property)
        {
            // With no subscribers this does nothing; handlers run synchronously on the thread that
            // called the setter.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
