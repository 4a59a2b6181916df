using System;
using System.Collections.Generic;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The zone listing options a system user saved ("all zones 1/0;zone type IDs;order;direction;group by;show devices");
    /// all zones when none are saved. The zone types (wZoneZoneType's picks) are keyed by ID, with their names as stored.
    /// </summary>
    public class ZoneListingReport
    {
        public bool bAllZone { get; set; }
        public Dictionary<string, string> ZoneList { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }
        public int CboGroupBy { get; set; }
        public bool ChkShowDevice { get; set; }

        public ZoneListingReport(int systemUserID)
        {
            bAllZone = true;
            ZoneList = new Dictionary<string, string>();
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, "Zone_Listing").Split(';');
            if (f.Length < 6) return;
            bAllZone = f[0] == "1";
            if (!bAllZone)
            {
                foreach (string id in f[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string name = clsCommon.SQLGetSingleRecord("SELECT ZoneTypeName FROM zonetype WHERE ZoneTypeID = @id", new Dictionary<string, object> { { "@id", id } });
                    ZoneList[id] = string.IsNullOrEmpty(name) ? id : name;
                }
            }
            CboOrderBy = clsCommon.ToInt(f[2]);
            CboDirection = clsCommon.ToInt(f[3]);
            CboGroupBy = clsCommon.ToInt(f[4]);
            ChkShowDevice = f[5] == "1";
        }
    }
}
