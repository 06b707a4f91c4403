/*
 * Enumerates the length units a DXF drawing can declare, from unitless to meters.
 */
namespace PeldeVex.Features.Helpers
{
    public enum DxfUnit
    {
        UnitLess,
        Inches,
        Feet,
        Miles,
        Milimeters,
        Centimeters,
        Meters
    }
}
