/*
 * Holds the options for one report run: date range, grouping, sort order, which columns to show,
 * labels for punch stages and day types, and contact details.
 */
using System;

namespace AppLib.model
{
    public class Report
    {
        /// <summary>
        /// The date range is held three ways, as DateStart and DateEnd, as sStartDate and sEndDate,
        /// and as the DateTime values dStartDate and dEndDate, next to a combo box index; nothing
        /// here keeps them in step.
        /// </summary>
        public int CboDateSelectedIndex { get; set; }
        public string CompanyName { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        /// <summary>
        /// dStartDate and dEndDate read DateTime.MinValue until set.
        /// </summary>
        public DateTime dEndDate { get; set; }
        public DateTime dStartDate { get; set; }
        public string Email { get; set; }
        public string gContentBreakName { get; set; }
        public string gContentDoneName { get; set; }
        public string gContentHoliday { get; set; }
        public string gContentInName { get; set; }
        public string gContentOffday { get; set; }
        public string gContentOTName { get; set; }
        public string gContentOutName { get; set; }
        public string gContentRestday { get; set; }
        public string gContentResumeName { get; set; }
        public string gContentWorkday { get; set; }
        public bool HasData { get; set; }
        public string IdCard { get; set; }
        /// <summary>
        /// iDirection and sDirection are separate values, as are iOrderBy and sSortBy.
        /// </summary>
        public int iDirection { get; set; }
        public int iGroupType { get; set; }
        public int iOrderBy { get; set; }
        public bool IsGrouping { get; set; }
        public int iTotalRecord { get; set; }
        public string MobileNo { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// ReloadData, HasData and the Show flags are plain bools with no logic behind them.
        /// </summary>
        public bool ReloadData { get; set; }
        public string sDirection { get; set; }
        public string sEndDate { get; set; }
        public bool ShowDevice { get; set; }
        public bool ShowEmployee { get; set; }
        public bool ShowJobCost { get; set; }
        public bool ShowRateHour { get; set; }
        public bool ShowScheduleCount { get; set; }
        public string sLanguageCode { get; set; }
        public string sSortBy { get; set; }
        public string sStartDate { get; set; }
        public string sTableName { get; set; }
        public string sUserName { get; set; }
    }
}
