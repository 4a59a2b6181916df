using System.Data;
using System.Text;
using System.Threading.Tasks;
using AppLib.Data.api;
using AppLib.model;

namespace Ingress.User
{
    /// <summary>Removes a user's records from the WDMS server that manages a terminal.</summary>
    internal static class clsAdms
    {
        /// <summary>
        /// Removes one kind of record (AdmsProperties.TableName, lower case) of the user on the
        /// server: the user, its fingerprint or face templates, or its card (person). The outcome
        /// goes to <paramref name="strError"/>; the entry and exit records are counted with it.
        /// </summary>
        public static void WDMS_Delete(DeviceInfo objDevice, string userId, string type, StringBuilder strError, int isEntry, int isExit, DataTable dtEnter, DataTable dtExit)
        {
            bool ok = Task.Run(() => Delete(userId, type)).GetAwaiter().GetResult();
            strError.AppendLine(objDevice.DeviceName + " : " + userId + " " + type + (ok ? " removed" : " *NOT*removed") +
                " (" + (isEntry == 1 ? dtEnter?.Rows.Count ?? 0 : 0) + " : " + (isExit == 1 ? dtExit?.Rows.Count ?? 0 : 0) + ")");
        }

        private static async Task<bool> Delete(string userId, string type)
        {
            using (DataTable users = await WDMSapi.GetUserInfoAsync(userId, 1))
            {
                if (users == null || users.Rows.Count == 0 || !users.Columns.Contains(WDMS_Function.ColumnName.userId)) return false;
                string id = users.Rows[0][WDMS_Function.ColumnName.userId].ToString();
                switch (type)
                {
                    case "user":
                        return await WDMSapi.DeleteUser(id);
                    case "fingerprinttemplatedata":
                        return await DeleteEach(await WDMSapi.GetFpTemplateAsync(id, 100), WDMSapi.DeleteUserFp);
                    case "facetemplatedata":
                        return await DeleteEach(await WDMSapi.GetFaceTemplateAsync(id, 100), WDMSapi.DeleteUserFace);
                    case "person":
                        return await WDMSapi.SetUserInfo(id, new WDMS_User_Update_Model { card = string.Empty, CardNo = string.Empty });
                }
                return false;
            }
        }

        private static async Task<bool> DeleteEach(DataTable templates, System.Func<string, Task<bool>> delete)
        {
            if (templates == null || !templates.Columns.Contains("id")) return false;
            bool ok = true;
            foreach (DataRow row in templates.Rows)
                ok &= await delete(row["id"].ToString());
            return ok;
        }
    }
}
