using System.Text;
using AppLib.IngressLib;

namespace AppLib.core
{
    public static partial class Client
    {
        /// <summary>The server request RUNREPORTSCHEDULER: make the scheduled report of the given ID now.</summary>
        public static string Client_RunReportScheduler(params object[] args)
        {
            return Request("RUNREPORTSCHEDULER", args);
        }

        /// <summary>The server request RUNEXPORTSCHEDULER: run the export schedule of the given command now.</summary>
        public static string Client_RunExportScheduler(params object[] args)
        {
            return Request("RUNEXPORTSCHEDULER", args);
        }

        /// <summary>
        /// Sends a request on the main program's connection to the application server
        /// (SystemSettings.ClientStream), as the main window sends its own: ASCII, ended by CRLF.
        /// False when there is no connection or the send fails.
        /// </summary>
        public static bool SendCommandToServer(string msg)
        {
            try
            {
                if (SystemSettings.ClientStream == null || string.IsNullOrEmpty(msg))
                    return false;
                byte[] bytes = new ASCIIEncoding().GetBytes(msg + "\r\n");
                SystemSettings.ClientStream.Write(bytes, 0, bytes.Length);
                SystemSettings.ClientStream.Flush();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
