/*
 * Copies people and their biometric data from the ADMS service into the local user store, one row
 * of the caller's DataTable at a time, while advancing barProgress through the dispatcher. Each
 * row's "id" is looked up with ADMSapi.GetPerson, and the returned record drives inserts for new
 * users or updates for existing ones. When chkReplace is unchecked, a section's old data is
 * removed before the new data is written; otherwise new data is merged in.
 * ImportBioTemplatesFromAdms also accumulates results in the fields progressIndex,
 * importedPalmCount and failedPalmCount, so their values carry over between calls unless the
 * caller resets them.
 */
using AppLib;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ImportFromDevice.xaml
    /// </summary>
    public partial class ImportFromDevice : UserControl
    {
        /// <summary>
        /// Signature used to set a dependency property on barProgress from a delegate passed to
        /// Dispatcher.Invoke.
        /// </summary>
        private delegate void SetValueHandler(DependencyProperty dp, object value);

        private delegate void ShowMessageHandler(string sTarget, string sMessage, bool isError);

        /// <summary>
        /// Rows of dtUser need "id" and "Name" columns; the four flags pick which sections run per
        /// row, and CommMode 12 selects a different reason table and a different level mapping.
        /// </summary>
        public async Task ImportPersonsFromAdms(DataTable dtUser, bool isUserInfo, bool isCard, bool isFace, bool isPhoto, int CommMode)
        {
            string text = string.Empty;
            string text2 = string.Empty;
            string text3 = string.Empty;
            string text4 = string.Empty;
            string text5 = string.Empty;
            string text6 = string.Empty;
            string text7 = string.Empty;
            // num holds the reason Code looked up for the person, num2 is the 1-based row counter
            // that drives the progress bar, and num3 is the level derived from num.
            int num = 0;
            int num2 = 1;
            int num3 = 0;
            bool flag = false;
            AdmsPerson admsPerson = new AdmsPerson();
            try
            {
                barProgress.Visibility = Visibility.Visible;
                SetValueHandler d = default(SetValueHandler);
                // The maximum equals the row count, so the value num2 reaches it on the last row.
                barProgress.Maximum = dtUser.Rows.Count;
                string text8 = AppLib.IngressLib.SystemSettings.StartupPath + "\\imagetmp";
                // CreateDirectory does nothing if the folder already exists.
                Directory.CreateDirectory(text8);
                // CommMode 12 reads auth_restrationreason and any other mode reads
                // auth_cardrestrationreason; the table is loaded once and disposed after all rows
                // are processed.
                using (DataTable dataTable = (CommMode == 12) ? clsCommon.SQLDataTable_Awdms("SELECT * FROM [dbo].[auth_restrationreason]") : clsCommon.SQLDataTable_Awdms("SELECT * FROM [dbo].[auth_cardrestrationreason] "))
                {
                    foreach (DataRow item2 in dtUser.Rows)
                    {
                        d = delegate(DependencyProperty dp, object value)
                        {
                            barProgress.SetValue(dp, value);
                        };
                        // Invoke at Background priority waits until the dispatcher has applied the
                        // value before the loop continues.
                        base.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, RangeBaseEdit.ValueProperty, (double)num2);
                        // Leading zeros are stripped before the ADMS lookup, so "000123" is
                        // queried as "123".
                        text = item2["id"].ToString().TrimStart('0');
                        text3 = item2["Name"].ToString();
                        admsPerson = await ADMSapi.GetPerson(text);
                        if (isUserInfo)
                        {
                            // IsChecked is a nullable bool, so an indeterminate (null) checkbox
                            // compares unequal to false and skips the removal, just as a checked
                            // one does.
                            if (chkReplace.IsChecked == false)
                            {
                                clsFuncs.RemoveSingleUserAllInfo(text, text3);
                            }
                            // Missing values fall back: the display name becomes the id, and the
                            // password and ADMS id become empty.
                            text4 = (string.IsNullOrWhiteSpace(admsPerson.name) ? text : admsPerson.name);
                            text5 = (string.IsNullOrWhiteSpace(admsPerson.personPwd) ? string.Empty : admsPerson.personPwd);
                            text6 = (string.IsNullOrWhiteSpace(admsPerson.id) ? string.Empty : admsPerson.id);
                            flag = true;
                            // The person's ADMS id is matched against the reason table's ID; the
                            // first match's Code becomes num, and no match gives 0.
                            DataRow[] array = dataTable.Select("ID = " + text6);
                            num = (array.Length != 0) ? clsCommon.ToInt(array[0]["Code"]) : 0;
                            DateTime issueDate = datIssueDate.DateTime;
                            // Code 0 gives level 0, 2 gives 1, 6 gives 2, and 14 gives 3 under
                            // CommMode 12 but 2 otherwise; any other code gives 0.
                            switch (num)
                            {
                            case 0:
                                num3 = 0;
                                break;
                            case 2:
                                num3 = 1;
                                break;
                            case 6:
                                num3 = 2;
                                break;
                            case 14:
                                num3 = ((CommMode == 12) ? 3 : 2);
                                break;
                            default:
                                num3 = 0;
                                break;
                            }
                            // A user not yet stored locally is created; an existing one is
                            // synchronised with the same values.
                            if (!clsSQL.User_CheckUserExisted(text))
                            {
                                ImportUserRecord(text, text4, text5, num3, flag, issueDate, true);
                            }
                            else
                            {
                                SyncExistingUser(text, text4, text5, num3, flag, issueDate, false, true);
                            }
                            // Links the local user to the ADMS id so later lookups can use it.
                            AppLib.Data.Function.User_UpdateIdAdms(text, text3, text6, "");
                            array = null;
                        }
                        else
                        {
                            // Runs once per row with the whole table when user info is not
                            // requested, so the list import repeats for every row.
                            ImportUserList(dtUser);
                        }
                        if (isCard)
                        {
                            if (chkReplace.IsChecked == false)
                            {
                                clsSQL.User_RemoveCardNo(text);
                            }
                            // A card number of "0" or null is treated as no card.
                            text7 = ((admsPerson.cardNo == "0" || admsPerson.cardNo == null) ? string.Empty : admsPerson.cardNo);
                            if (!clsSQL.User_CheckUserExisted(text))
                            {
                                // text4, text5, num and flag are set only in the user-info
                                // section; because isUserInfo is the same for every row, with it
                                // false they stay empty, empty, 0 and false here. The raw reason
                                // code num is passed, not the level num3.
                                InsertUserWithCard(text, text4, text5, num, text7, flag, true);
                            }
                            else
                            {
                                UpdateUserCard(text, text7);
                            }
                            text7 = null;
                        }
                        if (isPhoto)
                        {
                            if (chkReplace.IsChecked == false)
                            {
                                clsSQL.User_RemovePhoto(text);
                            }
                            string personPhoto = admsPerson.personPhoto;
                            // With no photo in ADMS nothing is written, so after the removal above
                            // an unchecked replace leaves the user without a photo.
                            if (!string.IsNullOrEmpty(personPhoto))
                            {
                                if (!clsSQL.User_CheckUserExisted(text))
                                {
                                    InsertUserWithPhoto(text, text4, text5, num, flag, personPhoto, true);
                                }
                                else
                                {
                                    UpdateUserPhoto(text, personPhoto);
                                }
                            }
                            personPhoto = null;
                        }
                        if (isFace)
                        {
                            if (chkReplace.IsChecked == false)
                            {
                                AppLib.Data.Function.User_BioTemplate_RemoveAll(text, 0);
                            }
                            // If a face-photo template already exists, templates are cleared with
                            // the same 0 argument even when replace is checked.
                            if (AppLib.Data.Function.User_BioTemplate_Check_FacePhoto(text))
                            {
                                AppLib.Data.Function.User_BioTemplate_RemoveAll(text, 0);
                            }
                            string personPhoto2 = admsPerson.personPhoto;
                            if (!string.IsNullOrEmpty(personPhoto2))
                            {
                                ImportFacePhoto(text, personPhoto2);
                            }
                            else
                            {
                                // Falls back to the bio-template photo endpoint with type 9 and an
                                // index built from the id, e.g. id 123 gives index=123.jpg.
                                string text9 = "/api/UserBioTemplate/findPhoto?pin=" + text + "&type=9&index=" + text + ".jpg";
                                personPhoto2 = ADMSapi.GetPhoto(text9);
                                if (!string.IsNullOrEmpty(personPhoto2))
                                {
                                    ImportFacePhoto(text, personPhoto2);
                                    // A photo found this way is also stored as the user's photo,
                                    // which the first branch does not do.
                                    UpdateUserPhoto(text, personPhoto2);
                                }
                                text9 = null;
                            }
                            personPhoto2 = null;
                        }
                        // Recounts the user's stored biometric totals after all selected sections
                        // have run.
                        clsFuncs.CountFPFaceUser(text);
                        num2++;
                        text = null;
                    }
                }
                barProgress.Visibility = Visibility.Hidden;
                d = null;
                text8 = null;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the returned task completes normally and the
                // rows after the failing one are never imported.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "importAwdms", ex.StackTrace, ex.Message);
            }
        }

        /// <summary>
        /// Imports version 10.0 templates as fingers and version 12.0 templates as palms.
        /// progressIndex is a field, reset to 1 here. Any exception is logged and stops the remaining rows.
        /// </summary>
        public async Task ImportBioTemplatesFromAdms(DataTable dtUser, bool isFinger)
        {
            AdmsPerson admsPerson = new AdmsPerson();
            string userID = string.Empty;
            string text = string.Empty;
            string pin = string.Empty;
            string userIDAdms = string.Empty;
            string text2 = string.Empty;
            // Reset per call so the bar starts at 1, while the palm counters keep accumulating
            // across calls.
            progressIndex = 1;
            try
            {
                barProgress.Visibility = Visibility.Visible;
                SetValueHandler d = default(SetValueHandler);
                barProgress.Maximum = dtUser.Rows.Count;
                foreach (DataRow item2 in dtUser.Rows)
                {
                    d = delegate(DependencyProperty dp, object value)
                    {
                        barProgress.SetValue(dp, value);
                    };
                    base.Dispatcher.Invoke(d, System.Windows.Threading.DispatcherPriority.Background, RangeBaseEdit.ValueProperty, (double)progressIndex);
                    // Unlike ImportPersonsFromAdms, the id is used as stored, without stripping
                    // leading zeros.
                    userID = item2["id"].ToString();
                    admsPerson = await ADMSapi.GetPerson(userID);
                    // A null person skips the row without advancing progressIndex, so the bar
                    // value then trails the row position.
                    if (admsPerson != null)
                    {
                        pin = admsPerson.id;
                        if (chkReplace.IsChecked == false)
                        {
                            if (isFinger)
                            {
                                clsSQL.User_RemoveFPTemplate(userID, true);
                                AppLib.Data.Function.User_Palm_Remove(userID);
                            }
                        }
                        // Templates are fetched by the ADMS id returned for the person, not by the
                        // local id.
                        AdmsBioTemplate admsBioTemplate = await ADMSapi.GetPersonBioTemplate(pin);
                        // A person without templates only has counts refreshed and the progress
                        // advanced.
                        if (admsBioTemplate == null)
                        {
                            clsFuncs.CountFPFaceUser(userID);
                            progressIndex = progressIndex + 1;
                        }
                        else if (admsBioTemplate.fpList == null)
                        {
                            clsFuncs.CountFPFaceUser(userID);
                            progressIndex = progressIndex + 1;
                        }
                        else
                        {
                            // flag marks that the user's old version 10.0 templates were handled
                            // for this user; flag3 stays true only while every palm insert
                            // succeeds.
                            bool flag = false;
                            bool flag2 = false;
                            bool flag3 = true;
                            // Existing palm rows are read before any new palm is added, so their
                            // Ids identify only the old records deleted after a successful import.
                            DataTable dataTable = AppLib.Data.Function.User_GetPalm(userID);
                            int num = 0;
                            foreach (AdmsTemplateInfo item3 in admsBioTemplate.fpList)
                            {
                                if (isFinger && item3.version == "10.0")
                                {
                                    // The first 10.0 template clears stored 10.0 templates once;
                                    // if that removal returns false, flag stays false and the next
                                    // 10.0 template tries again.
                                    if (!flag)
                                    {
                                        if (AppLib.Data.Function.User_TemplateFp10_Check_FP(userID))
                                        {
                                            if (clsSQL.User_RemoveFPTemplate(userID, true))
                                            {
                                                flag = true;
                                            }
                                        }
                                        else
                                        {
                                            flag = true;
                                        }
                                    }
                                    // Each 10.0 template is imported whether or not the removal
                                    // succeeded.
                                    ImportFingerprintTemplate(userID, item3);
                                }
                                if (isFinger && item3.version == "12.0")
                                {
                                    if (!AppLib.Data.Function.User_Palm_Add(userID, item3.template, item3.templateNoIndex))
                                    {
                                        flag3 = false;
                                    }
                                    // num counts palm templates attempted, including failed ones.
                                    num++;
                                }
                            }
                            // Non-short-circuit & gives the same result as && for these two bools.
                            if (isFinger & flag3)
                            {
                                string text3 = string.Empty;
                                for (int i = 0; i < dataTable.Rows.Count; i++)
                                {
                                    // Builds a comma list of old palm Ids, e.g. Ids 4 and 7 give
                                    // "4,7," before the trailing comma is cut to "4,7".
                                    text3 = text3 + dataTable.Rows[i]["Id"].ToString() + ",";
                                }
                                if (text3 != string.Empty)
                                {
                                    text3 = text3.Remove(text3.Length - 1, 1);
                                    AppLib.Data.Function.User_Palm_Remove_byId(text3);
                                }
                                // num from 6 to 10 adds 2, num of 5 or less (including 0) adds 1,
                                // and more than 10 adds nothing; e.g. 8 palm templates add 2.
                                if (num > 5 && num <= 10)
                                {
                                    importedPalmCount = importedPalmCount + 1;
                                    importedPalmCount = importedPalmCount + 1;
                                }
                                else if (num <= 5)
                                {
                                    importedPalmCount = importedPalmCount + 1;
                                }
                                text3 = null;
                            }
                            else
                            {
                                // Also reached whenever isFinger is false, since the condition
                                // needs both values true, so each such user with a template list
                                // counts as a failure.
                                failedPalmCount = failedPalmCount + 1;
                            }
                            clsFuncs.CountFPFaceUser(userID);
                            progressIndex = progressIndex + 1;
                        }
                    }
                }
                barProgress.Visibility = Visibility.Hidden;
                d = null;
            }
            catch (Exception ex)
            {
                // Hides the bar before logging so an interrupted import does not leave it showing.
                barProgress.Visibility = Visibility.Hidden;
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "importAwdmsBioTemplate", ex.StackTrace, ex.Message);
            }
        }
    }
}
