using System;
using System.Collections.Generic;
using System.Linq;
using AppLib.lib;
using AppLib.model;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Whether a door of the chosen devices has a time zone that holds it open (or shut) on a schedule.</summary>
        public static bool IsNeedWarmTZPermanentDoorOpenClose(List<ObjDeviceSync> devices)
        {
            Dictionary<string, object> p = new Dictionary<string, object> { { "@d0", 0 } };
            for (int i = 0; i < devices.Count; i++) p["@d" + i] = clsCommon.ToInt(devices[i].DeviceID);
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM door WHERE DeviceID IN (" + string.Join(",", p.Keys) + ") AND ((DoorPassageTZ <> '' AND DoorPassageTZ <> '0') OR (DoorPsgHolidayTZ <> '' AND DoorPsgHolidayTZ <> '0'))", p)) > 0;
        }

        /// <summary>A start-up/shut-down time ("HH:mm") as the terminal's text option takes it (HHmm as a number); 0 when blank or not a time.</summary>
        public static int Zkem_SetStartUpShutDownTime(string sTime)
        {
            DateTime dt;
            return DateTime.TryParse(sTime, out dt) ? dt.Hour * 100 + dt.Minute : 0;
        }
    }
}
