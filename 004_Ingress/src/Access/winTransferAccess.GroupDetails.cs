/*
 * Builds and sends batched controller commands that push one access group's timezones, holidays,
 * users, fingerprints and door authorizations to a device, and handles a few window events.
 * TransferAccessGroupDetails joins the commands with ";" into one batch, sends it through
 * MainWindow.SendCommandToServer, then waits on chosen commands via ClientCmd_GetStatus while
 * posting progress text. When option 0 is set it first calls CheckUserExistInUnit, which queries
 * the device's user list and returns its PINs so those users are left out of the batch.
 * GetDeviceData instead connects directly through the zkemkeeper SDK to write week time zones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using AppLib.model;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using zkemkeeper;

namespace Ingress.Access
{
	/// <summary>
	/// Interaction logic for winTransferAccess.xaml
	/// </summary>
	public partial class winTransferAccess : DXWindow
	{
		/// <summary>
		/// The batch is built in a fixed order: timezone delete and set, holidays, users,
		/// fingerprints, then door authorizations. _options[0] turns on the device user check, and
		/// _options[1] false adds the timezone and holiday commands. Any exception is logged and
		/// the method returns without telling the caller.
		/// </summary>
		private void TransferAccessGroupDetails(DeviceInfo _device, List<AccessDetails> _objAccess, AccessDetails _access, DataTable _dtUsers, DataTable _dtTimezone, DataTable _dtHoliday, List<bool> _options)
		{
			string sCmdText = string.Empty;
			string batchCmdText = string.Empty;
			string sCmdTmz = string.Empty;
			string sCmdHol = string.Empty;
			string sCmdUsr = string.Empty;
			string sCmdFp = string.Empty;
			string sCmdAccGrp = string.Empty;
			string sCmdDelUserId = string.Empty;
			string sCmdDelFp = string.Empty;

			// Starts at 1 so the first status wait runs, and is set back to 1 after each wait so
			// every later wait runs too.
			int isDone = 1;

			
			DataTable _dtUserExist = new DataTable(); 
			try
			{
				// The returned table has one user_id column; it is only read below when this same
				// option is set.
				if (_options[0])
				{
					//Check delete user_pin in unit
					_dtUserExist = CheckUserExistInUnit(_device.DeviceID, ref sCmdDelUserId);
				}

				//Timezone
				sCmdText = string.Empty;
				if (!_options[1])
				{
					batchCmdText += AppLib.core.Client.Client_DelTimezone(_device.DeviceID, "") + ";";
				
					sCmdText = AppLib.lib.clsFuncs.Controller_GetTimeZoneFromDataTable(_dtTimezone);
					// The door active-timezone command is joined with ";" into the same payload,
					// so it travels inside the single set-timezone command.
					sCmdText = sCmdText + ";" + AppLib.core.Client.Client_UpdateDoorDetails_SetDoorActiveTimezone(_device.DeviceID);

					// sCmdTmz is kept as the key for the later timezone status wait; it stays
					// empty when _options[1] is true.
					sCmdTmz = AppLib.core.Client.Client_SetTimezone(_device.DeviceID, sCmdText);

					// Appended after the delete-timezone command queued just above, so old
					// timezones are cleared before the new ones are set.
					batchCmdText += sCmdTmz + ";";

				}

				//Holiday
				sCmdText = string.Empty;
				if (!_options[1])
				{
					// A HolidayFlag of 0 clears the device's holidays instead of setting them;
					// either way sCmdHol holds the command that is waited on later.
					if (_access.HolidayFlag == 0)
					{
						sCmdHol = AppLib.core.Client.Client_DelHoliday(_device.DeviceID, "");
						batchCmdText = batchCmdText + sCmdHol + ";";
					}
					else
					{
						sCmdText = AppLib.lib.clsFuncs.Controller_GetHolidayFromDataTable(_dtHoliday);
						sCmdHol = AppLib.core.Client.Client_SetHoliday(_device.DeviceID, sCmdText);
						batchCmdText = batchCmdText + sCmdHol + ";";

					}
				}

				//Users
				sCmdText = string.Empty;
				bool _found = false;
				DataTable dtUserInAccessGroup = new DataTable();
				// Clone copies only the columns, giving an empty table with the same schema that
				// ImportRow can fill.
				dtUserInAccessGroup = _dtUsers.Clone();

				
				foreach (DataRow dr in _dtUsers.Rows)
				{
					_found = false;
					// A user matches if its access_id equals the AccessID of any selected group,
					// both converted with ToInt; for example access_id "3" and AccessID 3 both
					// become 3.
					for (int i = 0; i < _objAccess.Count; i++)
					{
						if (AppLib.lib.clsCommon.ToInt(_objAccess[i].AccessID) == AppLib.lib.clsCommon.ToInt(dr["access_id"]))
							_found = true;
					}

					if (_found)
					{
						if (_options[0])
						{
							// With option 0 set, a user is dropped from the upload if this user's
							// PIN is already present in the device list.
							DataRow[] rows = _dtUserExist.Select("user_id = '" + dr["user_pin"].ToString().Replace("'", "''") + "'");
							if (rows.Length != 0)
								_found = false;
						}

						if (!_found)
							continue;
						else
							dtUserInAccessGroup.ImportRow(dr);
					}
				}

				List<string> _batchCmdList = new List<string>();

				if (dtUserInAccessGroup.Rows.Count > 0)
				{
					// Empty payload strings are skipped, and sCmdUsr ends up holding the last user
					// command, which is the one waited on.
					_batchCmdList = AppLib.lib.clsFuncs.Controller_GetCardNumberFromDataTable(dtUserInAccessGroup);
					foreach (string s in _batchCmdList)
					{
						if (s != string.Empty)
						{
							sCmdUsr = AppLib.core.Client.Client_SetUserInfo(_device.DeviceID, s);
							batchCmdText = batchCmdText + sCmdUsr + ";";
						}
					}
				}
                

				//Fingerprint
				sCmdText = string.Empty;
				_batchCmdList = AppLib.lib.clsFuncs.Controller_GetUserFPFromDataTable(dtUserInAccessGroup);

				// j counts from 1 so that when it equals the list count the current command is the
				// last; with 3 payloads the third is kept in GetLastCmdCommand.
				int j = 1;
				string GetLastCmdCommand = "";
				if (_batchCmdList.Count > 0)
				{
					foreach (string s in _batchCmdList)
					{
						sCmdFp = AppLib.core.Client.Client_SetUserFP(_device.DeviceID, s);
						if (j == _batchCmdList.Count)
							GetLastCmdCommand = sCmdFp;
						j++;

						batchCmdText = batchCmdText + sCmdFp + ";";
					}
				}

				//Access Group
				sCmdText = string.Empty;
				// Each row gives a door number and user group for this access group on this
				// device.
				DataTable _sqlDt = AppLib.lib.clsSQL.Access_GetAccessGroup_Device(_access.AccessID.ToString(), _device.DeviceID.ToString());
				string sField = string.Empty;
				
				try
				{
					foreach (DataRow dr in _sqlDt.Rows)
					{
						int _doorNo = AppLib.lib.clsCommon.ToInt(dr["door_no"].ToString());
						int _userGroup = AppLib.lib.clsCommon.ToInt(dr["user_group"].ToString());

						// Door numbers outside 1 to 4 fall to the default branch and keep
						// "level1"; door 5, for example, writes to level1.
						sField = "level1";
						switch (_doorNo)
						{
							case 1:
								sField = "level1";
								break;
							case 2:
								sField = "level2";
								break;
							case 3:
								sField = "level3";
								break;
							case 4:
								sField = "level4";
								break;
							default:
								break;
						}

						
						if (dtUserInAccessGroup.Rows.Count > 0)
						{
							// One set of authorization payloads is built per door row, and
							// sCmdAccGrp is left holding the last one, used for the final status
							// wait.
							List<string> _sLstUserAuth = AppLib.lib.clsFuncs.Controller_GetUserAuthorizeFromDataTable_Batch(dtUserInAccessGroup, sField, _userGroup);
							foreach (string s in _sLstUserAuth)
							{
								sCmdAccGrp = AppLib.core.Client.Client_SetUserAuthorize(_device.DeviceID, s);
								batchCmdText = batchCmdText + sCmdAccGrp + ";";
							}
						}
					}
				}
				finally
				{
					// Disposes the query table even when building the authorization commands
					// throws.
					if (_sqlDt != null)
						_sqlDt.Dispose();
				}

				// Drops the trailing ";" added after every command, so "A;B;" becomes "A;B".
				if (batchCmdText.Length > 0)
					batchCmdText = batchCmdText.Remove(batchCmdText.Length - 1);

				if (batchCmdText != "")
				{
	                MainWindow.SendCommandToServer(batchCmdText);

					// The waits run in the same order the commands were batched, each keyed by its
					// command string.
					ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Send Timezone Information") + ": " + AppLib.lib.clsFuncs.PopulateMultilangual("Please wait..."), false);

					//Wait until all data have been process
					if (isDone > 0)
						isDone = AppLib.lib.clsSQL.ClientCmd_GetStatus(sCmdTmz);

					ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Sending Timezone Information to activate time strategy: {0}").Replace("{0}", AppLib.lib.clsFuncs.PopulateMultilangual("<OK>")), false);
					// The OK message above is shown whatever status came back, and isDone is reset
					// so the next wait always runs.
					isDone = 1;

					ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Send Holiday Information") + ": " + AppLib.lib.clsFuncs.PopulateMultilangual("Please wait..."), false);

					//Wait until all data have been process
					if (isDone > 0)
						isDone = AppLib.lib.clsSQL.ClientCmd_GetStatus(sCmdHol);

					ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Sending Holiday Information to activate time strategy: {0}").Replace("{0}", AppLib.lib.clsFuncs.PopulateMultilangual("<OK>")), false);
					isDone = 1;

					ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Send User Information") + ": " + AppLib.lib.clsFuncs.PopulateMultilangual("Please wait..."), false);

					//Wait until all data have been process
					if (isDone > 0)
						isDone = AppLib.lib.clsSQL.ClientCmd_GetStatus(sCmdUsr);

					ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Sending User Information: {0}").Replace("{0}", AppLib.lib.clsFuncs.PopulateMultilangual("<OK>")), false);
					isDone = 1;

					ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Send Fingerprint Information") + ": " + AppLib.lib.clsFuncs.PopulateMultilangual("Please wait..."), false);

					//Wait until all data have been process
					if (isDone > 0)
					{
						// Skipped when no fingerprint commands were built.
						if (GetLastCmdCommand != "")
							isDone = AppLib.lib.clsSQL.ClientCmd_GetStatus(GetLastCmdCommand);
					}

					ShowCurrentUpdateStatus("", _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Sending Fingerprint Information: {0}").Replace("{0}", AppLib.lib.clsFuncs.PopulateMultilangual("<OK>")), false);
					isDone = 1;

					//Wait until all data have been process
					if (isDone > 0)
					{
						isDone = AppLib.lib.clsSQL.ClientCmd_GetStatus(sCmdAccGrp);

						// Written after the access-group wait; since isDone was reset to 1 just
						// before, this block always runs once the batch is sent.
						AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.ClientCommand.ToString(),
											   "UPDATE", _device.DeviceID.ToString(), _device.DeviceName, "", "", "" , "Update Access Group");
					}

				} //End if (batchCmdText != "")

			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTransferAccess.TransferAccessGroupDetails", AppLib.lib.clsConst.LogType.Exception, ex.ToString());
			}
		}

		/// <summary>
		/// Sends a get-user-info command, waits for it, and parses the reply into a one-column
		/// table of PINs. The table is empty when the query is Value_NoData or the status never
		/// reaches 0. A delete command line per PIN is also appended to sCmdUserId.
		/// </summary>
		private DataTable CheckUserExistInUnit(int iDeviceId, ref string sCmdUserId)
		{
			DataTable _dtUserList = new DataTable();
			_dtUserList.Columns.Add("user_id", typeof(string));


			string batchCmdText = AppLib.core.Client.Client_GetUserInfo(iDeviceId, "");
			if (batchCmdText != AppLib.lib.clsConst.Value_NoData)
			{
				MainWindow.SendCommandToServer(batchCmdText);
				//Wait until all data have been process
				int _status = 1;
				int _count = 0;
				// Status is read, then the thread sleeps one second; at most 5 reads are made, so
				// the wait is about 5 seconds.
				while (_status > 0)
				{
					_status = AppLib.lib.clsSQL.ClientCmd_GetStatus(batchCmdText);
					System.Threading.Thread.Sleep(1000);

					_count = _count + 1;
					if (_count == 5)
						break;
				}

				// Only a status of exactly 0 is parsed; a timeout or negative status returns the
				// empty table.
				if (_status == 0)
				{
					int i = 0;
					string rtnData = AppLib.lib.clsSQL.ClientCmd_GetCmdCommand(batchCmdText);

					// The first item is skipped by the i counter, as are empty items.
					string[] items = System.Text.RegularExpressions.Regex.Split(rtnData, AppLib.lib.clsConst.CmdReturnTextSeparator);

					foreach (string item in items)
					{
						if (i != 0)
						{
							if (item != "")
							{
								// The PIN is the third comma field; for "a,b,1001" it is "1001". A
								// line with fewer than three fields throws, ending in the caller's
								// catch.
								string[] data = item.Split(',');
								DataRow dr = _dtUserList.NewRow();
								dr["user_id"] = data[2];
								// Each delete command ends in CRLF and is added to the caller's
								// string through ref.
								sCmdUserId = sCmdUserId + "DATA DELETE USERINFO PIN=" + data[2] + "\r\n";

								_dtUserList.Rows.Add(dr);
							}
						}

						i++;
					} //End foreach (string item in items)


				} //End if (_status == 0) 

			} //End if (batchCmdText != AppLib.lib.clsConst.Value_NoData)

			return _dtUserList;
		}

		/// <summary>
		/// Sets barProgress through Dispatcher.Invoke at Background priority with the progress as a
		/// double, then calls DispatcherRefresh. The delegate passed in is replaced before use.
		/// Errors are logged.
		/// </summary>
		private void ShowProgressBar(SetPropertyHandler updatePbDelegate, int progress)
		{
			try
			{
				updatePbDelegate = new SetPropertyHandler(barProgress.SetValue);
				Dispatcher.Invoke(updatePbDelegate,
								   System.Windows.Threading.DispatcherPriority.Background,
								   new object[] { RangeBaseEdit.ValueProperty, Convert.ToDouble(progress) });

				DispatcherRefresh();
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTransferAccess.ShowProgressBar", AppLib.lib.clsConst.LogType.Exception, ex.ToString());
			}
		}

		/// <summary>
		/// Writes week time zones over a direct SDK connection. ValidFrom and ValidEnd are read at
		/// indexes 0 to 6, one per weekday. When isCombined is false, each day is first reset to
		/// 0000–2359 before the given ranges are written.
		/// </summary>
		private void GetDeviceData(DeviceInfo _device, string sProcess, string[] ValidFrom, string[] ValidEnd, bool isCombined)
		{
			bool isConnected = false;
			try
			{
				// Both checks return before any connection is opened.
				if (AppLib.lib.clsFuncs.IsValidDevice(_device.DeviceID) == false)
				{
					ShowCurrentUpdateStatus(sProcess, _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Invalid device license. Unable to get data."), true);
					return;
				}

				if (_device.ControllerFlag == AppLib.lib.clsConst.Controller_Flag.TCPClient)
				{
					ShowCurrentUpdateStatus(sProcess, _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Access to TCP Client devices is unsupported."), false);
					return;
				}

				//Create Standalone SDK class dynamically.
				zkemkeeper.CZKEMClass axCZKEM1 = new zkemkeeper.CZKEMClass();

				ShowCurrentUpdateStatus(sProcess, _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Connecting device..."), false);
				// If the connection fails nothing further is done and no failure message is shown.
				isConnected = AppLib.lib.clsFuncs.ConnectDevice(axCZKEM1, _device);

				if (isConnected == true)
				{
					string sdwSerialNumber = "";
					axCZKEM1.GetSerialNumber(_device.MachineNo, out sdwSerialNumber);
					// On a serial-number mismatch the device is refreshed and disconnected; it has
					// not yet been disabled at this point.
					if (!AppLib.lib.clsFuncs.IsDeviceActivationValid(_device.DeviceID, sdwSerialNumber))
                    {
						ShowCurrentUpdateStatus(sProcess, _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("Device license error. Unable to get data."), true);
						axCZKEM1.RefreshData(_device.MachineNo);
						axCZKEM1.Disconnect();
						return;
					}

					ShowCurrentUpdateStatus(sProcess, _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("<OK>"), false);
					// The device stays disabled while it is written to and is enabled again
					// before disconnecting.
					axCZKEM1.EnableDevice(_device.MachineNo, false); //disable the device

					axCZKEM1.ReadAllUserID(_device.MachineNo);//read all the user information to the memory

					string sValue = "";
					// The option is queried by name; week time zones are written below only when
					// it returns "10", otherwise an error is reported and the device is enabled
					// and disconnected.
					axCZKEM1.GetSysOption(_device.MachineNo, "~ZKFPVersion", out sValue);//ignored if the device doesn't support this function

					if (sValue == "10")
					{
						if (!isCombined)
						{
							for (int i = 0; i <= 6; i++)
							{
								axCZKEM1.SetEveryWeekTimeZone(_device.MachineNo, i, "0000", "2359");
							}
						}

						for (int i = 0; i <= 6; i++)
						{
							// Each weekday's result is reported on its own, and a failure does not
							// stop the remaining days.
							if (axCZKEM1.SetEveryWeekTimeZone(_device.MachineNo, i, ValidFrom[i], ValidEnd[i]))
								ShowCurrentUpdateStatus(sProcess, _device.DeviceName, "Set Timezone Details for " + AppLib.lib.clsFuncs.ReturnStringWeekday(i + 1) + "  : " + AppLib.lib.clsFuncs.PopulateMultilangual("<OK>"), false);
							else
								ShowCurrentUpdateStatus(sProcess, _device.DeviceName, "Set Timezone Details for " + AppLib.lib.clsFuncs.ReturnStringWeekday(i + 1) + "  : " + AppLib.lib.clsFuncs.PopulateMultilangual("<Error>"), true);
						}

						axCZKEM1.RefreshData(_device.MachineNo);//the data in the device should be refreshed

						axCZKEM1.EnableDevice(_device.MachineNo, true); //enable the device

						axCZKEM1.Disconnect();

						ShowCurrentUpdateStatus(sProcess, _device.DeviceName, AppLib.lib.clsFuncs.PopulateMultilangual("All Timezone data store successfully."), false);

					}
					else
					{
						ShowCurrentUpdateStatus(sProcess, _device.DeviceName,  AppLib.lib.clsFuncs.PopulateMultilangual("Failed to set timezone. Controller not support on live operation."), true);
						axCZKEM1.EnableDevice(_device.MachineNo, true); //enable the device
						axCZKEM1.Disconnect();
					}
				}
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTransferAccess.GetDeviceData", AppLib.lib.clsConst.LogType.Exception, ex.ToString());
			}
		}

		/// <summary>
		/// Has an empty body; calling it has no effect.
		/// </summary>
		private void SummaryInformation(DeviceInfo _device, AccessDetails _access, DataTable _dtTimezone, DataTable _dtHoliday, DataTable _dtDoorUserCount, DataTable _dtDoorRelay, DataTable _dtUsers, DataTable _dtWiegand, DataTable _dtInRelayGpIpMap, DataTable _dtOutRelayGpOpMap, string sProcess, int iProcess)
		{
		}

		private void btnExit_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void btnMoveToRight_Click(object sender, RoutedEventArgs e)
		{
			// Returns before any work when MainWindow reports a changed server configuration.
			if (MainWindow.IsServerConfigurationChange())
				return;

			try
			{
				//Retrieve those process have been tick.
				DataTable _dtAccess = GetAccessDetailsInTvwDevice();
				// With nothing ticked the same message is shown for either menu key.
				if (_dtAccess.Rows.Count == 0)
				{
					if (((object[])MainWindow.SelectedMenuItem.Tag)[3].ToString() == "ACCESS_GROUP_DETAILS")
						MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Unable to proceed. Please  select available Access Group and Device before proceed."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
					else
						MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Unable to proceed. Please  select available Access Group and Device before proceed."), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
					return;
				}

				// The update button is disabled before dispatch and is not re-enabled in this
				// handler.
				EnabledUpdateButton(false);

				// Element 3 of the menu item's Tag array picks the action; any other key does
				// nothing.
				switch (((object[])MainWindow.SelectedMenuItem.Tag)[3].ToString())
				{
					case "ACCESS_GROUP_LIST":
						DownloadAccessGroup(_dtAccess);
						break;
					case "ACCESS_GROUP_DETAILS":
						UploadAccessGroup(_dtAccess);
						break;
				}
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTransferAccess.btnMoveToRight_Click", AppLib.lib.clsConst.LogType.Exception, ex.ToString());
			}
		}

		private void ntvMenu_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			try
			{
				// IsChecked is read as it stands when the handler runs, and CheckParentAndChildren
				// gets the opposite of it as its flag.
				if (e.Source is CheckBox)
				{
					CheckBox _chk = e.Source as CheckBox;

					// Expects the checkbox inside a StackPanel inside a TreeViewItem; any other
					// layout gives a null and the exception is logged by the catch.
					StackPanel _stackpanel = _chk.Parent as StackPanel;
					TreeViewItem _trvItem = _stackpanel.Parent as TreeViewItem;

					_trvItem.IsSelected = true;

					if (_chk.IsChecked == true)
					{
						//Checked Parent And Children
						Ingress.Modules.TreeViewHelper.CheckParentAndChildren(_trvItem, false);
						Ingress.Modules.TreeViewHelper.CheckAccessGroupLevel(_trvItem);
					}
					else
					{
						Ingress.Modules.TreeViewHelper.CheckParentAndChildren(_trvItem, true);
						Ingress.Modules.TreeViewHelper.CheckAccessGroupLevel(_trvItem);
					}
				}
			}
			catch (Exception ex)
			{
				AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winTransferAccess.ntvMenu_MouseDown", AppLib.lib.clsConst.LogType.Exception, ex.ToString());
			}
		}
	}
}
