using System.Data;
using System.Threading;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Held while the shared user data of a transfer (UserData_Guard) is changed.</summary>
        public static Mutex userLock = new Mutex();

        /// <summary>The user data that the transfer windows share; change it only while holding userLock.</summary>
        public static DataTable UserData_Guard = new DataTable();

        /// <summary>The details of a device from its row (a device table row).</summary>
        public static DeviceInfo ConvertDevice(DataRow drDevice)
        {
            return ToDeviceInfo(drDevice);
        }

        /// <summary>Adds a user that a terminal knows but the database does not, with the user ID as its name; true when the user is there afterwards.</summary>
        public static bool CreateSimpleUserInfo(string sUserID)
        {
            string sID = (sUserID ?? string.Empty).Trim();
            if (sID == string.Empty)
                return false;
            if (clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM users WHERE UserID = @user", Params("@user", sID))) > 0)
                return true;
            return clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name) VALUES (@user, @user)", Params("@user", sID));
        }
    }
}
