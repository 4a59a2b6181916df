using System.Collections.Generic;
using System.Data;

namespace Ingress.User
{
    /// <summary>The tables that the user import's grid shows.</summary>
    public static class ViewModel
    {
        /// <summary>The users read from a terminal as the import grid's table (Select, No, User_ID, Username, Name, LastName).</summary>
        public static DataTable fnGenerateUserDataTable(List<DeviceUser> users)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Select", typeof(bool));
            dt.Columns.Add("No", typeof(int));
            dt.Columns.Add("User_ID", typeof(string));
            dt.Columns.Add("Username", typeof(string));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("LastName", typeof(string));
            foreach (DeviceUser user in users)
                dt.Rows.Add(user.Check, user.No, user.UserID, user.Username, user.Name, user.LastName);
            return dt;
        }
    }
}
