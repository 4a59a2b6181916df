using System;
using AppLib.IngressLib;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The text of a numbered key in the chosen language; the number itself when no language has it.</summary>
        public static string PopulateMultilangual(int iKey)
        {
            return PopulateMultilangual(iKey.ToString());
        }

        /// <summary>
        /// Puts a report run's period (as dates and as texts shown in the chosen calendar), grouping,
        /// sort field and direction, language and user into the report's options.
        /// </summary>
        public static void SetObjectReport(Report report, DateTime dStart, DateTime dEnd, bool bGrouping, string sSortBy, string sDirection)
        {
            report.dStartDate = dStart;
            report.dEndDate = dEnd;
            report.sStartDate = clsCommon.ToDateTimeFormatByCalendarType(dStart);
            report.sEndDate = clsCommon.ToDateTimeFormatByCalendarType(dEnd);
            report.DateStart = report.sStartDate;
            report.DateEnd = report.sEndDate;
            report.IsGrouping = bGrouping;
            report.sSortBy = sSortBy;
            report.sDirection = sDirection;
            report.sLanguageCode = SystemSettings.LanguageCode;
            report.sUserName = SystemSettings.SystemUserName;
        }
    }
}
