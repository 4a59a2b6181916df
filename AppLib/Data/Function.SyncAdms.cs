using System.Collections.Generic;
using System.Data;
using AppLib.Data.api;
using AppLib.lib;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>
        /// The push devices of the cloud server (communication mode 12): DeviceID, DeviceName, SN and
        /// Code (the serial number), and Type ("IngressAC" for a door controller, else "IngressTA").
        /// </summary>
        public static DataTable GetDevice_Awdms()
        {
            return clsCommon.SQLDataTable("SELECT DeviceID, DeviceName, SerialNo AS SN, SerialNo AS Code, " +
                "CASE WHEN ControllerFlag <> '0' THEN 'IngressAC' ELSE 'IngressTA' END AS Type FROM device WHERE CommMode = 12 ORDER BY DeviceID");
        }

        /// <summary>The users as the cloud server's persons (pin, name, card number), to clear them there.</summary>
        public static List<AdmsPerson> GetAllUser_AwdmsDB()
        {
            List<AdmsPerson> persons = new List<AdmsPerson>();
            using (DataTable dt = clsCommon.SQLDataTable("SELECT UserID, Name, CardNo FROM users ORDER BY UserID"))
                foreach (DataRow row in dt.Rows)
                    persons.Add(new AdmsPerson { pin = row["UserID"].ToString(), name = row["Name"].ToString(), cardNo = row["CardNo"].ToString() });
            return persons;
        }
    }
}
