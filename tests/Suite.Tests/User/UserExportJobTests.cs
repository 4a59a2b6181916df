using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>The user export (winExportUser) to a file and to a USB disk, as it reads the users.</summary>
    [Collection("SystemSettings")]
    public class UserExportJobTests
    {
        private const string Connection = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";

        [Fact]
        public void ChosenUserDefinedFieldIsReadUnderItsHeaderWithTheDatesTheExportReformats()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = "ex" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int typeNo = new Random().Next(900000, 999999);
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user, ["@t"] = typeNo, ["@title"] = "T" + typeNo };
            try
            {
                clsCommon.SQLUpdateCommand("INSERT INTO users (UserID, Name, IssueDate) VALUES (@u, 'Ann', '2024-05-06')", p);
                clsCommon.SQLUpdateCommand("INSERT INTO userdefinedfield (XTypeNo, XTitle, XType, Alias) VALUES (@t, @title, '0', 'Shoe Size')", p);
                Assert.True(clsFuncs.UpdateUserSettings(user, "T" + typeNo, "42"));

                DataRow field = clsSQL.User_GetUserDefined().Select("XTypeNo = " + typeNo)[0];
                string header = field["Field"] + ",", users = "'" + user + "',";
                using (DataTable source = clsSQL.User_Export(users.Remove(users.Length - 2, 2), header.Remove(header.Length - 2, 2)))
                {
                    DataRow row = source.Rows[0];
                    Assert.Equal("42", row["Shoe_Size"]);
                    Assert.Equal("2024-05-06", row["From_Date"]);
                    foreach (string column in new[] { "To_Date", "USR_CreateDate", "USR_LastEdit" })
                        Assert.True(source.Columns.Contains(column), column);
                }
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM users WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM usersetting WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM userdefinedfield WHERE XTypeNo = @t", p);
            }
        }

        [Fact]
        public void UsbExportWritesTheUserAndTheTemplatesTheScreenReads()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = Connection;
            string user = new Random().Next(900000, 999999).ToString();
            Dictionary<string, object> p = new Dictionary<string, object> { ["@u"] = user };
            string folder = Path.Combine(Path.GetTempPath(), "usbexport" + user);
            Directory.CreateDirectory(folder);
            try
            {
                Assert.True(clsSQL.User_InsertFPTemplate(user, 4, "VFBMMTA=", 5, 1, 10));
                Assert.True(clsSQL.User_InsertFaceTemplate(user, "FACE", 50, 0));
                class_ZKUSB_Management clZK = new class_ZKUSB_Management();
                // ExportColorUser: the user's number and ID, then its templates and faces.
                Assert.Equal(0, clZK.SSR_PutUserFileDataCard(clsCommon.ToInt(user), user, "Ann", 0, 1, "", "FFFFFFFF", 1));
                foreach (DataRow fp in clsSQL.User_GetFPTemplate(user, true).Rows)
                    clZK.PutFinger10FileData(clsCommon.ToInt(user), clsCommon.ToInt(fp["FP_Index"]), fp["FP_Template"].ToString(), 1);
                Assert.Equal("FACE", clsSQL.User_GetFaceTemplate(user).Rows[0]["Face_Template"]);
                Assert.Equal(0, clZK.SSR_WriteUserFile(Path.Combine(folder, "USERINFO.BIO")));
                Assert.Equal(0, clZK.WriteFinger10File(Path.Combine(folder, "FINGER10.BIO")));

                class_ZKUSB_Management reader = new class_ZKUSB_Management();
                Assert.Equal(0, reader.ReadFinger10File(Path.Combine(folder, "FINGER10.BIO")));
                int pin = 0, finger = 0;
                string template = string.Empty;
                Assert.Equal(0, reader.GetFinger10FileData(ref pin, ref finger, ref template));
                Assert.Equal(4, finger);
                Assert.Equal("VFBMMTA=", template);
            }
            finally
            {
                clsCommon.SQLUpdateCommand("DELETE FROM usertemplate WHERE UserID = @u", p);
                clsCommon.SQLUpdateCommand("DELETE FROM userface WHERE UserID = @u", p);
                Directory.Delete(folder, true);
            }
        }
    }
}
