using System.Collections.Generic;
using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>
        /// The activation of devices (DeviceID, SerialNo, ActivationKey) of a comma-separated list
        /// of device IDs, or of every device when the list is empty; for IsDeviceActivationValid.
        /// </summary>
        public static DataTable GetDeviceInfo_Activation(string deviceIDs)
        {
            Dictionary<string, object> p = new Dictionary<string, object>();
            List<string> names = new List<string>();
            foreach (string item in (deviceIDs ?? string.Empty).Split(','))
            {
                if (item.Trim() == string.Empty) continue;
                string name = "@d" + names.Count;
                p[name] = clsCommon.ToInt(item.Trim());
                names.Add(name);
            }
            return clsCommon.SQLDataTable("SELECT DeviceID, SerialNo, ActivationKey FROM device" +
                (names.Count == 0 ? string.Empty : " WHERE DeviceID IN (" + string.Join(", ", names) + ")") + " ORDER BY DeviceID", p);
        }
    
        /// <summary>The stored record of the device of that name (ControllerFlag, Model, ...); none when there is no such device.</summary>
        public static DataTable GetDeviceByName(string deviceName)
        {
            return clsCommon.SQLDataTable("SELECT * FROM device WHERE DeviceName = @name", new Dictionary<string, object> { { "@name", deviceName ?? string.Empty } });
        }
    }
}
