using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using AppLib.lib;
using Newtonsoft.Json.Linq;

namespace AppLib.Data.api
{
    /// <summary>
    /// The client of the WelbeRix time-attendance cloud, at the server address of its stored
    /// sign-in (Function.GetWebsterInfo_login).
    /// </summary>
    public static class WelbeRixApi
    {
        private static readonly JsonApi Api = new JsonApi();

        /// <summary>Signs in to the company's account; true when the server accepts.</summary>
        public static async Task<bool> LoginAsync(string username, string password, string companyCode)
        {
            using (DataTable login = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.TimeAttendance))
                Api.BaseUrl = login.Rows.Count > 0 ? login.Rows[0]["sServer"].ToString() : string.Empty;
            Api.Token = string.Empty;
            JToken data = await Api.Post("api/login", new { username, password, companyCode }).ConfigureAwait(false);
            if (!(data is JObject)) return false;
            Api.Token = (string)data["token"] ?? string.Empty;
            return true;
        }

        /// <summary>
        /// Sends the clockings (audit data) to the cloud with the stored sign-in: the number
        /// sent, or -1 when the sign-in is refused.
        /// </summary>
        public static async Task<int> GetAccessLog_AuditData()
        {
            string username = string.Empty, password = string.Empty, company = string.Empty;
            using (DataTable login = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.TimeAttendance))
            {
                if (login.Rows.Count > 0)
                {
                    username = login.Rows[0]["username"].ToString();
                    password = login.Rows[0]["password"].ToString();
                    company = login.Rows[0]["CompanyName"].ToString();
                }
            }
            if (!await LoginAsync(username, password, company).ConfigureAwait(false)) return -1;

            List<object> records = new List<object>();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT serialno, userid, verifytype, checktime, checktype, workcode FROM auditdata ORDER BY checktime"))
                foreach (DataRow dr in dt.Rows)
                    records.Add(new { serialNo = dr["serialno"].ToString(), userId = dr["userid"].ToString(), verifyType = dr["verifytype"].ToString(), checkTime = clsCommon.ToDateTime(dr["checktime"]).ToString("yyyy-MM-dd HH:mm:ss"), checkType = dr["checktype"].ToString(), workCode = dr["workcode"].ToString() });
            JToken result = await Api.Post("api/attendance/upload", records).ConfigureAwait(false);
            return result == null ? -1 : records.Count;
        }

        /// <summary>Adds the users to the company's cloud account; null when the server does not answer.</summary>
        public static async Task<WelbeRix_AddUserResponse> AddUser(WelbeRix_User users)
        {
            JToken data = await Api.Post("api/users/add", users).ConfigureAwait(false);
            return data is JObject ? new WelbeRix_AddUserResponse { result = data.ToObject<WelbeRix_AddUserResult>() ?? new WelbeRix_AddUserResult() } : null;
        }

        /// <summary>The IDs of the company's active and deleted cloud users; null when the server does not answer.</summary>
        public static async Task<WelbeRix_Result> GetUsersList()
        {
            JToken data = await Api.Get("api/users").ConfigureAwait(false);
            return data is JObject ? new WelbeRix_Result { result = data.ToObject<WelbeRix_UsersList>() ?? new WelbeRix_UsersList() } : null;
        }
    }
}
