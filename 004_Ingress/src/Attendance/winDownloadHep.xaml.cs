/*
 * A WPF dialog that lets the user tick devices in a checkbox tree and pick a date range, then
 * fetches each ticked device's attendance records and photos from a remote service into the local
 * database. InitializeLookup builds the tree from the table in dtAllDevices: device-group nodes
 * under a root node, with devices that have no group placed straight under the root. btnOK_Click
 * turns each ticked node into a TransferDeviceInfo and hands the list to StartProcessingTask,
 * which fixes the dates, locks the form and has ProcessDevices run DownloadUpload_Transaction once
 * per device, one after another. Each run moves that device's progress bar, adds lines to
 * arrTransferSummary for the closing message, and leaves a status log on the device's info image.
 * isWinClosed is set while controls are locked, so Window_Closing refuses to close mid-transfer.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Core;
using AppLib.lib;
using TreeViewHelpers;

namespace Ingress.Attendance
{
	/// <summary>
	/// Interaction logic for winDownloadHep.xaml
	/// </summary>

	public partial class winDownloadHep : DXWindow
	{
		/// <summary>
		/// Flags and shared state for one dialog session; arrTransferSummary is recreated at the
		/// start of each transfer run and read once all devices are done.
		/// </summary>
		private bool isSelectAllFinal = false;
		private bool isProcessRunning = false;
		private List<string> arrTransferSummary = null;
		/// <summary>
		/// Device rows loaded by InitializeLookup; btnOK_Click looks devices up in it by fld_ID to
		/// build the transfer list.
		/// </summary>
		private DataTable dtAllDevices = null;
		public bool isAfterProcess = false;  // true if download data from one or more devices.
		/// <summary>
		/// Set when the remote login fails for any device, or when a run produces no summary; while
		/// it is true, accepting the closing message does not close the dialog.
		/// </summary>
		private bool isNoDatatoDownload = false;
		/// <summary>
		/// True while controls are locked by DisableEnableControls(false); Window_Closing cancels
		/// every close request while it holds.
		/// </summary>
		private bool isWinClosed = false;

		//*******************************************************
		//	CONSTRUCTOR
		//*******************************************************
		public winDownloadHep ()
		{
			// Must come first, because every step below touches named controls created by the
			// XAML.
			InitializeComponent ();

			Ingress.Helpers.AppHelper.InitializeWindow (this);

			// Bindings in the XAML resolve against the main window object, not against this
			// dialog.
			this.DataContext = MainWindow.objMainWindow;

			PopulateScreen ();

			InitializeControl ();

			InitializeLookup ();
		}

		/// <summary>
		/// Fills the title, labels and button captions from the multilingual resource keys.
		/// </summary>
		private void PopulateScreen ()
		{
			this.Title = clsFuncs.PopulateMultilangual ("D06.000");

			// Search
			tblSearch.Text = clsFuncs.PopulateMultilangual ("D06.001");

			//  Date Range
			grpDate.Header = clsFuncs.PopulateMultilangual ("D06.002");
			tblDateSelection.Text = clsFuncs.PopulateMultilangual ("D06.003");
			tblDateRange.Text = clsFuncs.PopulateMultilangual ("D06.004");

			// Buttons
			btnOK.Content = clsFuncs.PopulateMultilangual ("D06.005");
			btnCancel.Content = clsFuncs.PopulateMultilangual ("D06.006");

		}

		/// <summary>
		/// Fills the preset date-range combo and opens the pickers on the first and last day of the
		/// month; any failure is ignored and leaves the defaults.
		/// </summary>
		private void InitializeControl ()
		{
			try
			{
				//	Date Range
				List<AppLib.model.SelectionDate> arrDateRange = new List<AppLib.model.SelectionDate>();
				ControlInvoker.PopulateDateRangeComboBox (arrDateRange, cboDate);
				datStart.DisplayDate_FirstDayOfMonth ();
				datEnd.DisplayDate_LastDayOfMonth ();
			}
			catch { }
		}

		/// <summary>
		/// Builds the device tree and sets the starting state of the OK button and the root
		/// checkbox from the devices that start ticked.
		/// </summary>
		private void InitializeLookup ()
		{
			// isSelectAll turns true once any enabled device starts ticked; isValidDevice stays
			// true only while every enabled device starts ticked; hasDevice records that at least
			// one enabled device was added.
			bool isSelectAll = false;
			bool hasDevice = false;
			bool isValidDevice = true;
			bool isValidParentNode = true;
			string uidInfoDevice = string.Empty;
			string uidInfoColor = string.Empty;
			try
			{
				string cCAPTION01_content = clsFuncs.PopulateMultilangual ("miAllDevices");

				Style nodeStyle = this.FindResource ("myNodeStyle") as Style;

				// Create root node
				DeviceTreeView.Items.Clear ();
				TreeViewItem primaryNewNode = new TreeViewItem ();
				primaryNewNode.Header = ControlInvoker.CreateCheckBoxPanel ("Device", cCAPTION01_content, true, new RoutedEventHandler (treeCheckbox_TreeViewControl_Click));
				// Tag layout shared by every node: index 0 is an id, 1 a display name, 3 the node
				// role ("Parent" here, "Primary" for groups, "Child" for devices); other methods
				// switch on index 3.
				primaryNewNode.Tag = new object[] { "LinePortInfo", cCAPTION01_content, null, "Parent", 0 };
				primaryNewNode.ItemContainerStyle = nodeStyle;
				primaryNewNode.IsExpanded = true;
				DeviceTreeView.Items.Add (primaryNewNode);
				DeviceTreeView.ItemContainerStyle = nodeStyle;

				#region "Create Group Node"

				// The loaded rows remain referenced by dtAllDevices after this block; later
				// lookups here and in btnOK_Click query them with Select.
				using (dtAllDevices = clsSQL.Device_GetTransferList ())
				{
					if (dtAllDevices != null && dtAllDevices.Rows.Count > 0)
					{
						// One tree node is made per device group, but it is attached to the root
						// only if the group owns at least one device row.
						using (DataTable dt = AppLib.Data.Function.GetAllDeviceGroup ())
						{
							foreach (DataRow dr in dt.Rows)
							{
								TreeViewItem secondaryNewNode = new TreeViewItem ();
								secondaryNewNode.Header = ControlInvoker.CreateCheckBoxPanel ("DeviceGroup", dr["Name"].ToString (), true, true, false);
								secondaryNewNode.ItemContainerStyle = nodeStyle;
								secondaryNewNode.Tag = new object[] { dr["ID"], dr["Name"], "", "Primary", 0 };

								// Filter expression built from the group id, e.g. group 7 gives
								// "fld_devicegroup_id = 7 ".
								DataRow[] drDetails = dtAllDevices.Select ("fld_devicegroup_id = " + dr["ID"].ToString () + " ");
								if (drDetails.Length > 0)
								{
									// isCheck is passed to CreateTreeNode as its last argument,
									// which overwrites it with each device's own ticked state, so
									// after the loop it holds the state of the last device of type
									// "Device" in the group.
									bool isCheck = true;
									primaryNewNode.Items.Add (secondaryNewNode);

									int index = 0;
									while (index < drDetails.Length)
									{
										// Only rows whose ConnectionType is "Device" become tree
										// nodes; other rows in the group are skipped.
										if (drDetails[index]["ConnectionType"].ToString () != "Device")
										{
											index++;
											continue;
										}

										CreateTreeNode (secondaryNewNode, drDetails[index], ref isSelectAll, ref isValidDevice, ref hasDevice, ref isCheck);
										index++;
									}

									if (isCheck)
									{
										ControlInvoker.SetCheckBoxState (secondaryNewNode, true);
									}
									secondaryNewNode.IsExpanded = true;
								}

								// Called even for groups with no devices, so the node state
								// follows the device count (zero for an empty group).
								ControlInvoker.EnableDisableTreeViewItem (secondaryNewNode, drDetails.Length, "DISABLED_PARENTNODE");
							}

							#region "Additional for bckward compartible"

							// Devices with a null or empty group name are listed straight under
							// the root instead of under a group node.
							DataRow[] drDetailPocket = dtAllDevices.Select ("DeviceGroupName is null Or DeviceGroupName = ''");

							foreach (DataRow dr in drDetailPocket)
							{
								if (dr["ConnectionType"].ToString () != "Device")
								{
									continue;
								}

								CreateTreeNode (primaryNewNode, dr, ref isSelectAll, ref isValidDevice, ref hasDevice, ref isValidParentNode);
							}

							// With no enabled device at all, the root checkbox must not start
							// ticked even though nothing was unticked.
							if (!hasDevice) isValidDevice = false;
							#endregion
						}
					}
				}
				#endregion

				// The root node's enabled state follows how many rows have ConnectionType 'PC',
				// not the device count.
				DataRow[] rowPocket = dtAllDevices.Select ("ConnectionType = 'PC'");
				ControlInvoker.EnableDisableTreeViewItem (primaryNewNode, rowPocket.Length, "DISABLED_PARENTNODE");

				// OK starts enabled only if at least one enabled device starts ticked.
				btnOK.IsEnabled = isSelectAll;

				// The root is pre-ticked only when there is at least one enabled device and all of
				// them start ticked.
				if (isValidDevice && isSelectAll)
				{
					ControlInvoker.SetCheckBoxState (primaryNewNode, true);
				}

			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog (AppLib.IngressLib.SystemSettings.ModuleName, "InitializeLookup()", "", ex.ToString ());
			}
		}

		/// <summary>
		/// Adds one device node under initialNode; its checkbox starts ticked when the row's
		/// LastActivity is "K", and the ref flags pass that state back to InitializeLookup.
		/// </summary>
		protected void CreateTreeNode (TreeViewItem initialNode, DataRow dRowDevice, ref bool isCheckedAtLeastOne, ref bool isSelectAll, ref bool isAtLeastOne, ref bool isCheckParent)
		{
			string img_name = string.Empty;
			bool isDisabledDevice = dRowDevice["isdisabled"].ToString () == "1";
			bool isCheckboxEnabled = AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.Standalone || dRowDevice["commkey"].ToString () != "0";
			bool isChecked = false;

			TreeViewItem newNode = new TreeViewItem ();

			// isCheckParent receives this device's state and replaces whatever value the caller
			// held.
			isCheckParent = isChecked = dRowDevice["LastActivity"].ToString () == "K" ? true : false;

			#region "// Feature"
			if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.Standalone)
				img_name = dRowDevice["fld_transfer"].ToString () == "False" ? "UNTICK" : "TICK";
			else
				img_name = (dRowDevice["fld_transfer"].ToString () == "False" || dRowDevice["is_transfer"].ToString () == "False") ? "UNTICK" :
					"TICK";

			// Rows of type "Device" are checked only against two resource-named columns; other
			// rows depend on the software type and their numeric type code.
			if (dRowDevice["ConnectionType"].ToString () == "Device")
			{
				// The ticked state from LastActivity is kept only when both columns differ from
				// their resource values; otherwise the checkbox starts unticked.
				if (dRowDevice[StringResources.StringResources.GetString2 (1283796)].ToString () != StringResources.StringResources.GetString2 (1283822) &&
					dRowDevice[StringResources.StringResources.GetString2 (1283828)].ToString () != StringResources.StringResources.GetString2 (1283852))
				{
					newNode.Header = ControlInvoker.CreateCheckBoxPanel ("LinePortInfo", dRowDevice["name"].ToString (), true, isChecked, new RoutedEventHandler (treeCheckbox_TreeViewControl_Click));
				}
				else
				{
					newNode.Header = ControlInvoker.CreateCheckBoxPanel ("LinePortInfo", dRowDevice["name"].ToString (), true, false, new RoutedEventHandler (treeCheckbox_TreeViewControl_Click));
				}
			}
			else if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.Standalone)
			{
				// In standalone mode, rows with type code 2, 5, 6, 7, 8, 9 or 10 get a panel with
				// both flags false; the non-standalone branch below uses the same codes without
				// 10.
				if (AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 2 ||
					AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 6 ||
					AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 7 ||
					AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 5 ||
					AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 9 ||
					AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 8 ||
					AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 10)
				{
					newNode.Header = ControlInvoker.CreateCheckBoxPanel ("LinePortInfo", dRowDevice["name"].ToString (), false, false, new RoutedEventHandler (treeCheckbox_TreeViewControl_Click));
				}
				else if (dRowDevice[StringResources.StringResources.GetString2 (1284384)].ToString () != StringResources.StringResources.GetString2 (1284410))
				{
					newNode.Header = ControlInvoker.CreateCheckBoxPanel ("LinePortInfo", dRowDevice["name"].ToString (), true, isChecked, new RoutedEventHandler (treeCheckbox_TreeViewControl_Click));
				}
				else
				{
					newNode.Header = ControlInvoker.CreateCheckBoxPanel ("LinePortInfo", dRowDevice["name"].ToString (), true, false, new RoutedEventHandler (treeCheckbox_TreeViewControl_Click));
				}
			}
			else
			{
				if (AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 2 ||
					AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 6 ||
					AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 7 ||
					AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 5 ||
					AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 9 ||
					AppLib.lib.clsCommon.ToInt (dRowDevice["type"]) == 8)
				{
					newNode.Header = ControlInvoker.CreateCheckBoxPanel ("LinePortInfo", dRowDevice["name"].ToString (), false, false, new RoutedEventHandler (treeCheckbox_TreeViewControl_Click));
				}
				else if (dRowDevice[StringResources.StringResources.GetString2 (1285010)].ToString () != StringResources.StringResources.GetString2 (1285036) &&
					dRowDevice[StringResources.StringResources.GetString2 (1285042)].ToString () != StringResources.StringResources.GetString2 (1285066))
				{
					newNode.Header = ControlInvoker.CreateCheckBoxPanel ("LinePortInfo", dRowDevice["name"].ToString (), true, isChecked, new RoutedEventHandler (treeCheckbox_TreeViewControl_Click));
				}
				else
				{
					newNode.Header = ControlInvoker.CreateCheckBoxPanel ("LinePortInfo", dRowDevice["name"].ToString (), true, false, new RoutedEventHandler (treeCheckbox_TreeViewControl_Click));
				}
			}
			#endregion

			// The caller's flags change only for enabled nodes, e.g. an enabled unticked device
			// clears isSelectAll while a disabled one has no effect.
			if (newNode.IsEnabled)
			{
				if (isChecked) isCheckedAtLeastOne = true;
				if (!isChecked) isSelectAll = false;
				isAtLeastOne = true;
			}

			// Device tags have no index 4; index 0 is the row id that btnOK_Click matches against
			// fld_ID.
			newNode.Tag = new object[] { dRowDevice["id"], dRowDevice["name"], "", "Child" };

			initialNode.Items.Add (newNode);
		}

		/// <summary>
		/// Handles a checkbox click by recomputing whether OK may be enabled; a node whose role tag
		/// is "DeviceGroup" also pushes its new state down to its children.
		/// </summary>
		protected void SelectDeselectAllChildItem (TreeViewItem parent, CheckBox chk)
		{
			// OK starts disabled and is enabled again only if a ticked node is found below.
			btnOK.IsEnabled = false;

			string caseValue = ((object[])parent.Tag)[3].ToString ();

			if (caseValue == "DeviceGroup")
			{
				if (chk.IsChecked == true)  // checked
				{
					foreach (TreeViewItem newNode in parent.Items) //--children
					{
						CheckBox objchk = ControlInvoker.GetChildComboBox (newNode);
						// When ticking, disabled child checkboxes are left alone; when unticking,
						// every child is cleared without that test.
						if (objchk.IsEnabled)
						{
							objchk.IsChecked = true;
						}
					}

					btnOK.IsEnabled = true;
				}
				else // uncheck
				{
					foreach (TreeViewItem newNode in parent.Items) //--children
					{
						ControlInvoker.SetCheckBoxState (newNode, false);
					}
				}
			}
			else   // Device
			{
				// Otherwise every root child is scanned, and the devices inside each group too,
				// until the first ticked node is found.
				TreeViewItem item = DeviceTreeView.Items[0] as TreeViewItem;   // main parent node
				foreach (TreeViewItem newNode in item.Items) //--children
				{
					if (ControlInvoker.IsCheckedTreeViewItem (newNode))
					{
						btnOK.IsEnabled = true;
						break;
					}
					else if (newNode.HasItems)   // if device group
					{
						foreach (TreeViewItem eachITem in newNode.Items)
						{
							if (ControlInvoker.IsCheckedTreeViewItem (eachITem))
							{
								btnOK.IsEnabled = true;
								break;
							}
						}
					}

					// The inner break only leaves the group's loop, so this second test is what
					// ends the outer scan.
					if (btnOK.IsEnabled) break;
				}
			}
		}

		/// <summary>
		/// Runs one transfer pass on the UI thread: locks the form, works out the date range,
		/// processes every device, then shows the summary and maybe closes the dialog.
		/// </summary>
		async private Task StartProcessingTask (List<TransferDeviceInfo> _device)
		{
			this.Cursor = System.Windows.Input.Cursors.Wait;

			DisableEnableControls (false);
			// These locals hide the date picker fields of the same name, which is why the pickers
			// are reached through this. below.
			DateTime datStart = DateTime.Now;
			DateTime datEnd = DateTime.Now;
			string displayErr = string.Empty;
			isNoDatatoDownload = false;

			// Lets the UI repaint the wait cursor and the locked controls before the work starts.
			UpdateForm ();
			arrTransferSummary = new List<string> ();

			// The radio button decides the source: a preset from the combo, turned into start and
			// end dates by DateTime_Select, or the two pickers.
			if ((bool)rdbDateSelection.IsChecked)
			{
				AppLib.Data.Function.DateTime_Select (cboDate.EditValue.ToString (), ref datStart, ref datEnd);
			}
			else
			{
				datStart = this.datStart.DateTime;
				datEnd = this.datEnd.DateTime;

				// An end date before the start date cancels the run; the controls are unlocked
				// again so the user can fix the range.
				if (datEnd < datStart)
				{
					MainWindow.ShowMessageBox (clsFuncs.PopulateMultilangual ("inv_start_end_date"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					DisableEnableControls (true);
					this.Cursor = System.Windows.Input.Cursors.Arrow;
					return;
				}
			}

			DataTable dtDevices = new DataTable ();
			dtDevices.Columns.Add ("ID");
			dtDevices.Columns.Add ("LastTransactionID");
			dtDevices.Columns.Add ("LastTransactionDateTime");

			try
			{
				// Must run before any device is processed, so it sits inside the try that covers
				// the processing.
				ControlInvoker.PrepareTransfer ();

				await this.ProcessDevices (_device, datStart, datEnd);

				DisableEnableControls (true);
				this.Cursor = System.Windows.Input.Cursors.Arrow;

				foreach (string arrData in arrTransferSummary)
				{
					displayErr = displayErr + arrData + "\n";
				}

				// Each summary line is followed by a newline, e.g. two devices give "A : Total
				// download: 5 / 5\nB : ...\n" ahead of the question.
				if (displayErr != "")
				{
					if (MainWindow.ShowMessageBox (displayErr + "Do you wish to launch Attendance at this time?", AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK) == MessageBoxResult.OK)
					{
						isAfterProcess = true;

						// isAfterProcess is set whenever OK is pressed, but the dialog closes with
						// DialogResult true only when no login failure set isNoDatatoDownload.
						if (!isNoDatatoDownload)
						{
							this.DialogResult = true;
							this.Close ();
						}
					}
				}
				else
				{
					isNoDatatoDownload = true;
				}
			}
			catch { }
		}

		/// <summary>
		/// Processes the devices strictly one after another inside the User_GetUser_light scope; an
		/// exception escaping any device ends the loop for the devices after it.
		/// </summary>
		private async Task ProcessDevices (List<TransferDeviceInfo> _device, DateTime datStart, DateTime datEnd)
		{
			try
			{
				using (clsSQL.User_GetUser_light ())
				{
					foreach (TransferDeviceInfo newDevice in _device)
					{
						await DownloadUpload_Transaction (newDevice, datStart, datEnd);
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Alternative to ProcessDevices that runs the device transfers on pool threads, at most
		/// ConcurrentConnectSDK at once, and sets isProcessRunning for the duration.
		/// </summary>
		async private Task StartingProcess (List<TransferDeviceInfo> _device, DateTime datStart, DateTime datEnd)
		{
			List<Task> _task = new List<Task> ();

			try
			{
				isProcessRunning = true;

				await Task.Run (() =>
				{
					using (var concurrencySemaphore = new SemaphoreSlim (AppLib.IngressLib.SystemSettings.ConcurrentConnectSDK))
					{
						using (clsSQL.User_GetUser ())
						{
							foreach (TransferDeviceInfo newDevice in _device)
							{
								Task task = Task.Run (async () =>
								{
									// Each task waits for a semaphore slot before it starts, and
									// the finally returns the slot even if the transfer throws.
									await concurrencySemaphore.WaitAsync ().ConfigureAwait (false);
									try
									{
										await DownloadUpload_Transaction (newDevice, datStart, datEnd);
									}
									finally
									{
										concurrencySemaphore.Release ();
									}
								});
								_task.Add (task);
							}

							// Polls until the list is empty, removing one finished task per pass;
							// the break after Remove is required because changing the list inside
							// its foreach would throw.
							while (true)
							{
								foreach (Task tsk in _task)
								{
									if (tsk.IsCompleted)
									{
										_task.Remove (tsk);
										break;
									}
								}

								if (_task.Count == 0)
								{
									break;
								}
							}
						}
					}
				});
			}
			catch { }

			isProcessRunning = false;
		}

		/// <summary>
		/// Transfers one device, moving its progress bar through 0, 10, 20, 30, 40, 80 and 100 and
		/// writing a time-stamped status log.
		/// </summary>
		async private Task DownloadUpload_Transaction (TransferDeviceInfo objDevice, DateTime datStart, DateTime datEnd)
		{
			StringBuilder sbStatus = new StringBuilder ();
			string node_tag = string.Empty;
			bool isCompleted_getlog = false;
			string sDeviceName = string.Empty;
			string sSerialNo = string.Empty;
			int deviceTypeId = 0;
			long latestID_waiting;

			clsCommon.SetLocale ();

			try
			{
				#region "PRE-TASK"

				// The node tag's first element is parsed as an integer and used as deviceTypeId;
				// the name comes from the tag and the serial key from the row's commkey column.
				node_tag = objDevice.objTag[0].ToString ();
				deviceTypeId = clsCommon.ToInt (node_tag);
				sDeviceName = objDevice.objTag[1].ToString ();
				sSerialNo = objDevice.drDevice["commkey"].ToString ();

				sbStatus.AppendLine (clsCommon.GetCurrentTime_StatusFormat () + " : " + clsFuncs.PopulateMultilangual ("Start"));

				UpdateProgressBar (objDevice.prgBar, 0);
				InitializeProgressBar (objDevice.prgBar);

				sbStatus.AppendLine (clsCommon.GetCurrentTime_StatusFormat () + " : " + clsFuncs.PopulateMultilangual ("Device logging"));
				UpdateProgressBar (objDevice.prgBar, 10);

				// An early return still reaches the finally block, which marks the bar as failed
				// and attaches the log collected so far.
				if (!clsFuncs.IsValidDevice (deviceTypeId))
				{
					sbStatus.AppendLine (clsCommon.GetCurrentTime_StatusFormat () + " : " + clsFuncs.PopulateMultilangual ("error_not_anviz_w1_w2"));
					return;
				}

				sbStatus.AppendLine (clsCommon.GetCurrentTime_StatusFormat () + StringResources.StringResources.GetString2 (2032810) + clsFuncs.PopulateMultilangual (StringResources.StringResources.GetString2 (2032816)));
				UpdateProgressBar (objDevice.prgBar, 20);

				#endregion

				// Rows whose ConnectionType is not "Device" do no work and end in the finally
				// block marked as failed.
				if (objDevice.drDevice["ConnectionType"].ToString () == "Device")
				{
					#region "// Feature"
					if (objDevice.drDevice[StringResources.StringResources.GetString2 (2032896)].ToString () == StringResources.StringResources.GetString2 (2032934))
					{
						if (!clsFuncs.IsDeviceActivationValid (deviceTypeId, objDevice.drDevice[StringResources.StringResources.GetString2 (2032942)].ToString ()))
						{
							sbStatus.AppendLine (clsCommon.GetCurrentTime_StatusFormat () + StringResources.StringResources.GetString2 (2032962) + clsFuncs.PopulateMultilangual (StringResources.StringResources.GetString2 (2032968)));
							return;
						}

						// Logs in to the remote service with the credentials held on MainWindow; a
						// failed login goes to the else branch below.
						var ts = await AppLib.Data.api.ADMSapi.LoginAsync (MainWindow.gAdmsUsername, MainWindow.gAdmsPassword, MainWindow.gAdmsDomainUrl);

						if (ts)
						{
							sbStatus.AppendLine (clsCommon.GetCurrentTime_StatusFormat () + " : " + clsFuncs.PopulateMultilangual ("loggedin"));

							UpdateProgressBar (objDevice.prgBar, 30);
							sbStatus.AppendLine (clsCommon.GetCurrentTime_StatusFormat () + " : " + clsFuncs.PopulateMultilangual ("identified"));

							UpdateProgressBar (objDevice.prgBar, 40);

							// The latest local id is read before inserting so the count afterwards
							// covers only rows added by this run, e.g. 120 fetched with 115
							// counted as new gives "115 / 120".
							latestID_waiting = clsCommon.ToLong (clsSQL.Hep_GetLatestID ());

							#region "// Run Sql"
							using (DataTable dtVerifyLog = AppLib.Data.Function.HepTransaction (sSerialNo, datStart, datEnd))
							{
								int _TotalCount = dtVerifyLog.Rows.Count;

								TransactionCreate (objDevice, dtVerifyLog);

								int _DownloadCount = clsCommon.ToInt (clsSQL.AuditData_GetCountLatestDownload (latestID_waiting.ToString (), sSerialNo));

								// The translated template has {0} replaced by the new-row count
								// and {1} by the fetched-row count.
								arrTransferSummary.Add (sDeviceName + " : " + clsFuncs.PopulateMultilangual ("Total download: {0} / {1}").Replace ("{0}", _DownloadCount.ToString ()).Replace ("{1}", _TotalCount.ToString ()));

								sbStatus.AppendLine (clsCommon.GetCurrentTime_StatusFormat () + " : " + (_DownloadCount).ToString () + StringResources.StringResources.GetString2 (2033208) + clsFuncs.PopulateMultilangual ("iRecordsTransferred"));
							}
							#endregion

							#region "// Insert Attendance Photo and Attendance_Photo Table"

							using (DataTable dtPhoto = AppLib.Data.Function.HepTransactionPhoto (sSerialNo, datStart, datEnd))
							{
								long latestid_waiting;
								sbStatus.AppendLine (clsCommon.GetCurrentTime_StatusFormat () + " : " + clsFuncs.PopulateMultilangual (StringResources.StringResources.GetString2 (2033262)));
								UpdateProgressBar (objDevice.prgBar, 80);

								// Same before-and-after id count as for transactions, here against
								// the photo table.
								latestid_waiting = clsCommon.ToLong (clsSQL.AttnPhoto_GetLatestID ());
								int _PhotoCount = dtPhoto.Rows.Count;

								PhotoCreate (dtPhoto, sSerialNo);

								int _DownloadCountPhoto = clsCommon.ToInt (clsSQL.AttnPhoto_GetCountLatestDownload (latestid_waiting.ToString (), sSerialNo));

								arrTransferSummary.Add (sDeviceName + " : " + clsFuncs.PopulateMultilangual ("Total photo download: {0} / {1}").Replace ("{0}", _DownloadCountPhoto.ToString ()).Replace ("{1}", _PhotoCount.ToString ()));

								// This log line reports the number of photo rows fetched, while
								// the summary line above reports the number actually stored.
								sbStatus.AppendLine (clsCommon.GetCurrentTime_StatusFormat () + " : " + _PhotoCount.ToString () + StringResources.StringResources.GetString2 (2033404) + clsFuncs.PopulateMultilangual ("photos get succesfully."));
							}

							#endregion

							sbStatus.AppendLine (clsCommon.GetCurrentTime_StatusFormat () + " : " + clsFuncs.PopulateMultilangual ("Transfer successful"));
							UpdateProgressBar (objDevice.prgBar, 100);

							isCompleted_getlog = true;
						}
						else
						{
							// Sets the dialog-wide flag, so one failed login among several devices
							// keeps the dialog open after the closing message.
							isNoDatatoDownload = true;
							sbStatus.AppendLine (clsCommon.GetCurrentTime_StatusFormat () + " : " + clsFuncs.PopulateMultilangual ("error_conn_server"));
							arrTransferSummary.Add (StringResources.StringResources.GetString2 (2033572) + clsFuncs.PopulateMultilangual ("error_conn_server"));
							UpdateProgressBarError (objDevice.prgBar);
						}
					}
					#endregion
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog (AppLib.IngressLib.SystemSettings.ModuleName, "StartDownloadUploadNew", "can_not_send_cmd_to_dev_com", ex.ToString ());
			}
			finally
			{
				// Any path that did not reach the end of the transfer, including an exception,
				// shows the bar as failed; the info image is set up in every case.
				if (!isCompleted_getlog) UpdateProgressBarError (objDevice.prgBar);
				InitializeImageInfo (objDevice.imgInfo, sDeviceName, sSerialNo, sbStatus.ToString ());
			}
		}

		/// <summary>
		/// Turns fetched log rows into insert statements via Hep_Create and writes them in batches
		/// of 2000 rows, by DAOBatchUpdate_Split for MDB databases and through ProcessQuery_Hep for
		/// the others.
		/// </summary>
		private void TransactionCreate (TransferDeviceInfo objDevice, DataTable dtLog)
		{
			string _query = string.Empty;
			string _batch = string.Empty;
			string sUserId = string.Empty;
			string sSource = string.Empty;
			string sVerify = string.Empty;
			string sState = string.Empty;
			int _rowCount = 0;

			try
			{
				for (int index = 0; index < dtLog.Rows.Count; index++)
				{
					DataRow row = dtLog.Rows[index];

					sUserId = row[StringResources.StringResources.GetString2 (1285512)].ToString ();

					// Rows are skipped only when the first tested column is DBNull and the second
					// is empty at the same time.
					if (row[StringResources.StringResources.GetString2 (1285522)] is DBNull && string.IsNullOrEmpty (row[StringResources.StringResources.GetString2 (1285548)].ToString ()))
						continue;

					sSource = row[StringResources.StringResources.GetString2 (1285570)].ToString ();
					// The date-time text is split on spaces into date ([0]) and time ([1]); a
					// value with no space makes arrDateTime[1] throw, which ends this method with
					// the batches already flushed kept.
					string[] arrDateTime = row[StringResources.StringResources.GetString2 (1285586)].ToString ().Split (' ');
					sVerify = row[StringResources.StringResources.GetString2 (1285610)].ToString ();
					sState = string.IsNullOrEmpty (row[StringResources.StringResources.GetString2 (1285636)].ToString ())
						? StringResources.StringResources.GetString2 (1285680)
						: row[StringResources.StringResources.GetString2 (1285658)].ToString ();
					// An empty user id is replaced by a fixed resource value before the statement
					// is built.
					sUserId = sUserId == string.Empty ? StringResources.StringResources.GetString2 (1285686) : sUserId;

					_batch += clsSQL.Hep_Create (sSource, sUserId, arrDateTime[0], arrDateTime[1], sVerify, sState);
					_rowCount++;

					// Flush point: 4500 rows, for example, are written as 2000, 2000, and then 500
					// by the block after the loop.
					if (_rowCount == 2000)
					{
						if (AppLib.IngressLib.SystemSettings.Database == AppLib.DatabaseType.MDB)
						{
							AppLib.core.DatabaseManagement.DAOBatchUpdate_Split (_batch);
						}
						else
						{
							_query = AppLib.Data.Function.ProcessQuery_Hep (_batch);
							clsCommon.SQLUpdateCommand (_query);
						}
						_batch = "";
						_rowCount = 0;
					}
				}

				// Writes the rows left over after the last full batch of 2000.
				if (_batch != string.Empty)
				{
					if (AppLib.IngressLib.SystemSettings.Database == AppLib.DatabaseType.MDB)
					{
						AppLib.core.DatabaseManagement.DAOBatchUpdate_Split (_batch);
					}
					else
					{
						_query = AppLib.Data.Function.ProcessQuery_Hep (_batch);
						clsCommon.SQLUpdateCommand (_query);
					}
					_batch = "";
					_rowCount = 0;
				}
			}
			catch { throw; }
		}

		/// <summary>
		/// Stores photos for fetched rows that are not yet stored locally, fetching each image
		/// through ADMSapi.GetPhoto.
		/// </summary>
		private void PhotoCreate (DataTable dtPhoto, string sSerialNo)
		{
			string sUserId = string.Empty;
			string sPhoto = string.Empty;
			long photoId = 0;

			try
			{
				for (int index = 0; index < dtPhoto.Rows.Count; index++)
				{
					DataRow row = dtPhoto.Rows[index];

					photoId = 0;
					sPhoto = string.Empty;
					sUserId = row[StringResources.StringResources.GetString2 (1285692)].ToString ();
					sUserId = sUserId == string.Empty ? StringResources.StringResources.GetString2 (1285702) : sUserId;
					string[] arrDateTime = row[StringResources.StringResources.GetString2 (1285708)].ToString ().Split (' ');

					if (string.IsNullOrEmpty (row[StringResources.StringResources.GetString2 (1285732)].ToString ()))
						continue;

					// A non-zero id from Hep_CheckPhoto means this user, key and serial already
					// have a photo, so the row is skipped.
					photoId = clsSQL.Hep_CheckPhoto (sUserId, row[StringResources.StringResources.GetString2 (1285772)].ToString (), sSerialNo);
					if (photoId != 0)
						continue;

					sPhoto = AppLib.Data.api.ADMSapi.GetPhoto (row[StringResources.StringResources.GetString2 (1285796)].ToString ());
					if (string.IsNullOrEmpty (sPhoto))
						continue;

					// Texts over 30000 characters (about 22500 bytes once Base64-decoded) are
					// decoded and passed through ResizeImage before saving.
					if (sPhoto.Length > 30000)
					{
						byte[] arrPhoto = Convert.FromBase64String (sPhoto);
						sPhoto = AppLib.Data.Function.ResizeImage (AppLib.IngressLib.SystemSettings.StartupPath + StringResources.StringResources.GetString2 (1285836), arrPhoto, StringResources.StringResources.GetString2 (1285850));
					}

					clsSQL.Hep_CreatePhoto (sPhoto, sUserId, row[StringResources.StringResources.GetString2 (1285868)].ToString (), sSerialNo);
				}
			}
			catch { }
		}

		/// <summary>
		/// Pumps the dispatcher once: it pushes a nested frame and queues a Background-priority
		/// callback that ends it, so pending render and input work runs first; it has to run on the
		/// UI thread.
		/// </summary>
		private void UpdateForm ()
		{
			DispatcherFrame frame = new DispatcherFrame ();
			System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke (DispatcherPriority.Background, new SendOrPostCallback (delegate (object arg)
			{
				DispatcherFrame f = arg as DispatcherFrame;
				f.Continue = false;
			}), frame);
			System.Windows.Threading.Dispatcher.PushFrame (frame);
		}

		/// <summary>
		/// Enables or disables every tree checkbox, the date controls and both buttons together,
		/// and ties isWinClosed to the locked state.
		/// </summary>
		private void DisableEnableControls (bool isEnable)
		{
			foreach (TreeViewItem item in DeviceTreeView.Items)
			{
				if (((object[])item.Tag)[3].ToString () == "Parent")
				{
					foreach (TreeViewItem newItem in item.Items)
					{
						// Grandchildren are walked only under root children whose role tag matches
						// this resource value.
						if (((object[])newItem.Tag)[3].ToString () == StringResources.StringResources.GetString2 (1285906))
						{
							foreach (TreeViewItem childItem in newItem.Items)
							{
								// Assumes every node header is a StackPanel built by
								// CreateCheckBoxPanel; the checkbox is found among its children.
								StackPanel _child = childItem.Header as StackPanel;
								foreach (object oba in _child.Children)
								{
									if (oba is System.Windows.Controls.CheckBox)
									{
										CheckBox chk = oba as System.Windows.Controls.CheckBox;
										chk.IsEnabled = isEnable;
									}
								}
							}
						}

						StackPanel _parent = newItem.Header as StackPanel;
						foreach (object oba in _parent.Children)
						{
							if (oba is System.Windows.Controls.CheckBox)
							{
								CheckBox chk = oba as System.Windows.Controls.CheckBox;
								chk.IsEnabled = isEnable;
							}
						}
					}
				}

				StackPanel parent = item.Header as StackPanel;
				foreach (object oba in parent.Children)
				{
					if (oba is System.Windows.Controls.CheckBox)
					{
						CheckBox chk = oba as System.Windows.Controls.CheckBox;
						chk.IsEnabled = isEnable;
					}
				}
			}

			cboDate.IsTabStop = cboDate.IsEnabled = isEnable;
			datStart.IsTabStop = datStart.IsEnabled = isEnable;
			datEnd.IsTabStop = datEnd.IsEnabled = isEnable;
			btnOK.IsEnabled = isEnable;
			btnCancel.IsEnabled = isEnable;

			// Locking (isEnable false) sets isWinClosed, so closing is refused until the controls
			// are unlocked again.
			isWinClosed = !isEnable;
		}

		/// <summary>
		/// Collects every ticked device node, reached directly under the root or inside a group
		/// node, into TransferDeviceInfo entries and starts the transfer.
		/// </summary>
		private void btnOK_Click (object sender, System.Windows.RoutedEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange ())
				return;

			List<TransferDeviceInfo> arrList = new List<TransferDeviceInfo> ();

			try
			{
				TreeViewItem item = DeviceTreeView.Items[0] as TreeViewItem;
				foreach (TreeViewItem newNode in item.Items)
				{
					if (((object[])newNode.Tag)[3].ToString () == "Primary")
					{
						foreach (TreeViewItem newChild in newNode.Items)
						{
							// Collapsed is passed to SetTreeViewItemVisibility for every device
							// node visited, ticked or not.
							ControlInvoker.SetTreeViewItemVisibility (newChild, Visibility.Collapsed);
							if (ControlInvoker.IsCheckedTreeViewItem (newChild))
							{
								TreeViewItem newItem = newChild;
								object[] node_tag = newItem.Tag as object[];

								ProgressBarEdit _prgBar = ControlInvoker.GetChildProgressBar (newChild);
								System.Windows.Controls.Image _imgInfo = ControlInvoker.GetLastChildImage (newChild);
								// The info icon from the previous run is hidden until this run
								// attaches a new status log.
								_imgInfo.Visibility = Visibility.Hidden;

								// The node's tag id is matched against fld_ID, e.g. tag id 12
								// gives the filter "fld_ID = 12 "; nodes with no matching row are
								// left out.
								DataRow[] dr = dtAllDevices.Select ("fld_ID = " + node_tag[0].ToString () + " ");
								if (dr.Length > 0)
								{
									arrList.Add (new TransferDeviceInfo { drDevice = dr[0], objTag = node_tag, prgBar = _prgBar, imgInfo = _imgInfo });
								}
							}
						}
					}
					else
					{
						ControlInvoker.SetTreeViewItemVisibility (newNode, Visibility.Collapsed);
						if (ControlInvoker.IsCheckedTreeViewItem (newNode))
						{
							TreeViewItem newItem = newNode;
							object[] node_tag = newItem.Tag as object[];

							ProgressBarEdit _prgBar = ControlInvoker.GetChildProgressBar (newNode);
							System.Windows.Controls.Image _imgInfo = ControlInvoker.GetLastChildImage (newNode);
							_imgInfo.Visibility = Visibility.Hidden;

							DataRow[] dr = dtAllDevices.Select ("fld_ID = " + node_tag[0].ToString () + " ");
							if (dr.Length > 0)
							{
								arrList.Add (new TransferDeviceInfo { drDevice = dr[0], objTag = node_tag, prgBar = _prgBar, imgInfo = _imgInfo });
							}
						}
					}
				}
				if (arrList.Count > 0)
				{
					// StartProcessingTask runs on the UI thread and resumes there after each
					// await.
					StartProcessingTask (arrList);
				}
				else
				{
					// With no ticked device nothing runs and the user is told to select one.
					MainWindow.ShowMessageBox (clsFuncs.PopulateMultilangual ("error_no_device_selected"), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
					return;
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog (AppLib.IngressLib.SystemSettings.ModuleName, "btnOK_Click", "[btnOK_Click]:", ex.ToString ());
			}
		}

		private void btnCancel_Click (object sender, System.Windows.RoutedEventArgs e)
		{
			this.Close ();
		}

		/// <summary>
		/// Preview fires before the checkbox toggles, so the children are set to the opposite of
		/// the current state: a ticked box is about to clear, so its children are cleared.
		/// </summary>
		private void DeviceTreeView_PreviewMouseLeftButtonDown (object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			try
			{
				if (e.Source is System.Windows.Controls.CheckBox)
				{
					CheckBox chk = e.Source as CheckBox;
					StackPanel sp = chk.Parent as StackPanel;
					// Relies on each checkbox sitting in a StackPanel that is the header of its
					// TreeViewItem.
					TreeViewItem tvi = sp.Parent as TreeViewItem;

					tvi.IsSelected = true;
					if (chk.IsChecked == true)
					{
						ControlInvoker.SetChildrenCheckboxState (tvi, false);
						ControlInvoker.CheckCheckboxState (tvi);
					}
					else
					{
						ControlInvoker.SetChildrenCheckboxState (tvi, true);
						ControlInvoker.CheckCheckboxState (tvi);
					}
				}
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog (AppLib.IngressLib.SystemSettings.ModuleName, "DeviceTreeView_PreviewMouseLeftButtonDown", "OTHER", ex.ToString ());
			}
		}

		/// <summary>
		/// A right-click on a checkbox, an item or an icon selects the matching tree item.
		/// </summary>
		private void DeviceTreeView_PreviewMouseRightButtonDown (object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			try
			{
				if (e.Source is System.Windows.Controls.CheckBox)
				{
					CheckBox chk = e.Source as CheckBox;
					StackPanel sp = chk.Parent as StackPanel;
					TreeViewItem tvi = sp.Parent as TreeViewItem;

					tvi.IsSelected = true;
				}
				else if (e.Source is System.Windows.Controls.TreeViewItem)
				{
					TreeViewItem tvi = e.Source as TreeViewItem;

					tvi.IsSelected = true;
				}
				else if (e.Source is System.Windows.Controls.Image)
				{
					System.Windows.Controls.Image img = e.Source as System.Windows.Controls.Image;
					StackPanel sp = img.Parent as StackPanel;
					TreeViewItem tvi = sp.Parent as TreeViewItem;

					tvi.IsSelected = true;
				}
			}
			catch { }
		}

		//*******************************************************
		//	CLICK EVENT FOR TREE VIEW CHECKBOX
		//*******************************************************
		private void treeCheckbox_TreeViewControl_Click (object sender, RoutedEventArgs e)
		{
			try
			{
				// e.Handled stops the click from bubbling to parent nodes, and the OK state is
				// then recomputed from the whole tree.
				TreeViewItem item = ControlInvoker.GetParentObject (sender as DependencyObject);
				if (item != null)
				{
					item.Focus ();
					e.Handled = true;

					SelectDeselectAllChildItem (item, sender as CheckBox);
				}
			}
			catch { }
		}

		private void Window_Closing (object sender, System.ComponentModel.CancelEventArgs e)
		{

			if (isWinClosed) // block closing window
			{
				// Cancels every close, including the Cancel button's, while a transfer holds the
				// controls locked.
				e.Cancel = true;
			}
		}

		private void txtSearch_TextChanged (object sender, TextChangedEventArgs e)
		{
			try
			{
				// Filters the tree on each keystroke; any error leaves the tree unfiltered.
				ControlInvoker.FilterTreeViewItem (DeviceTreeView, txtSearch.Text);
			}
			catch { }
		}

		/// <summary>
		/// Editing the preset combo selects its radio button, so StartProcessingTask reads the
		/// preset instead of the pickers.
		/// </summary>
		private void cboDate_EditValueChanged (object sender, EditValueChangedEventArgs e)
		{
			this.rdbDateSelection.IsChecked = true;
		}

		private void FarsiDateControl_EditValueChanged (object sender, EditValueChangedEventArgs e)
		{
			// Editing a date picker selects the range radio button, so the picker dates are used.
			this.rdbDateRange.IsChecked = true;
		}

		/// <summary>
		/// Resets a device's bar to 0 and shows it; off the UI thread it re-runs itself through the
		/// dispatcher with Invoke, which waits for it to finish.
		/// </summary>
		protected void InitializeProgressBar (ProgressBarEdit prgBar)
		{
			if (!this.Dispatcher.CheckAccess ()) // CheckAccess returns true if you're on the dispatcher thread
			{
				this.Dispatcher.Invoke (DispatcherPriority.Normal,
										new InitializeProgressBarHandler (InitializeProgressBar),
										prgBar
				);
				return;
			}

			try
			{
				prgBar.Value = 0;
				ControlInvoker.SetState (prgBar);
				prgBar.Visibility = Visibility.Visible;
				UpdateForm ();
			}
			catch { }
		}

		protected void UpdateProgressBar (ProgressBarEdit prgBar, double value)
		{
			if (!this.Dispatcher.CheckAccess ()) // CheckAccess returns true if you're on the dispatcher thread
			{
				// BeginInvoke queues the update without waiting, so a worker thread is not held up
				// by UI work.
				this.Dispatcher.BeginInvoke (DispatcherPriority.Normal,
										new UpdateProgressBarHandler (UpdateProgressBar),
										prgBar,
										value
				);
				return;
			}

			try
			{
				prgBar.Value = value;
				UpdateForm ();
			}
			catch { }
		}

		/// <summary>
		/// Shows a failed transfer as a full bar with another theme; Tag is set to -1.
		/// </summary>
		protected void UpdateProgressBarError (ProgressBarEdit prgBar)
		{
			if (!this.Dispatcher.CheckAccess ()) // CheckAccess returns true if you're on the dispatcher thread
			{
				this.Dispatcher.BeginInvoke (DispatcherPriority.Normal,
										new UpdateProgressBarErrorHandler (UpdateProgressBarError),
										prgBar
				);
				return;
			}

			try
			{
				ThemeManager.SetThemeName (prgBar, StringResources.StringResources.GetString2 (1286392));
				prgBar.Tag = -1;
				prgBar.Value = 100;
				UpdateForm ();
			}
			catch { }
		}

		/// <summary>
		/// Stores name, serial and log on the image for imgInfo_MouseLeftButtonDown and makes the
		/// icon visible.
		/// </summary>
		protected void InitializeImageInfo (System.Windows.Controls.Image imgInfo, string sDeviceName, string sSerialNo, string sContent)
		{
			if (!this.Dispatcher.CheckAccess ()) // CheckAccess returns true if you're on the dispatcher thread
			{
				this.Dispatcher.BeginInvoke (DispatcherPriority.Normal,
										new InitializeImageInfoHandler (InitializeImageInfo),
										imgInfo,
										sDeviceName,
										sSerialNo,
										sContent
				);
				return;
			}

			try
			{
				imgInfo.ToolTip = clsFuncs.PopulateMultilangual ("tip_abnormal_info");
				imgInfo.Visibility = Visibility.Visible;
				imgInfo.Tag = new object[] { sDeviceName, sSerialNo, sContent };
				// Removing before adding keeps exactly one click handler after repeated runs on
				// the same icon.
				imgInfo.MouseLeftButtonDown -= imgInfo_MouseLeftButtonDown;
				imgInfo.MouseLeftButtonDown += imgInfo_MouseLeftButtonDown;
			}
			catch { }
		}

		/// <summary>
		/// Opens the status log of one device in a modal box.
		/// </summary>
		protected void imgInfo_MouseLeftButtonDown (object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			try
			{
				System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
				object[] node_tag = img.Tag as object[];
				wInformationBox win = new wInformationBox ();

				// Title is "name - [serial]" when both are set, just the name when the serial is
				// empty, and the box's default title when there is no name.
				if (node_tag[0].ToString () != "" && node_tag[1].ToString () != "")
					win.Title = node_tag[0].ToString () + " - [" + node_tag[1].ToString () + "]";
				else if (node_tag[0].ToString () != "")
					win.Title = node_tag[0].ToString ();

				win.ContentMessage = node_tag[2].ToString ();
				win.ShowDialog ();
			}
			catch { }
		}

		/// <summary>
		/// Delegate signatures match the methods above so the dispatcher can re-invoke them with
		/// the same arguments.
		/// </summary>
		private delegate void UpdateProgressBarHandler (ProgressBarEdit prgBar, double value);

		private delegate void InitializeProgressBarHandler (ProgressBarEdit prgBar);

		private delegate void UpdateProgressBarErrorHandler (ProgressBarEdit prgBar);

		private delegate void InitializeImageInfoHandler (System.Windows.Controls.Image imgInfo, string sDeviceName, string sSerialNo, string sContent);
	}
}
