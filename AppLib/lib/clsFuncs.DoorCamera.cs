using System.Data;
using AppLib.model;

namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        private const string CAMERA_TYPE_MILESTONE = "Milestone";

        private const string CAMERA_COLUMNS = "ID, DoorID, Name, Description, Type, CamID, VideoURL, SnapshotURL, CameraLogin, CameraPassword";

        /// <summary>Every camera added to a door (ID, door, name, description, type, camera ID, video and snapshot URLs, login).</summary>
        public static DataTable GetAllCamera()
        {
            return clsCommon.SQLDataTable("SELECT " + CAMERA_COLUMNS + " FROM camera ORDER BY ID");
        }

        /// <summary>The cameras of a door, first added first.</summary>
        public static DataTable GetAllCameraInfo(string sDoorID)
        {
            return clsCommon.SQLDataTable("SELECT " + CAMERA_COLUMNS + " FROM camera WHERE DoorID = @door ORDER BY ID", Params("@door", clsCommon.ToInt(sDoorID)));
        }

        /// <summary>Whether the door has a camera.</summary>
        public static bool IsDoorHasCCTV(string sDoorID)
        {
            return GetAllCameraInfo(sDoorID).Rows.Count > 0;
        }

        /// <summary>The first camera of a door; false when the door has none.</summary>
        public static bool GetDoorFirstCameraInfo(string sDoorID, ref Camera objCamera)
        {
            using (DataTable dt = GetAllCameraInfo(sDoorID))
            {
                if (dt.Rows.Count == 0)
                    return false;
                DataRow dr = dt.Rows[0];
                objCamera = new Camera
                {
                    id = dr["ID"].ToString(), name = dr["Name"].ToString(), cameratype = dr["Type"].ToString(), camid = dr["CamID"].ToString(),
                    videourl = dr["VideoURL"].ToString(), snapshoturl = dr["SnapshotURL"].ToString(),
                    cameralogin = dr["CameraLogin"].ToString(), camerapassword = dr["CameraPassword"].ToString()
                };
                return true;
            }
        }

        /// <summary>Whether a camera is already added: a video server camera by its name (isMilestone), else by its camera ID.</summary>
        public static bool IsCameraAdded(bool isMilestone, string sCamera)
        {
            string sSQL = isMilestone ? "SELECT COUNT(*) FROM camera WHERE Type = @type AND Name = @camera" : "SELECT COUNT(*) FROM camera WHERE Type <> @type AND CamID = @camera";
            return clsCommon.ToInt(clsCommon.SQLGetSingleRecord(sSQL, Params("@type", CAMERA_TYPE_MILESTONE, "@camera", sCamera ?? string.Empty))) > 0;
        }

        private static long InsertCamera(string sDoorID, string sName, string sDescription, string sType, string sCamID, string sVideoURL, string sSnapshotURL, string sLogin, string sPassword)
        {
            if (!clsCommon.SQLUpdateCommand("INSERT INTO camera (DoorID, Name, Description, Type, CamID, VideoURL, SnapshotURL, CameraLogin, CameraPassword)" +
                                            " VALUES (@door, @name, @description, @type, @camid, @video, @snapshot, @login, @password)",
                Params("@door", clsCommon.ToInt(sDoorID), "@name", sName ?? string.Empty, "@description", sDescription ?? string.Empty, "@type", sType,
                       "@camid", sCamID ?? string.Empty, "@video", sVideoURL ?? string.Empty, "@snapshot", sSnapshotURL ?? string.Empty,
                       "@login", sLogin ?? string.Empty, "@password", sPassword ?? string.Empty)))
                return 0;
            return clsCommon.ToLong(clsCommon.SQLGetSingleRecord("SELECT MAX(ID) FROM camera WHERE DoorID = @door", Params("@door", clsCommon.ToInt(sDoorID))));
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
            return clsCommon.SQLUpdateCommand("DELETE FROM camera WHERE ID = @id", Params("@id", iCameraID));
        }

        /// <summary>The description of a door's camera (the first one, as the camera panel shows it).</summary>
        public static string GetCameraDescription(string sDoorID)
        {
            using (DataTable dt = GetAllCameraInfo(sDoorID))
                return dt.Rows.Count > 0 ? dt.Rows[0]["Description"].ToString() : string.Empty;
        }

        /// <summary>Stores the description of a door's camera.</summary>
        public static bool UpdateCameraDescription(string sDoorID, string sDescription)
        {
            return clsCommon.SQLUpdateCommand("UPDATE camera SET Description = @description WHERE DoorID = @door",
                Params("@description", (sDescription ?? string.Empty).Trim(), "@door", clsCommon.ToInt(sDoorID)));
        }
    }
}
