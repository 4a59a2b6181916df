/*
 * Deletes selected users' data from a set of attendance devices and logs progress and errors into
 * a shared StringBuilder. AddTask queues one task per device, and a semaphore lets only one device
 * run at a time. Each device goes through AsyncDeleteFromDevice. That method first logs in to the
 * WDMS service through LoginToWDMS, then walks the user rows. For devices whose platform contains
 * "uface" it removes the checked data kinds through clsAdms.WDMS_Delete. For "zmm" devices it
 * works directly through the zkemkeeper SDK and records user removals through a SQL Server stored
 * procedure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading; 
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Web.Script.Serialization;
using zkemkeeper;
using System.Windows.Media.Effects;
using System.Data;
using System.Data.SqlClient;
using AppLib.model;
using System.ServiceModel;
using AppLib.Data.api;
using static AppLib.Data.api.WDMSapi;
using DevExpress.Xpf.Grid;
using System.Security.Policy;
using DevExpress.Xpf.Core;
using AppLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for DeleteFromDevice.xaml
    /// </summary>
    public partial class DeleteFromDevice : DXWindow
    {
        /// <summary>
        /// Fans the deletion out over every device in _device and completes only when every
        /// per-device task has finished. The inner lambda returns Task.WhenAll, and Task.Run
        /// unwraps that inner task, so the outer await really waits for all devices. Any exception
        /// that reaches the empty catch is discarded, so a caller only learns about failures
        /// through the text appended to str.
        /// </summary>
        public async Task AddTask(System.Collections.Generic.List<DeviceInfo> _device, DataTable dtUserRemove, Boolean IsChecked_userinfo, Boolean IsChecked_fingerprint, Boolean IsChecked_face, Boolean IsChecked_card, Boolean isChecked_access, bool isADMS, SetPropertyCallback updatePbDelegate, int iPercentCount, StringBuilder str)
        {
            try
            {
                await Task.Run(() =>
                  {
                      List<Task> _task = new List<Task>();
                      // Initial count 1 makes the device tasks run strictly one after another,
                      // even though all of them are created at once. Because of this, only one
                      // device at a time appends to the shared StringBuilder str and talks to the
                      // SDK.
                      SemaphoreSlim concurrencySemaphore = new SemaphoreSlim(1);

                      foreach (DeviceInfo item in _device)
                      {
                          // Copies the loop variable into a local, so each queued lambda holds its
                          // own device reference.
                          DeviceInfo newDevice = item;
                          _task.Add(Task.Run(async () =>
                          {
                              // ConfigureAwait(false) lets the continuation resume on any pool
                              // thread, so it does not depend on the WPF dispatcher.
                              await concurrencySemaphore.WaitAsync().ConfigureAwait(false);
                              try
                              {
                                  await AsyncDeleteFromDevice(newDevice, dtUserRemove, IsChecked_userinfo, IsChecked_fingerprint, IsChecked_face, IsChecked_card, isChecked_access, str);
                              }
                              finally
                              {
                                  // Releasing in finally frees the next device even when
                                  // AsyncDeleteFromDevice throws, so one failing device cannot
                                  // stall the rest of the queue.
                                  concurrencySemaphore.Release();
                              }
                          }));
                      }
                      // Returning the WhenAll task, rather than awaiting it here, is what lets the
                      // Task.Run overload for Func<Task> expose completion of all devices to the
                      // outer await.
                      return Task.WhenAll(_task);
                  });
            }
            catch
            {
            }
        }



        /// <summary>
        /// Handles one device. The WDMS login runs first for every device, but work is done only
        /// when dsInOut equals "all", compared case-insensitively. For any other dsInOut value the
        /// method returns with nothing logged. Each user row is processed inside its own try block,
        /// so a bad row is logged to strError and the loop moves on to the next user.
        /// </summary>
        public async Task AsyncDeleteFromDevice(DeviceInfo objDevice, DataTable dtUserRemove, bool IsChecked_userinfo, bool IsChecked_fingerprint, bool IsChecked_face, bool IsChecked_card, bool IsChecked_access, StringBuilder strError)
        {
            bool bWdmsLogin = await LoginToWDMS();
            if (objDevice.dsInOut.ToLower() == "all")
            {
                DataTable dt_enter = new DataTable();
                DataTable dt_exit = new DataTable();


                // A failed login shows a message and returns before any user row is touched, for
                // both uface and zmm devices.
                if (bWdmsLogin)
                {
                    // The two tables are read once per device and then passed unchanged to every
                    // WDMS_Delete call for that device.
                    dt_enter = await WDMS_Error_Code_Read_Count(objDevice, "60");
                    dt_exit = await WDMS_Error_Code_Read_Count(objDevice, "61");
                    // Logs the row counts of the two tables as "enter : exit", for example "3 :
                    // 0".
                    strError.AppendLine(dt_enter.Rows.Count.ToString() + " : " + dt_exit.Rows.Count.ToString());
                }
                else
                {
                    OnlyErrorMessage.ErrorMessage("WDMS LogIn Faild ");
                    return;
                }



                foreach (DataRow itemRow in dtUserRemove.Rows)
                {
                    try
                    {
                        strError.AppendLine("User شروع انجام عملیات برای " + itemRow["fullname"].ToString());
                        // The platform string is matched case-insensitively by substring. A
                        // platform that contains neither "uface" nor "zmm" only gets the start
                        // line logged for each user.
                        if (objDevice.Platform.ToLower().IndexOf("uface") > -1)
                        {
                            string userId;
                            // uface devices always identify the user by the fgr1 column, whatever
                            // the device's FingerprintAlgorithms value.
                            userId = itemRow["fgr1"].ToString();
                            if (IsChecked_userinfo)
                            {
                                strError.AppendLine("مل User شروع انجام عملیات حذف برای");
                                // The type passed to WDMS_Delete is the lower-cased enum name. The
                                // same call pattern repeats for fingerprint, face and card, and
                                // each checked kind is a separate WDMS_Delete call.
                                string strType = AdmsProperties.TableName.USER.ToString().ToLower();
                                // Convert.ToInt32 throws on an empty or non-numeric isentry or
                                // isexit value. The per-row catch then logs the user's name with
                                // the message and skips that user's remaining kinds.
                                clsAdms.WDMS_Delete(objDevice, userId, strType, strError, Convert.ToInt32(itemRow["isentry"].ToString()), Convert.ToInt32(itemRow["isexit"].ToString()), dt_enter, dt_exit);

                            }
                            if (IsChecked_fingerprint) //fingerprint
                            {
                                string strType = AdmsProperties.TableName.FingerprintTemplateData.ToString().ToLower();
                                clsAdms.WDMS_Delete(objDevice, userId, strType, strError, Convert.ToInt32(itemRow["isentry"].ToString()), Convert.ToInt32(itemRow["isexit"].ToString()), dt_enter, dt_exit);
                            }

                            if (IsChecked_face) //face
                            {
                                string strType = AdmsProperties.TableName.FaceTemplateData.ToString().ToLower();
                                clsAdms.WDMS_Delete(objDevice, userId, strType, strError, Convert.ToInt32(itemRow["isentry"].ToString()), Convert.ToInt32(itemRow["isexit"].ToString()), dt_enter, dt_exit);
                            }

                            if (IsChecked_card) //card
                            {
                                string strType = AdmsProperties.TableName.Person.ToString().ToLower();
                                clsAdms.WDMS_Delete(objDevice, userId, strType, strError, Convert.ToInt32(itemRow["isentry"].ToString()), Convert.ToInt32(itemRow["isexit"].ToString()), dt_enter, dt_exit);
                            }
                        }
                        else if (objDevice.Platform.ToLower().IndexOf("zmm") > -1)
                        {
                            // Called with false on every zmm user row, before the SDK connection
                            // is fetched.
                            EnableDisable_Device(objDevice, false);
                            // A null connection skips the row silently, because the null check
                            // below has no else branch.
                            zkemkeeper.CZKEMClass axCZKEM1 = GetAxCZKEM1(objDevice.IP, Convert.ToInt32(objDevice.Port));
                            string userId;
                            // The device's FingerprintAlgorithms value chooses the identifier:
                            // "30" uses the fgr1 column, and any other value uses machine_no.
                            if (objDevice.FingerprintAlgorithms == "30")
                                userId = itemRow["fgr1"].ToString();
                            else
                                userId = itemRow["machine_no"].ToString();

                            if (axCZKEM1 != null)
                            {

                                axCZKEM1.SetStrCardNumber(userId);
                                // SSR_GetUserInfo both confirms that the user exists on the device
                                // and supplies Name and Privilege. Those values are reused later
                                // to rewrite the user when clearing the card. If the lookup fails,
                                // nothing else happens for this user and nothing is logged.
                                if (axCZKEM1.SSR_GetUserInfo(objDevice.MachineNo, userId, out string Name, out string Password, out int Privilege, out bool Enabled))
                                {

                                    int isentry = Convert.ToInt32(itemRow["isentry"].ToString());
                                    int isexit = Convert.ToInt32(itemRow["isexit"].ToString());

                                    // The isentry and isexit flags pick the branch. Entry-only
                                    // (1,0) passes 2 to MoveToPositiveMinusLastUpdate, while
                                    // exit-only (0,1) and both (1,1) pass 1. Any other
                                    // combination, such as (0,0), does nothing.
                                    if (isentry == 1 && isexit == 0)
                                    {
                                        // Every deletion for this user depends on this call
                                        // returning true. When it returns false, only the "NOT
                                        // enabled" line is logged.
                                        if (MoveToPositiveMinusLastUpdate(axCZKEM1, objDevice.MachineNo, Name, userId, 2))
                                        {
                                            if (IsChecked_fingerprint)
                                            {
                                                // The returned table is not used further; the
                                                // deletion and its own logging happen inside the
                                                // call.
                                                DataTable dtTmp = DeleteFingerprintFromDevice(objDevice, axCZKEM1, userId, strError);
                                                strError.AppendLine("Finger حذف روی دستگاه برای " + Name);

                                            }

                                            if (IsChecked_face)
                                            {
                                                DataTable dtFace = DeleteFaceFromDevice(objDevice, axCZKEM1, userId, strError);
                                                strError.AppendLine("Face حذف روی دستگاه برای " + Name);


                                            }
                                            if (IsChecked_card)
                                            {
                                                // The card is cleared by rewriting the user with the
                                                // same name and privilege, an empty password and
                                                // enabled set to false. The number is set to empty just
                                                // before the write because SSR_SetUserInfo takes it
                                                // from the SDK's pending card value.
                                                axCZKEM1.SetStrCardNumber("");
                                                if (axCZKEM1.SSR_SetUserInfo(objDevice.MachineNo, userId, Name, "", Privilege, false))
                                                {
                                                    strError.AppendLine("Card حذف روی دستگاه برای " + Name);

                                                }
                                                else
                                                {
                                                    strError.AppendLine(userId + "  : *NOT*remove cards");

                                                }

                                            }

                                            // On zmm devices the userinfo option does not call the
                                            // SDK. It only runs the delete stored procedure, which
                                            // receives the same fgr1 value used on the device, the
                                            // device's FingerprintAlgorithms value and both flags.
                                            // The procedure runs last, after fingerprint, face and
                                            // card.
                                            if (IsChecked_userinfo)
                                            {
                                                SqlCommand sqlcmd = new SqlCommand();
                                                sqlcmd.CommandType = CommandType.StoredProcedure;
                                                sqlcmd.CommandText = "[setpersonneldevice_delete]";
                                                sqlcmd.Parameters.AddWithValue("@fgr1", userId);
                                                sqlcmd.Parameters.AddWithValue("@ismachine", objDevice.FingerprintAlgorithms);
                                                sqlcmd.Parameters.AddWithValue("@isentry", isentry);
                                                sqlcmd.Parameters.AddWithValue("@isexit", isexit);
                                                clsdbSQLSERVER.ExecuteCommand(sqlcmd);
                                            }

                                        }
                                        else
                                            strError.AppendLine(Name + "  : *NOT*enabled at zkteco");


                                    }
                                    else if (isentry == 0 && isexit == 1)
                                    {
                                        // Exit-only users pass 1 here. Apart from this argument,
                                        // the steps match the entry-only branch.
                                        if (MoveToPositiveMinusLastUpdate(axCZKEM1, objDevice.MachineNo, Name, userId, 1))
                                        {
                                            if (IsChecked_fingerprint)
                                            {
                                                DataTable dtTmp = DeleteFingerprintFromDevice(objDevice, axCZKEM1, userId, strError);
                                                strError.AppendLine("Finger حذف روی دستگاه برای " + Name);

                                            }

                                            if (IsChecked_face)
                                            {
                                                DataTable dtFace = DeleteFaceFromDevice(objDevice, axCZKEM1, userId, strError);
                                                strError.AppendLine("Face حذف روی دستگاه برای " + Name);


                                            }
                                            if (IsChecked_card)
                                            {
                                                // The card is cleared the same way as in the
                                                // entry-only branch, by emptying the pending card
                                                // number right before SSR_SetUserInfo.
                                                axCZKEM1.SetStrCardNumber("");
                                                if (axCZKEM1.SSR_SetUserInfo(objDevice.MachineNo, userId, Name, "", Privilege, false))
                                                {
                                                    strError.AppendLine("Card حذف روی دستگاه برای " + Name);

                                                }
                                                else
                                                {
                                                    strError.AppendLine(userId + "  : *NOT*remove cards");

                                                }

                                            }

                                            if (IsChecked_userinfo)
                                            {
                                                SqlCommand sqlcmd = new SqlCommand();
                                                sqlcmd.CommandType = CommandType.StoredProcedure;
                                                sqlcmd.CommandText = "[setpersonneldevice_delete]";
                                                sqlcmd.Parameters.AddWithValue("@fgr1", userId);
                                                sqlcmd.Parameters.AddWithValue("@ismachine", objDevice.FingerprintAlgorithms);
                                                sqlcmd.Parameters.AddWithValue("@isentry", isentry);
                                                sqlcmd.Parameters.AddWithValue("@isexit", isexit);
                                                clsdbSQLSERVER.ExecuteCommand(sqlcmd);
                                            }

                                        }
                                        else
                                            strError.AppendLine(Name + "  : *NOT*enabled at zkteco");

                                    }

                                    else if (isentry == 1 && isexit == 1)
                                    {
                                        // Users marked for both entry and exit pass 1, the same
                                        // value as exit-only users. The rest of the branch repeats
                                        // the same four optional steps.
                                        if (MoveToPositiveMinusLastUpdate(axCZKEM1, objDevice.MachineNo, Name, userId, 1))
                                        {
                                            if (IsChecked_fingerprint)
                                            {
                                                DataTable dtTmp = DeleteFingerprintFromDevice(objDevice, axCZKEM1, userId, strError);
                                                // Only the user's name is appended here, with no
                                                // prefix text, unlike the matching fingerprint line
                                                // in the other two branches.
                                                strError.AppendLine("" + Name);

                                            }

                                            if (IsChecked_face)
                                            {
                                                DataTable dtFace = DeleteFaceFromDevice(objDevice, axCZKEM1, userId, strError);
                                                strError.AppendLine(" face حذف روی دستگاه برای" + Name);


                                            }
                                            if (IsChecked_card)
                                            {
                                                // Same card clearing as the other branches: the
                                                // number is emptied, then the user is rewritten
                                                // disabled with an empty password.
                                                axCZKEM1.SetStrCardNumber("");
                                                if (axCZKEM1.SSR_SetUserInfo(objDevice.MachineNo, userId, Name, "", Privilege, false))
                                                {
                                                    strError.AppendLine("Card حذف روی دستگاه برای " + Name);

                                                }
                                                else
                                                {
                                                    strError.AppendLine(userId + "  : *NOT*remove cards");

                                                }

                                            }

                                            if (IsChecked_userinfo)
                                            {
                                                SqlCommand sqlcmd = new SqlCommand();
                                                sqlcmd.CommandType = CommandType.StoredProcedure;
                                                sqlcmd.CommandText = "[setpersonneldevice_delete]";
                                                sqlcmd.Parameters.AddWithValue("@fgr1", userId);
                                                sqlcmd.Parameters.AddWithValue("@ismachine", objDevice.FingerprintAlgorithms);
                                                sqlcmd.Parameters.AddWithValue("@isentry", isentry);
                                                sqlcmd.Parameters.AddWithValue("@isexit", isexit);
                                                clsdbSQLSERVER.ExecuteCommand(sqlcmd);
                                            }

                                        }
                                        else
                                            strError.AppendLine(Name + "  : *NOT*enabled at zkteco");


                                    }
                                }

                            }
                        }
                    }
                    catch (Exception ex)
                    {

                        // Catches failures for a single user only: data conversion errors, SDK
                        // exceptions and database exceptions. The loop then continues with the
                        // next row.
                        strError.AppendLine("خطای در عملیات حذف برای " + itemRow["FullName"] + "خطای " + ex.Message);
                    }

                }

            }
        }
        /// <summary>
        /// Runs the WDMS login on a pool thread using the credentials and domain URL held in static
        /// fields of MainWindow. The lambda's assignment expression evaluates to the login result,
        /// so awaiting it yields LoginAsync's bool directly.
        /// </summary>
        public async Task<bool> LoginToWDMS()
        {
            bool bWdmsLogin = false;
            return await Task.Run(async () => bWdmsLogin = await WDMSapi.LoginAsync(MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsDomainUrl));
        }
    }
}
