/*
 * Four selection modes numbered 0 to 3; SelectNew is the zero default.
 */
namespace PeldeVex
{
    public enum SelectionType
    {
        SelectNew,
        SelectAdd,
        SelectToggle, 
        SelectSubselect
    }
}
