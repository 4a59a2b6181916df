using System.Data;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        private const string CAMERA_TYPE_MILESTONE = "Milestone";

        private const string CAMERA_COLUMNS = "id, name, doorid, description, cameratype AS Type, camid, videourl, snapshoturl, cameralogin, camerapassword";

        /// <summary>The camera the camera panel shows (by its ID, the selected camera node's).</summary>
        public static DataTable GetAllCameraInfo(string sCameraID)
        {
            return clsCommon.SQLDataTable("SELECT " + CAMERA_COLUMNS + " FROM camera WHERE id = @id", Params("@id", clsCommon.ToInt(sCameraID)));
        }

        /// <summary>The cameras as the door tree shows them under their doors (Cam_ID, Cam_Name, Door_ID, Enabled, Server_indx: its type, Cam_Note: its description or else its name).</summary>
        public static DataTable GetAllCamera_TreeView()
        {
            return clsCommon.SQLDataTable("SELECT id AS Cam_ID, name AS Cam_Name, doorid AS Door_ID, 1 AS Enabled, cameratype AS Server_indx, " +
                "CASE WHEN description = '' THEN name ELSE description END AS Cam_Note FROM camera ORDER BY id");
        }

        /// <summary>Whether the door has a camera.</summary>
        public static bool IsDoorHasCCTV(string sDoorID)
        {
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord("SELECT COUNT(*) FROM camera WHERE doorid = @door", Params("@door", clsCommon.ToInt(sDoorID)))) > 0;
        }

        /// <summary>Whether a camera is already added: a video server camera by its name (isMilestone), else by its camera ID.</summary>
        public static bool IsCameraAdded(bool isMilestone, string sCamera)
        {
            string sSQL = isMilestone ? "SELECT COUNT(*) FROM camera WHERE cameratype = @type AND name = @camera" : "SELECT COUNT(*) FROM camera WHERE cameratype <> @type AND camid = @camera";
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord(sSQL, Params("@type", CAMERA_TYPE_MILESTONE, "@camera", sCamera ?? string.Empty))) > 0;
        }

        private static long InsertCamera(string sDoorID, string sName, string sDescription, string sType, string sCamID, string sVideoURL, string sSnapshotURL, string sLogin, string sPassword)
        {
            if (!clsCommon.SQLUpdateCommand("INSERT INTO camera (doorid, name, description, cameratype, camid, videourl, snapshoturl, cameralogin, camerapassword)" +
                                            " VALUES (@door, @name, @description, @type, @camid, @video, @snapshot, @login, @password)",
                Params("@door", clsCommon.ToInt(sDoorID), "@name", sName ?? string.Empty, "@description", sDescription ?? string.Empty, "@type", sType,
                       "@camid", sCamID ?? string.Empty, "@video", sVideoURL ?? string.Empty, "@snapshot", sSnapshotURL ?? string.Empty,
                       "@login", sLogin ?? string.Empty, "@password", sPassword ?? string.Empty)))
                return 0;
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MAX(id) FROM camera WHERE doorid = @door", Params("@door", clsCommon.ToInt(sDoorID))));
        }

        /// <summary>Adds a video server camera (by its name) to a door and gives its ID; 0 when it can't be added.</summary>
        public static long InsertCamera_Milestone(string sName, string sDoorID)
        {
            return InsertCamera(sDoorID, sName, string.Empty, CAMERA_TYPE_MILESTONE, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>Adds an IP camera (name, description, camera ID, video and snapshot URLs, login) to a door and gives its ID; 0 when it can't be added.</summary>
        public static long InsertCamera_EpiCamera(string sName, string sDescription, string sDoorID, string sCamID, string sVideoURL, string sSnapshotURL, string sLogin, string sPassword)
        {
            return InsertCamera(sDoorID, sName, sDescription, clsConst.CamerType_Epicamera, sCamID, sVideoURL, sSnapshotURL, sLogin, sPassword);
        }

        /// <summary>Removes a camera (by its ID) from its door.</summary>
        public static bool RemoveDoorCamera(int iCameraID)
        {
            return clsCommon.SQLUpdateCommand("DELETE FROM camera WHERE id = @id", Params("@id", iCameraID));
        }

        /// <summary>The description of the camera (by its ID, as the camera panel shows it).</summary>
        public static string GetCameraDescription(string sCameraID)
        {
            using (DataTable dt = GetAllCameraInfo(sCameraID))
                return dt.Rows.Count > 0 ? dt.Rows[0]["description"].ToString() : string.Empty;
        }

        /// <summary>Stores the description of the camera (by its ID).</summary>
        public static bool UpdateCameraDescription(string sCameraID, string sDescription)
        {
            return clsCommon.SQLUpdateCommand("UPDATE camera SET description = @description WHERE id = @id",
                Params("@description", (sDescription ?? string.Empty).Trim(), "@id", clsCommon.ToInt(sCameraID)));
        }
    }
}
