using System.Data;
using Newtonsoft.Json.Linq;

namespace AppLib.Data.api
{
    /// <summary>
    /// The client of the WelbeRix visitor management cloud, at the server address of its stored
    /// sign-in (Function.GetWebsterInfo_login); signed in with the company's access token.
    /// </summary>
    public static class WelbeRixVMSApi
    {
        private static readonly JsonApi Api = new JsonApi();

        /// <summary>The session the server gave at the last sign-in; empty when none.</summary>
        public static string Session { get; private set; } = string.Empty;

        /// <summary>Signs in with the access token; true when the server accepts.</summary>
        public static bool Login(string token, string companyCode)
        {
            using (DataTable login = Function.GetWebsterInfo_login(WelbeRixCloudSolutions.VisitorManagement))
                Api.BaseUrl = login.Rows.Count > 0 ? login.Rows[0]["sServer"].ToString() : string.Empty;
            Api.Token = string.Empty;
            Session = string.Empty;
            JToken data = Api.Post("api/login", new { token, companyCode }).GetAwaiter().GetResult();
            if (!(data is JObject)) return false;
            Session = Api.Token = (string)data["session"] ?? (string)data["token"] ?? string.Empty;
            return true;
        }

        /// <summary>Adds or updates one staff member; the answer's Message is empty when the server accepted it.</summary>
        public static VMSMessage AddEditStaff(StaffData staff)
        {
            JToken data = Api.Post("api/staff/save", staff).GetAwaiter().GetResult();
            if (data == null)
                return new VMSMessage { Message = string.IsNullOrEmpty(Api.LastError) ? "No response from server." : Api.LastError };
            return new VMSMessage { Message = data is JObject ? (string)data["message"] ?? string.Empty : string.Empty };
        }

        /// <summary>Ends the session of the last sign-in.</summary>
        public static void Logout()
        {
            if (Session.Length > 0)
                Api.Post("api/logout", new { session = Session }).GetAwaiter().GetResult();
            Session = Api.Token = string.Empty;
        }
    }
}
