/*
 * Hosts one condition row of the query form: field, operator and value editors bound through
 * queryItemBindingSource to a single QueryItem, plus buttons that edit the parent form's
 * SelectQuery list. Data flows both ways: the editors write into the item as they change, and the
 * item's PropertyChanged events drive UpdateButtons, which shows or hides the buttons and picks
 * the visible value editor. Choosing a field copies that field's type and lookup list from
 * parentForm.QueryFields into the item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CDLAB.Core;
using CDLAB.WinCan.Database;

using TatukGIS.NDK;

namespace PeldeVex.Forms.Filter
{
    internal partial class QueryFormItemControl : UserControl
    {
        const string CLASS_NAME = "WinCanMapVX.Forms.Filter.QueryFormItemControl";

        private QueryForm parentForm;

        private QueryItem item;

        public QueryFormItemControl()
        {
            InitializeComponent();
        }

        public QueryFormItemControl(QueryForm parent, QueryItem item)
        {
            InitializeComponent();

            this.DisableContextMenu();

            this.item = item;
            this.parentForm = parent;
            this.cbField.DataSource = parent.QueryFields;
            // Wrapping QueryOperators in a new BindingSource gives this row's operator combo a
            // current position of its own instead of one shared with other rows using the same
            // list.
            this.cbOperator.DataSource = new BindingSource(parent.QueryOperators, null);
            // The combo lists are assigned before the binding source receives the item, so the
            // bound FieldName and Operator can be matched against entries that already exist.
            this.queryItemBindingSource.DataSource = item;
            this.item.PropertyChanged += Item_PropertyChanged;
            this.tbFieldValue.KeyPress += TbFieldValue_KeyPress;
        }

        /// <summary>
        /// One empty ContextMenu is shared by all five editors, so right-clicking them shows no
        /// entries instead of the default menus.
        /// </summary>
        private void DisableContextMenu()
        {
            ContextMenu blankMenu = new ContextMenu();
            this.cbField.ContextMenu = blankMenu;
            this.cbOperator.ContextMenu = blankMenu;
            this.cbValue.ContextMenu = blankMenu;
            this.dateEditor.ContextMenu = blankMenu;
            this.tbFieldValue.ContextMenu= blankMenu;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CanAdd"
                || e.PropertyName == "CanDelete"
                || e.PropertyName == "LogicalOperator"
                || e.PropertyName == "ShowLogicalOperator"
                || e.PropertyName == "IsDateField")
            {
                this.UpdateButtons();
            }
            else if (e.PropertyName == "FieldName")
            {
                // A blank field falls back to String type; in the else branch First throws if no
                // entry in QueryFields has that code.
                if (string.IsNullOrWhiteSpace(item.FieldName))
                {
                    item.FieldType = TGIS_FieldType.String;
                    cbValue.DataSource = null;
                }
                else
                {
                    FieldItem field = parentForm.QueryFields.First(x => x.Code == item.FieldName);

                    // Setting FieldType can raise FieldType and IsDateField inside this handler,
                    // so UpdateButtons may already run before Lookup is assigned.
                    item.FieldType = field.DataType;
                    item.Lookup = field.Lookup;
                }

                // Lookup raises no event, so this final call is what refreshes cbValue after a
                // field change.
                this.UpdateButtons();
            }
        }

        private void TbFieldValue_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only key char 0x16 together with the "in" operator is intercepted; Handled keeps the
            // text box from inserting the character, and every other key gets default handling.
            if ((e.KeyChar == 0x16) && (item.Operator == "in"))
            {
                PasteInCondition();

                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Builds an IN list from clipboard text split on line breaks and tabs, with empty parts
        /// dropped.
        /// </summary>
        private void PasteInCondition()
        {
            var split = Clipboard.GetText().Split(new string[] { "\r\n", "\t" }, StringSplitOptions.RemoveEmptyEntries);

            // Fewer than two parts means there is no list, so the unsplit clipboard text is used
            // as is.
            if (split.Length < 2)
            {
                item.FieldValue = Clipboard.GetText();
                return;
            }

            // Example: lines A and O'B give 'A','O''B' for a String field; for other types, 1 tab
            // 2 gives 1,2 without quotes.
            if (item.FieldType == TGIS_FieldType.String)
            {
                item.FieldValue = "'" + string.Join("','", split.Select(s => s.Replace("'", "''"))) + "'";
            }
            else
            {
                item.FieldValue = string.Join(",", split) ?? "";
            }
        }

        /// <summary>
        /// cbValue and tbFieldValue sit at the same spot above dateEditor in the z-order, since
        /// controls added earlier are on top; hiding tbFieldValue for date fields reveals the
        /// picker, and a non-null Lookup shows cbValue over both.
        /// </summary>
        private void UpdateButtons()
        {
            this.btnAdd.Visible = item.CanAdd;
            this.btnRemove.Visible = item.CanDelete;
            this.btnLogicalOperator.Visible = item.ShowLogicalOperator;
            this.btnLogicalOperator.Text = (item.LogicalOperator == "or"
                        ? Translation.Txt(CLASS_NAME, "logicalOrTranslation", "OR")
                        : Translation.Txt(CLASS_NAME, "logicalAndTranslation", "AND"));

            this.cbValue.DataSource = item.Lookup;
            this.cbValue.Visible = item.Lookup != null;

            if (item.IsDateField)
            {
                tbFieldValue.Visible = false;
            }
            else
            {
                tbFieldValue.Visible = true;
            }
        }

        private void BtnOperator_Click(object sender, System.EventArgs e)
        {
            // Toggles between "and" and "or"; any other value becomes "and", and the item's event
            // then relabels the button through UpdateButtons.
            if (this.item.LogicalOperator == "and")
            {
                this.item.LogicalOperator = "or";
            }
            else
            {
                this.item.LogicalOperator = "and";
            }
        }

        private void BtnRemove_Click(object sender, System.EventArgs e)
        {
            this.parentForm.SelectQuery.Remove(item);
        }

        private void BtnAdd_Click(object sender, System.EventArgs e)
        {
            // Inserts a fresh QueryItem directly after this row's item; if IndexOf returns -1 the
            // new item goes to position 0.
            int index = this.parentForm.SelectQuery.IndexOf(item);
            this.parentForm.SelectQuery.Insert(index + 1, new QueryItem());
        }
    }
}
