/*
 * Loads the user list of one access device into DataTables so that the users can be picked for
 * import. The device record decides the route. With ControllerFlag "F", a client command goes to
 * the server, its status is polled, and the returned text is parsed into dtUserInfo. With
 * ControllerFlag "M", CommunicationMode picks the source: mode 10 reads through WDMS, mode 12
 * flags a sync and runs an ADMS command in the background, and any other mode reads the device
 * directly through the SDK object. Progress and errors are shown through ShowCurrentUpdateStatus,
 * and the tables and hasNonDigitUserId are fields that the rest of the control reads.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Windows.Media.Animation;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.core;
using VideoOS.Platform;
using Microsoft.Win32;
using Ingress;
using Ingressus;
using Newtonsoft.Json.Linq;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for ImportFromDevice.xaml
    /// </summary>
    public partial class ImportFromDevice : UserControl
    {
        /// <summary>
        /// The returned table differs by route: dtUserInfo for "F", dt for WDMS or SDK reads, and a
        /// new empty table for mode 12. Callers therefore see different column sets, and the SDK
        /// route alone adds DEPUSER_RECID, DEPTNAME and PASSWORD to dt.
        /// </summary>
        public async Task<dynamic> InitDataLoad(string sDevice)
        {
			// Numbers rows in the SDK loops and rises once per user read. In the TFT loop a user
			// dropped for a non-digit ID still uses up a number, so N may go 1, 3.
			int recordIndex = 1;
			int dwEnrollNumber = 0;
			int iPrivilege = 0;
			string sdwEnrollNumber = string.Empty;
			string sName = string.Empty;
			string sPassword = string.Empty;
			bool bEnabled = false;
			bool isConnWDMS = false;
			bool isConnSDK = false;
			// Reset on every load; set when a row is dropped because its user ID is not all
			// digits, so the caller can report the skipped users.
			hasNonDigitUserId = false;
			dt = new DataTable();
			dt.Columns.Add("CHECK_FLAG", typeof(bool));
			dt.Columns.Add("N", typeof(int));
			dt.Columns.Add("USERID", typeof(string));
			dt.Columns.Add("NAME", typeof(string));
			dt.Columns.Add("BADGENUMBER", typeof(string));
			dt.Columns.Add("PRIVILEGE", typeof(string));
			dt.Columns.Add("ENABLED", typeof(string));
			// The third argument is the column Expression, so CREATE_BY is computed from
			// LocalizeFunction.UserName instead of being set per row.
			dt.Columns.Add("CREATE_BY", typeof(int), LocalizeFunction.UserName);
			dt.Columns.Add("UPDATE_BY", typeof(int));
			dtUserInfo = new DataTable();
			dtUserInfo.Columns.Add("CHECK_FLAG", typeof(bool));
			dtUserInfo.Columns.Add("N", typeof(int));
			dtUserInfo.Columns.Add("ENROLLNUMBER", typeof(string));
			dtUserInfo.Columns.Add("NAME", typeof(string));
			dtUserInfo.Columns.Add("BADGENUMBER", typeof(string));
			dtUserInfo.Columns.Add("PRIVILEGE", typeof(string));
			dtUserInfo.Columns.Add("ENABLED", typeof(int));
			dtUserInfo.Columns.Add("GROUP_ACCESS", typeof(int));
			dtUserInfo.Columns.Add("USERID", typeof(string));
			dtUserInfo.Columns.Add("USERID_NEW", typeof(int));
			dtUserInfo.Columns.Add("DEPUSER_RECID", typeof(string));
			dtUserInfo.Columns.Add("DEPTNAME", typeof(string));
			dtUserInfo.Columns.Add("CREATE_BY", typeof(int), LocalizeFunction.UserName);
			dtUserInfo.Columns.Add("UPDATE_BY", typeof(int));
			dtUserInfo_Data = new DataTable();
			dtUserInfo_Data.Columns.Add("ENROLLNUMBER", typeof(string));
			dtUserInfo_Data.Columns.Add("USERID", typeof(string));
			dtUserInfo_Data.Columns.Add("USERID_NEW", typeof(string));
			dtUserInfo_Data.Columns.Add("DEPUSER_RECID", typeof(string));
			// Stays empty unless the role check below fills it, so the Select calls on it then
			// find nothing.
			DataTable dtUserDepGroup = new DataTable();
			try
			{
				dynamic objDevice = clsFuncs.GetDeviceInfo(clsCommon.ToInt(sDevice));
				if (!clsFuncs.IsValidDevice(objDevice.DeviceID))
				{
					ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("InValid_Device"), true);
					return dt;
				}
				clsCommon.SetClientCmdAutoIDForNewId();
				// Restricted role (department role not "A", door group "P"): the tree-view user
				// list loaded here filters which device users are shown.
				if (SystemSettings.UserRoleDepartment != "A" && SystemSettings.UserRoleDoorGroup == "P")
				{
					dtUserDepGroup = clsSQL.User_GetUser_TreeViewItem();
				}
				if (objDevice.ControllerFlag == "F")
				{
					ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Prepare_Data_For_Importing"), false);
					// An empty string means no command was produced, and the method then returns
					// the empty dtUserInfo.
					var cmdCmdCommand = Client.Client_GetUserInfo(objDevice.DeviceID, "");
					if (cmdCmdCommand != "")
					{
						MainWindow.SendCommandToServer(cmdCmdCommand);
						// The 10000 ms timer bounds the polling loop below, which queries the
						// status without pausing until the status leaves 1 or timerElapsed turns
						// true.
						System.Timers.Timer objtimer_temp = new System.Timers.Timer();
						objtimer_temp.Interval = 10000;
						objtimer_temp.Elapsed += Timer_Elapsed;
						objtimer_temp.Start();
						timerElapsed = false;
						int QueryStatusClient_cmdCommand = 1;
						// Polls while the command status is 1. It stops when the status changes or
						// timerElapsed becomes true.
						while (QueryStatusClient_cmdCommand == 1)
						{
							QueryStatusClient_cmdCommand = clsSQL.ClientCmd_GetStatus(cmdCmdCommand);
							if (timerElapsed)
							{
								break;
							}
						}
						objtimer_temp.Stop();
						objtimer_temp.Dispose();

						// Status 0 means the command finished. Any other value, including a status
						// still at 1 when the time limit hits, is reported as a failure.
						if (QueryStatusClient_cmdCommand == 0)
						{
							ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Execute_Client_Command_Complete"), false);
							int row_ = 0;
							var cmdCommand = clsSQL.ClientCmd_GetCmdCommand(cmdCmdCommand);

							var sLineOfCommand = Regex.Split(cmdCommand, "#%#");
							ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Import_From_Device_Message"), false);
							using (var dtUserFullName = clsSQL.User_GetFullName())
							{
								foreach (string row in sLineOfCommand)
								{
									if (row_ != 0)
									{ //not handle first row, because first row is header
										if (row != "")
										{
											string[] aRow_Data = row.Split(',');
											if (SystemSettings.UserRoleDepartment != "A" && SystemSettings.UserRoleDoorGroup == "P")
											{
												// A user found in dtUserDepGroup is kept. A user
												// missing there but found in the full user list is
												// skipped. A user in neither table is kept, so users
												// not yet in the database still appear.
												var tmpId = dtUserDepGroup.Select("UserCode = '" + aRow_Data[2] + "'");
												if (tmpId.Length == 0)
												{
													if (tmpId.Length == 0)
														tmpId = dtUserFullName.Select("UserCode = '" + aRow_Data[2] + "'");
													if (tmpId.Length != 0)
													{
														tmpId = null;
														continue;
													}
													tmpId = null;
												}
												tmpId = null;
											}
											DataRow myNewRow2 = dtUserInfo.NewRow();
											myNewRow2["CHECK_FLAG"] = false;
											// Field layout: 0 N, 1 enroll number, 2 user ID, 3
											// badge, 4 privilege, 5 enabled, 6 group access, 7 up
											// to the next-to-last field the name, and the last
											// field USERID_NEW.
											myNewRow2["N"] = aRow_Data[0];
											myNewRow2["ENROLLNUMBER"] = aRow_Data[1];
											myNewRow2["USERID"] = AppLib.lib.clsFuncs.UserID_AutoCorrection(aRow_Data[2]);
											myNewRow2["BADGENUMBER"] = (aRow_Data[3] != "undefined") ? aRow_Data[3] : "";
											myNewRow2["PRIVILEGE"] = (aRow_Data[4]);
											myNewRow2["ENABLED"] = (aRow_Data[5]);
											myNewRow2["GROUP_ACCESS"] = (aRow_Data[6]);
											// A name may contain commas. For example,
											// "1,5,00012,undefined,0,1,1,Doe, Jane,77" has 10
											// fields, so fields 7 and 8 are joined back into "Doe,
											// Jane", the badge becomes "" and USERID_NEW is 77.
											if (aRow_Data.Length == 9) myNewRow2["NAME"] = (AppLib.Data.Function.FromDeviceUsername(aRow_Data[7]));
											else
											{
												var tmpAry = "";
												for (int i = 7; i < aRow_Data.Length - 1; i++) tmpAry += aRow_Data[i] + ",";
												// Drops the trailing comma added by the loop. A line
												// with fewer than 9 fields makes the indexing or
												// this Remove throw, and the outer catch then ends
												// the whole load.
												tmpAry = tmpAry.Remove(tmpAry.Length - 1, 1);
												myNewRow2["NAME"] = (AppLib.Data.Function.FromDeviceUsername(tmpAry)); tmpAry = null;
											};
											myNewRow2["USERID_NEW"] = (aRow_Data[aRow_Data.Length - 1]);
											// The department lookup uses the raw device user ID,
											// not the corrected value stored in USERID.
											var results1 = dtUserFullName.Select("UserCode = '" + aRow_Data[2] + "'");
											if (results1.Length != 0)
											{
												myNewRow2["DEPUSER_RECID"] = results1[0]["RecID"].ToString();
												myNewRow2["DEPTNAME"] = results1[0]["DeptName"].ToString();
											}
											else
											{
												myNewRow2["DEPUSER_RECID"] = "";
												myNewRow2["DEPTNAME"] = "";
											}
											// UserIDFormat 1 accepts any ID. Otherwise only
											// all-digit IDs are added, and any other ID is dropped
											// and recorded in hasNonDigitUserId.
											if (SystemSettings.UserIDFormat == 1) dtUserInfo.Rows.Add(myNewRow2);
											else
											{
												if (clsCommon.String_IsDigitsOnly(aRow_Data[2])) dtUserInfo.Rows.Add(myNewRow2);
												else hasNonDigitUserId = true;
											}
											aRow_Data = null;results1 = null;
										}
									}
									row_++;
								}
							}
							sLineOfCommand = null;
							ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Import_From_Device_Complete"), false);
							cmdCommand = null;  sLineOfCommand = null;
						}
						else
						{
							ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Execute_Client_Command_Failed"), true);
						}
						objtimer_temp = null;
					}
					if (dtUserInfo.Rows.Count > 0)
					{
						// ToTable(true) builds a new sorted table keeping only distinct rows.
						// Since N differs per line, only rows equal in every column collapse.
						dtUserInfo.DefaultView.Sort = "[USERID]";
						dtUserInfo = dtUserInfo.DefaultView.ToTable(true);
					}
					return dtUserInfo;
				}
				else if (objDevice.ControllerFlag == "M")
				{
					if (objDevice.CommunicationMode == 10) //Communication Mode: WDMS
					{
						ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Import_Via_WDMS"), false);
						isConnWDMS = await ConnectWDMS();
						if (isConnWDMS)
						{
							if (!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, objDevice.SerialNo))
							{
								ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("InValid_Device"), true);
								return dt;
							}
							// Even after a successful connect, an empty WDMS token stops the
							// import.
							if (WDMSapi.Token.Equals(string.Empty))
							{
								ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("WDMS_Not_Connected_Import_Stopped"), true);
								return dt;
							}

							ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("WDMS_Connected_Proceed_Import"), false);
							// dt and the group filter are passed in, and the rows in dt are sorted
							// below.
							await LoadWDMSData(dt, dtUserDepGroup, objDevice);
						}
						else
						{
							ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Import_From_WDMS_No_Connection"), true);
						}
						if (dt.Rows.Count > 0)
						{
							dt.DefaultView.Sort = "[USERID]";
							dt = dt.DefaultView.ToTable(true);
						}
						return dt;
					}
					else if (objDevice.CommunicationMode == 12) //Communication Mode: AWDMS
					{
						// Sets the sync flag for this company before starting the command. The
						// users do not come back through this method, which returns an empty
						// table.
						AppLib.lib.clsCommon.SQLUpdateCommand_Awdms($"UPDATE ADMS_COMPANY SET SYNC_USER_NOW = 1 WHERE C_ID = {AppLib.Data.api.ADMSapi.CompanyId};");
						DataTable dtNew = new DataTable();
						await System.Threading.Tasks.Task.Run(async () =>
						{
							// Runs on the thread pool with its own copy of the group table, so
							// later changes to dtUserDepGroup do not reach it.
							await clsADMScmd.GetUserInfo_cmd(objDevice, dtUserDepGroup.Copy());
						});
						return dtNew;
					}
					else
					{
						dt.Columns.Add("DEPUSER_RECID", typeof(string));
						dt.Columns.Add("DEPTNAME", typeof(string));
						dt.Columns.Add("PASSWORD", typeof(string));
						zkemkeeper.CZKEMClass axCZKEM1 = new zkemkeeper.CZKEMClass();
						ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Connect_Device_Message"), false);
						isConnSDK = clsFuncs.ConnectDevice(axCZKEM1, objDevice);
						if (isConnSDK)
						{
							string sSerialNumber = "";
							// The serial number is read from the device itself, whereas the WDMS
							// route checks activation with the stored SerialNo.
							axCZKEM1.GetSerialNumber(objDevice.MachineNo, out sSerialNumber);
							if (!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, sSerialNumber))
							{
								ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("InValid_Device"), true);
								// Disconnects here because the finally block below is not yet in
								// effect.
								axCZKEM1.Disconnect();
								return dt;
							}
							ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Import_From_Device_Starting"), false);
							// The device is disabled during the read only when the setting is on,
							// but the finally block re-enables it either way.
							if (SystemSettings.IsEnableDeviceWorkingStatus) axCZKEM1.EnableDevice(objDevice.MachineNo, false);
							try
							{
							// Loads all users into SDK memory first; the GetAllUserInfo loops then
							// walk that data until they return false.
							axCZKEM1.ReadAllUserID(objDevice.MachineNo);//read all the user information to the memory
							using (var dtUserFullName = clsSQL.User_GetFullName())
							{
								// TFT devices give string enroll numbers through the SSR_ call,
								// while other devices give integers.
								if (axCZKEM1.IsTFTMachine(objDevice.MachineNo))
								{
									while (axCZKEM1.SSR_GetAllUserInfo(objDevice.MachineNo, out sdwEnrollNumber, out sName, out sPassword, out iPrivilege, out bEnabled))
									{
										if (SystemSettings.UserRoleDepartment != "A" && SystemSettings.UserRoleDoorGroup == "P")
										{
											var tmpId = dtUserDepGroup.Select("UserCode = '" + sdwEnrollNumber + "'");
											if (tmpId.Length == 0)
											{
												if (tmpId.Length == 0)
													tmpId = dtUserFullName.Select("UserCode = '" + sdwEnrollNumber + "'");
												if (tmpId.Length != 0)
												{
													tmpId = null;
													continue;
												}
												tmpId = null;
											}
											tmpId = null;
										}
										// The filter above matches the TFT behaviour of the
										// command route: known users outside the group are
										// skipped, and unknown users are kept.
										DataRow myNewRow2 = dt.NewRow();
										myNewRow2["CHECK_FLAG"] = false;
										myNewRow2["N"] = recordIndex;
										myNewRow2["USERID"] = AppLib.lib.clsFuncs.UserID_AutoCorrection(sdwEnrollNumber);
										myNewRow2["NAME"] = AppLib.Data.Function.FromDeviceUsername(sName);
										var results1 = dtUserFullName.Select("UserCode = '" + sdwEnrollNumber + "'");
										if (results1.Length != 0)
										{
											myNewRow2["DEPUSER_RECID"] = results1[0]["RecID"].ToString();
											myNewRow2["DEPTNAME"] = results1[0]["DeptName"].ToString();
										}
										else
										{
											myNewRow2["DEPUSER_RECID"] = "";
											myNewRow2["DEPTNAME"] = "";
										}
										// The password read from the device is not stored; the
										// column is always set empty.
										myNewRow2["PASSWORD"] = "";
										if (SystemSettings.UserIDFormat == 1) dt.Rows.Add(myNewRow2);
										else
										{
											if (clsCommon.String_IsDigitsOnly(sdwEnrollNumber)) dt.Rows.Add(myNewRow2);
											else hasNonDigitUserId = true;
										}
										recordIndex = recordIndex + 1;results1 = null;
									}
									ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("TFT_Device_Import_Complete"), false);
								}
								else
								{
									while (axCZKEM1.GetAllUserInfo(objDevice.MachineNo, ref dwEnrollNumber, ref sName, ref sPassword, ref iPrivilege, ref bEnabled))
									{
										if (SystemSettings.UserRoleDepartment != "A" && SystemSettings.UserRoleDoorGroup == "P")
										{
											// Stricter than the TFT filter: any user missing from
											// dtUserDepGroup is skipped, even one unknown to the
											// database.
											var tmpId = dtUserDepGroup.Select("UserCode = '" + dwEnrollNumber.ToString() + "'");
											if (tmpId.Length == 0)
											{
												continue;
											}
											else tmpId = null;
										}
										DataRow myNewRow2 = dt.NewRow();
										myNewRow2["CHECK_FLAG"] = false;
										myNewRow2["N"] = recordIndex;
										myNewRow2["USERID"] = AppLib.lib.clsFuncs.UserID_AutoCorrection(dwEnrollNumber.ToString());
										myNewRow2["NAME"] = AppLib.Data.Function.FromDeviceUsername(sName);
										var results1 = dtUserFullName.Select("UserCode = '" + dwEnrollNumber.ToString() + "'");
										if (results1.Length != 0)
										{
											myNewRow2["DEPUSER_RECID"] = results1[0]["RecID"].ToString();
											myNewRow2["DEPTNAME"] = results1[0]["DeptName"].ToString();
										}
										else
										{
											myNewRow2["DEPUSER_RECID"] = "";
											myNewRow2["DEPTNAME"] = "";
										}
										myNewRow2["PASSWORD"] = "";
										// No digit check here, because integer enroll numbers
										// always give digit IDs.
										dt.Rows.Add(myNewRow2);
										recordIndex = recordIndex + 1;results1 = null;
									}
									ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Not_TFT_Device_Import_Complete"), false);
								}
							}
							}
							finally
							{
								// Runs even if reading throws, so the device is left enabled and
								// disconnected.
								axCZKEM1.EnableDevice(objDevice.MachineNo, true);
								axCZKEM1.Disconnect();
							}
							ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Import_From_Device_Complete"), false);
							sSerialNumber = null;
						}
						else
						{
							ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Connect_Device_Failed_Message"), true);
						}
						if (dt.Rows.Count > 0)
						{
							dt.DefaultView.Sort = "[USERID]";
							dt = dt.DefaultView.ToTable(true);
						}
						return dt;
					}
					// END Communication Mode
				}

				// Reached only when ControllerFlag is neither "F" nor "M", and the empty dt is
				// then returned.
				objDevice = null;
			}
			catch (Exception ex)
			{
				// Failures are logged, not rethrown, and the caller gets dt in whatever state it
				// reached.
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "ImportFromDevice.xaml", "InitDataLoad", ex.ToString());
			}
			return dt;
        }
    }
}
