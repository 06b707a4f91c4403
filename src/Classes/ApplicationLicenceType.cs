/*
 * Lists the licence states the application distinguishes: Entry, Advanced and Expert tiers,
 * Webtiles variants, expired, and viewer-only modes.
 */
namespace PeldeVex.Classes
{
    /// <summary>
    /// Application licence type
    /// </summary>
    public enum ApplicationLicenceType
    {
        Entry,
        EntryFromVxAdvanceOrOffice,
        Advanced,
        AdvancedWebtiles,
        Expert,
        ExpertWebtiles,
        Expired,
        ViewerNoLicense,
        EntryViewer,
    }
}
