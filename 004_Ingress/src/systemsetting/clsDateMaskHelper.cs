using AppLib.lib;
using DevExpress.Xpf.Editors;

namespace Ingress.systemsetting
{
    /// <summary>The mask of the date editors for the calendar chosen on the settings screen.</summary>
    public class clsDateMaskHelper
    {
        public static readonly clsDateMaskHelper Instance = new clsDateMaskHelper();

        private int calendarType;

        /// <summary>The calendar chosen (its index: 0 Gregorian).</summary>
        public void SetCalendarType(string sCalendarType)
        {
            calendarType = clsCommon.ToInt(sCalendarType);
        }

        /// <summary>A date for the Gregorian calendar, else the pattern of the date format, as the main window's own mask.</summary>
        public MaskType GetDateMaskType()
        {
            return calendarType == 0 ? MaskType.DateTime : MaskType.RegEx;
        }
    }
}
