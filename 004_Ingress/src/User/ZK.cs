using System.Threading.Tasks;
using AppLib.lib;

namespace Ingress.User
{
    /// <summary>A ZK terminal reached over the network through the terminal SDK.</summary>
    internal class ZK
    {
        private readonly string address;
        private readonly int port;

        public ZK(string address, string port)
        {
            this.address = address;
            this.port = clsCommon.ToInt(port);
        }

        /// <summary>Reads the terminal's users and adds those that are not stored yet; false when the terminal can't be reached.</summary>
        public Task<bool> GetAllUserInfo(bool isFinger, bool isFace, bool isCard, bool isUserInfo, bool isPhoto)
        {
            return Task.Run(() =>
            {
                zkemkeeper.CZKEMClass axCZKEM = new zkemkeeper.CZKEMClass();
                if (!axCZKEM.Connect_Net(address, port == 0 ? 4370 : port)) return false;
                const int machineNo = 1;
                axCZKEM.ReadAllUserID(machineNo);
                while (axCZKEM.SSR_GetAllUserInfo(machineNo, out string userID, out string name, out string password, out int privilege, out bool enabled))
                {
                    if (isUserInfo && !clsSQL.User_CheckUserExisted(userID))
                        clsSQL.User_InsertUserInfo(userID, AppLib.Data.Function.FromDeviceUsername(name), password, privilege, enabled, "0", string.Empty);
                }
                axCZKEM.Disconnect();
                return true;
            });
        }
    }
}
