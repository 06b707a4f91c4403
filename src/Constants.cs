namespace PeldeVex
{
    /// <summary>
    /// Holds fixed string keys only; nothing here is instantiated or changed at run time.
    /// </summary>
    public class Constants
    {
        #region Class RibbonTabKeys

        /// <summary>
        /// Constants defining the known keys used to identify predefined tabs in the ribbon
        /// </summary>
        public class RibbonTabKeys
        {
            /// <summary>
            /// The layer tab key
            /// </summary>
            ///
            public const string Layer = "Layer";

            /// <summary>
            /// The tools tab key
            /// </summary>
            public const string Tools = "Tools";
            /// <summary>
            /// The export tab key
            /// </summary>
            public const string Export = "Export";
            /// <summary>
            /// The navigate tab key
            /// </summary>
            public const string Navigate = "Navigate";
            /// <summary>
            /// The select tab key
            /// </summary>
            public const string Select = "Select";
            /// <summary>
            /// The ValvaRia tab key
            /// </summary>
            public const string ValvaRia = "ValvaRia";
            /// <summary>
            /// The measure tab key
            /// </summary>
            public const string Measure = "Measure";
            /// <summary>
            /// The gps tab key
            /// </summary>
            public const string Gps = "Gps";
            /// <summary>
            /// The network tab key
            /// </summary>
            public const string Network = "Network";
            /// <summary>
            /// The output tab key
            /// </summary>
            public const string Output = "Output";
            /// <summary>
            /// The edit tab key
            /// </summary>
            public const string Edit = "Edit";
            /// <summary>
            /// The tiles tab key
            /// </summary>
            public const string Tiles = "Tiles";
            /// <summary>
            /// The window tab key
            /// </summary>
            public const string Window = "Window";

            /// <summary>
            /// The RULER tab key
            /// </summary>
            public const string Ruler = "RULER";
        }

        #endregion Class RibbonTabKeys


    }
}
