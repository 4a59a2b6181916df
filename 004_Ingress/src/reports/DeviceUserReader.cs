using System.Data;
using AppLib.lib;

namespace Ingress.reports
{
    /// <summary>Reads the users enrolled on the terminals (device rows: DeviceName, SerialNo, IPAddress, Port, CommKey, MachineNo).</summary>
    internal static class DeviceUserReader
    {
        /// <summary>A row per user per terminal (DeviceName, SerialNo, UserID, Name, Privilege, Enabled, Connected); a terminal that can't be reached gives one row with Connected false.</summary>
        public static DataTable Read(DataTable devices)
        {
            DataTable users = new DataTable("dtDeviceUser");
            foreach (string c in new[] { "DeviceName", "SerialNo", "UserID", "Name", "Privilege", "Enabled" }) users.Columns.Add(c);
            users.Columns.Add("Connected", typeof(bool));
            foreach (DataRow device in devices.Rows)
            {
                zkemkeeper.CZKEMClass terminal = new zkemkeeper.CZKEMClass();
                int machineNo = clsCommon.ToInt(device["MachineNo"]);
                terminal.SetCommPassword(clsCommon.ToInt(device["CommKey"]));
                if (!terminal.Connect_Net(device["IPAddress"].ToString(), clsCommon.ToInt(device["Port"])))
                {
                    users.Rows.Add(device["DeviceName"], device["SerialNo"], "", "", "", "", false);
                    continue;
                }
                terminal.EnableDevice(machineNo, false);
                if (terminal.ReadAllUserID(machineNo))
                {
                    while (terminal.SSR_GetAllUserInfo(machineNo, out string id, out string name, out string password, out int privilege, out bool enabled))
                        users.Rows.Add(device["DeviceName"], device["SerialNo"], id, name, privilege, enabled, true);
                }
                terminal.EnableDevice(machineNo, true);
                terminal.Disconnect();
            }
            return users;
        }
    }
}
