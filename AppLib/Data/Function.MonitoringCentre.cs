using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The devices the monitoring centre watched when it last closed (those marked real-time),
        /// with the connection details its device connections take.
        /// </summary>
        public static DataTable GetWinMonitorRealTimeDeviceList()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID, DeviceName, 0 AS DeviceType, CommMode AS ConnectionType, SerialNo AS SerialNumber, Port AS IPPort, " +
                "'' AS \"User\", 0 AS Password, 0 AS IsChinese, CommKey AS CommunicationPassword, IPAddress, '' AS SubnetMask, '' AS Gateway, PortForwarding " +
                "FROM device WHERE RealTimeFlag = 1 ORDER BY DeviceName");
        }

        /// <summary>
        /// Every door with its device, for the monitoring centre's tree: DoorID, DoorName,
        /// DoorType, HasCamera ("Yes"/"No"), and the device as its events log it: iddevice,
        /// devicename, serialno, ipaddress.
        /// </summary>
        public static DataTable GetWinMonitorDoorDeviceList()
        {
            return clsCommon.SQLDataTable("SELECT r.DoorID, r.DoorName, r.DoorType, " +
                "CASE WHEN EXISTS (SELECT 1 FROM camera c WHERE c.DoorID = r.DoorID) THEN 'Yes' ELSE 'No' END AS HasCamera, " +
                "d.DeviceID AS iddevice, d.DeviceName AS devicename, d.SerialNo AS serialno, d.IPAddress AS ipaddress " +
                "FROM door r JOIN device d ON d.DeviceID = r.DeviceID ORDER BY r.DoorName, d.DeviceName");
        }
    }
}
