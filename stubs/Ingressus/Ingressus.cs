// Stand-in for the offline keylock SDK (Ingressus.Ingressus), which reads and writes a keylock's
// data on a USB disk. No keylock is reachable: nothing is read or written and every call fails.
namespace Ingressus
{
    public class Ingressus
    {
        public bool Keylock_ReadAllDeviceData(string machineCode, string mode) => false;

        public bool Keylock_WriteAllDataToDevice(string path) => false;

        public bool GetUserInfo(out int id, out int role, out string name, out string badge, out int privilege, out string password, out string prox, out string card)
        {
            id = role = privilege = 0;
            name = badge = password = prox = card = string.Empty;
            return false;
        }

        public bool GetUserTemplate(out int enrollNumber, out int fingerIndex, out int flag, out string template)
        {
            enrollNumber = fingerIndex = flag = 0;
            template = string.Empty;
            return false;
        }

        public bool SetUserInfo(int userId, int faceBlockSize, string userCode, string cardNumber, int privilege, string contact, string name, string password) => false;

        public bool SetUserTemplate(int userId, int fingerIndex, int flag, string template) => false;

        public bool SetUserAccessLevel(int userId, int timeSetGroup, int flag) => false;

        public bool SetHolidayData(string date, int isFixed, int type) => false;

        public bool SetTimezoneData(int timezoneId,
            int sun1, int sun2, int sun3, int mon1, int mon2, int mon3, int tue1, int tue2, int tue3,
            int wed1, int wed2, int wed3, int thu1, int thu2, int thu3, int fri1, int fri2, int fri3,
            int sat1, int sat2, int sat3, int hol1a, int hol1b, int hol1c, int hol2a, int hol2b, int hol2c,
            int hol3a, int hol3b, int hol3c) => false;
    }
}
