/*
 * Declares the WinCan_DrawingShapes class, which has no members.
 */
namespace PeldeVex.Classes
{
    class WinCan_DrawingShapes
    {
    }
}
