/*
 * Holds one node's key, type and primary key together with its shape as WKT at import time and
 * now, all starting as empty values.
 */
using System;
using TatukGIS.NDK;

namespace PeldeVex.Integration.VX
{
    public class ImportedNode
    {
        public string OBJ_Key { get; set; } = string.Empty;
        public string ImportedShapeWKT { get; set; } = string.Empty;
        public string CurrentShapeWKT { get; set; } = string.Empty;
        public string OBJ_Type { get; set; } = string.Empty;
        public Guid OBJ_PK { get; set; } = Guid.Empty;

    }
}
