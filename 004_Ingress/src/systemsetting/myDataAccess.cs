using System;
using System.Data;

namespace Ingress.systemsetting
{
    /// <summary>A connection to the program's database for commands the screen runs itself; disposing closes it.</summary>
    internal class myDataAccess : IDisposable
    {
        public IDbConnection SysConnection { get; private set; }

        public void OpenConnection()
        {
            if (SysConnection == null)
                SysConnection = AppLib.lib.clsCommon.OpenConnection();
        }

        public void Dispose()
        {
            if (SysConnection != null)
                SysConnection.Dispose();
            SysConnection = null;
        }
    }
}
