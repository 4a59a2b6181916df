using System.Collections.Generic;

// The JSON answers of the FCC web service (read with JavaScriptSerializer by wFCCWebserviceMigration):
// each wraps its Result, whose list the window turns into a grid table by its property names.
namespace Ingress
{
    public class TerminalInfoJsonObject { public TerminalInfoResult Result { get; set; } }

    public class TerminalInfoResult { public List<TerminalInfo> TerminalInfoObj { get; set; } = new List<TerminalInfo>(); }

    /// <summary>A terminal: the grid's DeviceID, ModuleName, SerialNo and IP, with the service's own names of them.</summary>
    public class TerminalInfo
    {
        public string DeviceID { get; set; }
        public string ModuleName { get; set; }
        public string SerialNo { get; set; }
        public string IP { get; set; }
        public string DEVICE_SERIAL_NO { get; set; }
        public string DEVICE_NAME { get; set; }
        public string IP_ADDRESS { get; set; }
        public string MAC_ADDRESS { get; set; }
        public string CONN_TYPE { get; set; }
        public string BRAND_ID { get; set; }
        public string LastUpdateTime { get; set; }
    }

    public class UserInfoJsonObject { public UserInfoResult Result { get; set; } }

    public class UserInfoResult { public List<UserInfo> UsersObj { get; set; } = new List<UserInfo>(); }

    /// <summary>A user of a terminal (EmployeeNo comes before EmpNo: the table copies one into the other).</summary>
    public class UserInfo
    {
        public string EmpID { get; set; }
        public string EmpName { get; set; }
        public string SerialNo { get; set; }
        public string EmployeeNo { get; set; }
        public string EmpNo { get; set; }
        public string Password { get; set; }
        public string Privilege { get; set; }
        public string CardNo { get; set; }
        public string LastLogin { get; set; }
    }

    public class AllLogJsonObject { public AllLogResult Result { get; set; } }

    public class AllLogResult { public List<LogInfo> AllLogsObj { get; set; } = new List<LogInfo>(); }

    public class AllLogByIdJsonObject { public AllLogByIdResult Result { get; set; } }

    public class AllLogByIdResult
    {
        public string LogID { get; set; }
        public List<LogInfo> LogID_LogObj { get; set; } = new List<LogInfo>();
    }

    /// <summary>A punch: the grid's EmpID, SerialNo, LogTime, VerifyCode and WorkCode, with the service's own names of them.</summary>
    public class LogInfo
    {
        public string EmpID { get; set; }
        public string EmployeeNo { get; set; }
        public string SerialNo { get; set; }
        public string LogTime { get; set; }
        public string VerifyCode { get; set; }
        public string WorkCode { get; set; }
        public string CheckSum { get; set; }
        public string DEVICE_NAME { get; set; }
        public string DEVICE_SERIAL_NO { get; set; }
        public string LOG_TIME { get; set; }
        public string INOUT_MODE { get; set; }
        public string CHECKIN { get; set; }
        public string EMPLOYEE_ID { get; set; }
    }

    public class FingerprintJsonObject { public FingerprintResult Result { get; set; } }

    public class FingerprintResult { public List<FingerprintInfo> FingerprintObj { get; set; } = new List<FingerprintInfo>(); }

    /// <summary>A face or fingerprint template of a user.</summary>
    public class FingerprintInfo
    {
        public string EmployeeNo { get; set; }
        public string SerialNo { get; set; }
        public string FingerIndex { get; set; }
        public string Template { get; set; }
    }
}
