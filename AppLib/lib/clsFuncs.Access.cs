namespace AppLib.lib
{
    public static partial class clsFuncs
    {
        /// <summary>The text of a numbered key in the chosen language; the number as text when no language has it.</summary>
        public static string PopulateMultilangual(int iKey)
        {
            return PopulateMultilangual(iKey.ToString());
        }

        /// <summary>The names of the devices of the door, comma-separated.</summary>
        public static string Verify_GetAllDeviceNameByDoorID(string sDoorID)
        {
            using (System.Data.DataTable dt = clsCommon.SQLDataTable("SELECT v.DeviceName FROM door d INNER JOIN device v ON v.DeviceID = d.DeviceID WHERE d.DoorID = @door ORDER BY v.DeviceName",
                Params("@door", clsCommon.ToInt(sDoorID))))
            {
                System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
                foreach (System.Data.DataRow row in dt.Rows) names.Add(row[0].ToString());
                return string.Join(", ", names);
            }
        }
    }
}
