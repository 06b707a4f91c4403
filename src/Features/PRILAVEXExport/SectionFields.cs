/*
 * Holds the string constant naming the section reference field.
 */
namespace PeldeVex.Features.PRILAVEXExport
{
  internal class SectionFields
  {
    #region Section fields
    // Fields for Section
    public const string SECTION_REF_NAME = "PCDNAMSREF";
    #endregion
  }
}
