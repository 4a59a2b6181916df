/*
 * Fills the user panel's credential views: two fingerprint grids, the card grid, and the
 * access-group selector with its door grid. Each loader queries clsSQL with objUser.sUserID, so
 * objUser must be set before any of them runs. Fingerprint rows are pivoted into a two-row table
 * with ten finger columns, while cards are copied row by row into a new bound table. The three
 * loaders log exceptions rather than rethrowing them, so a failure partway through keeps grids
 * bound earlier and leaves later ones unchanged.
 */
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for pnlUser.xaml
    /// </summary>
    public partial class pnlUser : UserControl
    {
        /// <summary>
        /// Builds two tables with the same layout: one from templates fetched with the flag false,
        /// shown in gridControlfp9, and one fetched with true, shown in gridControlfp10. In each,
        /// the first row holds an image link per finger and the second row holds the formatted
        /// enrollment date.
        /// </summary>
        public void LoadFP()
        {
            DataTable dtFinger, dtFingerFake;
            // Column index 0 is the NOM row label, and FNG0 to FNG9 sit at indexes 1 to 10. This
            // is why the loops below run from 1 to 10 and read source rows at i - 1.
            DataTable dtFpTemplate = new DataTable();
            DataTable dtFpTemplateFake = new DataTable();
            dtFpTemplate.Columns.Add("NOM", typeof(string));
            dtFpTemplate.Columns.Add("FNG0", typeof(string));
            dtFpTemplate.Columns.Add("FNG1", typeof(string));
            dtFpTemplate.Columns.Add("FNG2", typeof(string));
            dtFpTemplate.Columns.Add("FNG3", typeof(string));
            dtFpTemplate.Columns.Add("FNG4", typeof(string));
            dtFpTemplate.Columns.Add("FNG5", typeof(string));
            dtFpTemplate.Columns.Add("FNG6", typeof(string));
            dtFpTemplate.Columns.Add("FNG7", typeof(string));
            dtFpTemplate.Columns.Add("FNG8", typeof(string));
            dtFpTemplate.Columns.Add("FNG9", typeof(string));
            dtFpTemplateFake.Columns.Add("NOM", typeof(string));
            dtFpTemplateFake.Columns.Add("FNG0", typeof(string));
            dtFpTemplateFake.Columns.Add("FNG1", typeof(string));
            dtFpTemplateFake.Columns.Add("FNG2", typeof(string));
            dtFpTemplateFake.Columns.Add("FNG3", typeof(string));
            dtFpTemplateFake.Columns.Add("FNG4", typeof(string));
            dtFpTemplateFake.Columns.Add("FNG5", typeof(string));
            dtFpTemplateFake.Columns.Add("FNG6", typeof(string));
            dtFpTemplateFake.Columns.Add("FNG7", typeof(string));
            dtFpTemplateFake.Columns.Add("FNG8", typeof(string));
            dtFpTemplateFake.Columns.Add("FNG9", typeof(string));
            try
            {
                dtFinger = clsSQL.User_GetFPTemplateDisplay(objUser.sUserID, false);
                // Caps the count at ten columns and ignores any extra source rows. Fingers are
                // filled by their position in the result, not by a finger id. For example, 3
                // templates give the re-enrolled image in columns 1 to 3 and the enroll image in
                // columns 4 to 10.
                int count = dtFinger.Rows.Count > 10 ? 10 : dtFinger.Rows.Count;
                DataRow rowFP = dtFpTemplate.NewRow();
                rowFP["NOM"] = clsFuncs.PopulateMultilangual("Enroll");
                for (int i = 1; i <= count; i++)
                {
                    rowFP[i] = "https://fingerprint-assets.example/FNGDEM/re-enrolled.png";
                }
                for (int i = count + 1; i <= 10; i++)
                {
                    rowFP[i] = "https://fingerprint-assets.example/FNG/enroll.png";
                }


                dtFpTemplate.Rows.Add(rowFP);

                rowFP = dtFpTemplate.NewRow();
                rowFP["NOM"] = clsFuncs.PopulateMultilangual("Enroll Date");
                for (int i = 1; i <= count; i++)
                {
                    // Reads DateCreate and FP_VerTime from the matching source row. The count cap
                    // guarantees that row exists.
                    rowFP[i] = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dtFinger.Rows[i - 1]["DateCreate"].ToString()), dtFinger.Rows[i - 1]["FP_VerTime"].ToString(), false, false);
                }
                for (int i = count + 1; i <= 10; i++)
                {
                    // Unenrolled fingers get an empty string instead of DBNull, so the cell shows
                    // blank.
                    rowFP[i] = "";
                }


                dtFpTemplate.Rows.Add(rowFP);

                // The Begin/End pair wraps the rebinding so the grid refreshes once.
                gridControlfp9.BeginDataUpdate();
                gridControlfp9.ItemsSource = dtFpTemplate;
                gridControlfp9.EndDataUpdate();

                // Repeats the same layout for the true flag. count is recomputed because this
                // result can have a different size.
                dtFingerFake = clsSQL.User_GetFPTemplateDisplay(objUser.sUserID, true);
                count = dtFingerFake.Rows.Count > 10 ? 10 : dtFingerFake.Rows.Count;
                DataRow rowFPFake = dtFpTemplateFake.NewRow();
                rowFPFake["NOM"] = clsFuncs.PopulateMultilangual("Enroll");
                for (int i = 1; i <= count; i++)
                {
                    rowFPFake[i] = "https://fingerprint-assets.example/FNGDEM/re-enrolled.png";
                }
                for (int i = count + 1; i <= 10; i++)
                {
                    rowFPFake[i] = "https://fingerprint-assets.example/FNG/enroll.png";
                }


                dtFpTemplateFake.Rows.Add(rowFPFake);

                rowFPFake = dtFpTemplateFake.NewRow();
                rowFPFake["NOM"] = clsFuncs.PopulateMultilangual("Enroll Date");
                for (int i = 1; i <= count; i++)
                {
                    rowFPFake[i] = clsFuncs.Process_DateTime(clsCommon.ToDateTime(dtFingerFake.Rows[i - 1]["DateCreate"].ToString()), dtFingerFake.Rows[i - 1]["FP_VerTime"].ToString(), false, false);
                }
                for (int i = count + 1; i <= 10; i++)
                {
                    rowFPFake[i] = "";
                }


                dtFpTemplateFake.Rows.Add(rowFPFake);

                gridControlfp10.BeginDataUpdate();
                gridControlfp10.ItemsSource = dtFpTemplateFake;
                gridControlfp10.EndDataUpdate();
            }
            catch (Exception ex)
            {
                // The single log label covers failures in both fingerprint grids.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Properties.Settings.Default.API_SERVICE_URL, "Load users", ex.ToString());
            }
        }

        /// <summary>
        /// Copies each card into a new table whose columns the grid expects, adding the derived
        /// Bolded and HasAccess flags.
        /// </summary>
        private void LoadProfileCard()
        {
            DataTable datatable = new DataTable();

            datatable.Columns.Add("CardNumber", typeof(int));//+CardNumber
            datatable.Columns.Add("Bolded", typeof(bool));//+Bolded
            datatable.Columns.Add("Attempt", typeof(int));//+Attempt
            datatable.Columns.Add("DateInserted", typeof(string));//+DateInserted
            datatable.Columns.Add("DateIssued", typeof(string));//+DateIssued
            datatable.Columns.Add("Memo", typeof(string));//+Memo
            datatable.Columns.Add("Terminated", typeof(string));//+Terminated
            datatable.Columns.Add("HasAccess", typeof(bool));//+HasAccess
            try
            {
                // The fetched table is disposed after its rows are copied, so the grid binds only
                // to the copy.
                using (DataTable dtCards = clsSQL.User_GetCardDisplay(objUser.sUserID))
                {
                    // On a null or empty result the new table stays empty but is still bound,
                    // which clears the grid.
                    if (dtCards != null && dtCards.Rows.Count > 0)
                    {
                        foreach (DataRow item in dtCards.Rows)
                        {
                            DataRow datarow = datatable.NewRow();
                            datarow["CardNumber"] = item["CardNumber"];//+CardNumber
                            // Bolded starts false for every card.
                            datarow["Bolded"] = false;//+Bolded
                            datarow["Attempt"] = item["Attempt"];//+Attempt
                            datarow["DateInserted"] = clsFuncs.Process_DateTime(clsCommon.ToDateTime(item["DateInserted"].ToString()), item["DateInsertedTime"].ToString(), true, true);
                            datarow["DateIssued"] = (item["DateIssued"].ToString());//+DateIssued
                            datarow["Memo"] = item["Memo"].ToString();
                            datarow["Terminated"] = item["Terminated"].ToString();
                            // HasAccess is true only when Terminated exactly matches this literal
                            // text. A date or any other text gives false.
                            datarow["HasAccess"] = item["Terminated"].ToString() == "No Terminate Date" ? true : false;
                            datatable.Rows.Add(datarow);
                        }
                    }
                }

                gridControl1.ItemsSource = datatable;

                // Resets the header check state after rebinding, so it does not reflect the
                // previous list.
                SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Properties.Settings.Default.API_SERVICE_URL, "Load cards", ex.ToString());
            }
        }

        private void LoadAccessGroup()
        {
            try
            {
                // Refreshes the cached sAccess from the stored Access field before using it.
                objUser.sAccess = clsSQL.UserInfo_GetSingleRecord(objUser.sUserID, "Access");
                int iAccess = clsCommon.ToInt(objUser.sAccess);

                // The combo box and the door grid both take the same converted access id.
                cboAccessGroup.EditValue = iAccess;
                PopulateGridDoor(iAccess);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, Properties.Settings.Default.API_SERVICE_URL, "LoadAccessGroup", ex.ToString());
            }
        }

        /// <summary>
        /// Only delegates to CustomSummarySetValueTotal.
        /// </summary>
        private void CustomSummary()
        {
            CustomSummarySetValueTotal();
        }
    }
}
