using System.Linq;

namespace AppLib.IngressLib.SDK
{
    /// <summary>The queued server commands as the controller uploads poll them.</summary>
    public static class clsSQL
    {
        /// <summary>The highest status of the commands of a comma-separated list.</summary>
        public static int ClientCmd_GetStatus_Str(string cmdIDs)
        {
            return cmdIDs.Split(',').Where(id => id.Trim() != string.Empty).Select(id => lib.clsSQL.ClientCmd_GetStatus(id.Trim())).DefaultIfEmpty(0).Max();
        }
    }
}
