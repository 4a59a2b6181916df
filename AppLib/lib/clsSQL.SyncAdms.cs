using System.Data;

namespace AppLib.lib
{
    public static partial class clsSQL
    {
        /// <summary>
        /// The access levels to create on the cloud server, one per door of each access group:
        /// AccessLevelId (the group), Name (its name), Extra1 (the door's name), Extra2 and Extra3
        /// (the door's ID) and TimeSetIdSDK (the cloud ID of the group's time set, from the given
        /// time sets).
        /// </summary>
        public static DataTable Access_GetAccess_Door(DataTable dtTimeSet)
        {
            DataTable dt = new DataTable();
            foreach (string column in new[] { "AccessLevelId", "Name", "Extra1", "Extra2", "Extra3", "TimeSetIdSDK" })
                dt.Columns.Add(column, typeof(string));
            using (DataTable levels = clsCommon.SQLDataTable("SELECT g.AccessGroupID, g.Name, g.TimeSetID, d.DoorID, d.DoorName FROM accessgroup g " +
                "INNER JOIN accessgroup_door ad ON ad.AccessGroupID = g.AccessGroupID INNER JOIN door d ON d.DoorID = ad.DoorID ORDER BY g.AccessGroupID, d.DoorID"))
                foreach (DataRow r in levels.Rows)
                {
                    string timeSetSdk = string.Empty;
                    if (dtTimeSet != null && dtTimeSet.Columns.Contains("TimeSetID") && dtTimeSet.Columns.Contains("AdmsID"))
                        foreach (DataRow ts in dtTimeSet.Rows)
                            if (clsCommon.ToInt(ts["TimeSetID"]) == clsCommon.ToInt(r["TimeSetID"]))
                                timeSetSdk = ts["AdmsID"].ToString();
                    dt.Rows.Add(r["AccessGroupID"].ToString(), r["Name"].ToString(), r["DoorName"].ToString(), r["DoorID"].ToString(), r["DoorID"].ToString(), timeSetSdk);
                }
            return dt;
        }
    }
}
