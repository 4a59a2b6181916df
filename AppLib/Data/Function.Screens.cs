using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>A date and time as the screens show it: the system's date and time formats, in the chosen calendar.</summary>
        public static string UI_SetMask(DateTime dtValue)
        {
            return clsCommon.ToDateTimeFormatByCalendarType(dtValue, clsFuncs.GetToStringDateTimeFormat());
        }
    }
}
