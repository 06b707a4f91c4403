/*
 * Bit flags in a 64-bit value that classify codes; members combine with bitwise OR.
 */
namespace PeldeVex
{
    [System.Flags]
    public enum CodeTypeFlag : long
    {
        /// <summary>
        /// Zero sets no bit, so HasFlag(Undefined) returns true for every value.
        /// </summary>
        Undefined = 0,

        AbandonedType = 1<<0,
        CDStartType = 1<<1,
        CDEndType = 1<<2,
        IntrudingPipeType =  1<<3,
        ConnectionType =  1<<4,
        ManholeType = 1<<5,
        MustBeClosed = 1<<6, //cable ducts,
        CDCommonType = 1<<7, //cable ducts,
        SummitType = 1<<8,
        InvertType = 1<<9,
        BendingType = 1<<10,
        NotClassified = 1<<11,
        CustomerType = 1<<12,
        LateralType = 1<<13,
    }
}
