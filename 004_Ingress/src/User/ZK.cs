using System.Data;
using System.Threading.Tasks;
using AppLib.lib;

namespace Ingress.User
{
    /// <summary>A ZK terminal reached over the network through the terminal SDK.</summary>
    internal class ZK
    {
        /// <summary>The import window whose importers read the terminal's cards, fingerprints and faces.</summary>
        internal static ImportFromDevice Importer;

        private readonly string address;
        private readonly int port;

        public ZK(string address, string port)
        {
            this.address = address;
            this.port = clsCommon.ToInt(port);
        }

        /// <summary>
        /// Reads the terminal's users and adds those that are not stored yet, then hands the users
        /// to the import window's importers of the chosen data; false when the terminal can't be reached.
        /// </summary>
        public Task<bool> GetAllUserInfo(bool isFinger, bool isFace, bool isCard, bool isUserInfo, bool isPhoto)
        {
            zkemkeeper.CZKEMClass axCZKEM = new zkemkeeper.CZKEMClass();
            if (!axCZKEM.Connect_Net(address, port == 0 ? 4370 : port)) return Task.FromResult(false);
            const int machineNo = 1;
            DataTable users = new DataTable();
            users.Columns.Add(clsConstant.lclUserID, typeof(string));
            axCZKEM.ReadAllUserID(machineNo);
            while (axCZKEM.SSR_GetAllUserInfo(machineNo, out string userID, out string name, out string password, out int privilege, out bool enabled))
            {
                users.Rows.Add(userID);
                if (isUserInfo && !clsSQL.User_CheckUserExisted(userID))
                    clsSQL.User_InsertUserInfo(userID, AppLib.Data.Function.FromDeviceUsername(name), password, privilege, enabled, "0", string.Empty);
            }
            Importer?.ImportFromTerminal(axCZKEM, new AppLib.model.DeviceInfo { MachineNo = machineNo, IPAddress = address, Port = port }, users, isFinger, isFace, isCard || isUserInfo);
            axCZKEM.Disconnect();
            return Task.FromResult(true);
        }
    }
}
