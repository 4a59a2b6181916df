using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The options of a visitor report (blacklisted visitors, current status, reserved visitors, visitor profile) that a system user saved under the report's key (date index##start##end##name##company##ID card##e-mail##mobile); defaults when none are saved.
    /// </summary>
    public class VisitorReportOptions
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

        /// <summary>idCard, email and mobile: where pnlReport_VMS saves them (the reserved visitors save no ID card, e-mail sixth; the current
        /// status neither, mobile sixth); a place past the last field is one not saved.</summary>
        protected VisitorReportOptions(int systemUserID, string reportKey, int idCard = 5, int email = 6, int mobile = 7)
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
            string saved = Function.GetReportSettingsSelectedField(systemUserID, reportKey);
            ReportSettingFields f = new ReportSettingFields(saved, "##");
            if (f.Count == 0) return;
            CboDateSelectedIndex = clsCommon.ToInt(f.At(0));
            DateStart = ReportSettingFields.DateText(f.At(1), DateStart);
            DateEnd = ReportSettingFields.DateText(f.At(2), DateEnd);
            Name = f.At(3);
            CompanyName = f.At(4);
            IdCard = f.At(idCard);
            Email = f.At(email);
            MobileNo = f.At(mobile);
        }
    }
}
