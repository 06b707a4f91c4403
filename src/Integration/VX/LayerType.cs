/*
 * Flags enum of layer kinds, one bit each so that kinds combine. WinCan is 31 (bits 1 to 16),
 * PointLinePolygon is 224, and Any is 1023, every defined bit.
 */
using System;

namespace PeldeVex.Integration.VX
{
    [Flags]
    public enum LayerType
    {
        NotDefined = 0,
        Section = 1,
        Node = 2,
        Inspection = 4,
        Observation = 8,
        MahnolePart = 16,
        WinCan = Section | Node | Inspection | Observation | MahnolePart,

        Point = 32,
        Line = 64,
        Polygon = 128,
        Pixel = 256,
        NodeImported = 512,
        PointLinePolygon = Point | Line | Polygon,
        Any = WinCan | PointLinePolygon | Pixel | NodeImported,
    };
}
