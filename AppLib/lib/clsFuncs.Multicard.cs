using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>Adds a copy of a column under another name when the table has none of that name (names the callers read by clsConst).</summary>
        private static DataTable AddColumnCopy(DataTable dt, string sSource, string sAlias)
        {
            if (string.IsNullOrEmpty(sAlias) || dt.Columns.Contains(sAlias) || !dt.Columns.Contains(sSource))
                return dt;
            dt.Columns.Add(sAlias, dt.Columns[sSource].DataType, "[" + sSource + "]");
            return dt;
        }

        private static int GetNewID(string sTable, string sName)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MAX(ID) FROM " + sTable + " WHERE Name = @name", Params("@name", sName)));
        }

        // ---- multicard user groups: groups of users, so many cards open a door together ----

        /// <summary>The multicard user groups (intUserGroupID, strUserGroupName, strInput for the number of users a combination asks of it).</summary>
        public static DataTable GetAllZoneMulticardUserGroup()
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT ID AS intUserGroupID, Name AS strUserGroupName, '' AS strInput FROM zonemulticardusergroup ORDER BY Name");
            AddColumnCopy(dt, "intUserGroupID", clsConst.SQL_INDEX_ZONEMULTICARDGROUP_ID);
            return AddColumnCopy(dt, "strUserGroupName", clsConst.SQL_INDEX_ZONEMULTICARDGROUP_NAME);
        }

        /// <summary>The names of the multicard user groups (first column).</summary>
        public static DataTable GetAllZoneMulticardUserGroupName()
        {
            return clsCommon.SQLDataTable("SELECT Name FROM zonemulticardusergroup ORDER BY Name");
        }

        /// <summary>The multicard user groups as rows of the zone grid (rowid, Name, Dtype, type).</summary>
        public static DataTable GetGridViewZoneMulticardUserGroup()
        {
            return clsCommon.SQLDataTable("SELECT ID AS rowid, Name, @dtype AS Dtype, @type AS type FROM zonemulticardusergroup ORDER BY Name",
                Params("@dtype", PopulateMultilangual("MulticardAddUserGroup"), "@type", "MulticardAddUserGroup"));
        }

        /// <summary>Adds a multicard user group and gives its ID; 0 when it can't be added.</summary>
        public static long InsertNewZoneMulticardUserGroup(string sName)
        {
            if (!clsCommon.SQLUpdateCommand("INSERT INTO zonemulticardusergroup (Name) VALUES (@name)", Params("@name", sName ?? string.Empty)))
                return 0;
            return GetNewID("zonemulticardusergroup", sName ?? string.Empty);
        }

        /// <summary>Renames a multicard user group.</summary>
        public static bool UpdateZoneUserGroupName(string sGroupID, string sName)
        {
            return clsCommon.SQLUpdateCommand("UPDATE zonemulticardusergroup SET Name = @name WHERE ID = @id", Params("@name", (sName ?? string.Empty).Trim(), "@id", clsCommon.ToInt(sGroupID)));
        }

        /// <summary>The ID of the multicard user group of the name; 0 when there is none.</summary>
        public static int GetMulticardUserGroupIDByName(string sName)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT ID FROM zonemulticardusergroup WHERE Name = @name", Params("@name", (sName ?? string.Empty).Trim())));
        }

        /// <summary>Removes a multicard user group with its users and its place in the combinations.</summary>
        public static bool RemoveMulticardUserGroup(string sGroupID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM zonemulticardcombinationusergroup WHERE UserGroupID = @id", Params("@id", clsCommon.ToInt(sGroupID))) &&
                   RemoveZoneMulticardUserGroup(sGroupID) &&
                   clsCommon.SQLUpdateCommand("DELETE FROM zonemulticardusergroup WHERE ID = @id", Params("@id", clsCommon.ToInt(sGroupID)));
        }

        /// <summary>Whether a combination asks for users of the multicard user group.</summary>
        public static bool IsZoneMulticardUserGroupInUsed(string sGroupID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM zonemulticardcombinationusergroup WHERE UserGroupID = @id", Params("@id", clsCommon.ToInt(sGroupID)))) > 0;
        }

        /// <summary>The users of a multicard user group (UserID, Name).</summary>
        public static DataTable GetAllZoneMulticardUserGroupUser(string sGroupID)
        {
            return clsCommon.SQLDataTable("SELECT g.UserID, u.Name FROM zonemulticardusergroupuser g LEFT JOIN users u ON u.UserID = g.UserID WHERE g.GroupID = @id ORDER BY g.UserID",
                Params("@id", clsCommon.ToInt(sGroupID)));
        }

        /// <summary>The users of a multicard user group with their first names and departments (UserID, FirstName, Department).</summary>
        public static DataTable GetZoneMulticardUserGroupByID(string sGroupID)
        {
            return clsCommon.SQLDataTable("SELECT g.UserID, u.FirstName, d.DepartmentName AS Department FROM zonemulticardusergroupuser g" +
                                          " LEFT JOIN users u ON u.UserID = g.UserID LEFT JOIN department d ON d.DepartmentID = u.DepartmentID" +
                                          " WHERE g.GroupID = @id ORDER BY g.UserID", Params("@id", clsCommon.ToInt(sGroupID)));
        }

        /// <summary>How many users a multicard user group has.</summary>
        public static int GetZoneMulticardUserGroupUserCount(string sGroupID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM zonemulticardusergroupuser WHERE GroupID = @id", Params("@id", clsCommon.ToInt(sGroupID))));
        }

        /// <summary>Whether a multicard user group has users.</summary>
        public static bool IsUserExistInZoneMulticardUserGroup(string sGroupID)
        {
            return GetZoneMulticardUserGroupUserCount(sGroupID) > 0;
        }

        /// <summary>Adds a user to a multicard user group.</summary>
        public static bool InsertZoneMulticardUserGroup(string sGroupID, string sUserID)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO zonemulticardusergroupuser (GroupID, UserID) VALUES (@id, @user)", Params("@id", clsCommon.ToInt(sGroupID), "@user", sUserID ?? string.Empty));
        }

        /// <summary>Takes every user out of a multicard user group (before its new list is stored).</summary>
        public static bool RemoveZoneMulticardUserGroup(string sGroupID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM zonemulticardusergroupuser WHERE GroupID = @id", Params("@id", clsCommon.ToInt(sGroupID)));
        }

        // ---- multicard combinations: how many users of which user groups open which doors ----

        /// <summary>The multicard combinations (their ID and name).</summary>
        public static DataTable GetAllZoneMulticardCombinationGroup()
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT ID, Name FROM zonemulticardcombination ORDER BY Name");
            AddColumnCopy(dt, "ID", clsConst.SQL_INDEX_ZONEMULTICARDGROUP_ID);
            return AddColumnCopy(dt, "Name", clsConst.SQL_INDEX_ZONEMULTICARDGROUP_NAME);
        }

        /// <summary>The names of the multicard combinations (first column).</summary>
        public static DataTable GetAllZoneMulticardCombinationGroupName()
        {
            return clsCommon.SQLDataTable("SELECT Name FROM zonemulticardcombination ORDER BY Name");
        }

        /// <summary>The multicard combinations as rows of the zone grid (rowid, Name, Dtype, type).</summary>
        public static DataTable GetGridViewZoneMulticardCombinationGroup()
        {
            return clsCommon.SQLDataTable("SELECT ID AS rowid, Name, @dtype AS Dtype, @type AS type FROM zonemulticardcombination ORDER BY Name",
                Params("@dtype", PopulateMultilangual("MulticardAddCombination"), "@type", "MulticardAddCombination"));
        }

        /// <summary>Adds a multicard combination and gives its ID; 0 when it can't be added.</summary>
        public static long InsertNewZoneMulticardCombinationGroup(string sName)
        {
            if (!clsCommon.SQLUpdateCommand("INSERT INTO zonemulticardcombination (Name) VALUES (@name)", Params("@name", sName ?? string.Empty)))
                return 0;
            return GetNewID("zonemulticardcombination", sName ?? string.Empty);
        }

        /// <summary>Renames a multicard combination.</summary>
        public static bool UpdateZoneCombinationName(string sCombinationID, string sName)
        {
            return clsCommon.SQLUpdateCommand("UPDATE zonemulticardcombination SET Name = @name WHERE ID = @id", Params("@name", (sName ?? string.Empty).Trim(), "@id", clsCommon.ToInt(sCombinationID)));
        }

        /// <summary>The ID of the multicard combination of the name; 0 when there is none.</summary>
        public static int GetMulticardCombinationGroupIDByName(string sName)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT ID FROM zonemulticardcombination WHERE Name = @name", Params("@name", (sName ?? string.Empty).Trim())));
        }

        /// <summary>Removes a multicard combination with its user groups and doors.</summary>
        public static bool RemoveMulticardCombinationGroup(string sCombinationID)
        {
            return RemoveZoneMulticardCombinationGroupUser(sCombinationID) && RemoveZoneMulticardCombinationGroupDoor(sCombinationID) &&
                   clsCommon.SQLUpdateCommand("DELETE FROM zonemulticardcombination WHERE ID = @id", Params("@id", clsCommon.ToInt(sCombinationID)));
        }

        /// <summary>The user groups a combination asks for: user group ID, number of its users, its name.</summary>
        public static DataTable GetAllZoneMulticardCombinationInfo(string sCombinationID)
        {
            return clsCommon.SQLDataTable("SELECT c.UserGroupID, c.UserCount, g.Name FROM zonemulticardcombinationusergroup c" +
                                          " LEFT JOIN zonemulticardusergroup g ON g.ID = c.UserGroupID WHERE c.CombinationID = @id ORDER BY g.Name",
                Params("@id", clsCommon.ToInt(sCombinationID)));
        }

        /// <summary>How many users of the user group the combination asks for; 0 when it asks for none.</summary>
        public static int GetZoneMulticardCombinationAndUserGroupTotalUser(string sCombinationID, string sGroupID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT UserCount FROM zonemulticardcombinationusergroup WHERE CombinationID = @id AND UserGroupID = @group",
                Params("@id", clsCommon.ToInt(sCombinationID), "@group", clsCommon.ToInt(sGroupID))));
        }

        /// <summary>Stores how many users of a user group (by its name) the combination asks for; a count of 0 stores nothing.</summary>
        public static bool InsertZoneMulticardCombinationGroupUser(string sCombinationID, string sGroupName, int iUserCount)
        {
            int iGroupID = GetMulticardUserGroupIDByName(sGroupName);
            if (iUserCount <= 0 || iGroupID == 0)
                return true;
            return clsCommon.SQLUpdateCommand("INSERT INTO zonemulticardcombinationusergroup (CombinationID, UserGroupID, UserCount) VALUES (@id, @group, @count)",
                Params("@id", clsCommon.ToInt(sCombinationID), "@group", iGroupID, "@count", iUserCount));
        }

        /// <summary>Takes every user group out of a combination (before its new list is stored).</summary>
        public static bool RemoveZoneMulticardCombinationGroupUser(string sCombinationID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM zonemulticardcombinationusergroup WHERE CombinationID = @id", Params("@id", clsCommon.ToInt(sCombinationID)));
        }

        /// <summary>The doors of a combination: door ID, door name, its device's name.</summary>
        public static DataTable GetAllZoneMulticardCombinationDoor(string sCombinationID)
        {
            return clsCommon.SQLDataTable("SELECT c.DoorID, r.DoorName, d.DeviceName FROM zonemulticardcombinationdoor c LEFT JOIN door r ON r.DoorID = c.DoorID" +
                                          " LEFT JOIN device d ON d.DeviceID = r.DeviceID WHERE c.CombinationID = @id ORDER BY r.DoorName",
                Params("@id", clsCommon.ToInt(sCombinationID)));
        }

        /// <summary>Whether a combination has doors.</summary>
        public static bool IsDoorExistInZoneMulticardCombinationGroup(string sCombinationID)
        {
            return GetAllZoneMulticardCombinationDoor(sCombinationID).Rows.Count > 0;
        }

        /// <summary>Adds a door to a combination.</summary>
        public static bool InsertZoneMulticardCombinationGroupDoor(string sCombinationID, string sDoorID)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO zonemulticardcombinationdoor (CombinationID, DoorID) VALUES (@id, @door)",
                Params("@id", clsCommon.ToInt(sCombinationID), "@door", clsCommon.ToInt(sDoorID)));
        }

        /// <summary>Takes every door out of a combination (before its new list is stored).</summary>
        public static bool RemoveZoneMulticardCombinationGroupDoor(string sCombinationID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM zonemulticardcombinationdoor WHERE CombinationID = @id", Params("@id", clsCommon.ToInt(sCombinationID)));
        }

        // ---- first-card unlock zones: a door stays open in a time set once one of the users has passed ----

        /// <summary>The users of a first-card zone: user ID, name, department.</summary>
        public static DataTable GetAllZoneFirstCardUser(string sZoneID)
        {
            return clsCommon.SQLDataTable("SELECT f.UserID, u.Name, d.DepartmentName FROM zonefirstcarduser f LEFT JOIN users u ON u.UserID = f.UserID" +
                                          " LEFT JOIN department d ON d.DepartmentID = u.DepartmentID WHERE f.ZoneID = @zone ORDER BY f.UserID",
                Params("@zone", clsCommon.ToInt(sZoneID)));
        }

        /// <summary>The doors of a first-card zone: door ID, door name, its device's name.</summary>
        public static DataTable GetAllZoneFirstCardDoor(string sZoneID)
        {
            return clsCommon.SQLDataTable("SELECT f.DoorID, r.DoorName, d.DeviceName FROM zonefirstcarddoor f LEFT JOIN door r ON r.DoorID = f.DoorID" +
                                          " LEFT JOIN device d ON d.DeviceID = r.DeviceID WHERE f.ZoneID = @zone ORDER BY r.DoorName",
                Params("@zone", clsCommon.ToInt(sZoneID)));
        }

        /// <summary>Adds a user to a first-card zone.</summary>
        public static bool InsertZoneFirstCardUnlockUser(string sZoneID, string sUserID)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO zonefirstcarduser (ZoneID, UserID) VALUES (@zone, @user)", Params("@zone", clsCommon.ToInt(sZoneID), "@user", sUserID ?? string.Empty));
        }

        /// <summary>Adds a door to a first-card zone.</summary>
        public static bool InsertZoneFirstCardUnlockDoor(string sZoneID, string sDoorID)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO zonefirstcarddoor (ZoneID, DoorID) VALUES (@zone, @door)", Params("@zone", clsCommon.ToInt(sZoneID), "@door", clsCommon.ToInt(sDoorID)));
        }

        /// <summary>Takes every user out of a first-card zone.</summary>
        public static bool RemoveAllZoneFirstCardUnclockUser(string sZoneID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM zonefirstcarduser WHERE ZoneID = @zone", Params("@zone", clsCommon.ToInt(sZoneID)));
        }

        /// <summary>Takes every door out of a first-card zone.</summary>
        public static bool RemoveAllZoneFirstCardUnclockDoor(string sZoneID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM zonefirstcarddoor WHERE ZoneID = @zone", Params("@zone", clsCommon.ToInt(sZoneID)));
        }

        /// <summary>Clears the time set of a first-card zone (before its new one is stored).</summary>
        public static bool RemoveZoneFirstCardUnlock(string sZoneID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM zonefirstcardtimeset WHERE ZoneID = @zone", Params("@zone", clsCommon.ToInt(sZoneID)));
        }

        /// <summary>Stores the time set in which a first-card zone's doors open after the first card.</summary>
        public static bool InsertZoneFirstCardUnlockTimeset(string sZoneID, string sTimeSetID)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO zonefirstcardtimeset (ZoneID, TimeSetID) VALUES (@zone, @timeset)",
                Params("@zone", clsCommon.ToInt(sZoneID), "@timeset", clsCommon.ToInt(sTimeSetID)));
        }

        /// <summary>The name of a first-card zone's time set; empty when it has none.</summary>
        public static string GetZoneFirstCardUnclockTimesetName(string sZoneID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT t.Name FROM zonefirstcardtimeset f JOIN timeset t ON t.TimeSetID = f.TimeSetID WHERE f.ZoneID = @zone",
                Params("@zone", clsCommon.ToInt(sZoneID)));
        }

        /// <summary>The ID of the time set of the name; empty when there is none.</summary>
        public static string GetTimesetIDByTimesetName(string sName)
        {
            return clsCommon.SQLGetSingleRecord("SELECT TimeSetID FROM timeset WHERE Name = @name", Params("@name", (sName ?? string.Empty).Trim()));
        }
    }
}
