using System;
using AppLib.lib;

namespace Ingress.Attendance
{
    /// <summary>Auto-save marks of the attendance trees, kept per system user in usersetting.</summary>
    public class AddingFunction
    {
        /// <summary>Notes that the named tree's data changed (server and time), for the signed-in system user.</summary>
        public bool Update(string treeName, int systemUserID, string serverAddress)
        {
            return clsFuncs.UpdateUserSettings(systemUserID.ToString(), "AutoSave." + treeName,
                (serverAddress ?? string.Empty) + "|" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}
