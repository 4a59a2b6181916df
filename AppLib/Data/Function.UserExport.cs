using System;
using System.Data;
using System.IO;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The column that an export column (its number, ActualHeader) is read from: "User_" and
        /// the number in two digits, which the export's order table is searched by (LIKE, so that
        /// 2 does not find 21). A standard field (1 to 33) joins the export's field list (Field
        /// "USR_nn ", Header), which holds the user-defined fields, so that the export takes it too.
        /// </summary>
        public static string export_user_GetColumnName(string actualHeader, DataTable tblUserDefined)
        {
            string key = (actualHeader ?? string.Empty).Trim();
            int n = clsCommon.ToInt(key);
            if (n >= 1 && n <= clsSQL.UserExportFields.Length && tblUserDefined != null && tblUserDefined.Select("Field = 'USR_" + n.ToString("00") + " '").Length == 0)
            {
                tblUserDefined.PrimaryKey = null;
                tblUserDefined.Constraints.Clear();
                foreach (DataColumn column in tblUserDefined.Columns)
                    column.AllowDBNull = true;
                DataRow field = tblUserDefined.NewRow();
                field["Field"] = "USR_" + n.ToString("00") + " ";
                field["Header"] = clsFuncs.PopulateMultilangual(clsSQL.UserExportFields[n - 1][0]);
                tblUserDefined.Rows.Add(field);
            }
            return "User_" + (n > 0 ? n.ToString("00") : key);
        }

        /// <summary>
        /// Writes the stored photos of the users in the list ("#5##7#": each ID between '#') as
        /// JPEG files on the USB drive: "photo\ID.jpg", or for face photos "biophoto\ID.jpg".
        /// False when a photo could not be written.
        /// </summary>
        public static bool UploadUserPictureUSB(string sUSBPath, string sPersons, bool isFace)
        {
            try
            {
                string sDir = Path.Combine(sUSBPath, isFace ? "biophoto" : "photo");
                Directory.CreateDirectory(sDir);
                foreach (string sUserID in (sPersons ?? string.Empty).Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string sPhoto = clsCommon.SQLGetSingleRecord("SELECT Photo FROM users WHERE UserID = @id", P("@id", sUserID));
                    if (!string.IsNullOrEmpty(sPhoto))
                        File.WriteAllBytes(Path.Combine(sDir, sUserID + ".jpg"), Convert.FromBase64String(sPhoto));
                }
                return true;
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "Function", "UploadUserPictureUSB", ex.ToString());
                return false;
            }
        }

        /// <summary>The access devices that the ADMS server manages (DeviceAccID, SerialNo, DeviceName).</summary>
        public static DataTable GetAllAwdms_DeviceAcc()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID AS DeviceAccID, SerialNo, DeviceName FROM device WHERE Remark LIKE @acc AND Remark NOT LIKE @att ORDER BY DeviceID",
                P("@acc", "ADMS %", "@att", "ADMS ATT%"));
        }
    }
}
