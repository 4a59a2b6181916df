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
            long sun1, long sun2, long sun3, long mon1, long mon2, long mon3, long tue1, long tue2, long tue3,
            long wed1, long wed2, long wed3, long thu1, long thu2, long thu3, long fri1, long fri2, long fri3,
            long sat1, long sat2, long sat3, long hol1a, long hol1b, long hol1c, long hol2a, long hol2b, long hol2c,
            long hol3a, long hol3b, long hol3c) => false;
    }
}
