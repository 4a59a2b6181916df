using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The blacklisted visitor profile report options a system user saved, fields separated by ';' in this order:
    /// CboDateSelectedIndex, DateStart, DateEnd, CompanyName, Email, IdCard, MobileNo, Name, iTotalRecord, sLanguageCode, sUserName. Defaults when none are saved.
    /// </summary>
    public class BlacklistedVisitorProfileReport
    {
        public int CboDateSelectedIndex { get; set; }
        public string CompanyName { get; set; }
        public string DateEnd { get; set; }
        public string DateStart { get; set; }
        public string Email { get; set; }
        public string IdCard { get; set; }
        public string MobileNo { get; set; }
        public string Name { get; set; }
        public int iTotalRecord { get; set; }
        public string sLanguageCode { get; set; }
        public string sUserName { get; set; }

        public BlacklistedVisitorProfileReport(int systemUserID)
        {
            CompanyName = string.Empty;
            DateEnd = DateTime.Today.AddDays(1).AddMinutes(-1).ToString("dd MMM yyyy hh:mm tt");
            DateStart = DateTime.Today.ToString("dd MMM yyyy hh:mm tt");
            Email = string.Empty;
            IdCard = string.Empty;
            MobileNo = string.Empty;
            Name = string.Empty;
            sLanguageCode = string.Empty;
            sUserName = string.Empty;
            ReportSettingFields f = new ReportSettingFields(Function.GetReportSettingsSelectedField(systemUserID, "Blacklisted_Visitor_Profile"));
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            if (f.At(1) != string.Empty) DateStart = f.At(1);
            if (f.At(2) != string.Empty) DateEnd = f.At(2);
            CompanyName = f.At(3);
            Email = f.At(4);
            IdCard = f.At(5);
            MobileNo = f.At(6);
            Name = f.At(7);
            iTotalRecord = clsCommon.ToInt(f.At(8));
            sLanguageCode = f.At(9);
            sUserName = f.At(10);
        }
    }
}
