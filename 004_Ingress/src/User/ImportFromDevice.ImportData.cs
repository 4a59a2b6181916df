/*
 * Imports users read from a device and reports the outcome. It loads the device users and works
 * out which of them are unregistered. It hands the user table to the person import and the
 * biometric template import, then builds one multilingual summary from the counters left in
 * instance fields. A Yes/No answer to that summary sets the returned flag. If unregistered users
 * exist, the user can pick some of them in a purge dialog, and their records are counted and
 * deleted through a quoted ID list.
 */
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using Languages;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Web.UI;
using System.Windows;
using System.Windows.Input;
using AppLib;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.lib;
using IngressLib = AppLib.IngressLib;
using Resource = Languages.Resource;

namespace Ingress.User
{
    public partial class ImportFromDevice : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Returns false when the device has no users or when the user answers No to the summary,
        /// and true otherwise. It also returns true when nothing was imported or when an exception
        /// was logged. The flags choose which summary parts are built and are passed on to the two
        /// import calls.
        /// </summary>
        public async Task<bool> GetImportData(bool isFinger, bool isFace, bool isCard, bool isUserInfo, bool isPhoto)
        {
            string fingerMessage = string.Empty;
            string faceMessage = string.Empty;
            string otherMessage = string.Empty;
            string personMessage = string.Empty;
            string cardMessage = string.Empty;
            int messageCount = 0;
            bool result = true;

            // The summary below is built from these instance counters after the imports run.
            // Zeroing them first keeps totals from an earlier call out of this run's message.
            updatedPersonCount = 0;
            updatedFingerCount = 0;
            updatedCardCount = 0;
            updatedFaceCount = 0;


            updatedFingerTemplateCount = 0;
            specifiedTemplateCount = 0;
            notUpdatedPersonCount = 0;
            updatedFaceTemplateCount = 0;
            miscCount1 = 0;
            miscCount2 = 0;
            updatedPhotoCount = 0;
            additionalFingerCount = 0;

            try
            {
                DataTable dtDeviceUser = GetDeviceUsers();
                try
                {
                    // This is computed before the empty check, so the unregistered-user table is
                    // assigned even when the method returns early.
                    dtUnregisteredUsers = GetUnregisteredUsers(dtDeviceUser);

                    // The early return happens before the wait cursor is set, so no cursor reset
                    // is needed on this path.
                    if (dtDeviceUser.Rows.Count == 0)
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Resource.OperationIsImpossible), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        return false;
                    }

                    this.Cursor = Cursors.Wait;

                    // The selected tree node's Tag is an object array holding a number at index 0
                    // and a name at index 1. Both are overwritten only when the stored name
                    // differs from the trimmed department text.
                    if (((object[])MainWindow.selectedNode.Tag)[1].ToString() != txtDepartment.Text.Trim())
                    {
                        ((object[])MainWindow.selectedNode.Tag)[0] = this.departmentNo;
                        ((object[])MainWindow.selectedNode.Tag)[1] = txtDepartment.Text.Trim();
                    }


                    // Person data, cards, faces and photos are imported first. The biometric
                    // template import only starts after this await completes, so the two never run
                    // at the same time on the table.
                    await ImportPersonsFromAdms(dtDeviceUser, isUserInfo, isCard, isFace, isPhoto, 11);
                    // Fingerprint templates are imported only after the person import, and their
                    // counters are read right after this await.
                    await ImportBioTemplatesFromAdms(dtDeviceUser, isFinger);

                    // Each selected category adds one piece to the summary, in the order person,
                    // card, finger, face. messageCount gives every piece after the first a leading
                    // newline. For example, with user info and cards both selected, the person
                    // piece starts the text and the card piece is prefixed with "\n".
                    if (isUserInfo)
                    {
                        if (updatedPersonCount > 0)
                        {
                            if (messageCount != 0)
                                personMessage = "\n" + clsFuncs.PopulateMultilangual(Resource.person_updated).Replace("$count", updatedPersonCount.ToString());
                            else
                                personMessage = clsFuncs.PopulateMultilangual(Resource.PersonnCountUpdated).Replace("$count", updatedPersonCount.ToString());

                            // The not-updated count is appended to the person line only when some
                            // persons were updated.
                            if (notUpdatedPersonCount > 0)
                                personMessage += clsFuncs.PopulateMultilangual(Resource.person_not_updated).Replace("$count", notUpdatedPersonCount.ToString());
                        }
                        else
                        {
                            if (messageCount != 0)
                                personMessage = "\n" + clsFuncs.PopulateMultilangual(Languages.Resource.PersonelNothingChange);
                            else
                                personMessage = clsFuncs.PopulateMultilangual(Languages.Resource.PersonelNothingChange);
                        }
                        messageCount++;
                    }

                    if (isCard)
                    {
                        if (updatedCardCount > 0)
                        {
                            if (messageCount != 0)
                                cardMessage = "\n" + clsFuncs.PopulateMultilangual(Resource.CardCountUpdated).Replace("$count", updatedCardCount.ToString());
                            else
                                cardMessage = clsFuncs.PopulateMultilangual(Languages.Resource.CardCountUpdated).Replace("$count", updatedCardCount.ToString());
                        }
                        else
                        {
                            if (messageCount != 0)
                                cardMessage = "\n" + clsFuncs.PopulateMultilangual(Languages.Resource.CardNothingChange);
                            else
                                cardMessage = clsFuncs.PopulateMultilangual(Languages.Resource.CardNothingChange);
                        }
                        messageCount++;
                    }

                    // When the finger piece is not first it uses a different resource from the
                    // first-position text, so the wording changes with position as well as the
                    // newline.
                    if (isFinger)
                    {
                        if (updatedFingerCount > 0)
                        {
                            if (messageCount != 0)
                            {
                                fingerMessage = "\n" + clsFuncs.PopulateMultilangual(Resource.FingerFaceUp).Replace("$count", updatedFingerCount.ToString());
                            }
                            else
                            {
                                fingerMessage = clsFuncs.PopulateMultilangual(Resource.FingerCountUpdated).Replace("$count", updatedFingerCount.ToString());
                            }
                            if (updatedFingerTemplateCount > 0)
                                fingerMessage += clsFuncs.PopulateMultilangual(Resource.TemplateUpdated).Replace("$FPVCount", updatedFingerTemplateCount.ToString());
                        }
                        else
                        {
                            if (messageCount != 0)
                            {
                                fingerMessage = "\n" + clsFuncs.PopulateMultilangual(Languages.Resource.fingerprint);
                            }
                            else
                            {
                                fingerMessage = clsFuncs.PopulateMultilangual(Languages.Resource.fingerprint);
                            }
                        }

                        // When additional fingers were counted, this branch assigns fingerMessage
                        // anew instead of appending. The specified-template count is added only
                        // within this branch.
                        if (additionalFingerCount > 0)
                        {
                            if (messageCount != 0)
                            {
                                fingerMessage = "\n" + clsFuncs.PopulateMultilangual(Languages.Resource.Additionfinger).Replace("$Nfinger", additionalFingerCount.ToString());
                            }
                            else
                            {
                                fingerMessage = clsFuncs.PopulateMultilangual(Languages.Resource.Additionfinger).Replace("$Nfinger", additionalFingerCount.ToString());
                            }
                            if (specifiedTemplateCount > 0)
                                fingerMessage += clsFuncs.PopulateMultilangual(Resource.SpecifyTemplate).Replace("$FPCount", specifiedTemplateCount.ToString());
                        }
                        messageCount++;
                    }

                    // The face piece mirrors the finger piece, adding the face template count only
                    // when at least one face was updated.
                    if (isFace)
                    {
                        if (updatedFaceCount > 0)
                        {
                            if (messageCount != 0)
                            {
                                faceMessage = "\n" + clsFuncs.PopulateMultilangual(Languages.Resource.FaceDataImport).Replace("$FaceCount", updatedFaceCount.ToString());
                            }
                            else
                            {
                                faceMessage = clsFuncs.PopulateMultilangual(Languages.Resource.FaceDataImport).Replace("$FaceCount", updatedFaceCount.ToString());
                            }
                            if (updatedFaceTemplateCount > 0)
                                faceMessage += clsFuncs.PopulateMultilangual(Resource.TemplateUpdated).Replace("$FPVCount", updatedFaceTemplateCount.ToString());
                        }
                        else
                        {
                            if (messageCount != 0)
                            {
                                faceMessage = "\n" + clsFuncs.PopulateMultilangual(Languages.Resource.FaceExtraction);
                            }
                            else
                            {
                                faceMessage = clsFuncs.PopulateMultilangual(Languages.Resource.FaceExtraction);
                            }
                        }
                        messageCount++;
                    }
                }
                finally
                {
                    // The table is disposed only after both awaited imports have finished, because
                    // the finally block runs after the awaits complete.
                    if (dtDeviceUser != null)
                    {
                        dtDeviceUser.Dispose();
                    }
                }
            }
            catch (Exception exp)
            {
                // The exception is logged without being shown. Execution then falls through to the
                // summary with whatever counts were reached.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "ImportFromDevice.GetImportData(DataTable _dt, bool isUserInfo, bool isCard, bool isFace, bool isPhoto, int CommMode)", Languages.Resource.ReceivingData, exp.ToString());
            }

            // The "nothing imported" notice appears only when the card, person, finger and face
            // counts are all zero and no photo was updated. For example, a run that updates only 3
            // photos skips the notice and goes to the Yes/No prompt.
            if (!(updatedCardCount > 0 || updatedPersonCount > 0 || updatedFingerCount > 0 || updatedFaceCount > 0) && updatedPhotoCount <= 0)
            {
                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Languages.Resource.NoDataImported), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                // The pieces are joined in the order person, finger, face, other, card, which
                // differs from the order they were built. A fixed closing question follows after a
                // blank line. Only a No answer changes the result.
                if (MainWindow.ShowMessageBox(
                    personMessage +
                    fingerMessage +
                    faceMessage +
                    otherMessage +
                    cardMessage +
                    "\n\n" + clsFuncs.PopulateMultilangual("ادامه ثبت و تغییرات؟"),
                    IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.No)
                {
                    result = false;
                }
            }

            // This offer runs whatever the import outcome or the answer to the summary prompt.
            if (dtUnregisteredUsers.Rows.Count > 0)
            {
                wMessageBox win = new wMessageBox(clsFuncs.PopulateMultilangual(Languages.Resource.UsersNotRegisteredDoYouWantToDeleteThem),
                    IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Information, MessageBoxResult.None);
                win.ShowDialog();
                if (win.Result == MessageBoxResult.Yes)
                {
                    // The purge dialog receives the unregistered-user table. Its selection is read
                    // only when ShowDialog returns true.
                    var winMultiplePurge = new WinMultiplePurge(dtUnregisteredUsers);
                    if (winMultiplePurge.ShowDialog() == true)
                    {
                        string UserIDs = string.Empty;
                        // The selection is also kept in the lSelectedUserTreeView field, so it
                        // stays available after this method returns.
                        lSelectedUserTreeView = winMultiplePurge.lSelectedTreeView;
                        foreach (string s in lSelectedUserTreeView)
                        {
                            // Each ID is wrapped in single quotes with any embedded quote doubled.
                            // A null ID becomes an empty quoted value.
                            UserIDs += "'" + (s ?? string.Empty).Replace("'", "''") + "',";
                        }

                        if (UserIDs.Length > 0)
                        {
                            // This removes the trailing comma. For example, the selections 12 and
                            // O'Neil give '12','O''Neil'. An empty selection leaves the string
                            // empty and skips both the count and the delete.
                            UserIDs = UserIDs.Remove(UserIDs.Length - 1, 1);
                            // The count is taken before the delete, so the message reports how
                            // many records matched before they were removed.
                            string count = AppLib.Data.cls_dbms.AuditData_Count(UserIDs);
                            // The attendance log entry and the count message are written only when
                            // the delete reports success. Otherwise an error box is shown.
                            if (AppLib.Data.cls_dbms.AuditData_Delete(UserIDs))
                            {
                                clsFuncs.WriteClientAttendanceLog(IngressLib.SystemSettings.ModuleName, UserIDs, "دریافت اطلاعات - حذف  کاربر", "حذف شد", "", "");
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Languages.Resource.NumberUsersRemoved).Replace("$count", count), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(Resource.ErrorDeletingUsers), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                            }

                        }
                    }

                }


            }


            // The cursor is reset here, after every dialog, on every path except the early return
            // for an empty device table.
            this.Cursor = Cursors.Arrow;

            return result;
        }
    }
}
