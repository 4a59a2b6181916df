using System.Collections.Generic;
using System.Data;
using AppLib.lib;
using AppLib.model;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The device settings of a schedule (DeviceIn, DeviceBreak, DeviceResume, DeviceOut,
        /// DeviceOT, DeviceDone, with its other settings) as one row.
        /// </summary>
        public static DataTable ExportScheduleSetting_Device_Get(string scheduleID)
        {
            return clsSQL.Schedule_GetScheduleSettings(scheduleID);
        }

        /// <summary>The Yes/No boxes' items: Yes first (1), then No (0).</summary>
        public static List<Combo> List_YesNoCollection()
        {
            return new List<Combo>
            {
                new Combo { iValue = 1, sDisplay = clsFuncs.PopulateMultilangual("Yes") },
                new Combo { iValue = 0, sDisplay = clsFuncs.PopulateMultilangual("No") }
            };
        }
    }
}
