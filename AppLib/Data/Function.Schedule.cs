using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The device settings of a schedule (DeviceIn, DeviceBreak, DeviceResume, DeviceOut,
        /// DeviceOT, DeviceDone, with its other settings) as one row; no row when it has none.
        /// </summary>
        public static DataTable ExportScheduleSetting_Device_Get(string scheduleID)
        {
            return clsSQL.Schedule_GetScheduleSettings(scheduleID);
        }
    }
}
