/*
 * Inserts two biometric templates under a random user ID in the MySQL database, moves them to a
 * new ID with User_UpdateBioTemplateUserID, and reads both IDs back to check the move. The static
 * SystemSettings database type and connection string must be set before any Function call, which
 * is why the class joins the SystemSettings collection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using Xunit;

namespace Suite.Tests.User
{
    /// <summary>Against the MariaDB that .ci/db starts.</summary>
    [Collection("SystemSettings")]
    public class ChangeUserIDAdmsTests
    {
        [Fact]
        public void TemplatesMovedToTheNewIDAreFoundThereAsTheAdmsMoveSelectsThem()
        {
            SystemSettings.Database = DatabaseType.MySQL;
            SystemSettings.ConnectionString = "Server=127.0.0.1;Port=3306;Database=ingress;User ID=ingress;Password=ingress;";
            // Prefixing 9 keeps newID numeric and different from oldID, so 123456 becomes 9123456.
            // A random ID keeps repeated runs from meeting each other's rows.
            string oldID = (new Random().Next(100000, 999999)).ToString(), newID = "9" + oldID;
            Assert.True(Function.User_BioTemplate_Insert(oldID, "TPL12", "1", 12, 0, 0));
            Assert.True(Function.User_BioTemplate_Insert(oldID, "PHOTO", "3", 0, 0, 0));

            Assert.True(Function.User_UpdateBioTemplateUserID(newID, oldID));

            using (DataTable dtOld = Function.User_GetBioTemplate(oldID))
                Assert.Equal(0, dtOld.Rows.Count);
            using (DataTable dtFP = Function.User_GetBioTemplate(newID))
            {
                // newID is joined into the filter unquoted, so the filter relies on it being all
                // digits.
                DataRow[] foundPhoto = dtFP.Select("BiometricTypeID = 3 AND EndUserID =" + newID + "");
                Assert.Equal("PHOTO", foundPhoto[0]["PhotoImageASCII"].ToString());
                // Only one fingerprint template was inserted under sensor 12, so the first row
                // matched here must be it.
                DataRow[] foundFP = dtFP.Select("(FPSensorID =11 OR FPSensorID =12) AND EndUserID =" + newID + "");
                Assert.Equal("TPL12", foundFP[0]["FPTemplateData_30"].ToString());
            }
            AppLib.lib.clsCommon.SQLUpdateCommand("DELETE FROM userbiotemplate WHERE workcode = @id", new Dictionary<string, object> { ["@id"] = newID });
        }
    }
}
