using System.Data;
using AppLib.Data.api;

namespace Ingress.User
{
    /// <summary>Reads the users of a terminal that the WDMS server manages.</summary>
    internal class clsWDMS
    {
        /// <summary>The terminal's users (by its serial number, the server's area of the terminal) into <paramref name="dt"/>.</summary>
        public void GetUser(ref DataTable dt, string deviceName, int machineNo, string address, int deviceID)
        {
            DataTable users = WDMSapi.GetUserByAreaAsync(deviceID.ToString(), 1000).GetAwaiter().GetResult();
            if (users != null) dt = users;
        }

        /// <summary>The users of a BioEntry Pro terminal as the server holds them (null when it does not answer).</summary>
        public DataTable BioEntry_GetFigure(string deviceName, int machineNo, int deviceID, string lastUpdateTime)
        {
            return WDMSapi.GetUserByAreaAsync(deviceID.ToString(), 1000).GetAwaiter().GetResult();
        }
    }
}
