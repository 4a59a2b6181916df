/*
 * Handles the database connection part of the settings panel and fills the panel's captions with
 * translated text. Edit, Cancel and Apply switch edit mode through SetControlEditable, which also
 * sets the global SystemSettings.IsEditState flag. Test and Apply both check the password with
 * ErrorFree, then build a connection string from the text boxes and probe it with ConnectDB.
 * StoreDBInfo sends a changed string, encrypted, through the client to the server. Most actions
 * first return early when MainWindow.IsServerConfigurationChange() is true. GenerateTreeView
 * builds the panel's tree, and the tree node's Tag is later read for the audit trail.
 */
using AppLib;
using AppLib.core;
using AppLib.Data;
using AppLib.IngressLib;
using AppLib.lib;
using DevExpress.Xpf.Carousel;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Ingress.systemsetting
{
	/// <summary>
	/// Interaction logic for pnlDatabase.xaml
	/// </summary>
	public partial class pnlDatabase : UserControl
	{
		protected void PopulateMultilangual()
		{
			try
			{
				// PadLeft(200) pads to a total width of 200 with leading spaces, so "Information"
				// (11 characters) gets 189 spaces in front.
				this.tabInformation.Header = clsFuncs.PopulateMultilangual("Information").PadLeft(200);
				this.tabInitialization.Header = clsFuncs.PopulateMultilangual("Initialization").PadLeft(200);
				this.tabCleaning.Header = clsFuncs.PopulateMultilangual("Cleaning").PadLeft(200);
				this.tabManagement.Header = clsFuncs.PopulateMultilangual("Management").PadLeft(200);

				this.gbDBInfo.Header = clsFuncs.PopulateMultilangual("DB Info");
				this.gbDBInitialization.Header = clsFuncs.PopulateMultilangual("DB Initialization");
				this.gbDBManagement.Header = clsFuncs.PopulateMultilangual("DB Management");
				this.gbDataCleaning.Header = clsFuncs.PopulateMultilangual("Data Cleaning");

				this.lblPort.Text = clsFuncs.PopulateMultilangual("Port No");
				this.lblPassword.Text = clsFuncs.PopulateMultilangual("Password");
				this.lblUserName.Text = clsFuncs.PopulateMultilangual("User Name");
				this.lblServer.Text = clsFuncs.PopulateMultilangual("Server");
				this.btnApply.Content = clsLanguage.Label_Apply;
				this.btnEdit.Content = clsLanguage.Label_Edit;
				this.btnCancel.Content = clsLanguage.Label_Cancel;

				this.btnTest.Content = clsFuncs.PopulateMultilangual("Test");
				this.chkShow.Content = clsFuncs.PopulateMultilangual("Show Password");

				//Backup
				if (IsDefault)
					this.lblDBBackupPath.Text = clsFuncs.PopulateMultilangual("DB Backup Path");
				else
					this.lblDBBackupPath.Text = clsFuncs.PopulateMultilangual("db backup path");

				this.btnBackupBrowse.Content = clsFuncs.PopulateMultilangual("Browse");
				this.btnBackup.Content = clsFuncs.PopulateMultilangual("Backup");
				this.btnBackupDump.Content = clsFuncs.PopulateMultilangual("Nightly DB Dump");

				//Restore
				this.lblDBRestorePath.Text = clsFuncs.PopulateMultilangual("DB Restore Path");
				this.btnRestoreBrowse.Content = clsFuncs.PopulateMultilangual("Browse");
				this.btnRestore.Content = clsFuncs.PopulateMultilangual("Restore");

				//Initialize DB
				this.btnInitilize.Content = clsFuncs.PopulateMultilangual("Initialize Database");
				this.chkAbortOnError.Content = clsFuncs.PopulateMultilangual("Abort on error");

				this.btnBackupOpt.Content = clsFuncs.PopulateMultilangual("Backup Options");

				//Database MDB Clean
				this.btnMdbCR.Content = clsFuncs.PopulateMultilangual("MDB Clear & Reindex");

				//Diagnostic
				this.btnDiagnostic.Content = clsFuncs.PopulateMultilangual("Diagnostic");

				this.lNoteBackupTimer.Text = clsFuncs.PopulateMultilangual("Backup is automatically executed at start time below.");
				this.lDaysAt.Text = clsFuncs.PopulateMultilangual("Days at :");
				this.lStartOn.Text = clsFuncs.PopulateMultilangual("start on :");

				//Update Database
				this.lblDbServerVersion.Text = clsFuncs.PopulateMultilangual("Server version        :");
				// The version suffix is added after translation, so it always stays in English.
				this.btnUpdateDatabase.Content = clsFuncs.PopulateMultilangual("Update Database") + " to v1.0";

				this.lblAttnSheet.Text = clsFuncs.PopulateMultilangual("Attn Sheet");
				this.lblAdtDta.Text = clsFuncs.PopulateMultilangual("Audit Data");
				this.lblAdtTrail.Text = clsFuncs.PopulateMultilangual("Audit Trail");
				this.lblRstrClndr.Text = clsFuncs.PopulateMultilangual("Rstr Clndr");
				this.lblErrLog.Text = clsFuncs.PopulateMultilangual("Error Log");
				this.lblDeviceLog.Text = clsFuncs.PopulateMultilangual("Devices Log");
				this.lblVMS.Text = clsFuncs.PopulateMultilangual("VMS");
				this.lblExecTime.Text = clsFuncs.PopulateMultilangual("Execute at");

				//Tools
				this.btnCleanApply.Content = clsLanguage.Label_Apply;
				this.btnCleanCancel.Content = clsLanguage.Label_Cancel;
				this.btnCleanEdit.Content = clsLanguage.Label_Edit;

				//Label
				this.lable1.Content = clsFuncs.PopulateMultilangual("days(s)");
				this.lable2.Content = clsFuncs.PopulateMultilangual("days(s)");
				this.lable3.Content = clsFuncs.PopulateMultilangual("days(s)");
				this.lable4.Content = clsFuncs.PopulateMultilangual("days(s)");
				this.lable5.Content = clsFuncs.PopulateMultilangual("days(s)");
				this.lable6.Content = clsFuncs.PopulateMultilangual("days(s)");
				this.lable7.Content = clsFuncs.PopulateMultilangual("days(s)");
			}
			catch (Exception ex)
			{
				// Any exception ends the method at once, so captions after the failing one keep
				// their XAML text.
				clsFuncs.WriteErrorLog("mldDataBase", "PopulateMultilangual", "0", ex.ToString());
			}
		}

		#region Event
		private void chkShow_Checked(object sender, RoutedEventArgs e)
		{
			// txtPassword1 is shown while checked and txtPassword2 otherwise; the EditValueChanged
			// handlers keep both boxes holding the same value.
			this.txtPassword1.Visibility = Visibility.Visible;
			this.txtPassword2.Visibility = Visibility.Hidden;
		}

		private void chkShow_Unchecked(object sender, RoutedEventArgs e)
		{
			this.txtPassword1.Visibility = Visibility.Hidden;
			this.txtPassword2.Visibility = Visibility.Visible;
		}

		private void btnEdit_Click(object sender, RoutedEventArgs e)
		{
			// When this guard returns true, the click does nothing and the panel stays read-only.
			if (MainWindow.IsServerConfigurationChange())
				return;

			SetControlEditable(true);
		}

		
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange())
				return;

			SetControlEditable(false);

			// Reloading throws away whatever was typed during the edit session.
			this.LoadConnectionString(); //reload connection string
		}

		/// <summary>
		/// User Control
		/// </summary>
		protected void SetControlEditable(bool status)
		{
			try
			{
				// Global flag, set before the controls change, so other code sees the edit state
				// even if a later step throws.
				SystemSettings.IsEditState = status;
				txtUserName.IsEnabled = status;
				txtServer.IsEnabled = status;
				txtPassword1.IsEnabled = status;
				txtPassword2.IsEnabled = status;
				txtPort.IsEnabled = status;
				chkShow.IsEnabled = status;
				btnTest.IsEnabled = status;
				// Apply and Cancel are shown only while editing, and Edit only while not, so the
				// two button sets never show together.
				if (status)
				{
					this.btnApply.Visibility = Visibility.Visible;
					this.btnCancel.Visibility = Visibility.Visible;
					this.btnEdit.Visibility = Visibility.Hidden;
				}
				else
				{
					this.btnApply.Visibility = Visibility.Hidden;
					this.btnCancel.Visibility = Visibility.Hidden;
					this.btnEdit.Visibility = Visibility.Visible;
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Edit mode ends whatever StoreDBInfo returns. After a refused or failed save the typed
		/// values stay in the now disabled boxes until Cancel or a reload.
		/// </summary>
		private void btnApply_Click(object sender, RoutedEventArgs e)
		{
			StoreDBInfo();
			SetControlEditable(false);
		}

		/// <summary>
		/// Returns true when the new settings were sent or nothing changed. It returns false on the
		/// guard, failed validation, a declined prompt, a client error or an exception, and each
		/// path shows its own message.
		/// </summary>
		public bool StoreDBInfo()
		{
			if (MainWindow.IsServerConfigurationChange())
				return false;

			try
			{
				string sError = ErrorFree();
				if (sError == "")
				{
					this.Cursor = System.Windows.Input.Cursors.Wait;

					// A failed connection does not stop the save by itself. Answering Yes to the
					// prompt goes on to store the unreachable settings.
					if (ConnectDB() == false)
					{
						if (MainWindow.ShowMessageBox(clsCommon.ReplaceStringMessageSlash(clsFuncs.PopulateMultilangual("Not Connected to Database!!! <p> Are you sure to store into Task Setting?")), SystemSettings.SoftwareName, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
						{
							this.Cursor = System.Windows.Input.Cursors.Arrow;
							MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Database Connection Not Stored."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
							return false;
						}
					}

					// Same format as in ConnectDB, so the probe and the stored value match. For
					// example, server "db1", user "u", password "p" and port "5432" give "Data
					// Source=db1;Initial Catalog=" + Application_DBName + ";User
					// ID=u;Password=p;Port=5432;".
					string locConnectionString = "Data Source=" + txtServer.Text.Trim() +
											";Initial Catalog=" + clsConst.Application_DBName +
											";User ID=" + txtUserName.Text.Trim() +
											";Password=" + txtPassword1.Text.Trim() +
											";Port=" + txtPort.Text.Trim() + ";";
					// Both strings are trimmed and upper-cased before comparing, so a change only
					// in letter case counts as unchanged. Then nothing is sent and the method
					// returns true.
					if (locConnectionString.Trim().ToUpper() != SystemSettings.ConnectionString.Trim().ToUpper())
					{
						// The encrypted string goes to Client_ChangeServerDB, which returns either
						// a command to forward or clsConst.Client_Err.
						string encryptconnstring = AppLib.core.DatabaseManagement.Encrypt(locConnectionString);
						string returnstring = AppLib.core.Client.Client_ChangeServerDB(encryptconnstring);
						if (returnstring != clsConst.Client_Err)
						{
							MainWindow.SendCommandToServer(returnstring);
							// Reads index 1 of the selected node's Tag array. For the node built
							// in GenerateTreeView, that is systemsetting_Storage_ID. A Tag that is
							// not an object[] throws here, after the command has already been
							// sent.
							clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.TNTask.ToString(), "Edit TNTask", AppLib.IngressLib.SystemSettings.SystemUserID.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "", "", "", "Edit TNTask data");
							this.Cursor = System.Windows.Input.Cursors.Arrow;
							MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Database config has been updated and applied."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
							return true;
						}
						else
						{
							this.Cursor = System.Windows.Input.Cursors.Arrow;
							MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Failed to update Database server setting."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
							return false;
						}
					}
					// Reached only when the string is unchanged. The Wait cursor is reset on every
					// exit path, including the catch.
					this.Cursor = System.Windows.Input.Cursors.Arrow;
					return true;
				}
				else
				{
					this.Cursor = System.Windows.Input.Cursors.Arrow;
					MainWindow.ShowMessageBox(sError, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
					return false;
				}
			}
			catch (Exception ex)
			{
				this.Cursor = System.Windows.Input.Cursors.Arrow;
				clsFuncs.WriteErrorLog("StoreDBInfo", "storeDBInfo", "0", ex.ToString());
				MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Can't store into database."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
				return false;
			}
		}

		private void btnTest_Click(object sender, RoutedEventArgs e)
		{
			if (MainWindow.IsServerConfigurationChange())
				return;

			// Runs the same validation and probe as StoreDBInfo but never stores anything.
			string sError = ErrorFree();
			if (sError == "")
			{
				if (ConnectDB() == true)
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Connected to the Database Successfully."), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
				}
				else
				{
					MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Can't connect to the Database"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
			else
			{
				MainWindow.ShowMessageBox(sError, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}
		protected bool ConnectDB()
		{
			try
			{
				// Built from the current box contents, so Test checks unsaved edits, not
				// SystemSettings.ConnectionString.
				string locConnectionString = "Data Source=" + txtServer.Text.Trim() +
										";Initial Catalog=" + clsConst.Application_DBName +
										";User ID=" + txtUserName.Text.Trim() +
										";Password=" + txtPassword1.Text.Trim() +
										";Port=" + txtPort.Text.Trim() + ";";

				if (AppLib.core.DatabaseManagement.IsConnectionValid_ConnectionString(locConnectionString) == true)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				// Any exception, for example from a malformed string, is reported as a failed
				// connection.
				return false;
			}
		}
		private void txtPassword1_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			// Each handler copies the trimmed value across, so leading and trailing spaces end up
			// removed from both boxes.
			this.txtPassword2.Text = this.txtPassword1.Text.Trim();
		}

		private void txtPassword2_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			this.txtPassword1.Text = this.txtPassword2.Text.Trim();
		}
		protected string ErrorFree()
		{
			// An empty result means the input is valid. Otherwise the messages are joined with
			// "<p>" markers, and both checks can add one.
			string sError = "";

			//Check empty password
			if ((this.txtPassword1.Text.Trim() == "") || (this.txtPassword2.Text.Trim() == ""))
			{
				sError = sError + clsFuncs.PopulateMultilangual("Password is empty. <p>");
			}

			//Check Special Chararter
			if (clsCommon.IsContainSpecialChar(this.txtPassword1.Text.Trim()) ||
				clsCommon.IsContainSpecialChar(this.txtPassword2.Text.Trim()))
			{
				// The doubled backslash in the source yields a single backslash in the message
				// text.
				sError = sError + clsFuncs.PopulateMultilangual("Password value shouldn't contain any special character like these \\/|&%&*#$`:'<>?+=~,<p>");
			}

			return sError;
		}
		#endregion
		//Generate TreeView
		#region Generate TreeView
		protected void GenerateTreeView()
		{
			string lblTNTask = string.Empty;
			try
			{
				// The tree is cleared first, so calling this again rebuilds it rather than adding
				// duplicates.
				treeView.Items.Clear();

				// When the count setting is on, StringDisplay combines the label with
				// clsConst.TNTask_tbl; otherwise only the translated label is used.
				lblTNTask = SystemSettings.IsDisplayCountTreeView
					? Function.StringDisplay(clsFuncs.PopulateMultilangual("TNTask"), clsConst.TNTask_tbl)
					: clsFuncs.PopulateMultilangual("TNTask");


				TreeViewItem TNTaskTreeView = new TreeViewItem();
				TNTaskTreeView.Header = Ingress.Classes.TreeViewControlHelper.CreateCheckHeader(lblTNTask, chk_Click);
				// Index 1 of this array is what StoreDBInfo writes to the audit trail when this
				// node is selected.
				TNTaskTreeView.Tag = new object[] { clsConst.TNTask_tbl, clsConst.systemsetting_Storage_ID };
				TNTaskTreeView.ItemContainerStyle = this.FindResource("TreeViewNoExpandButtonandDisableCheckBox") as Style;
				TNTaskTreeView.IsExpanded = true;

				// The number passed with each child is separate from its display position: the
				// children appear in call order.
				AddChildItem(TNTaskTreeView, 1, clsFuncs.PopulateMultilangual("Always"));
				AddChildItem(TNTaskTreeView, 3, clsFuncs.PopulateMultilangual("Monday"));
				AddChildItem(TNTaskTreeView, 2, clsFuncs.PopulateMultilangual("Tuesday"));
				AddChildItem(TNTaskTreeView, 4, clsFuncs.PopulateMultilangual("Wednesday"));
				AddChildItem(TNTaskTreeView, 5, clsFuncs.PopulateMultilangual("Thursday"));
				AddChildItem(TNTaskTreeView, 7, clsFuncs.PopulateMultilangual("Friday"));

				// The root container style is set before the node is added, so the new item picks
				// it up.
				this.treeView.ItemContainerStyle = this.FindResource("TreeViewItemContent") as Style;
				treeView.Items.Add(TNTaskTreeView);
			}
			catch (Exception ex)
			{
				clsFuncs.WriteErrorLog("pnlDatabase", "GenerateTreeView", "0", ex.ToString());
			}
		}
		#endregion
	}
}
