/*
 * Loads the user list from an attendance device into the import grid, and tracks which grid rows
 * are checked for import. The load-link handler checks the privilege, the device and the chosen
 * options, then reads users from the device. It turns them into a DataTable through ViewModel and
 * passes that to LoadGridView. Mouse, key, header-checkbox and selection handlers all end in
 * SetViewFlag, which rebuilds checkedUserIDs and enables the import link only when that list
 * matches newUserIDs. Progress text goes through ShowCurrentUpdateStatus, which writes
 * newest-first into mcFlowDoc and pumps the dispatcher so messages appear during blocking device
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using AppLib.viewmodel;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core.Native;

namespace Ingress.User
{
	public partial class ImportFromDevice : UserControl
	{
		/// <summary>
		/// No await is reached, so this runs synchronously: it posts a status line and returns
		/// true, or logs and returns false only if posting that status throws.
		/// </summary>
		protected async Task<bool> ConnectWDMS()
		{
			try
			{
				ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("1462"), true);
				return true;
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "ConnectWDMS", "Ingress.App.ImportFromDevice", ex.ToString());
				return false;
			}
		}

		protected async Task LoadWDMSData(DataTable dt, DataTable dTableRight, DeviceInfo objDevice)
		{
		}

		/// <summary>
		/// Returns an empty list when the device is invalid, fails activation, cannot connect or
		/// throws. Otherwise it returns the users read from the device. isUserIDMoreThan5digits is
		/// only ever set to true here, never reset, so the caller's value must start false for the
		/// flag to reflect this load alone.
		/// </summary>
		private List<DeviceUser> LoadAXDeviceUsers(string deviceID, ref bool isUserIDMoreThan5digits)
		{
			int iNo = 1, sMachineNumber = 1, idwErrorCode = 0, idwPIN = 0;
			string CardNumber = string.Empty, sName = string.Empty, sPassword = string.Empty;
			bool Enabled = false;//card active flag
			bool isHardJobDone = false;
			List<DeviceUser> userList = new List<DeviceUser>();
			try
			{
				var objDevice = clsFuncs.GetDeviceInfo(clsCommon.ToInt(deviceID));
				if (!clsFuncs.IsValidDevice(objDevice.DeviceID))
				{
					ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("1634"), true);
					return userList;
				}

				AppLib.Data.Function.ClearCorruptedUserID();

				if (objDevice.ControllerFlag == "L") //LNPR
				{
				}
				else //AX
				{
					// For devices whose ControllerFlag is not "L", the SDK object is created per
					// call and disconnected in the finally block or on activation failure.
					var IClock = new zkemkeeper.CZKEMClass();
					ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("1638"));
					isHardJobDone = clsFuncs.ConnectDevice(IClock, objDevice);
					if (isHardJobDone)
					{
						string sSerialNumber = "";
						IClock.GetSerialNumber(objDevice.MachineNo, out sSerialNumber);
						// The serial number read from the device must pass the activation check
						// before any user data is read.
						if (!clsFuncs.IsDeviceActivationValid(objDevice.DeviceID, sSerialNumber))
						{
							ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("1668"), true);
							IClock.Disconnect();
							return userList;
						}

						ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("1672"));
						// When the setting is on, the device is disabled during the read. The
						// finally block re-enables it in every case, even when this step was
						// skipped.
						if (SystemSettings.IsEnableDeviceWorkingStatus) IClock.EnableDevice(objDevice.MachineNo, false);//for write data to hardware
						try
						{
						// Loads all user records into the SDK's buffer; the loops below then pull
						// them one at a time until the SDK returns false.
						IClock.ReadAllUserID(objDevice.MachineNo);
						using (var dtFullName = clsSQL.User_GetFullName())
						{
							if (IClock.IsTFTMachine(objDevice.MachineNo))
							{
								// On this branch the first out value is used as the user ID and
								// the second as the device username, as the assignments below
								// show.
								while (IClock.SSR_GetAllUserInfo(objDevice.MachineNo, out sName, out CardNumber, out sPassword, out idwPIN, out Enabled))//get all the users' information from the device
								{
									DeviceUser objUser = new DeviceUser();
									objUser.Check = false;
									objUser.No = iNo;
									objUser.UserID = clsFuncs.UserID_AutoCorrection(sName);
									objUser.Username = AppLib.Data.Function.FromDeviceUsername(CardNumber);
									objUser.LengOfID = objUser.UserID.Length;
									//Get name from database
									var drName = dtFullName.Select("User_ID = '" + (sName ?? string.Empty).Replace("'", "''") + "'");
									if (drName.Length > 0)
									{
										objUser.Name = drName[0]["Users_First_Name"].ToString(); ;
										objUser.LastName = drName[0]["Users_Last_Name"].ToString();
									}
									else
									{
										objUser.Name = "";
										objUser.LastName = "";
									}

									// With UserIDFormat 1 every user is kept. Otherwise only
									// all-digit IDs are kept; an ID like "A12" is dropped and the
									// ref flag is set true. No still advances, so numbering keeps
									// gaps for dropped users.
									if (SystemSettings.UserIDFormat == 1) userList.Add(objUser);
									else if (clsCommon.String_IsDigitsOnly(sName)) userList.Add(objUser);
									else isUserIDMoreThan5digits = true;

									iNo++;
								}
								ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("1610"));
							}
							else
							{
								// On this branch the numeric out value idwErrorCode is the user
								// ID, so IDs are always digits and no filtering is applied; every
								// record is added.
								while (IClock.GetAllUserInfo(objDevice.MachineNo, ref idwErrorCode, ref sName, ref sPassword, ref idwPIN, ref Enabled))//get all the users' information from the device
								{
									DeviceUser objUser = new DeviceUser();
									objUser.Check = false;
									objUser.No = iNo;
									objUser.UserID = clsFuncs.UserID_AutoCorrection(idwErrorCode.ToString());
									objUser.Username = AppLib.Data.Function.FromDeviceUsername(sName);
									objUser.LengOfID = objUser.UserID.Length;
									// The ID is an integer's text, so it can't contain a quote and
									// needs no escaping.
									var drName = dtFullName.Select("User_ID = '" + idwErrorCode.ToString() + "'");
									if (drName.Length > 0)
									{
										objUser.Name = drName[0]["Users_First_Name"].ToString(); ;
										objUser.LastName = drName[0]["Users_Last_Name"].ToString();
									}
									else
									{
										objUser.Name = "";
										objUser.LastName = "";
									}
									userList.Add(objUser);
									iNo++;
								}
								ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("1610"));
							}
						}
						}
						finally
						{
							IClock.EnableDevice(objDevice.MachineNo, true);//for write data to hardware
							IClock.Disconnect();
						}
						ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("1639"));
					}
					else
					{
						/*Notify for iClock Connection failure*/
						ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("1599"), true);
					}
				}
				if (userList.Count > 0)
				{
					// No is assigned in increasing read order and is unique, so this keeps the
					// device's read order; ThenBy never changes the result.
					var deviceUsers = userList.OrderBy(x => x.No).ThenBy(x => x.UserID).ToList();
					return deviceUsers;
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "LoadDataImport_MouseDown", "clsAX.LoadAXDeviceUsers", ex.ToString());
			}
			return userList;
		}

		/// <summary>
		/// Walks the visible data rows (group rows skipped). For each row whose Select cell is true
		/// it sets Flag and records its User_ID in a freshly built checkedUserIDs.
		/// </summary>
		protected void SetViewFlag()
		{
			int i = 0;
			this.checkedUserIDs = new List<string>();
			try
			{
				for (int j = 0; j <= gridControl1.VisibleRowCount - 1; j++)
				{
					int rowHandle = this.gridControl1.GetRowHandleByVisibleIndex(j);
					if (!this.gridControl1.IsGroupRowHandle(rowHandle))
					{
						bool check = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "Select"));
						if (check == true)
						{
							i++;
							gridControl1.SetCellValue(rowHandle, "Flag", true);
							gridControl1.View.CommitEditing();
							this.checkedUserIDs.Add(this.gridControl1.GetCellValue(rowHandle, "User_ID").ToString());
						}
					}
				}

				// The header box shows checked only when every visible row is checked and there is
				// at least one row, so an empty grid shows it unchecked.
				if (i == gridControl1.VisibleRowCount && i != 0) this.SetViewHeaderChecked(true);
				else this.SetViewHeaderChecked(false);

				var isSame = false;
				// Order is ignored and case is ignored: newUserIDs {"A1","b2"} and checked
				// {"B2","a1"} match. Duplicates count, and an empty newUserIDs always leaves the
				// link disabled.
				if (this.newUserIDs.Any()) isSame = (this.newUserIDs.OrderBy(t => t).SequenceEqual(this.checkedUserIDs.OrderBy(t => t), StringComparer.OrdinalIgnoreCase));
				this.SetImportLinkEnabled(isSame);
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetViewFlag", "ImportFromDevice.xaml.cs", ex.ToString());
			}
		}

		protected void SetViewHeaderChecked(bool status)
		{
			try
			{
				// The header template is rebuilt with the given state rather than toggled, and
				// Check_Click is wired in as its click handler.
				gridControl1.Columns[0].HeaderTemplate = Ingress.Defines.CreateCheckEditTemplate(status, this.Check_Click);
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetViewHeaderChecked", "ImportFromDevice.Xaml.cs", ex.ToString());
			}
		}

		/// <summary>
		/// The header checkbox is read as it stands when clicked: if it shows checked, every row is
		/// cleared and the import link is disabled. Otherwise every row is checked and the link is
		/// enabled only if newUserIDs has as many entries as there are visible rows.
		/// </summary>
		private void Check_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			try
			{
				var cb = sender as CheckEdit;

				if (cb.IsChecked == true)
				{
					SetFileCheck(false);
					gridControl1.UnselectAll();
					this.SetImportLinkEnabled(false);
				}
				else
				{
					SetFileCheck(true);
					gridControl1.SelectAll();
					if (this.newUserIDs.Count == this.gridControl1.VisibleRowCount) this.SetImportLinkEnabled(true);
					else this.SetImportLinkEnabled(false);
				}
				gridControl1.View.CommitEditing();
				gridControl1.Focus();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Check_Click", "ImportFromDevice.xaml.cs", ex.ToString());
			}
		}

		private void SetFileCheck(bool isCheck)
		{
			// Data updates are batched so the grid refreshes once after all Select cells are set;
			// EndDataUpdate runs in finally so the grid is not left suspended after an error.
			this.gridControl1.BeginDataUpdate();
			try
			{
				for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
				{
					int rowHandle = this.gridControl1.GetRowHandleByVisibleIndex(i);
					if (!this.gridControl1.IsGroupRowHandle(rowHandle))
					{
						gridControl1.SetCellValue(rowHandle, "Select", isCheck);
					}
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "SetFileCheck", "ImportFromDevice.xaml.cs", ex.ToString());
			}
			finally
			{
				this.gridControl1.EndDataUpdate();
			}
		}

		/// <summary>
		/// A call where both texts are empty does nothing. Calls from a non-UI thread are queued to
		/// the dispatcher instead of run inline.
		/// </summary>
		protected void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError = false)
		{
			if (sTarget == string.Empty && sMessage == string.Empty)
				return;

			if (!Dispatcher.CheckAccess())
				Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ShowMessageHandler(ShowCurrentUpdateStatus), sTarget, new object[] { sMessage, isError });
			else
			{
				try
				{
					this.para = new Paragraph(); this.para.LineHeight = 0.5;
					// This fixed target value is written as-is in black, with no timestamp or
					// message.
					if (sTarget == "AF29F1EF-C76F-4ED3-969C-2BCEC3A25E1E")
					{
						this.para.Foreground = System.Windows.Media.Brushes.Black; this.para.Inlines.Add(sTarget);
					}
					else
					{
						this.para.Foreground = isError == true ? System.Windows.Media.Brushes.Red : System.Windows.Media.Brushes.Black;
						// Without a target the line reads "time - message"; with one it reads
						// "time - target...(message)". Error lines are red.
						if(sTarget == string.Empty) this.para.Inlines.Add(clsFuncs.Process_Time(DateTime.Now) + " - " + sMessage);
						else this.para.Inlines.Add(clsFuncs.Process_Time(DateTime.Now) + " - " + sTarget + "...(" + sMessage + ")");
					}
					// Only the first line is appended; later lines go before the first block, so
					// the newest message is always on top. stepCount is reset by the load handler.
					if (this.stepCount == 0)
					{
						this.mcFlowDoc.Blocks.Add(this.para); stepCount++;
					}
					else this.mcFlowDoc.Blocks.InsertBefore(this.mcFlowDoc.Blocks.FirstBlock, this.para);
					ForceRefreshUI();
				}
				catch { }
			}
		}

		/// <summary>
		/// Pushes a nested dispatcher frame that ends once a Background-priority callback runs.
		/// Work of higher priority, such as layout and rendering, is processed first, so the new
		/// status line is drawn before the caller continues blocking the UI thread.
		/// </summary>
		private void ForceRefreshUI()
		{
			DispatcherFrame frame = new DispatcherFrame();
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.SendOrPostCallback(x => ((DispatcherFrame)x).Continue = false), frame);
			Dispatcher.PushFrame(frame);
		}

		/// <summary>
		/// The load link's handler. Each run resets checkedUserIDs, newUserIDs and the log document
		/// before reading from the device chosen by the sender's Tag.
		/// </summary>
		private async void LoadDataImport_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			try
			{
				//validate privilege
				var _MsgBox = new MsgBoxWindow();
				_MsgBox.Owner = Window.GetWindow(this);
				if (!clsFuncs.ValidatePrivileges(LogFunction.UserImport))
				{
					_MsgBox.CustomShow(this, clsFuncs.PopulateMultilangual("1563")/* Insufficient privilege! Contact your Administrator. */, clsFuncs.PopulateMultilangual("1115", "Ingress Security") /*System Engineer*/, MsgBoxButton.OK, MessageType.Warning);
					return;
				}

				this.checkedUserIDs = new List<string>();
				this.newUserIDs = new List<string>();
				this.mcFlowDoc = new FlowDocument();
				this.mcFlowDoc.PagePadding = new Thickness();
				this.stepCount = 0;

				var objDevice = clsFuncs.GetDeviceInfo(clsCommon.ToInt(((TextBlock)sender).Tag));
				if (!clsFuncs.IsValidDevice(objDevice.DeviceID))
				{
					ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("1634"), true);
					return;
				}

				//Validate empty selection
				if (!chkUserInfo.IsChecked == true && !chkFingerprint.IsChecked == true && !chkFaceID.IsChecked == true && !chkCardID.IsChecked == true && !chkPhoto.IsChecked == true)
				{
					var gm = new MsgBoxWindow();
					gm.Owner = Window.GetWindow(this);
					gm.CustomShow(this, clsFuncs.PopulateMultilangual("1565"), clsFuncs.PopulateMultilangual("1564") /*Import user info from device*/, MsgBoxButton.OK, MessageType.Warning);
					if (gm != null) gm = null;
					return;
				}

				var gridControl = ((System.Windows.Documents.TextElement)((System.Windows.Documents.Hyperlink)e.OriginalSource).Inlines.FirstInline).Parent as Hyperlink;
				gridControl.IsEnabled = false;
				this.SetImportLinkEnabled(false);

				this.timerElapsed = false;
				var timer = new System.Timers.Timer();
				// The interval is a third of UserTimeoutValue seconds, in milliseconds: a value of
				// 30 gives 30000 / 3 = 10000 ms. Timer_Elapsed only raises timerElapsed.
				timer.Interval = (SystemSettings.UserTimeoutValue * 1000) / 3;
				timer.Elapsed += Timer_Elapsed;
				timer.Enabled = true;

				// An empty table is made first, so a device that does not answer ping, or a type
				// that fills no list, still loads an empty grid.
				this.dt = ViewModel.fnGenerateUserDataTable(new List<DeviceUser>());
				if (clsFuncs.IsPingeable(objDevice.DeviceIP))
				{
					if (objDevice.DeviceType == DeviceMemberModel.HIK)
					{
						#region HIK
						#endregion
					}
					else if (objDevice.DeviceType == DeviceMemberModel.AX)
					{
						// The static SystemSettings field is passed by ref, so LoadAXDeviceUsers
						// writes the dropped-ID flag straight into it.
						var _userList = this.LoadAXDeviceUsers(objDevice.DeviceID.ToString(), ref SystemSettings.IsUserIDMoreThan5digits);
						this.dt = ViewModel.fnGenerateUserDataTable(_userList);
					}
					else if (objDevice.DeviceType == DeviceMemberModel.WDMS)
					{
						bool isConnectWDMS = await ConnectWDMS();
					}
					else if (objDevice.DeviceType == DeviceMemberModel.ACF)
					{
						#region ACF
						var acfusers = new List<DeviceUser>();
						#endregion
					}
				}
				// The grid is loaded unless a hosting progress window's cancel flag is set; in winAddUser there is none.
				if (!((LayoutHelper.FindParentObject<ProgressViewWindow>(this)?.DataContext as FrameworkContentElement)?.GetValue(AppLib.viewmodel.ExportToServerModel.IsCancelProperty)?.ToString().ToBoolean() ?? false))
				{
					this.LoadGridView(dt, objDevice.DeviceID);

					ShowCurrentUpdateStatus(string.Empty, clsFuncs.PopulateMultilangual("1611"));//End Upload User From Device Process!	
				}
			}
			catch (Exception ex)
			{
				ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("1566") /*Import Users from Device*/, true);
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "LoadDataImport_MouseDown", "ImportFromDevice.xaml.cs", ex.ToString());
			}
		}

		private void chkOption_Checked(object sender, RoutedEventArgs e)
		{
			this.SetOptionsState(true);
		}

		private void chkOption_Unchecked(object sender, RoutedEventArgs e)
		{
			this.SetOptionsState(false);
		}

		/// <summary>
		/// The No column shows the row handle plus one, not the stored No value, so the numbering
		/// follows the grid's current row order.
		/// </summary>
		private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			if (e.Column.FieldName == "No")
				e.DisplayText = (e.RowHandle + 1).ToString();
		}

		/// <summary>
		/// IDLength values sort shorter text first, and text of equal length is compared normally.
		/// For digit IDs this gives numeric order: "99" against "100" is length 2 against 3, so the
		/// result is -1 and 99 comes first.
		/// </summary>
		private void gridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			if (e.Column.FieldName == "IDLength")
			{
				e.Handled = true;
				var line1 = e.Value1.ToString();
				var line2 = e.Value2.ToString();
				if (line1.Length > line2.Length)
				{
					e.Result = 1;
				}
				else if (line1.Length == line2.Length)
				{
					e.Result = System.Collections.Comparer.Default.Compare(line1, line2);
				}
				else
				{
					e.Result = -1;
				}
			}
		}

		/// <summary>
		/// pressedKey holds the key held down during the click, set and cleared by the key handlers
		/// below. Enter or NumPadEnter toggles the focused row's Select. A or NumPadMultiply clears
		/// every row and then checks only the grid's selected rows. Every click ends in
		/// SetViewFlag.
		/// </summary>
		private void gridControl1_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			try
			{
				gridControl1.BeginDataUpdate();
				if (this.pressedKey != "")
				{
					int focusedRowHandle = gridControl1.View.FocusedRowHandle;
					int theFlagCount = 0;
					bool currentFlag = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Select"));
					if (this.pressedKey == "Return" || this.pressedKey == "NumPadEnter")
					{
						gridControl1.SetFocusedRowCellValue("Select", !currentFlag);
					}
					else if (this.pressedKey == "A" || this.pressedKey == "NumPadMultiply")
					{
						//clear all
						for (int j = 0; j <= gridControl1.VisibleRowCount - 1; j++)
						{
							int rowHandle = this.gridControl1.GetRowHandleByVisibleIndex(j);
							if (!this.gridControl1.IsGroupRowHandle(rowHandle))
							{
								gridControl1.SetCellValue(rowHandle, "Select", false);
							}
						}
						//mark the selected rows as checked
						foreach (System.Data.DataRowView row in gridControl1.SelectedItems)
						{
							row["Select"] = true;
							theFlagCount++;
						}
					}
				}
				this.SetViewFlag();
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "gridControl1_MouseDown", "ImportFromDevice.xaml.cs", ex.ToString());
			}
			finally
			{
				gridControl1.EndDataUpdate();
				gridControl1.View.CommitEditing();
			}
		}

		private void gridControl1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			this.pressedKey = e.Key.ToString();
		}

		private void gridControl1_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
		{
			this.pressedKey = "";
		}

		private void SelectedItemChanged(object sender, RoutedEventArgs e)
		{
			this.SetViewFlag();
		}

		/// <summary>
		/// Raised on a thread-pool thread by System.Timers.Timer, so it only sets a flag and
		/// touches no UI.
		/// </summary>
		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			this.timerElapsed = true;
		}

		/// <summary>
		/// Checking the user-info option checks all five options together; setting chkUserInfo
		/// again inside its own handler changes nothing.
		/// </summary>
		private void chkUserInfo_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				chkFingerprint.IsChecked = true;
				chkFaceID.IsChecked = true;
				chkCardID.IsChecked = true;
				chkUserInfo.IsChecked = true;
				chkPhoto.IsChecked = true;
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "chkUserInfo_Checked", "ImportFromDevice.xaml.cs", ex.ToString());
			}
		}

		/// <summary>
		/// Unchecking the user-info option clears all five options together, mirroring the checked
		/// handler.
		/// </summary>
		private void chkUserInfo_Unchecked(object sender, RoutedEventArgs e)
		{
			try
			{
				chkFingerprint.IsChecked = false;
				chkFaceID.IsChecked = false;
				chkCardID.IsChecked = false;
				chkUserInfo.IsChecked = false;
				chkPhoto.IsChecked = false;
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "chkUserInfo_Unchecked", "ImportFromDevice.xaml.cs", ex.ToString());
			}
		}
	}
}
