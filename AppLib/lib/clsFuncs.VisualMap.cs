using System.Collections.Generic;
using System.Data;
using AppLib.IngressLib;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        private const string VisualMapDoorColumns = "m.iddoor, m.VisualMapID, o.DoorName, o.DoorType, o.DoorType AS door_type, m.location_x, m.location_y, m.width, m.height";

        /// <summary>The visual map that shows the door (the first one); 0 when none does.</summary>
        public static int GetVisualMapIDByDoorID(object objDoorID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT MIN(VisualMapID) FROM visualmapdoor WHERE iddoor = @door", Params("@door", clsCommon.ToInt(objDoorID))));
        }

        /// <summary>The doors on the visual map (the door first, as the maps' alarm checks read it) with their places and sizes.</summary>
        public static DataTable GetAllDoorUnderVisualMap(object objVisualMapID)
        {
            return clsCommon.SQLDataTable("SELECT " + VisualMapDoorColumns + " FROM visualmapdoor m LEFT JOIN door o ON o.DoorID = m.iddoor WHERE m.VisualMapID = @map",
                Params("@map", clsCommon.ToInt(objVisualMapID)));
        }

        /// <summary>The doors on the visual map with their names, types, places and sizes.</summary>
        public static DataTable GetAllDoorDetailsUnderVisualMap(object objVisualMapID)
        {
            return GetAllDoorUnderVisualMap(objVisualMapID);
        }

        /// <summary>The doors on the visual map with their places and sizes (as GetAllDoorUnderVisualMap).</summary>
        public static DataTable GetVisualMapDoorProperties(object objVisualMapID)
        {
            return GetAllDoorUnderVisualMap(objVisualMapID);
        }

        /// <summary>
        /// The background image of the visual map as the map screens decode it: base64 text (as
        /// ImageFile, image and visualMapBackgroundBase64) with its size in pixels
        /// (visualMapImageWidth, visualMapImageHeight).
        /// </summary>
        public static DataTable GetVisualMapInfoFromDB(object objVisualMapID)
        {
            DataTable dt = clsCommon.SQLDataTable("SELECT ImageFile AS Bytes, VisualMapBackgroundLocation, VisualMapName AS Address FROM visualmap WHERE VisualMapID = @map", Params("@map", clsCommon.ToInt(objVisualMapID)));
            foreach (string sName in new[] { "ImageFile", "image", "visualMapBackgroundBase64", "visualMapImageWidth", "visualMapImageHeight" })
                dt.Columns.Add(sName);
            foreach (DataRow row in dt.Rows)
            {
                byte[] arrImage = row["Bytes"] as byte[] ?? new byte[0];
                row["ImageFile"] = row["image"] = row["visualMapBackgroundBase64"] = System.Convert.ToBase64String(arrImage);
                if (arrImage.Length == 0)
                    continue;
                using (System.IO.MemoryStream ms = new System.IO.MemoryStream(arrImage))
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(ms))
                {
                    row["visualMapImageWidth"] = image.Width;
                    row["visualMapImageHeight"] = image.Height;
                }
            }
            return dt;
        }

        /// <summary>The name, description and background file type of the visual map.</summary>
        public static DataTable GetVisualMapDetailsByID(object objVisualMapID)
        {
            return clsCommon.SQLDataTable("SELECT VisualMapName, VisualMapDescription, VisualMapBackgroundLocation FROM visualmap WHERE VisualMapID = @map", Params("@map", clsCommon.ToInt(objVisualMapID)));
        }

        /// <summary>All visual maps (ID, name).</summary>
        public static DataTable GetAllVisualMapIDAndName()
        {
            return clsCommon.SQLDataTable("SELECT VisualMapID, VisualMapName FROM visualmap ORDER BY VisualMapName");
        }

        /// <summary>The name of the visual map; empty when there is none.</summary>
        public static string GetVisualMapNameByID(object objVisualMapID)
        {
            return clsCommon.SQLGetSingleRecord("SELECT VisualMapName FROM visualmap WHERE VisualMapID = @map", Params("@map", clsCommon.ToInt(objVisualMapID)));
        }

        /// <summary>The ID of the visual map of that name; 0 when there is none.</summary>
        public static int GetVisualMapIDByName(string sName)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT VisualMapID FROM visualmap WHERE VisualMapName = @name", Params("@name", (sName ?? string.Empty).Trim())));
        }

        /// <summary>Renames the visual map.</summary>
        public static bool UpdateVisualMapNameByID(string sVisualMapID, string sName)
        {
            return UpdateColumnByKey("visualmap", "VisualMapID", clsCommon.ToInt(sVisualMapID), "VisualMapName", (sName ?? string.Empty).Trim());
        }

        /// <summary>Stores the description of the visual map.</summary>
        public static bool UpdateVisualMapDescriptionByID(string sVisualMapID, string sDescription)
        {
            return UpdateColumnByKey("visualmap", "VisualMapID", clsCommon.ToInt(sVisualMapID), "VisualMapDescription", sDescription ?? string.Empty);
        }

        /// <summary>Stores the background image of the visual map with its file type (".png").</summary>
        public static bool UploadVisualImageToDB(object objVisualMapID, byte[] arrImage, string sExtension)
        {
            return clsCommon.SQLUpdateCommand("UPDATE visualmap SET ImageFile = @image, VisualMapBackgroundLocation = @ext WHERE VisualMapID = @map",
                Params("@image", arrImage, "@ext", sExtension ?? string.Empty, "@map", clsCommon.ToInt(objVisualMapID)));
        }

        /// <summary>Whether the visual map has a background image.</summary>
        public static bool IsVisualMapHasBackground(int iVisualMapID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM visualmap WHERE VisualMapID = @map AND ImageFile IS NOT NULL", Params("@map", iVisualMapID))) > 0;
        }

        /// <summary>Puts the door on the visual map at the place and size.</summary>
        public static bool InsertDoorToVisualMap(string sVisualMapID, string sDoorID, string sX, string sY, string sHeight, string sWidth)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO visualmapdoor (VisualMapID, iddoor, location_x, location_y, height, width) VALUES (@map, @door, @x, @y, @h, @w)",
                Params("@map", clsCommon.ToInt(sVisualMapID), "@door", clsCommon.ToInt(sDoorID), "@x", sX ?? string.Empty, "@y", sY ?? string.Empty, "@h", sHeight ?? string.Empty, "@w", sWidth ?? string.Empty));
        }

        /// <summary>Takes the door off the visual maps.</summary>
        public static bool RemoveDoorFromVisualMap(string sDoorID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM visualmapdoor WHERE iddoor = @door", Params("@door", clsCommon.ToInt(sDoorID)));
        }

        /// <summary>Moves the door on the visual map.</summary>
        public static bool UpdateDoorLocationInVisualMap(string sDoorID, string sX, string sY)
        {
            return clsCommon.SQLUpdateCommand("UPDATE visualmapdoor SET location_x = @x, location_y = @y WHERE iddoor = @door",
                Params("@x", sX ?? string.Empty, "@y", sY ?? string.Empty, "@door", clsCommon.ToInt(sDoorID)));
        }

        /// <summary>Resizes the door on the visual map.</summary>
        public static bool UpdateDoorSizeInVisualMap(string sDoorID, string sHeight, string sWidth)
        {
            return clsCommon.SQLUpdateCommand("UPDATE visualmapdoor SET height = @h, width = @w WHERE iddoor = @door",
                Params("@h", sHeight ?? string.Empty, "@w", sWidth ?? string.Empty, "@door", clsCommon.ToInt(sDoorID)));
        }

        /// <summary>The visual maps the signed-in system user last viewed (map IDs).</summary>
        public static DataTable GetUserLastViewVisualMap()
        {
            return clsCommon.SQLDataTable("SELECT VisualMapID FROM visualmaplastview WHERE SystemUserID = @user", Params("@user", SystemSettings.SystemUserID));
        }

        /// <summary>Forgets the visual maps the signed-in system user last viewed.</summary>
        public static bool DeleteUserVisualMapLastView()
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM visualmaplastview WHERE SystemUserID = @user", Params("@user", SystemSettings.SystemUserID));
        }

        /// <summary>Records that the signed-in system user views the visual map.</summary>
        public static bool InsertUserViewVisualMap(string sVisualMapID)
        {
            return clsCommon.SQLUpdateCommand("INSERT INTO visualmaplastview (SystemUserID, VisualMapID) VALUES (@user, @map)",
                Params("@user", SystemSettings.SystemUserID, "@map", clsCommon.ToInt(sVisualMapID)));
        }

        /// <summary>How many small maps the visual map screen shows (system setting "MiniMapCount").</summary>
        public static int GetMiniMapCount()
        {
            return clsCommon.ToInt(GetSystemSettingsValue("MiniMapCount"));
        }
    }
}
