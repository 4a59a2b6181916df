using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>Stores whether the door open time zone forces its doors open (1) or closed (2).</summary>
        public static bool UpdatePermanentDoorForceOpenClose(string sTimezoneID, string sMode)
        {
            return clsFuncs.UpdatePermenantDoorOpenTimezoneSettings(sTimezoneID, "ForceOpenClose", sMode);
        }
    }
}
