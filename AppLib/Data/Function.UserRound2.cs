using System;
using System.Collections.Generic;
using System.Data;
using AppLib.lib;
using AppLib.model;

namespace AppLib.Data
{
    public static partial class Function
    {
        /// <summary>The genders a user's record takes (users.Gender holds M or F).</summary>
        public static List<Gender> List_GetGender()
        {
            return new List<Gender>
            {
                new Gender { id = "M", GenderName = clsFuncs.PopulateMultilangual("Male") },
                new Gender { id = "F", GenderName = clsFuncs.PopulateMultilangual("Female") }
            };
        }

        /// <summary>The genders offered by the batch change of users.</summary>
        public static List<Gender> List_GetGenderBatch()
        {
            return List_GetGender();
        }

        /// <summary>
        /// The users of the department panel: GroupID (department), OnlineID (user ID), Name,
        /// LastName, DepartmentNumber and the rest of each user's record.
        /// </summary>
        public static DataTable User_GetPanel()
        {
            return clsCommon.SQLDataTable("SELECT u.*, u.DepartmentID AS GroupID, u.UserID AS OnlineID, u.DepartmentID AS DepartmentNumber FROM users u ORDER BY u.UserID");
        }

        /// <summary>
        /// The employees of the PC fingerprint reader's screen (winOFIS) in a department (0: all),
        /// only those not terminated when bActive is set: Code, Employee_Name, Active_Status.
        /// </summary>
        public static DataTable User_OFIS(int iDepartmentID, bool bActive)
        {
            return clsCommon.SQLDataTable("SELECT UserID AS Code, Name AS Employee_Name, CASE WHEN IsTerminated = '1' THEN 'False' ELSE 'True' END AS Active_Status FROM users " +
                "WHERE (@dept = 0 OR DepartmentID = @dept) AND (@active = 0 OR IsTerminated <> '1') ORDER BY UserID",
                P("@dept", iDepartmentID, "@active", bActive ? 1 : 0));
        }

        /// <summary>
        /// Splits a user's face data into the templates that the WDMS server takes one by one. The
        /// data holds one template a line, as the terminal writes it (PIN=..\tFID=..\tSIZE=..\tVALID=..\tTMP=..);
        /// a line without those keys is one whole template.
        /// </summary>
        public static List<AppLib.Data.model.User_WDMS_Face_Model> WDMSFaceList(string sTmpData)
        {
            var list = new List<AppLib.Data.model.User_WDMS_Face_Model>();
            if (string.IsNullOrEmpty(sTmpData))
                return list;
            foreach (string line in sTmpData.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Dictionary<string, string> fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string part in line.Trim().Split('\t'))
                {
                    int eq = part.IndexOf('=');
                    if (eq > 0)
                        fields[part.Substring(0, eq).Trim().Replace("FACE ", "")] = part.Substring(eq + 1);
                }
                string tmp = fields.ContainsKey("TMP") ? fields["TMP"] : line.Trim();
                var face = new AppLib.Data.model.User_WDMS_Face_Model
                {
                    PIN = fields.ContainsKey("PIN") ? fields["PIN"] : string.Empty,
                    FID = fields.ContainsKey("FID") ? clsCommon.ToInt(fields["FID"]) : list.Count,
                    SIZE = fields.ContainsKey("SIZE") ? clsCommon.ToInt(fields["SIZE"]) : tmp.Length,
                    VALID = fields.ContainsKey("VALID") ? clsCommon.ToInt(fields["VALID"]) : 1,
                    TMP = tmp
                };
                face.sTemplateData = face.TMP;
                face.sTemplateId = face.FID.ToString();
                face.iTmpLength = face.SIZE.ToString();
                list.Add(face);
            }
            return list;
        }
    }
}
