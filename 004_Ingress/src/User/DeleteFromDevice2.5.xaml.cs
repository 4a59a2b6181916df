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
		internal Grid GridRHS;
		internal Grid gridSearch;
		internal TextBox txtSearch;
		internal TextBlock tblSearch;
		internal TreeView DeviceTreeView;
		internal Grid GridLHS;
		internal TextBlock tblTitle1;
		internal ListBoxEdit listBoxEdit1;
		internal System.Windows.Controls.GroupBox groupBox2;
		internal CheckBox chkSelectData;
		internal CheckBox chkFingerprint;
		internal TextBlock tblFingerprint;
		internal CheckBox chkFaceID;
		internal TextBlock tblFaceID;
		internal CheckBox chkCardID;
		internal TextBlock tblCardID;
		internal CheckBox chkAccessGroup;
		internal TextBlock tblAccessGroup;
		internal CheckBox chkUserInfo;
		internal TextBlock tblUserInfo;
		internal CheckEdit chkSearch;
		internal Grid GridUser;
		internal GridControl gridControl1;
		internal GridColumn Select;
		internal GridColumn grcNo;
		internal GridColumn grcCardNo;
		internal GridColumn grcUserID;
		internal GridColumn grcPassword;
		internal GridColumn grcGroup;
		internal GridColumn grcStartTime;
		internal GridColumn grcEndTime;
		internal GridColumn grcUsername;
		internal GridColumn grcSuperAuthorize;
		internal GridColumn grcName;
		internal GridColumn grcLastName;
		internal GridColumn grcSearchMatch;
		internal System.Windows.Controls.GroupBox grpLog;
		internal System.Windows.Forms.Integration.WindowsFormsHost windowsFormsHost2;
		internal Grid GridBottom;
		internal System.Windows.Controls.Button btnErrorLog;
		internal ProgressBarEdit barProgressDevice;
		internal System.Windows.Controls.Button btnAddToScheduler;
		internal System.Windows.Controls.Button btnDelete;
		internal System.Windows.Controls.Button btnClose;

		/// <summary>
		/// Builds the window in code. Column 1 holds the device tree at a fixed 260 width, and
		/// GridBottom spans both columns. tblSearch sits over txtSearch with hit-testing off, so
		/// clicks reach the text box. The Select cell's CheckBox binds two-way to the cell's Value,
		/// so a click writes back to the row.
		/// </summary>
		public void InitializeComponent()
		{
			DataTemplate comboBoxTemplate = new DataTemplate();
			FrameworkElementFactory comboBoxFactory = new FrameworkElementFactory(typeof(ComboBoxEdit));
			comboBoxFactory.AddHandler(BaseEdit.EditValueChangedEvent, new EditValueChangedEventHandler(ComboBoxEdit_EditValueChanged));
			comboBoxTemplate.VisualTree = comboBoxFactory;
			Resources.Add("ComboBoxEditTemplate", comboBoxTemplate);

			Grid root = new Grid();
			root.RowDefinitions.Add(new RowDefinition());
			root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			root.ColumnDefinitions.Add(new ColumnDefinition());
			root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(260) });

			GridRHS = new Grid { Name = "GridRHS" };
			GridRHS.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			GridRHS.RowDefinitions.Add(new RowDefinition());

			gridSearch = new Grid { Name = "gridSearch" };
			txtSearch = new TextBox { Name = "txtSearch" };
			txtSearch.TextChanged += new TextChangedEventHandler(txtSearch_TextChanged);
			gridSearch.Children.Add(txtSearch);
			tblSearch = new TextBlock { Name = "tblSearch", IsHitTestVisible = false };
			gridSearch.Children.Add(tblSearch);
			AddToGrid(GridRHS, gridSearch, 0, 0);

			DeviceTreeView = new TreeView { Name = "DeviceTreeView" };
			DeviceTreeView.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(DeviceTreeView_PreviewMouseLeftButtonDown);
			DeviceTreeView.PreviewMouseRightButtonDown += new MouseButtonEventHandler(DeviceTreeView_PreviewMouseRightButtonDown);
			AddToGrid(GridRHS, DeviceTreeView, 1, 0);
			AddToGrid(root, GridRHS, 0, 1);

			GridLHS = new Grid { Name = "GridLHS" };
			GridLHS.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			GridLHS.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100) });
			GridLHS.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			GridLHS.RowDefinitions.Add(new RowDefinition());
			GridLHS.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });

			tblTitle1 = new TextBlock { Name = "tblTitle1" };
			AddToGrid(GridLHS, tblTitle1, 0, 0);

			listBoxEdit1 = new ListBoxEdit { Name = "listBoxEdit1" };
			listBoxEdit1.MouseDoubleClick += new MouseButtonEventHandler(listBoxEdit1_MouseDoubleClick);
			AddToGrid(GridLHS, listBoxEdit1, 1, 0);

			groupBox2 = new System.Windows.Controls.GroupBox { Name = "groupBox2" };
			WrapPanel dataPanel = new WrapPanel();
			chkSelectData = new CheckBox { Name = "chkSelectData" };
			chkSelectData.Checked += new RoutedEventHandler(chkSelectData_Checked);
			chkSelectData.Unchecked += new RoutedEventHandler(chkSelectData_Unchecked);
			dataPanel.Children.Add(chkSelectData);

			tblFingerprint = new TextBlock { Name = "tblFingerprint" };
			chkFingerprint = CreateDataCheckBox("chkFingerprint", tblFingerprint);
			dataPanel.Children.Add(chkFingerprint);

			tblFaceID = new TextBlock { Name = "tblFaceID" };
			chkFaceID = CreateDataCheckBox("chkFaceID", tblFaceID);
			dataPanel.Children.Add(chkFaceID);

			tblCardID = new TextBlock { Name = "tblCardID" };
			chkCardID = CreateDataCheckBox("chkCardID", tblCardID);
			dataPanel.Children.Add(chkCardID);

			tblAccessGroup = new TextBlock { Name = "tblAccessGroup" };
			chkAccessGroup = CreateDataCheckBox("chkAccessGroup", tblAccessGroup);
			dataPanel.Children.Add(chkAccessGroup);

			tblUserInfo = new TextBlock { Name = "tblUserInfo" };
			chkUserInfo = CreateDataCheckBox("chkUserInfo", tblUserInfo);
			dataPanel.Children.Add(chkUserInfo);

			chkSearch = new CheckEdit { Name = "chkSearch" };
			dataPanel.Children.Add(chkSearch);
			groupBox2.Content = dataPanel;
			AddToGrid(GridLHS, groupBox2, 2, 0);

			GridUser = new Grid { Name = "GridUser" };
			gridControl1 = new GridControl { Name = "gridControl1" };
			gridControl1.MouseDown += new MouseButtonEventHandler(gridControl1_MouseDown);
			gridControl1.KeyUp += new KeyEventHandler(gridControl1_KeyUp);
			gridControl1.KeyDown += new KeyEventHandler(gridControl1_KeyDown);
			gridControl1.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(gridControl1_CustomColumnDisplayText);
			gridControl1.CustomColumnSort += new CustomColumnSortEventHandler(gridControl1_CustomColumnSort);

			Select = new GridColumn { Name = "Select" };
			DataTemplate selectTemplate = new DataTemplate();
			FrameworkElementFactory selectFactory = new FrameworkElementFactory(typeof(CheckBox));
			selectFactory.SetBinding(CheckBox.IsCheckedProperty, new System.Windows.Data.Binding("Value") { Mode = System.Windows.Data.BindingMode.TwoWay });
			selectFactory.AddHandler(CheckBox.ClickEvent, new RoutedEventHandler(chkSelect_Click));
			selectTemplate.VisualTree = selectFactory;
			Select.CellTemplate = selectTemplate;
			gridControl1.Columns.Add(Select);

			grcNo = AddColumn("grcNo");
			grcCardNo = AddColumn("grcCardNo");
			grcUserID = AddColumn("grcUserID");
			grcPassword = AddColumn("grcPassword");
			grcGroup = AddColumn("grcGroup");
			grcStartTime = AddColumn("grcStartTime");
			grcEndTime = AddColumn("grcEndTime");
			grcUsername = AddColumn("grcUsername");
			grcSuperAuthorize = AddColumn("grcSuperAuthorize");
			grcName = AddColumn("grcName");
			grcLastName = AddColumn("grcLastName");
			grcSearchMatch = AddColumn("grcSearchMatch");
			GridUser.Children.Add(gridControl1);
			AddToGrid(GridLHS, GridUser, 3, 0);

			grpLog = new System.Windows.Controls.GroupBox { Name = "grpLog" };
			windowsFormsHost2 = new System.Windows.Forms.Integration.WindowsFormsHost { Name = "windowsFormsHost2" };
			grpLog.Content = windowsFormsHost2;
			AddToGrid(GridLHS, grpLog, 4, 0);
			AddToGrid(root, GridLHS, 0, 0);

			GridBottom = new Grid { Name = "GridBottom" };
			GridBottom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			GridBottom.ColumnDefinitions.Add(new ColumnDefinition());
			GridBottom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			GridBottom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			GridBottom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			btnErrorLog = new System.Windows.Controls.Button { Name = "btnErrorLog" };
			btnErrorLog.Click += new RoutedEventHandler(btnErrorLog_Click);
			AddToGrid(GridBottom, btnErrorLog, 0, 0);

			barProgressDevice = new ProgressBarEdit { Name = "barProgressDevice" };
			AddToGrid(GridBottom, barProgressDevice, 0, 1);

			btnAddToScheduler = new System.Windows.Controls.Button { Name = "btnAddToScheduler" };
			btnAddToScheduler.Click += new RoutedEventHandler(btnAddToScheduler_Click);
			AddToGrid(GridBottom, btnAddToScheduler, 0, 2);

			btnDelete = new System.Windows.Controls.Button { Name = "btnDelete" };
			btnDelete.Click += new RoutedEventHandler(btnDelete_Click);
			AddToGrid(GridBottom, btnDelete, 0, 3);

			btnClose = new System.Windows.Controls.Button { Name = "btnClose" };
			btnClose.Click += new RoutedEventHandler(btnClose_Click);
			AddToGrid(GridBottom, btnClose, 0, 4);

			AddToGrid(root, GridBottom, 1, 0);
			Grid.SetColumnSpan(GridBottom, 2);

			Content = root;
		}

		private static void AddToGrid(Grid grid, UIElement element, int row, int column)
		{
			Grid.SetRow(element, row);
			Grid.SetColumn(element, column);
			grid.Children.Add(element);
		}

		private CheckBox CreateDataCheckBox(string name, TextBlock label)
		{
			// All five data boxes share the same handlers, which branch on Name. The name given
			// here must match the strings tested in chkData_Checked, or that box will never tick
			// chkSelectData.
			CheckBox checkBox = new CheckBox { Name = name, Content = label };
			checkBox.Checked += new RoutedEventHandler(chkData_Checked);
			checkBox.Unchecked += new RoutedEventHandler(chkData_Unchecked);
			return checkBox;
		}

		private GridColumn AddColumn(string name)
		{
			GridColumn column = new GridColumn { Name = name };
			gridControl1.Columns.Add(column);
			return column;
		}

		private void chkData_Checked(object a, RoutedEventArgs b)
		{
			String text = String.Empty;
		    try {
		        // Each data box ticks chkSelectData only when the boxes tested in its own branch
		        // are all ticked. chkAccessGroup joins that test only while it is enabled.
		        CheckBox checkBox = (CheckBox) a;
		        text = checkBox.Name;
		        String text2 = text;
		        if (text2 == "chkFingerprint") {
		            if (chkAccessGroup.IsEnabled) {
		                // IsChecked is a bool?, so comparing with true treats null (indeterminate)
		                // the same as unchecked.
		                if (((bool?) chkCardID.IsChecked == (bool?) true) && ((bool?) chkFaceID.IsChecked == (bool?) true) && ((bool?) chkFingerprint.IsChecked == (bool?) true) && ((bool?) chkAccessGroup.IsChecked == (bool?) true))
		                    chkSelectData.IsChecked = true;
		            } else {
		                if (((bool?) chkCardID.IsChecked == (bool?) true) && ((bool?) chkFaceID.IsChecked == (bool?) true) && ((bool?) chkFingerprint.IsChecked == (bool?) true))
		                    chkSelectData.IsChecked = true;
		            }
		        } else if (text2 == "chkFaceID") {
		            if (chkAccessGroup.IsEnabled) {
		                if (((bool?) chkCardID.IsChecked == (bool?) true) && ((bool?) chkFaceID.IsChecked == (bool?) true) && ((bool?) chkUserInfo.IsChecked == (bool?) true) && ((bool?) chkAccessGroup.IsChecked == (bool?) true))
		                    chkSelectData.IsChecked = true;
		            }
		            else {
		                if (((bool?) chkCardID.IsChecked == (bool?) true) && ((bool?) chkFaceID.IsChecked == (bool?) true) && ((bool?) chkUserInfo.IsChecked == (bool?) true))
		                    chkSelectData.IsChecked = true;
		            }
		        } else if (text2 == "chkCardID") {
		            if (chkAccessGroup.IsEnabled) {
		                if (((bool?) chkFingerprint.IsChecked == (bool?) true) && ((bool?) chkFaceID.IsChecked == (bool?) true) && ((bool?) chkUserInfo.IsChecked == (bool?) true) && ((bool?) chkAccessGroup.IsChecked == (bool?) true))
		                    chkSelectData.IsChecked = true;
		            }
		            else {
		                if (((bool?) chkFingerprint.IsChecked == (bool?) true) && ((bool?) chkFaceID.IsChecked == (bool?) true) && ((bool?) chkUserInfo.IsChecked == (bool?) true))
		                    chkSelectData.IsChecked = true;
		            }
		        } else if (text2 == "chkAccessGroup") {
		            if (chkAccessGroup.IsEnabled) {
		                if (((bool?) chkFingerprint.IsChecked == (bool?) true) && ((bool?) chkCardID.IsChecked == (bool?) true) && ((bool?) chkUserInfo.IsChecked == (bool?) true) && ((bool?) chkAccessGroup.IsChecked == (bool?) true))
		                    chkSelectData.IsChecked = true;
		            }
		            else {
		                if (((bool?) chkFingerprint.IsChecked == (bool?) true) && ((bool?) chkCardID.IsChecked == (bool?) true) && ((bool?) chkUserInfo.IsChecked == (bool?) true))
		                    chkSelectData.IsChecked = true;
		            }
		        } else if (text2 == "chkUserInfo") {
		            if (chkAccessGroup.IsEnabled) {
		                if (((bool?) chkFingerprint.IsChecked == (bool?) true) && ((bool?) chkCardID.IsChecked == (bool?) true) && ((bool?) chkFaceID.IsChecked == (bool?) true) && ((bool?) chkUserInfo.IsChecked == (bool?) true))
		                    chkSelectData.IsChecked = true;
		            }
		        }
		    } catch (Exception ex) {
				string msg = ex.ToString();
				clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "Check", "private void chkData_Checked(object sender, RoutedEventArgs e)", msg);
			}
		}

		private void chkData_Unchecked(object a, RoutedEventArgs b)
		{
			try {
				// checkAll is true only while this one change to chkSelectData runs, and is reset
				// straight after, so any later change sees false.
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
		        // Opens the file with whatever program the shell associates with .txt. Any failure
		        // in writing or opening is swallowed without a message.
		        Process.Start(text2);
		    } catch {
		    }
		}

		private void btnAddToScheduler_Click(object a, RoutedEventArgs b)
		{
			// Stops before anything else while MainWindow reports a server configuration change.
			if (MainWindow.IsServerConfigurationChange()) {return;}
			this.Cursor = Cursors.Wait;
		    try {
		        List<string> listDeviceSerialID = GetSelectedDeviceIDs();
		        // Only null is rejected here. The same holds for the user list below.
		        if (listDeviceSerialID == null) {
		            this.Cursor = Cursors.Arrow;
		            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual((string) "Please select target device first."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
		            return;
		        }
		        List<string> listUserCode = GetSelectedUserCodes();
		        if (listUserCode == null) {
		            this.Cursor = Cursors.Arrow;
		            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual((string) "Please select user first."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
		            return;
		        }
		        string sIds = string.Join(",", listDeviceSerialID);
		        List<string> listSerialNo = new List<string>();
		        // With no device IDs the lookup is skipped and OptDevice stays empty. For example,
		        // IDs "3" and "7" are joined as "3,7" and passed in one call, and the serial
		        // numbers that come back are joined again with commas.
		        if (!string.IsNullOrWhiteSpace(sIds))
		            listSerialNo = AppLib.Data.Function.GetListDeviceSerialNoByMultipleDeviceID(sIds);
		        string OptDevice = string.Join(",", listSerialNo);
		        string OptUser = string.Join(",", listUserCode);
		        // Each data kind becomes a 1/0 flag. At least one must be 1, or no scheduler entry
		        // is offered.
		        int OptFp = chkFingerprint.IsChecked == true ? 1 : 0;
		        int OptFace = chkFaceID.IsChecked == true ? 1 : 0;
		        int OptCardNo = chkCardID.IsChecked == true ? 1 : 0;
		        int OptAccess = chkAccessGroup.IsChecked == true ? 1 : 0;
		        int OptUserInfo =  chkUserInfo.IsChecked == true ? 1 : 0;
		        if (OptFp == 0 && OptFace == 0 && OptCardNo == 0 && OptAccess == 0 && OptUserInfo == 0) {
		            this.Cursor = Cursors.Arrow;
		            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual((string) "Select data type to add in scheduler."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
		            return;
		        }

		        objUserScheduler inputObject = new objUserScheduler() {
		            ID = 0,
		            iAction = (Int32) 1,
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
				wUserSchedulerOptions.LoadAddFromWinDevice(inputObject);
				wUserSchedulerOptions.LoadUI(0);
		        // Restores the arrow before the modal dialog opens, so the wait cursor is not
		        // shown over it.
		        this.Cursor = Cursors.Arrow;
		        // The message appears only when the dialog returns true and also reports
		        // ReloadData. Cancelling shows nothing.
		        if (wUserSchedulerOptions.ShowDialog() == (bool?) true && wUserSchedulerOptions.ReloadData) {
		            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual((string) "New scheduler created."), MessageBoxImage.Asterisk);
		        }
		    } catch {
		    }
		    // Also reached after the empty catch, so the cursor is reset even when an exception
		    // occurs.
		    this.Cursor = Cursors.Arrow;
		}

		private void btnClose_Click(object a, RoutedEventArgs b)
		{
			base.Close();
		}

		/// <summary>
		/// System.Timers.Timer raises Elapsed on a thread-pool thread, so this only sets a flag and
		/// touches no UI element.
		/// </summary>
		private void timer_Elapsed(object a, ElapsedEventArgs b)
		{
			timerElapsed = true;
		}

		private void txtSearch_TextChanged(object a, TextChangedEventArgs b)
		{
			try {
				// Search errors are ignored, so typing never raises a message.
				ControlInvoker.SearchText(DeviceTreeView, txtSearch.Text);
			} catch {
				return;
			}
		}

		public bool isAWDMS { get; set; }
	}
}
