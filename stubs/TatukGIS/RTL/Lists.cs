// Stand-in for the TatukGIS GIS engine: the run-time library's list and string-list types.
using System.Collections.Generic;

namespace TatukGIS.RTL
{
    public class TList<T> : List<T>
    {
    }

    public class TObjectList<T> : List<T>
    {
        public T get_Items(int _index) => this[_index];
    }

    public class TStrings : List<string>
    {
        public TStrings Strings => this;

        public string Text
        {
            get => string.Join("\r\n", this);
            set
            {
                Clear();
                if (value != null) AddRange(value.Replace("\r\n", "\n").Split('\n'));
            }
        }
    }
}
