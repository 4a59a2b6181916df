using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Ingress.systemsetting
{
    /// <summary>The company's time zone list, as the offsets written "GMT+08:00" (the form pnlCompany stores and selects).</summary>
    public static class clsTimeZoneHelper
    {
        public static List<string> GetTimeZoneList()
        {
            return TimeZoneInfo.GetSystemTimeZones().Select(z => z.BaseUtcOffset).Distinct().OrderBy(o => o)
                .Select(o => "GMT" + (o < TimeSpan.Zero ? "-" : "+") + o.Duration().ToString(@"hh\:mm")).ToList();
        }

        public static void ClearSelection(ComboBox comboBox)
        {
            comboBox.SelectedIndex = -1;
        }
    }
}
