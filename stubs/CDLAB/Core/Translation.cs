// Stand-in for the maker's SDK (CDLAB): translation lookups; each text is the default text the caller gives, formatted with its arguments.
namespace CDLAB.Core
{
    public static class Translation
    {
        public static bool LazyLoading { get; set; }

        public static void ChangeToWindowsSettings()
        {
        }

        public static string Txt(string context, string key, string defaultText, params object[] args)
        {
            return args == null || args.Length == 0 ? defaultText : string.Format(defaultText, args);
        }

        // Older message-id form: the id names the text.
        public static string Txt(string context, string type, int id)
        {
            return ((MessageId)id).ToString();
        }

        public static string Msg(string context, string key, string defaultText, params object[] args)
        {
            return Txt(context, key, defaultText, args);
        }
    }

    public static class MessageType
    {
        public const string Caption = "Caption";
    }

    public enum MessageId
    {
        AddShape,
        Cancel,
        OK,
        Plugin_MAPVX_LogTransfers_Log_Field,
        Plugin_MAPVX_LogTransfers_Log_Transfers,
        Plugin_MAPVX_LogTransfers_Log_Value,
        Plugin_MAPVX_LogTransfers_Skip_logged,
        Plugin_MAPVX_Transfer_Options,
        Plugin_MAPVX_TransferPipes_Coordinate_derivation_Manholes,
        Plugin_MAPVX_TransferPipes_Coordinate_derivation_Section,
        Plugin_MAPVX_TransferPipes_Layer,
        Selection
    }
}
