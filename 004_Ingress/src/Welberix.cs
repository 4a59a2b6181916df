/*
 * A static client for one remote JSON service, with no instances. Login sends the credentials,
 * stores the returned session token and sets a logged-in flag. The device, user and transaction
 * calls add that token to each request, read the reply through one shared downloader, and keep the
 * reply's message as the last status. Login checks that status before it will log in again.
 * ConvertToDataTable turns any returned list into a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using Newtonsoft.Json;

namespace Ingress
{
    public class Welberix
    {
        /// <summary>
        /// Token from the last successful login. It is sent as the sSession query value on every
        /// later call and keeps its old value after a logout.
        /// </summary>
        private static string sessionID = string.Empty;
        /// <summary>
        /// Message from the most recent reply. The list calls and Logout overwrite it, and Login
        /// reads it to decide whether it may log in again.
        /// </summary>
        private static string lastStatus = string.Empty;
        private static bool isLogged = false;
        private static string url = "https://trial1.cloud.welberixcloud.com/";

        public static bool Login(string username, string password)
        {
            string uname = string.Empty;
            string pass = string.Empty;

            // if already nogged-in then abort
            if ((isLogged) && ((lastStatus != "Load") && (lastStatus != "This company already logout.")))
            {
                return false;
            }

            uname = username;
            pass = password;

            // A null username or password becomes an empty string before escaping, so the request
            // is still built and sent.
            string urlLogin = url + "api/login?email=" + Uri.EscapeDataString(uname ?? string.Empty) + "&password=" + Uri.EscapeDataString(pass ?? string.Empty);
            WelberixLoginList objLoginInfo = GenericDownloader<WelberixLoginList>(urlLogin);

            // An empty or failed download comes back as a default object whose message is null.
            // That fails this comparison, so isLogged is cleared and lastStatus becomes null.
            if (string.Equals(objLoginInfo.message, "Success", StringComparison.InvariantCultureIgnoreCase))
            {
                if (objLoginInfo.data.logged == true)
                {
                    isLogged = true;
                    sessionID = objLoginInfo.data.sSession;
                    return true;
                }
                else
                {
                    isLogged = false;
                    lastStatus = objLoginInfo.message;
                    return false;
                }
            }
            else
            {
                isLogged = false;
                lastStatus = objLoginInfo.message;
                return false;
            }
        }

        public static bool Logout()
        {
            // Returns true without any request when no session is held.
            if (!isLogged)
                return true;

            string urlLogout = url + "api/logout?sSession=" + sessionID;
            WelberixLogout objLogoutInfo = GenericDownloader<WelberixLogout>(urlLogout);
            lastStatus = objLogoutInfo.message;

            // Only this exact, case-sensitive message ends the session. On any other reply
            // isLogged stays true, so Login keeps refusing until lastStatus matches one of its two
            // allowed messages.
            if (string.Equals(lastStatus, "Logout Success.", StringComparison.InvariantCulture))
            {
                isLogged = false;
                return true;
            }
            else
            {
                return false;
            }
        }

        public static List<WelberixDeviceInfo> GetDeviceList()
        {
            string urlDeviceList = url + "api/device/list?sSession=" + sessionID + @"&daveflag=1";
            WelberixDeviceList objDeviceList = GenericDownloader<WelberixDeviceList>(urlDeviceList);
            lastStatus = objDeviceList.message;
            return objDeviceList.data;
        }

        public static List<WelberixUserInfo> GetUserList()
        {
            string urlUserList = url + "api/user/list?sSession=" + sessionID + @"&daveflag=1";
            WelberixUserList objUserList = GenericDownloader<WelberixUserList>(urlUserList);
            lastStatus = objUserList.message;
            return objUserList.data;
        }

        public static List<WelberixTransaction> GetTransactionList(string startdate, string enddate, string transactionid)
        {
            string urlTransactionList = string.Empty;

            // Lookup by id is used only when both dates are empty. If either date is set, the
            // date-range query is sent and transactionid is not used, even when the other date is
            // empty.
            if ((startdate.Equals(string.Empty)) && (enddate.Equals(string.Empty)))
            {
                urlTransactionList = url + "api/transaction/list?sSession=" + sessionID + @"&nTimes=1" + "&daveflag=1" + "&transactionid=" + transactionid;
            }
            else
            {
                urlTransactionList = url + "api/transaction/list?sSession=" + sessionID + @"&nTimes=1" + "&daveflag=1" + "&start_date=" + startdate + @"&end_date=" + enddate;
            }

            WelberixTransactionList objTransactionList = GenericDownloader<WelberixTransactionList>(urlTransactionList);
            lastStatus = objTransactionList.message;
            return objTransactionList.data;
        }

        /// <summary>
        /// The caller gets a new T when the download throws or returns no text. Its message and
        /// data are then null, so a failed request looks like a reply with no content.
        /// </summary>
        private static T GenericDownloader<T>(string url) where T : new()
        {
            using (var w = new WebClient())
            {
                var json_data = string.Empty;

                try
                {
                    json_data = w.DownloadString(url);
                }
                catch (Exception)
                {
                }

                return !string.IsNullOrEmpty(json_data) ? JsonConvert.DeserializeObject<T>(json_data) : new T();
            }
        }

        /// <summary>
        /// Adds one column for each public property of T and one row for each item. An empty list
        /// gives a table with columns but no rows.
        /// </summary>
        public static DataTable ConvertToDataTable<T>(IList<T> data)
        {
            System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable();
            foreach (System.ComponentModel.PropertyDescriptor prop in properties)
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            foreach (T item in data)
            {
                DataRow row = table.NewRow();
                foreach (System.ComponentModel.PropertyDescriptor prop in properties)
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }
    }

    /// <summary>
    /// Shape of the login reply. Newtonsoft maps the JSON keys onto these property names when
    /// deserializing.
    /// </summary>
    public class WelberixLoginList
    {
        public WelberixLoginInfo data { get; set; }
        public string message { get; set; }
    }

    public class WelberixLoginInfo
    {
        public bool logged { get; set; }
        public string sSession { get; set; }
    }

    public class WelberixDeviceInfo
    {
        public string iProductId { get; set; }
        public string sName { get; set; }
        public string sType { get; set; }
        public string cTTCLinked { get; set; }
        public string sSerialNumber { get; set; }
    }

    public class WelberixDeviceList
    {
        public List<WelberixDeviceInfo> data { get; set; }
        public string message { get; set; }
    }

    public class WelberixUserInfo
    {
        public string iUserId { get; set; }
        public string iTTCUserId { get; set; }
        public string sName { get; set; }
        public string sEmail { get; set; }
    }

    public class WelberixUserList
    {
        public List<WelberixUserInfo> data { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// One access record from the transaction list. Every field is a string, so ConvertToDataTable
    /// makes string columns, and any dates or ids must be parsed by the caller.
    /// </summary>
    public class WelberixTransaction
    {
        public string iAccessId { get; set; }
        public string iTTSUserId { get; set; }
        public string iTTCUserId { get; set; }
        public string iProductId { get; set; }
        public string cTTCLinkedStatus { get; set; }
        public string sAccessType { get; set; }
        public string sAccessDate { get; set; }
        public string sSerialNumber { get; set; }
        public string sProductName { get; set; }
        public string sActorName { get; set; }
    }

    public class WelberixTransactionList
    {
        public List<WelberixTransaction> data { get; set; }
        public string message { get; set; }
    }
}
