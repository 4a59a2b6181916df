using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        private const string ZONE_GRID_SELECT = "SELECT z.ZoneID AS rowid, z.ZoneName AS Name, COALESCE(t.ZoneTypeName, '') AS Dtype, CAST(z.ZoneTypeID AS CHAR) AS type" +
                                                " FROM zone z LEFT JOIN zonetype t ON t.ZoneTypeID = z.ZoneTypeID";

        /// <summary>Every zone as a row of the zone grid (rowid, Name, Dtype its type's name, type its type's ID), by name.</summary>
        public static DataTable GetAllGridViewZone()
        {
            return clsCommon.SQLDataTable(ZONE_GRID_SELECT + " ORDER BY z.ZoneName");
        }

        /// <summary>The zones of a zone type as rows of the zone grid (as GetAllGridViewZone).</summary>
        public static DataTable GetGridViewZone(string sZoneTypeID)
        {
            return clsCommon.SQLDataTable(ZONE_GRID_SELECT + " WHERE z.ZoneTypeID = @type ORDER BY z.ZoneName", Params("@type", clsCommon.ToInt(sZoneTypeID)));
        }

        /// <summary>The devices (DeviceID) that are in another zone of the zone type, so may not join this one.</summary>
        public static DataTable GetDeviceNotInZoneByZoneType(string sZoneTypeID, string sZoneID)
        {
            return clsCommon.SQLDataTable("SELECT DISTINCT d.DeviceID FROM zonedevice d INNER JOIN zone z ON z.ZoneID = d.ZoneID WHERE z.ZoneTypeID = @type AND d.ZoneID <> @zone",
                Params("@type", clsCommon.ToInt(sZoneTypeID), "@zone", clsCommon.ToInt(sZoneID)));
        }

        /// <summary>
        /// Whether a device may join a zone: it is not in the zone yet, and, but for anti-passback
        /// zones (type 1), in no other zone of the zone's type.
        /// </summary>
        public static bool IsDeviceAllowAddIntoZone(string sZoneID, string sZoneTypeID, string sDeviceID)
        {
            if (GetDeviceInfoFromZone(sZoneID, sDeviceID).Rows.Count > 0)
                return false;
            if ((sZoneTypeID ?? string.Empty).Trim() == "1")
                return true;
            foreach (DataRow dr in GetDeviceNotInZoneByZoneType(sZoneTypeID, sZoneID).Rows)
            {
                if (dr["DeviceID"].ToString() == clsCommon.ToInt(sDeviceID).ToString())
                    return false;
            }
            return true;
        }
    }
}
