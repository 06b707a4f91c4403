/*
 * Four modes numbered 0 to 3 in declaration order; dsNone is the default.
 */
namespace PeldeVex
{
    public enum DataShapeModeType
    {
        dsNone,
        dsExtent,
        dsCenter,
        dsFlash
    }
}
