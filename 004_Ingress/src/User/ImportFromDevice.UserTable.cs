/*
 * Builds the table of device users shown for import, plus an empty status table, and stores both
 * in fields. If the local name table is empty, the people come from the ADMS service; otherwise
 * they come from the database. Each person may be filtered out by department role or ID format,
 * then matched to a local row by PIN. The rows are sorted by PIN and made distinct before return.
 */
using AppLib.Data;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Ingress.User
{
  public partial class ImportFromDevice : UserControl
  {
    public async Task<DataTable> GetUserDatatable()
    {
      this.dt = new DataTable();
      this.dt.Columns.Add("chk", typeof (bool));
      this.dt.Columns.Add("No", typeof (int));
      this.dt.Columns.Add("PIN", typeof (string));
      this.dt.Columns.Add("FullName", typeof (string));
      this.dt.Columns.Add("Birthday", typeof (string));
      this.dt.Columns.Add("Gender", typeof (string));
      this.dt.Columns.Add("NIC", typeof (string));
      // The third argument is a column expression, so UID is computed rather than assigned per
      // row.
      this.dt.Columns.Add("UID", typeof (int), clsSQL.ConvertToQueryColumnName("user_enroll_type"));
      this.dt.Columns.Add("PrivID", typeof (int));
      this.dt.Columns.Add("CardNo", typeof (string));
      this.dtStatus = new DataTable();
      this.dtStatus.Columns.Add("3pkExUWpZn", typeof (string));
      this.dtStatus.Columns.Add("nWuHFtg526", typeof (string));
      this.dtStatus.Columns.Add("GZPymNz83h", typeof (string));
      this.dtStatus.Columns.Add("baNNLHgSpO", typeof (string));
      DataTable dataTable = new DataTable();
      List<AdmsPerson> personList = new List<AdmsPerson>();
      // Reset on each call; set later when a person is left out for a non-numeric ID.
      this.hasInvalidUserId = false;
      try
      {
        SystemSettings.InitSQLConnectionString();
        using (DataTable user_GetFullName = clsSQL.User_GetFullName())
        {
          if (user_GetFullName.Rows.Count == 0)
          {
            personList = await ADMSapi.GetAllPerson();
          }
          else
            personList = AppLib.Data.Function.GetAllUser_AwdmsDB();
          // A null or empty person list returns the empty, column-only table.
          if ((personList != null ? (personList.Count > 0 ? 1 : 0) : 0) == 0)
            return this.dt;
          if (SystemSettings.UserRoleDepartment != "*" && SystemSettings.UserRoleDoorGroup == "*")
            dataTable = clsSQL.User_GetUser_TreeViewItem();
          string str1 = string.Empty;
          int num = 1;
          foreach (AdmsPerson admsPerson in personList)
          {
            string user_id = admsPerson.pin;
            if (SystemSettings.UserRoleDepartment != "*" && SystemSettings.UserRoleDoorGroup == "*")
            {
              // Under a department-restricted role, a person is skipped only when absent from the
              // tree-view table yet present locally. People unknown locally are still shown.
              if (dataTable.Select("admissionID = '" + user_id + "'").Length == 0 && user_GetFullName.Select("PIN = '" + user_id + "'").Length != 0)
                continue;
            }
            DataRow row = this.dt.NewRow();
            row["chk"] = false;
            row["No"] = num;
            row["PIN"] = clsFuncs.UserID_AutoCorrection(user_id);
            row["FullName"] = admsPerson.name;
            DataRow[] dataRowArray = user_GetFullName.Select("PIN = '" + user_id + "'");
            if (dataRowArray.Length != 0)
            {
              str1 = dataRowArray[0]["IDNumber"].ToString();
              string str2 = dataRowArray[0]["FullName"].ToString();
              row["Birthday"] = str1;
              row["NIC"] = str2;
            }
            else
            {
              row["Birthday"] = string.Empty;
              row["NIC"] = string.Empty;
            }
            row["FullName"] = clsFuncs.UserID_AutoCorrection(user_id);
            row["CardNo"] = admsPerson.id;
            // Format 1 accepts any ID; otherwise only all-digit IDs are added.
            if (SystemSettings.UserIDFormat == 1)
              this.dt.Rows.Add(row);
            else if (clsCommon.String_IsDigitsOnly(user_id))
              this.dt.Rows.Add(row);
            else
              this.hasInvalidUserId = true;
            // The counter also advances for rejected IDs. With three people and the second
            // rejected, the rows are numbered 1 and 3.
            ++num;
          }
          this.ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("?언제언제?"), false);
        }
        if (this.dt.Rows.Count > 0)
        {
          this.dt.DefaultView.Sort = "PIN asc";
          // The true flag keeps only distinct rows, and the empty column list keeps every column,
          // in PIN order.
          this.dt = this.dt.DefaultView.ToTable(true, new string[0]);
        }
      }
      catch (Exception ex)
      {
        // Errors are logged, and whatever rows were built so far are returned.
        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, MethodBase.GetCurrentMethod().Name, "", ex.ToString());
      }
      return this.dt;
    }
  }
}
