using AppLib.lib;

namespace Ingress.User
{
    /// <summary>The history of the user screens' operations (the client user log).</summary>
    internal static class frmMessages
    {
        /// <summary>Records one operation: its kind, what it concerned, who ran it and when, what follows and where.</summary>
        public static void ShowHistoryMessage(int type, string subject, string userName, string time, string nextStep, string source)
        {
            clsFuncs.WriteClientUserLog(type, subject, source, nextStep, userName, time);
        }
    }
}
