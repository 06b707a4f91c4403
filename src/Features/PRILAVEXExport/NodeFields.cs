/*
 * Holds string constants naming the node, cover, shaft and chamber attribute fields, so other code
 * refers to these fields through one class instead of repeating literals.
 */
namespace PeldeVex.Features.PRILAVEXExport
{
  internal class NodeFields
  {
    #region Node fields
    // Fields for NODE
    public const string NODE_REF_NAME = "MCDNAMSREF";
    #endregion

    #region Cover fields
    // Fields for COVER
    public const string COVER_SHAPE = "MCDCOVShape";
    public const string COVER_WIDTH = "MCDCW";
    public const string COVER_LENGTH = "MCDCL";
    public const string COVER_DIAMETER = "MCDCD";
    public const string COVER_DUTY = "MCDClass";
    public const string COVER_TYPE = "MCDSystem";

    // Fields for SHAFT
    public const string SHAFT_WIDTH = "MCDSW";
    public const string SHAFT_LENGTH = "MCDSL";
    public const string SHAFT_DIAMETER = "MCDSD";

    // Fields for CHAMBER
    public const string CHAMBER_WIDTH = "MCDCHAW";
    public const string CHAMBER_LENGTH = "MCDCHAL";
    public const string CHAMBER_DIAMETER = "MCDCHAD";
    /// <summary>
    /// CHAMBER_DUTY has the same value as COVER_DUTY, so code using either constant addresses the
    /// same field name.
    /// </summary>
    public const string CHAMBER_DUTY = "MCDClass";
    #endregion
  }

}
