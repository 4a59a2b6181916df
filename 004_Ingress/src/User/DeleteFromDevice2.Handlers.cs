/*
 * Keeps a master "select data" checkbox in step with five data-type checkboxes, builds a
 * delete-action scheduler entry from the chosen devices, users and data types, and passes it to a
 * scheduler options dialog. It also writes the text gathered in sb to a log file and opens it,
 * flags timer ticks, closes the window and filters the device tree as the search text changes. The
 * handlers share the class's checkAll, sb and timerElapsed fields and the checkbox controls, and
 * each catches its own exceptions so that no handler lets one reach the window.
 */
using AppLib;
using AppLib.Data;
using AppLib.Data.model;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using System.Timers;
using TreeViewHelpers;

namespace Ingress.User
{
    public partial class DeleteFromDevice2 : DXWindow
    {
		/// <summary>
		/// Uses the sender's Name to pick which other boxes must all be true before chkSelectData
		/// is checked. chkAccessGroup is counted only while it is enabled. For example, with the
		/// access group enabled, checking chkCardID sets the master box only if Fingerprint,
		/// FaceID, UserInfo and AccessGroup are already checked. IsChecked is a nullable bool, so
		/// an indeterminate (null) state counts as unchecked.
		/// </summary>
		private void chkData_Checked(object a, RoutedEventArgs b)
		{
			String text = String.Empty;
		    try {
		        // A sender that is not a CheckBox throws here, and the catch below logs it.
		        CheckBox checkBox = (CheckBox) a;
		        text = checkBox.Name;
		        if (text == "chkFingerprint") {
		            if (chkAccessGroup.IsEnabled) {
		                if ((chkCardID.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkFingerprint.IsChecked == true) && (chkAccessGroup.IsChecked == true))
		                    chkSelectData.IsChecked = true;
		            } else {
		                if ((chkCardID.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkFingerprint.IsChecked == true))
		                    chkSelectData.IsChecked = true;
		            }
		        } else if (text == "chkFaceID") {
		            if (chkAccessGroup.IsEnabled) {
		                if ((chkCardID.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkUserInfo.IsChecked == true) && (chkAccessGroup.IsChecked == true))
		                    chkSelectData.IsChecked = true;
		            }
		            else {
		                if ((chkCardID.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkUserInfo.IsChecked == true))
		                    chkSelectData.IsChecked = true;
		            }
		        } else if (text == "chkCardID") {
		            if (chkAccessGroup.IsEnabled) {
		                if ((chkFingerprint.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkUserInfo.IsChecked == true) && (chkAccessGroup.IsChecked == true))
		                    chkSelectData.IsChecked = true;
		            }
		            else {
		                if ((chkFingerprint.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkUserInfo.IsChecked == true))
		                    chkSelectData.IsChecked = true;
		            }
		        } else if (text == "chkAccessGroup") {
		            if (chkAccessGroup.IsEnabled) {
		                if ((chkFingerprint.IsChecked == true) && (chkCardID.IsChecked == true) && (chkUserInfo.IsChecked == true) && (chkAccessGroup.IsChecked == true))
		                    chkSelectData.IsChecked = true;
		            }
		            else {
		                if ((chkFingerprint.IsChecked == true) && (chkCardID.IsChecked == true) && (chkUserInfo.IsChecked == true))
		                    chkSelectData.IsChecked = true;
		            }
		        } else if (text == "chkUserInfo") {
		            if (chkAccessGroup.IsEnabled) {
		                if ((chkFingerprint.IsChecked == true) && (chkCardID.IsChecked == true) && (chkFaceID.IsChecked == true) && (chkUserInfo.IsChecked == true))
		                    chkSelectData.IsChecked = true;
		            }
		        }
		    } catch (Exception ex) {
				string msg = ex.ToString();
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Check", "private void chkData_Checked(object sender, RoutedEventArgs e)", msg);
			}
		}

		/// <summary>
		/// Unchecking any one data box always clears the master box, whatever the state of the
		/// others.
		/// </summary>
		private void chkData_Unchecked(object a, RoutedEventArgs b)
		{
			try {
				// checkAll is true only while chkSelectData is being cleared and is set back to
				// false right after.
				checkAll = true;
				chkSelectData.IsChecked = false;
				checkAll = false;
			} catch (Exception ex) {
				string msg = ex.ToString();
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Uncheck", "private void chkSelectData_Uncheck(object sender, RoutedEventArgs e)", msg);
			}
		}

		private void btnErrorLog_Click(object a, RoutedEventArgs b)
		{
			string text = string.Empty;
			string text2 = string.Empty;
		    try {
		        // The log folder is created on first use. Each click overwrites
		        // DeleteFromDevice.txt with the whole of sb.
		        text = SystemSettings.StartupPath + "\\Log";
		        if (!Directory.Exists(text)) {
		            Directory.CreateDirectory(text);
		        }
		        text2 = text + "\\DeleteFromDevice.txt";
		        File.WriteAllText(text2, sb.ToString());
		        // Process.Start with a file path opens the file in its associated program; any
		        // failure in creating, writing or opening is swallowed by the empty catch.
		        Process.Start(text2);
		    } catch {
		    }
		}

