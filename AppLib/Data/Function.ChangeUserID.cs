using System.Data;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The attendance devices that the ADMS server manages, each with its area (AreaCode) and the code its area is set by (TerminalCode): the serial number.</summary>
        public static DataTable GetAllAwdms_DeviceAtt()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID AS DeviceAttID, SerialNo AS AreaCode, SerialNo AS TerminalCode, DeviceName FROM device WHERE Remark LIKE @att ORDER BY DeviceID",
                P("@att", "ADMS ATT%"));
        }

        /// <summary>Moves the user's stored templates from the old user ID to the new one.</summary>
        public static bool User_UpdateBioTemplateUserID(string newUserID, string oldUserID)
        {
            return clsCommon.SQLUpdateCommand("UPDATE userbiotemplate SET workcode = @new WHERE workcode = @old", P("@new", newUserID, "@old", oldUserID));
        }

        /// <summary>The user's stored templates: EndUserID, BiometricTypeID, FPSensorID (the index) and the template as FPTemplateData_30 and PhotoImageASCII.</summary>
        public static DataTable User_GetBioTemplate(string userID)
        {
            return clsCommon.SQLDataTable("SELECT workcode AS EndUserID, bio_type AS BiometricTypeID, bio_index AS FPSensorID, template AS FPTemplateData_30, template AS PhotoImageASCII FROM userbiotemplate WHERE workcode = @userid ORDER BY bio_type, bio_index",
                P("@userid", userID));
        }
    }
}
