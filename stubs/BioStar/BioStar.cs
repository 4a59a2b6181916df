// Stand-in for a BioStar access controller (the device and its SDK, which no registry serves). No
// controller can be reached: it answers as one that can't be reached, with no users.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ingress.User
{
    public class BioStar
    {
        public string SerialNo { get; }
        public string Address { get; }
        public string Port { get; }

        public BioStar(string serialNo, string address, string port, int machineNo, string login, string password, string key)
        {
            SerialNo = serialNo;
            Address = address;
            Port = port;
        }

        /// <summary>The controller's users (ID: name bytes, card bytes) of the kinds asked for; none when it can't be reached.</summary>
        public Task<Dictionary<string, List<byte[]>>> GetAllUserInfo(bool isFinger, bool isFace, bool isCard, bool isUserInfo, bool isPhoto)
        {
            return Task.FromResult(new Dictionary<string, List<byte[]>>());
        }
    }
}