		private void btnAddToScheduler_Click(object a, RoutedEventArgs b)
		{
			// Returns at once, before the wait cursor is set, when
			// MainWindow.IsServerConfigurationChange reports true.
			if (MainWindow.IsServerConfigurationChange()) {return;}
			this.Cursor = Cursors.Wait;
		    try {
		        List<string> listDeviceSerialID = GetSelectedDevices();
		        // A null list is taken to mean no device is selected. Each early return resets the
		        // cursor before it shows its message.
		        if (listDeviceSerialID == null) {
		            this.Cursor = Cursors.Arrow;
		            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select target device first."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
		            return;
		        }
		        List<string> listUserCode = GetSelectedUsers();
		        if (listUserCode == null) {
		            this.Cursor = Cursors.Arrow;
		            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select user first."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
		            return;
		        }
		        // Device IDs are joined so one call resolves them all. For example, IDs 3 and 7
		        // become "3,7". An empty selection leaves listSerialNo empty and OptDevice as "".
		        string sIds = string.Join(",", listDeviceSerialID);
		        List<string> listSerialNo = new List<string>();
		        if (!string.IsNullOrWhiteSpace(sIds))
		            listSerialNo = AppLib.Data.Function.GetListDeviceSerialNoByMultipleDeviceID(sIds);
		        string OptDevice = string.Join(",", listSerialNo);
		        string OptUser = string.Join(",", listUserCode);
		        // Each box becomes a 1/0 flag. An unchecked or null box gives 0.
		        int OptFp = chkFingerprint.IsChecked == true ? 1 : 0;
		        int OptFace = chkFaceID.IsChecked == true ? 1 : 0;
		        int OptCardNo = chkCardID.IsChecked == true ? 1 : 0;
		        int OptAccess = chkAccessGroup.IsChecked == true ? 1 : 0;
		        int OptUserInfo =  chkUserInfo.IsChecked == true ? 1 : 0;
		        // At least one data type must be chosen, because an entry with all flags at 0
		        // would delete nothing.
		        if (OptFp == 0 && OptFace == 0 && OptCardNo == 0 && OptAccess == 0 && OptUserInfo == 0) {
		            this.Cursor = Cursors.Arrow;
		            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Select data type to add in scheduler."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
		            return;
		        }

		        // ID 0 and the empty text fields leave run time, description and the other display
		        // fields for the dialog to fill in. Users are listed one by one, so no department
		        // is set, and photos are never included.
		        objUserScheduler inputObject = new objUserScheduler() {
		            ID = 0,
		            iAction = (int)enActionType.Delete,
		            iEnabled = 1,
		            StartRun = string.Empty,
		            RunTime = string.Empty,
		            Action = string.Empty,
		            Enabled = string.Empty,
		            Description = string.Empty,
		            OptDevice = OptDevice,
		            OptUser = OptUser,
		            OptDepartment = string.Empty,
		            OptFp = OptFp,
		            OptFace = OptFace,
		            OptCardNo = OptCardNo,
		            OptAccess = OptAccess,
		            OptUserInfo = OptUserInfo,
		            OptPhoto = 0
		        };
		        wUserSchedulerOptions wUserSchedulerOptions = new wUserSchedulerOptions();
				// The entry is loaded before LoadUI(0) so that the UI is built from these options.
				wUserSchedulerOptions.LoadAddFromWinDevice(inputObject);
				wUserSchedulerOptions.LoadUI(0);
		        this.Cursor = Cursors.Arrow;
		        // The success message appears only when the dialog returns true and its ReloadData
		        // flag is also set.
		        if (wUserSchedulerOptions.ShowDialog() == true && wUserSchedulerOptions.ReloadData) {
		            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("New scheduler created."), MessageBoxImage.Asterisk);
		        }
		    } catch {
		    }
		    // Restores the cursor on the normal path and after an exception swallowed by the catch
		    // above.
		    this.Cursor = Cursors.Arrow;
		}

		private void btnClose_Click(object a, RoutedEventArgs b)
		{
			base.Close();
		}

		/// <summary>
		/// System.Timers raises Elapsed on a thread-pool thread by default, so this handler only
		/// sets a flag and does not touch the UI.
		/// </summary>
		private void timer_Elapsed(object a, ElapsedEventArgs b)
		{
			timerElapsed = true;
		}

		private void txtSearch_TextChanged(object a, TextChangedEventArgs b)
		{
			try {
				// Re-filters DeviceTreeView on each text change. Any exception is ignored and
				// leaves the tree as it was.
				ControlInvoker.SearchText(DeviceTreeView, txtSearch.Text);
			} catch {
				return;
			}
		}

		public bool isAWDMS { get; set; }
	}
}
