using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;

namespace AppLib.Data.model
{
    /// <summary>
    /// The door listing options a system user saved: the doors (IDs split by the record
    /// separator, or Door_All), then order and direction, then the grouping, the three parts split
    /// by the group separator; all doors when none are saved. The chosen doors come as the door
    /// selection holds them (DoorID, DoorName, Index).
    /// </summary>
    public class DoorListingReport
    {
        public bool bAllDoor { get; set; }
        public DataTable dtDoor { get; set; }
        public int CboOrderBy { get; set; }
        public int CboDirection { get; set; }
        public int CboGroupBy { get; set; }

        public DoorListingReport(int systemUserID)
        {
            bAllDoor = true;
            dtDoor = new DataTable();
            dtDoor.Columns.Add("DoorID");
            dtDoor.Columns.Add("DoorName");
            dtDoor.Columns.Add("Index");
            string[] f = Function.GetReportSettingsSelectedField(systemUserID, clsCommon.ContentName_DoorListing).Split(new[] { clsCommon.GroupSeparator }, StringSplitOptions.None);
            if (f.Length < 3) return;
            string[] sortOrder = f[1].Split(new[] { clsCommon.RecordSeparator }, StringSplitOptions.None);
            CboOrderBy = clsCommon.ToInt(sortOrder[0]);
            CboDirection = sortOrder.Length > 1 ? clsCommon.ToInt(sortOrder[1]) : 0;
            CboGroupBy = clsCommon.ToInt(f[2]);
            bAllDoor = f[0] == clsCommon.Door_All || f[0].Length == 0;
            if (bAllDoor) return;
            foreach (string sDoorID in f[0].Split(new[] { clsCommon.RecordSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                string sName = clsCommon.SQLGetSingleRecord("SELECT DoorName FROM door WHERE DoorID = @id", new Dictionary<string, object> { { "@id", clsCommon.ToInt(sDoorID) } });
                dtDoor.Rows.Add(sDoorID, sName, dtDoor.Rows.Count);
            }
        }
    }
}
