/*
 * Loads the users held on a chosen device, or on WDMS, into the user grid, and starts deleting the
 * selected users from the selected devices. A click on a device item selects it and either reads
 * WDMS persons (WDMS mode with "All") or checks that the device is online and supported before
 * reading its users. The result is sorted, made distinct and bound to gridControl1. The delete
 * button checks that a data type, a user and a device are chosen, disables the controls and awaits
 * DeleteUserAsync.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.Eventing;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using System.Threading.Tasks;
using AppLib.Data.api;
using DevExpress.Xpf.Core.Native;
using Ingress;

namespace Ingress.User
{
	/// <summary>
	/// Interaction logic for DeleteFromDevice2.xaml
	/// </summary>
	public partial class DeleteFromDevice2 : DevExpress.Xpf.Core.DXWindow
	{
		/// <summary>
		/// Returns false only when the URL, username and password are all empty; if any one is set,
		/// the connection test runs. Any exception from the test is swallowed and also reported as
		/// false.
		/// </summary>
		private async Task<bool> IsWdmsConnectedAsync()
		{
			try
			{
				if (MainWindow.gWdmsDomainUrl.Equals(string.Empty) && MainWindow.gWdmsUsername.Equals(string.Empty) && MainWindow.gWdmsPassword.Equals(string.Empty))
				{
					return false;
				}
				if (await WDMSapi.TestingConnectionAsync(MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsDomainUrl))
				{
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Runs on preview mouse down, so the hit test below finds the item under the pointer. A
		/// click that lands on no ListBoxEditItem returns without loading anything.
		/// </summary>
		private async void listBoxEdit1_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange())
			{
				return;
			}
			DevExpress.Xpf.Editors.ListBoxEdit listBoxEdit = (DevExpress.Xpf.Editors.ListBoxEdit)sender;
			DependencyObject dependencyObject = ((UIElement)listBoxEdit).InputHitTest(e.GetPosition((IInputElement)listBoxEdit)) as DependencyObject;
			FrameworkElement frameworkElement = LayoutHelper.FindParentObject<DevExpress.Xpf.Editors.ListBoxEditItem>(dependencyObject);
			if (frameworkElement == null)
			{
				return;
			}
			DataTable dt = new DataTable();
			string sDeviceID = string.Empty;
			try
			{
				((DevExpress.Xpf.Editors.ListBoxEditItem)frameworkElement).IsSelected = true;
				// The item is selected first, so EditValue should reflect the clicked device
				// before this check.
				if (((DevExpress.Xpf.Editors.BaseEdit)listBoxEdit1).EditValue == null)
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Please select the device first."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				sDeviceID = ((DevExpress.Xpf.Editors.BaseEdit)listBoxEdit1).EditValue.ToString();
				// In WDMS mode the "All" entry reads persons from WDMS instead of from a single
				// device.
				if (isAWDMS && sDeviceID == "All")
				{
					((FrameworkElement)this).Cursor = System.Windows.Input.Cursors.Wait;
					EnableControls(blnEnable: false);
					// The fetch runs on a pool thread to keep the window responsive. It is
					// awaited, so dt is assigned before it is used below.
					await Task.Run(async () =>
					{
						dt = await GetWdmsPersonsAsync();
					});
				}
				else
				{
					// The offline and unsupported-mode returns happen before the wait cursor is
					// set and the controls are disabled, so nothing needs restoring on those
					// paths.
					if (!clsSQL.Device_GetConnectionStatus(sDeviceID))
					{
						ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Error : Device is offline"), isError: false, sb);
						return;
					}
					int deviceCommunicationMode = clsFuncs.GetDeviceCommunicationMode(sDeviceID);
					if (deviceCommunicationMode == 9 || deviceCommunicationMode == 6)
					{
						ShowCurrentUpdateStatus("", clsFuncs.PopulateMultilangual("Device No Supported"), isError: false, sb);
						return;
					}
					((FrameworkElement)this).Cursor = System.Windows.Input.Cursors.Wait;
					EnableControls(blnEnable: false);
					await Task.Run(async () =>
					{
						dt = await GetUserInfoFromDeviceAsync(sDeviceID);
					});
				}
				// ToTable(true) keeps only rows that are distinct across every column, in "UserID
				// Desc" order. For example, two identical rows for UserID 5 become one, while rows
				// for 7, 5 and 3 come out in that order.
				if (dt.Rows.Count > 0)
				{
					dt.DefaultView.Sort = "UserID Desc";
					dt = dt.DefaultView.ToTable(true);
				}
				((DevExpress.Xpf.Grid.DataControlBase)gridControl1).ItemsSource = (object)dt;
				RefreshUserGrid();
				EnableControls(blnEnable: true);
				// New rows start unchecked, so the header check box is cleared to match them.
				SetViewHeaderChecked(false);
			}
			catch (Exception ex)
			{
				// The controls are re-enabled here too, and the cursor is reset after the catch on
				// both paths.
				Exception exceptionMessage = ex;
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "listBoxEdit1_PreviewMouseDown", "Exception: ", exceptionMessage.ToString());
				EnableControls(blnEnable: true);
			}
			((FrameworkElement)this).Cursor = System.Windows.Input.Cursors.Arrow;
		}

		private async void btnDelete_Click(object sender, RoutedEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange())
			{
				return;
			}
			List<DeviceInfo> loadedDevice = new List<DeviceInfo>();
			bool isAllDeviceSelected = false;
			try
			{
				if (chkCardID.IsChecked == false && chkFaceID.IsChecked == false && chkFingerprint.IsChecked == false && chkUserInfo.IsChecked == false && chkAccessGroup.IsChecked == false)
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("You must have at least one choice."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				System.Data.DataTable userDataSource = GetUserRemoveFromDevice();
				if (userDataSource.Rows.Count == 0)
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("You must select at least one user."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				loadedDevice = DeviceTreeHelper.GetSelectedDevices(DeviceTreeView, ref isAllDeviceSelected);
				// When isAllDeviceSelected is true, an empty device list is still accepted.
				if (loadedDevice.Count == 0 && !isAllDeviceSelected)
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("You must choose at least one device."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
				EnableControls(blnEnable: false);
				await DeleteUserAsync(userDataSource, loadedDevice, isAllDeviceSelected);
			}
			catch (Exception ex)
			{
				Exception exceptionMessage = ex;
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "btnDelete_Click", "Exception: ", exceptionMessage.ToString());
				EnableControls(blnEnable: true);
			}
		}

		/// <summary>
		/// Builds a table with the same columns as the device user table, so the grid can show WDMS
		/// persons in the same way.
		/// </summary>
		private async Task<DataTable> GetWdmsPersonsAsync()
		{
			List<AdmsPerson> admsPersonList = new List<AdmsPerson>();
			DataTable dataTable = new DataTable();
			dataTable.Columns.Add("UserID", typeof(int));
			dataTable.Columns.Add("DeviceUserID", typeof(int));
			dataTable.Columns.Add("Name", typeof(string));
			dataTable.Columns.Add("Privileges", typeof(string));
			dataTable.Columns.Add("CardNumber", typeof(string));
			dataTable.Columns.Add("Password", typeof(string));
			dataTable.Columns.Add("FP_count", typeof(int));
			dataTable.Columns.Add("Face_count", typeof(int));
			dataTable.Columns.Add("AccessControl", typeof(int));
			dataTable.Columns.Add("SelectAll", typeof(bool));
			DataTable dataTable2 = dataTable;
			// Rows added without a SelectAll value default to unchecked.
			dataTable2.Columns["SelectAll"].DefaultValue = false;
			admsPersonList = await WDMSapi.GetPersonAccessRight(MainWindow.gWdmsUsername, MainWindow.gWdmsPassword, MainWindow.gWdmsDomainUrl);
			foreach (AdmsPerson item in admsPersonList)
			{
				// Persons with no access-right record are left out of the table.
				if (item.personaccessright != null)
				{
					DataRow dataRow = dataTable.NewRow();
					// The id is written as a string, and the DataRow converts it to the int type
					// of the column.
					dataRow["UserID"] = item.id.ToString();
					dataRow["DeviceUserID"] = item.id.ToString();
					dataRow["Name"] = item.FirstName ?? "";
					dataRow["Privileges"] = item.userprivilege.ToString();
					// WDMS persons get zero fingerprint, face and access-control counts in this
					// table.
					dataRow["FP_count"] = 0;
					dataRow["Face_count"] = 0;
					dataRow["AccessControl"] = 0;
					dataRow["CardNumber"] = item.cardno ?? "";
					dataRow["Password"] = item.password ?? "";
					dataRow["SelectAll"] = false;
					dataTable.Rows.Add(dataRow);
				}
			}
			return dataTable;
		}
	}
}
