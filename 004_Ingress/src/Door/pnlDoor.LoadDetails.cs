/*
 * Loads a door's stored details, access groups and event logs into this panel's tabs and
 * drop-downs, for the door selected in the tree (GetParentItemID). LoadDefaultDoorDetails drives
 * the flow. It reads the door's details and settings tables and sets blnControllerDoor and
 * blnAdmsDoor. It then fills and shows one of three detail tabs (controller, ADMS or standalone),
 * calls LoadGridViewAccessGroup and clears the event grid. LoadDropdownEntryDevice,
 * SetDoorSensorType and LoadDefaultControlStatus read those two flags, so they give the right
 * result only after LoadDefaultDoorDetails has set them for the current door. LoadGridViewLog runs
 * on its own: it queries event sources for the chosen date range and merges them into one numbered
 * grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Newtonsoft.Json;
using System.Windows.Documents;

namespace Ingress.Door
{
    /// <summary>
    /// Interaction logic for pnlDoor.xaml
    /// </summary>
    public partial class pnlDoor : UserControl
    {
		/// <summary>
		/// Fills the detail controls from row 0 of the door's details and settings tables. It picks
		/// the tab layout by door kind: controller, then ADMS, otherwise standalone. On missing
		/// rows or any exception it disables the tab control and shows a message.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void LoadDefaultDoorDetails()
		{
			try
			{
				// The same id string is used for every lookup below; branches that need a number
				// convert it with clsCommon.ToInt.
				string parent = this.GetParentItemID().ToString();
				using (DataTable doorDetails = clsFuncs.GetDoorDetails(parent))
				{
					using (DataTable doorSettings = clsFuncs.GetDoorSettings(parent))
					{
						// Both tables must hold at least one row, and only row 0 of each is read;
						// extra rows are ignored.
						if (doorDetails.Rows.Count > 0 && doorSettings.Rows.Count > 0)
						{
							this.tabUC.IsEnabled = true;
							this.dtInitial = doorSettings;
							this.dt_Door = doorDetails;
							this.txtName.Text = doorDetails.Rows[0]["DoorName"].ToString();
							this.txtDescription.Text = doorDetails.Rows[0]["Remark"].ToString();
							// The controller flag is tested first below, so a door reported as
							// both controller and ADMS gets the controller layout.
							this.blnControllerDoor = clsFuncs.IsControllerDoor(parent);
							this.blnAdmsDoor = clsFuncs.IsAdmsDoor(parent);
							if (this.blnControllerDoor)
							{
								this.cboDoorPassageTimezone.EditValue = clsCommon.ToInt(doorSettings.Rows[0]["DoorPassageTZ"]);
								this.cboDoorPassageHoliday.EditValue = clsCommon.ToInt(doorSettings.Rows[0]["DoorPassageHolidayGrp"]);
								this.txtDuressPassword.Text = doorSettings.Rows[0]["DoorDuressPwd"].ToString();
								this.txtEmergencyPassword.Text = doorSettings.Rows[0]["DoorEmergencyPwd"].ToString();
								this.txtLockOpenDuration.Text = doorSettings.Rows[0]["RelayLockOpenDuration"].ToString();
								this.txtPunchInterval.Text = doorSettings.Rows[0]["PunchInterval"].ToString();
								this.txtDoorStatusDelay.Text = doorSettings.Rows[0]["DoorStatusDelay"].ToString();
								this.SetDoorSensorType(doorSettings.Rows[0]["DoorSensorType"].ToString());
								this.SetVerifyMode(doorSettings.Rows[0]["VerifyModeCode"].ToString());
								// blnControllerDoor is already true here, so
								// LoadDropdownEntryDevice lists only the slave readers, with ids
								// prefixed "0x".
								this.LoadDropdownEntryDevice(this.cboEntryDevice, doorSettings.Rows[0]["DoorSensorDevice"].ToString(), clsCommon.ToInt(parent));
								// Only the exact text "1" checks the box; "0", empty or any other
								// value clears it. The same rule applies to each flag column
								// below.
								if (doorSettings.Rows[0]["DoorIfReverseLock"].ToString() == "1")
								{
									this.chkCloseAndReverse.IsChecked = new bool?(true);
								}
								else
								{
									this.chkCloseAndReverse.IsChecked = new bool?(false);
								}
								if (doorSettings.Rows[0]["DoorIfTempEgress"].ToString() == "1")
								{
									this.chkEmergencyDoor.IsChecked = new bool?(true);
								}
								else
								{
									this.chkEmergencyDoor.IsChecked = new bool?(false);
								}
								// Tab index 0 holds the controller details, 1 the standalone
								// details and 2 the ADMS details, matching the indices set in
								// LoadDefaultControlStatus.
								this.tabDetails_Stand.Visibility = Visibility.Collapsed;
								this.tabDetails_Awdms.Visibility = Visibility.Collapsed;
								this.tabDetails.Visibility = Visibility.Visible;
								// If another door kind's details tab is selected, switch to this
								// kind's tab; indices above 2 are left as they are.
								if (this.tabUC.SelectedIndex == 1 || this.tabUC.SelectedIndex == 2)
								{
									this.tabUC.SelectedIndex = 0;
								}
							}
							else if (this.blnAdmsDoor)
							{
								// The ADMS layout reads its own, differently named settings
								// columns and fills the "Adms" controls.
								this.cboDoorPassageTimezoneAdms.EditValue = clsCommon.ToInt(doorSettings.Rows[0]["downloadLockDelayTimezone"]);
								this.txtDuressPasswordAdms.Text = doorSettings.Rows[0]["duressPassword"].ToString();
								this.txtEmergencyPasswordAdms.Text = doorSettings.Rows[0]["openDoorPassword"].ToString();
								this.txtLockOpenDurationAdms.Text = doorSettings.Rows[0]["openDelay"].ToString();
								this.txtDoorStatusDelayAdms.Text = doorSettings.Rows[0]["doorStatusDelay"].ToString();
								this.SetDoorSensorType_Awdms(doorSettings.Rows[0]["sensorSignal"].ToString());
								// The same verify-mode setter as the controller branch, fed from
								// the doorInOutMode column.
								this.SetVerifyMode(doorSettings.Rows[0]["doorInOutMode"].ToString());
								if (doorSettings.Rows[0]["isEmergency"].ToString() == "1")
								{
									this.chkEmergencyDoorAdms.IsChecked = new bool?(true);
								}
								else
								{
									this.chkEmergencyDoorAdms.IsChecked = new bool?(false);
								}
								if (doorSettings.Rows[0]["disableAlarm"].ToString() == "1")
								{
									this.chkDisableAlarmAdms.IsChecked = new bool?(true);
								}
								else
								{
									this.chkDisableAlarmAdms.IsChecked = new bool?(false);
								}
								this.tabDetails_Stand.Visibility = Visibility.Collapsed;
								this.tabDetails_Awdms.Visibility = Visibility.Visible;
								this.tabDetails.Visibility = Visibility.Collapsed;
								if (this.tabUC.SelectedIndex == 0 || this.tabUC.SelectedIndex == 1)
								{
									this.tabUC.SelectedIndex = 2;
								}
							}
							else
							{
								// Standalone layout: keep-open and holiday time zones, alarm
								// delays, duress inputs and device drop-downs.
								this.cboDoorKeepOpen.EditValue = clsCommon.ToInt(doorSettings.Rows[0]["DoorTcKeepOpenTZ"]);
								this.cboDoorPassageHoliday_stand.EditValue = clsCommon.ToInt(doorSettings.Rows[0]["DoorPsgHolidayTZ"]);
								this.txtLockOpenDuration_Stand.Text = doorSettings.Rows[0]["RelayLockOpenDuration"].ToString();
								this.txtAlarmDelay_Stand.Text = doorSettings.Rows[0]["AlarmDelay"].ToString();
								this.SetDoorSensorType_Stand(doorSettings.Rows[0]["DoorSensorType"].ToString());
								this.txtDoorStatusDelay_Stand.Text = doorSettings.Rows[0]["AlarmWarningDelay"].ToString();
								this.cboErrorTimesAlarm.Text = doorSettings.Rows[0]["DoorSensorDevice"].ToString();
								this.cboErrorTimesAlarm.SelectedItem = doorSettings.Rows[0]["RetryTimes"].ToString();
								// Each of the three duress drop-downs is set from its own
								// DoorDuressDI column, 1 to 3.
								this.SetDuressDropdownItems(this.cboDuress11, doorSettings.Rows[0]["DoorDuressDI_1"].ToString());
								this.SetDuressDropdownItems(this.cboDuress1N, doorSettings.Rows[0]["DoorDuressDI_2"].ToString());
								this.SetDuressDropdownItems(this.cboDuressPwd, doorSettings.Rows[0]["DoorDuressDI_3"].ToString());
								this.txtDuressAlarmDelay.Text = doorSettings.Rows[0]["DuressAlarmDelay"].ToString();
								if (doorSettings.Rows[0]["EmergencyDoor"].ToString() == "1")
								{
									this.chkEmergencyDoor_Stand.IsChecked = new bool?(true);
								}
								else
								{
									this.chkEmergencyDoor_Stand.IsChecked = new bool?(false);
								}
								this.LoadDropdownFullAccessDevice(doorSettings.Rows[0]["NormalDevice"].ToString(), clsCommon.ToInt(parent));
								// Both flags are false here, so the entry drop-down lists the
								// door's devices and then its slave readers. The value to select
								// comes from the IsVirtualDoor column.
								this.LoadDropdownEntryDevice(this.cboEntryDevice_Stand, doorSettings.Rows[0]["IsVirtualDoor"].ToString(), clsCommon.ToInt(parent));
								this.tabDetails_Stand.Visibility = Visibility.Visible;
								this.tabDetails_Awdms.Visibility = Visibility.Collapsed;
								this.tabDetails.Visibility = Visibility.Collapsed;
								if (this.tabUC.SelectedIndex == 0 || this.tabUC.SelectedIndex == 2)
								{
									this.tabUC.SelectedIndex = 1;
								}
							}
							// Refreshes the access groups for the newly selected door. The event
							// grid is emptied so logs from the previous door stay hidden until
							// LoadGridViewLog runs again.
							this.LoadGridViewAccessGroup();
							this.grdEvent.ItemsSource = null;
						}
						else
						{
							clsFuncs.WriteErrorLog("pnlDoor.xaml.cs", "LoadDefaultDoorDetails", "37", "Error Loading " + MainWindow.sUnitBlinkLight.ToString());
							this.tabUC.IsEnabled = false;
							MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(SystemSettings.LanguageCode, clsLanguage.JSonGridView48), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.None);
						}
					}
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog("pnlDoor.xaml.cs", "LoadDefaultDoorDetails", "48", ex.Message);
				this.tabUC.IsEnabled = false;
				MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.ErrorLoadingDefaultDoorDetails), MessageBoxImage.Hand);
			}
		}

		/// <summary>
		/// Binds the door's access groups to grdAccessGroup with a 1-based row number. Any
		/// exception is swallowed and leaves the grid and button unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void LoadGridViewAccessGroup()
		{
			try
			{
				using (DataTable accessGroup = clsFuncs.GetDoorAccessGroup(this.GetParentItemID().ToString()))
				{
					if (accessGroup.Rows.Count > 0)
					{
						using (DataColumn colNo = new DataColumn("No"))
						{
							// The column is typed int, so the string numbers assigned below are
							// converted when stored: three rows get 1, 2 and 3.
							colNo.DataType = typeof(int);
							accessGroup.Columns.Add(colNo);
							for (int i = 0; i <= accessGroup.Rows.Count - 1; i++)
							{
								accessGroup.Rows[i]["No"] = ((i + 1).ToString() ?? "");
							}
						}
						// Reset is enabled only when groups exist and the user holds the
						// ResetDoorAccessGroup privilege.
						this.btnResetAccessLevel.IsEnabled = UserPrivilege.Door.ResetDoorAccessGroup;
					}
					else
					{
						this.btnResetAccessLevel.IsEnabled = false;
					}
					// The table is bound even when empty, so a door with no groups clears the
					// grid.
					this.grdAccessGroup.ItemsSource = accessGroup;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Validates the date range and collects the door's events from every source into one
		/// table. It sorts the rows newest first, numbers them and formats them for the event grid.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void LoadGridViewLog()
		{
			try
			{
				// Validation returns before the wait cursor is shown, so these early exits need no
				// cursor reset.
				if (string.IsNullOrEmpty(this.txtDateFrom.DisplayDateTime) || string.IsNullOrEmpty(this.txtDateTo.DisplayDateTime))
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsLanguage.PleaseInputCorrectTimeFormat), MessageBoxImage.Exclamation);
					return;
				}
				else if (this.txtDateFrom.DateTime > this.txtDateTo.DateTime)
				{
					MainWindow.ShowMessageBox(clsLanguage.Msg_EndDateStartDate, MessageBoxImage.Exclamation);
					return;
				}
				else
				{
					// Start bound: the From date followed by the From time text after
					// ProcessDateTimeFormat.
					string startDateTime = clsCommon.ToDate(this.txtDateFrom.DateTime) + " " + clsFuncs.ProcessDateTimeFormat(this.txtDateFromTime.Text.Trim(), true);
					string[] endDateTimeString = new string[]
					{
						clsCommon.ToDate(this.txtDateTo.DateTime),
						" ",
						clsFuncs.ProcessDateTimeFormat(this.txtDateToTime.Text.Trim(), true)
					};
					DateTime end = clsCommon.ToDateTime(string.Concat(endDateTimeString));
					// Adds one minute to the end bound, so an end time of 17:30 becomes 17:31 and
					// events logged during the chosen end minute fall inside the range.
					end = end.AddMinutes(1.0);
					string endDateTime = clsCommon.ToDateFormat_24Hour(end.ToString());
					this.ShowWaitCursor();
					this.grdEvent.ItemsSource = null;
					// These four columns fix the table's base shape; DataTable.Merge adds any
					// other columns found in the merged tables.
					DataTable combineDT = new DataTable();
					combineDT.Columns.Clear();
					combineDT.Columns.Add("No");
					combineDT.Columns.Add("LogDateTime");
					combineDT.Columns.Add("Event");
					combineDT.Columns.Add("EventDoorName");
					string parent = this.GetParentItemID().ToString();
					// A controller door has one event log query for the whole door; other doors
					// are queried device by device.
					if (clsFuncs.IsControllerDoor(parent))
					{
						using (DataTable eventDT = clsFuncs.GetIngressusEventLogByDoor(parent, startDateTime, endDateTime))
						{
							if (eventDT.Rows.Count > 0)
							{
								combineDT.Merge(eventDT);
							}
						}
					}
					else
					{
						// For each device under the door, transactions, door events and status
						// records are merged in turn; remote events are then queried once for the
						// whole door.
						using (DataTable doorList = clsFuncs.GetAllDeviceUnderDoor(parent))
						{
							for (int j = 0; j <= doorList.Rows.Count - 1; j++)
							{
								using (DataTable standTranDT = clsFuncs.GetStandAloneTransactionByDevice(doorList.Rows[j][0].ToString(), startDateTime, endDateTime))
								{
									if (standTranDT.Rows.Count > 0)
									{
										combineDT.Merge(standTranDT);
									}
								}
								using (DataTable standDoorDT = clsFuncs.GetStandAloneDoorEventLogByDevice(doorList.Rows[j][0].ToString(), startDateTime, endDateTime))
								{
									if (standDoorDT.Rows.Count > 0)
									{
										combineDT.Merge(standDoorDT);
									}
								}
								using (DataTable standAuxDT = Function.GetStandAloneStatusByDevice(doorList.Rows[j][0].ToString(), startDateTime, endDateTime))
								{
									if (standAuxDT.Rows.Count > 0)
									{
										combineDT.Merge(standAuxDT);
									}
								}
							}
							using (DataTable standRemoteDT = clsFuncs.GetStandAloneDoorRemoteEventLogByDoor(parent, startDateTime, endDateTime))
							{
								if (standRemoteDT.Rows.Count > 0)
								{
									combineDT.Merge(standRemoteDT);
								}
							}
						}
					}
					// The CtrlNameID column is added only when there are rows to show.
					if (combineDT.Rows.Count > 0)
					{
						DataColumn colCtrlNameID = new DataColumn("CtrlNameID");
						colCtrlNameID.DataType = typeof(int);
						combineDT.Columns.Add(colCtrlNameID);
						// LogDateTime was created as a string column, so this sort orders the raw
						// text. The formatting below runs only after the order is fixed.
						DataView dv = new DataView(combineDT);
						dv.Sort = "LogDateTime desc";
						DataTable dt = dv.ToTable();
						int j = 0;
						// Numbering after the sort makes row 1 the newest event.
						foreach (DataRow dr in dt.Rows)
						{
							j++;
							dr["No"] = j.ToString();
							dr["LogDateTime"] = clsCommon.ToDateTimeFormatByCalendarType(dr["LogDateTime"].ToString(), SystemSettings.DateTimeFormat);
							dr["Event"] = clsFuncs.PopulateMultilangual(dr["Event"].ToString());
						}
						this.grdEvent.ItemsSource = dt;
					}
					else
					{
						this.ShowArrowCursor();
						MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, MessageBoxImage.Asterisk);
					}
				}
			}
			catch (Exception ex)
			{
				// A failure shows the same no-record message as an empty result, with the cause
				// written only to the error log.
				clsFuncs.WriteErrorLog("pnlDoor.xaml.cs", "LoadGridViewLog", "25", ex.Message);
				MainWindow.ShowMessageBox(clsLanguage.Msg_NoRecordFound, MessageBoxImage.Asterisk);
			}
			// Runs after success, failure or an empty result, restoring the cursor set by
			// ShowWaitCursor.
			this.ShowArrowCursor();
		}

		/// <summary>
		/// Sets intTabIndex to the details tab for the door kind (0 controller, 2 ADMS, 1
		/// standalone), then makes every tab's controls read-only. The flags must already be set by
		/// LoadDefaultDoorDetails.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void LoadDefaultControlStatus()
		{
			if (this.blnControllerDoor)
			{
				this.intTabIndex = 0;
			}
			else if (this.blnAdmsDoor)
			{
				this.intTabIndex = 2;
			}
			else
			{
				this.intTabIndex = 1;
			}
			for (int tabCtrlIndex = 0; tabCtrlIndex <= this.tabUC.Items.Count - 1; tabCtrlIndex++)
			{
				this.SetControlEditable(tabCtrlIndex, false);
			}
		}

		/// <summary>
		/// Lists a leading "0"/none entry, then every device under the door, and selects the device
		/// whose first column equals fullAccessDeviceID. The none entry shifts each device's index
		/// by one: a match on the third row (j = 2) selects index 3. With no match, index 0 (none)
		/// stays selected; if several rows match, the last one wins. Exceptions are swallowed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void LoadDropdownFullAccessDevice(string fullAccessDeviceID, int idDoor)
		{
			try
			{
				int i = 0;
				this.cboFullAccessDevice.Items.Clear();
				List<FullAccessDevice> fullAccessDevicesList = new List<FullAccessDevice>();
				fullAccessDevicesList.Add(new FullAccessDevice
				{
					sID = "0",
					sName = this.__DoorSensorNone
				});
				using (DataTable dt1 = clsFuncs.GetAllDeviceUnderDoor(idDoor.ToString()))
				{
					for (int j = 0; j <= dt1.Rows.Count - 1; j++)
					{
						if (dt1.Rows[j][0].ToString() == fullAccessDeviceID)
						{
							i = j + 1;
						}
						fullAccessDevicesList.Add(new FullAccessDevice
						{
							sID = dt1.Rows[j][0].ToString(),
							sName = dt1.Rows[j][1].ToString()
						});
					}
				}
				this.cboFullAccessDevice.ItemsSource = fullAccessDevicesList;
				this.cboFullAccessDevice.DisplayMember = "sName";
				this.cboFullAccessDevice.ValueMember = "sID";
				this.cboFullAccessDevice.SelectedIndex = i;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Fills the given combo with a "0"/none entry, then the devices under the door
		/// (non-controller doors only), then the slave readers. It selects the entry whose id
		/// matches fullAccessDeviceID. The counter j runs across both lists, so it always equals
		/// the list position. For example, two devices and a matching reader as the first slave row
		/// give index 3. With no match, index 0 is selected.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void LoadDropdownEntryDevice(ComboBoxEdit cbo, string fullAccessDeviceID, int idDoor)
		{
			try
			{
				int i = 0;
				int j = 0;
				cbo.Items.Clear();
				List<FullAccessDevice> fullAccessDevicesList = new List<FullAccessDevice>();
				fullAccessDevicesList.Add(new FullAccessDevice
				{
					sID = "0",
					sName = this.__DoorSensorNone
				});
				if (this.blnControllerDoor)
				{
					using (DataTable dt2 = clsFuncs.GetAllSlaveReaderUnderDoor(idDoor.ToString()))
					{
						for (int k = 0; k <= dt2.Rows.Count - 1; k++)
						{
							j++;
							// Slave reader ids are stored with a "0x" prefix, so the stored
							// setting must include the prefix to match.
							if (("0x" + dt2.Rows[k][0].ToString()).Equals(fullAccessDeviceID))
							{
								i = j;
							}
							fullAccessDevicesList.Add(new FullAccessDevice
							{
								sID = "0x" + dt2.Rows[k][0].ToString(),
								sName = dt2.Rows[k][1].ToString()
							});
						}
					}
				}
				else
				{
					using (DataTable dt = clsFuncs.GetAllDeviceUnderDoor_TreeView(idDoor.ToString()))
					{
						for (int l = 0; l <= dt.Rows.Count - 1; l++)
						{
							j++;
							// The match uses the row's first column, while the entry's value comes
							// from the "Command" column and its label from "ControllerNameId".
							if (dt.Rows[l][0].ToString() == fullAccessDeviceID)
							{
								i = j;
							}
							fullAccessDevicesList.Add(new FullAccessDevice
							{
								sID = dt.Rows[l]["Command"].ToString(),
								sName = dt.Rows[l]["ControllerNameId"].ToString()
							});
						}
					}
					using (DataTable dt2 = clsFuncs.GetAllSlaveReaderUnderDoor(idDoor.ToString()))
					{
						for (int m = 0; m <= dt2.Rows.Count - 1; m++)
						{
							j++;
							if (("0x" + dt2.Rows[m][0].ToString()).Equals(fullAccessDeviceID))
							{
								i = j;
							}
							fullAccessDevicesList.Add(new FullAccessDevice
							{
								sID = "0x" + dt2.Rows[m][0].ToString(),
								sName = dt2.Rows[m][1].ToString()
							});
						}
					}
				}
				cbo.ItemsSource = fullAccessDevicesList;
				cbo.DisplayMember = "sName";
				cbo.ValueMember = "sID";
				cbo.SelectedIndex = i;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Maps "0" to normal open, "1" to normal close and any other value to none. It writes the
		/// text to the controller sensor combo when blnControllerDoor is set, otherwise to the ADMS
		/// combo. Text and SelectedItem are both set to the same label string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void SetDoorSensorType(string DoorSensorType)
		{
			string dSensorType = clsLanguage.DoorSensor_None;
			if (DoorSensorType == "0")
			{
				dSensorType = clsLanguage.DoorSensor_NormalOpen;
			}
			else if (DoorSensorType == "1")
			{
				dSensorType = clsLanguage.DoorSensor_NormalClose;
			}
			if (this.blnControllerDoor)
			{
				this.cboDoorSensor.Text = dSensorType;
				this.cboDoorSensor.SelectedItem = dSensorType;
				return;
			}
			this.cboDoorSensorAdms.Text = dSensorType;
			this.cboDoorSensorAdms.SelectedItem = dSensorType;
		}
    }
}
