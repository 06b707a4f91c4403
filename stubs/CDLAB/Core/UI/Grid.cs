// Stand-in for the maker's SDK (CDLAB): grid row models and column descriptions, a binding list that shows each column through its row model, and a CSV writer.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using CDLAB.Core.UI.Model;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace CDLAB.Core.UI.Model
{
    /// <summary>
    /// GridModelBindingList gives a bound grid one property descriptor per visible column. Each
    /// descriptor reads and writes the cell through the row model's GetValue and SetValue, and
    /// counts as read-only when the column is read-only or when the list's ForceReadOnly switch is
    /// set. UpdateColumns sets that switch from the config and rebinds the same data source so the
    /// grid picks up the new descriptors. AddRange and ReplaceWith hold back change events while
    /// filling and raise a single reset afterwards. CsvWriter separates values with semicolons and
    /// quotes any value holding a semicolon, quote or line break, doubling the inner quotes.
    /// </summary>
    public interface IBaseGridRowModel
    {
        object DataObject { get; }

        bool IsClone { get; }

        object GetValue(CDLAB.Core.UI.Infrastructure.GridColumnInfo column);

        void SetValue(CDLAB.Core.UI.Infrastructure.GridColumnInfo column, object value);

        void Invalidate();

        void Update(object dataObject);
    }
}

namespace CDLAB.Core.UI.Infrastructure
{
    public class GridColumnInfo
    {
        public string BoundColumn { get; set; }

        public string Caption { get; set; }

        public Type DBType { get; set; }

        public bool ReadOnly { get; set; }

        public bool Visible { get; set; }

        public int Width { get; set; }

        public int Ordinal { get; set; }

        public ValueList ValueList { get; set; }
    }

    public static class GridRowModelPermissions
    {
        public const int AlwaysEnabled = -1;
    }

    public class GridConfig
    {
        public object ApplicationConfig { get; set; }

        public IEnumerable<GridColumnInfo> Columns { get; set; }

        public bool ForceReadOnly { get; set; }

        public bool ShowRowNumbersInsteadOfSortOrder { get; set; }

        public int UserPermissions { get; set; }
    }

    /// Rows of one model type; the grid sees one property per column, read and written through the row model.
    internal interface IReadOnlySwitch
    {
        bool ForceReadOnly { get; set; }
    }

    public class GridModelBindingList<T> : BindingList<T>, ITypedList, IReadOnlySwitch where T : IBaseGridRowModel
    {
        public GridModelBindingList(IEnumerable<GridColumnInfo> columns)
        {
            Columns = columns.ToList();
        }

        public IEnumerable<GridColumnInfo> Columns { get; private set; }

        bool IReadOnlySwitch.ForceReadOnly { get; set; }

        public void AddRange(IEnumerable<T> items)
        {
            RaiseListChangedEvents = false;
            foreach (var item in items)
            {
                Add(item);
            }

            RaiseListChangedEvents = true;
            ResetBindings();
        }

        public void ReplaceWith(List<T> items, bool keepSelection)
        {
            RaiseListChangedEvents = false;
            ClearItems();
            RaiseListChangedEvents = true;
            AddRange(items);
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return new PropertyDescriptorCollection(Columns.Where(c => c.Visible).Select(c => (PropertyDescriptor)new ColumnDescriptor(c, this)).ToArray());
        }

        public string GetListName(PropertyDescriptor[] listAccessors) => typeof(T).Name;

        private class ColumnDescriptor : PropertyDescriptor
        {
            private readonly GridColumnInfo column;
            private readonly GridModelBindingList<T> owner;

            public ColumnDescriptor(GridColumnInfo column, GridModelBindingList<T> owner) : base(column.BoundColumn, null)
            {
                this.column = column;
                this.owner = owner;
            }

            public override string DisplayName => column.Caption ?? column.BoundColumn;

            public override Type ComponentType => typeof(T);

            public override bool IsReadOnly => column.ReadOnly || ((IReadOnlySwitch)owner).ForceReadOnly;

            public override Type PropertyType => column.DBType ?? typeof(object);

            public override bool CanResetValue(object component) => false;

            public override object GetValue(object component) => ((T)component).GetValue(column);

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value) => ((T)component).SetValue(column, value);

            public override bool ShouldSerializeValue(object component) => false;
        }
    }

    public static class GridExtensions
    {
        public static void UpdateGridLayout(this UltraGrid grid)
        {
            grid.Refresh();
        }

        public static void UpdateColumns(this UltraGrid grid, GridConfig config)
        {
            var dataSource = grid.DataSource;
            if (dataSource is IReadOnlySwitch list)
            {
                list.ForceReadOnly = config.ForceReadOnly;
            }

            grid.DataSource = null;
            grid.DataSource = dataSource;
        }
    }

    public enum ValidationResultFlags
    {
        None,
        Warning,
        Error
    }

    public class ValidationResultRow : IBaseGridRowModel
    {
        public string LayerName { get; set; }

        public ValidationResultFlags Level { get; set; }

        public string Description { get; set; }

        public string Comment { get; set; }

        public string ExternalId { get; set; }

        public long RuleId { get; set; }

        public int Uid { get; set; }

        public object DataObject => this;

        public bool IsClone => false;

        public object GetValue(GridColumnInfo column) => GetType().GetProperty(column.BoundColumn)?.GetValue(this);

        public void SetValue(GridColumnInfo column, object value)
        {
        }

        public void Invalidate()
        {
        }

        public void Update(object dataObject)
        {
        }
    }

    public class CsvWriter : IDisposable
    {
        private readonly StreamWriter writer;

        public CsvWriter(string fileName)
        {
            writer = new StreamWriter(fileName);
        }

        public void WriteHeader(string[] captions) => WriteLine(captions);

        public void WriteValues(IEnumerable<object> values) => WriteLine(values);

        public void Dispose() => writer.Dispose();

        private void WriteLine(IEnumerable<object> values)
        {
            writer.WriteLine(string.Join(";", values.Select(v => Quote(Convert.ToString(v)))));
        }

        private static string Quote(string value)
        {
            value = value ?? string.Empty;
            return value.IndexOfAny(new[] { ';', '"', '\n', '\r' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
