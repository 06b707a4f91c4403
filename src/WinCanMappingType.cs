/*
 * Four mapping targets numbered 0 to 3; sections is the zero default.
 */
namespace PeldeVex
{
    public enum WinCanMappingType
    {
        sections,
        observations,
        manholes,
        inspections
    }
}
