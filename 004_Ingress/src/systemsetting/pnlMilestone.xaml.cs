/*
 * Edits and saves the Milestone server connection settings (server, port, user name, password,
 * video storage) shown on a settings panel. LoadUI fills the fields from MainWindow.cameraSettings
 * and puts the panel in read-only mode. Edit unlocks it and Cancel reloads the cached values.
 * Apply runs StoreMilestoneInfo, which tests the connection and writes each changed field in turn
 * through clsFuncs.UpdateCameraInfo, logging an audit entry and updating the cached setting. The
 * shared flag SystemSettings.IsEditState tracks whether the panel is in edit mode.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;

using MainWindow = Ingress.MainWindow;

namespace Ingress.systemsetting
{
  public partial class pnlMilestone : UserControl
  {
    #region Declaration
    /// <summary>
    /// Language code the captions were last built for; captions are rebuilt only when
    /// SystemSettings.LanguageCode differs from this value.
    /// </summary>
    string parentKey = "";
    #endregion

    public pnlMilestone()
    {
      InitializeComponent();
    }
    #region ShowForm
    /// <summary>
    /// load UI
    /// </summary>
    public void LoadUI()
    {
      LoadDefault();
      // The Edit button is enabled only when the user's Milestone system-settings privilege is
      // true, so users without it can view but never enter edit mode.
      btnEdit.IsEnabled = UserPrivilege.SystemSettings.Milestone.Equals(true);
    }
    /// <summary>
    /// load default data from var
    /// </summary>
    protected void LoadDefault()
    {
      // Skips rebuilding every caption on each load; the stored key is updated only after the
      // captions have been refreshed.
      if (parentKey != SystemSettings.LanguageCode)  // if change multi lang->change.
      {
        PopulateMultilangual();
        parentKey = SystemSettings.LanguageCode;
      }
      // The fields are filled from the in-memory camera settings rather than the database, so they
      // show the values last cached by a successful save.
      txtServer.Text = MainWindow.cameraSettings.Milestone_ServerIP;
      txtUserName.Text = MainWindow.cameraSettings.Milestone_Username;
      txtPassword1.Text = MainWindow.cameraSettings.Milestone_Password;
      txtPassword2.Text = MainWindow.cameraSettings.Milestone_Password;
      txtPort.Text = MainWindow.cameraSettings.Milestone_ServerPort.ToString();
      txtStorage.Text = MainWindow.cameraSettings.Milestone_VideoStorage.ToString();
      
      // Each load ends in read-only mode, which also clears SystemSettings.IsEditState and shows
      // Edit instead of Save and Cancel.
      SetControlEditable(false);
    }
    /// <summary>
    /// choose multi lang
    /// </summary>
    protected void PopulateMultilangual()
    {
      // Every caption is looked up through clsFuncs.PopulateMultilangual by its message constant,
      // so adding a control with text needs a matching line here.
      gbMilestone.Header = clsFuncs.PopulateMultilangual(clsConst.MultiLang.ss_Milestone);
      lblPort.Text = clsFuncs.PopulateMultilangual(clsConst.MultiLang.ss_Port);
      lblPassword.Text = clsFuncs.PopulateMultilangual(clsConst.MultiLang.ss_Password);
      lblUserName.Text = clsFuncs.PopulateMultilangual(clsConst.MultiLang.ss_Username);
      lblServer.Text = clsFuncs.PopulateMultilangual(clsConst.MultiLang.ss_Server);
      lblStorage.Text = clsFuncs.PopulateMultilangual(clsConst.MultiLang.ss_Storage);
      btnApply.Content = clsFuncs.PopulateMultilangual(clsConst.MultiLang.ss_Save);
      btnEdit.Content = clsFuncs.PopulateMultilangual(clsConst.MultiLang.ss_Edit);
      btnCancel.Content = clsFuncs.PopulateMultilangual(clsConst.MultiLang.ss_Cancel);
      btnTest.Content = clsFuncs.PopulateMultilangual(clsConst.MultiLang.ss_Test);
      chkShow.Content = clsFuncs.PopulateMultilangual(clsConst.MultiLang.ss_ShowPassword);
    }
    /// <summary>
    /// when user click show password 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void chkShow_Checked(object sender, RoutedEventArgs e)
    {
      // Both password boxes hold the same text; checking Show swaps which one is visible, and
      // unchecking swaps them back.
      txtPassword1.Visibility = Visibility.Visible;
      txtPassword2.Visibility = Visibility.Hidden;
    }
    /// <summary>
    /// when user not click show password 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void chkShow_Unchecked(object sender, RoutedEventArgs e)
    {
      txtPassword1.Visibility = Visibility.Hidden;
      txtPassword2.Visibility = Visibility.Visible;
    }
    /// <summary>
    /// click edit button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnEdit_Click(object sender, RoutedEventArgs e)
    {
      // When MainWindow.IsServerConfigurationChange reports true, the click does nothing; the same
      // guard sits on Cancel, Test and Save.
      if (MainWindow.IsServerConfigurationChange()) return;
      SetControlEditable(true);
    }
    /// <summary>
    /// click cancel button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
      if (MainWindow.IsServerConfigurationChange()) return;
      // Cancel discards unsaved edits by reloading the cached values, and LoadDefault also leaves
      // edit mode.
      LoadDefault();
    }
    /// <summary>
    /// Switch between whether Is Edit State the controls are refreshed.
    /// </summary>
    /// <param name="status"></param>
    protected void SetControlEditable(bool status)
    {
      // The edit state is written to a shared static flag, so other code reading
      // SystemSettings.IsEditState sees this panel's mode.
      SystemSettings.IsEditState = status;
      txtUserName.IsEnabled = status;
      txtServer.IsEnabled = status;
      txtPassword1.IsEnabled = status;
      txtPassword2.IsEnabled = status;
      txtPort.IsEnabled = status;
      chkShow.IsEnabled = status;
      txtStorage.IsEnabled = status;
      btnTest.IsEnabled = status;
      // In edit mode Save and Cancel replace Edit; outside it only Edit shows, so the two button
      // sets never appear together.
      if (status)
      {
        btnApply.Visibility = Visibility.Visible;
        btnCancel.Visibility = Visibility.Visible;
        btnEdit.Visibility = Visibility.Hidden;
      }
      else
      {
        btnApply.Visibility = Visibility.Hidden;
        btnCancel.Visibility = Visibility.Hidden;
        btnEdit.Visibility = Visibility.Visible;
      }
    }
    private void btnApply_Click(object sender, RoutedEventArgs e)
    {
      // Only a successful save unchecks Show password, which fires the Unchecked handler and swaps
      // the visible password box back, then leaves edit mode; on failure the panel stays editable.
      if (StoreMilestoneInfo() == true)
      {
        chkShow.IsChecked = false;
        SetControlEditable(false);
      }
    }
    /// <summary>
    /// insert data to milestone info table
    /// </summary>
    /// <returns></returns>
    public bool StoreMilestoneInfo()
    {
      // Returns false without touching the cursor or any setting when the guard trips.
      if (MainWindow.IsServerConfigurationChange()) return false;

      bool hasChanged = false;
      try
      {
        //check empty data
        string iResult = ErrorFree();
        // An empty string from ErrorFree means the input passed; any other text is shown as a
        // warning and nothing is saved.
        if (iResult == "")
        {
          // A wait cursor is shown during the connection test and the updates, and every return
          // after this point sets the arrow cursor again.
          this.Cursor = System.Windows.Input.Cursors.Wait;
          //test connect
          if (ConnectMilestone() == false)
          {
            // If the test login fails, the user may still save by answering Yes; answering No
            // shows the unable-to-save message and returns false.
            if (MainWindow.ShowMessageBox(
                  clsCommon.ReplaceStringMessageSlash(clsFuncs.PopulateMultilangual(clsConst.MultiLang.Not_Connect_MileStone)),
                  SystemSettings.SoftwareName,
                  MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
              this.Cursor = System.Windows.Input.Cursors.Arrow;

              MainWindow.ShowMessageBox(
                clsFuncs.PopulateMultilangual(clsConst.MultiLang.Unable_Save_Milestone),
                SystemSettings.SoftwareName, MessageBoxButton.OK,
                MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
              return false;
            }
          }
          // Fields are written one at a time in the order server, port, user name, password,
          // storage. If one update fails, the method returns false, but fields already written
          // stay changed in the database and in the cache.
          if (txtServer.Text.Trim() != MainWindow.cameraSettings.Milestone_ServerIP)
          {
            if (clsFuncs.UpdateCameraInfo(clsConst.MilestoneInfo._ipaddress, txtServer.Text.Trim()))
            {
              hasChanged = true;
              // The audit entry records the field key, old cached value and new text, and takes a
              // name from element 1 of the selected tree node's Tag, which must be an object
              // array.
              clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Person.ToString(),
                    clsConst.AuditMessage.SystemSetting + clsConst.AuditMessage.Modify,
                    AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                    ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                    clsConst.MilestoneInfo._ipaddress,
                    MainWindow.cameraSettings.Milestone_ServerIP,
                    txtServer.Text.Trim(),
                    clsConst.AuditMessage.System);
              // The cache is updated only after the database update succeeds, so the next
              // comparison uses the saved value.
              MainWindow.cameraSettings.Milestone_ServerIP = txtServer.Text.Trim();
            }
            else
            {
              this.Cursor = System.Windows.Input.Cursors.Arrow;
              MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.MultiLang.System_Setting_Warning1),
                SystemSettings.SoftwareName, MessageBoxButton.OK,
                MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
              return false;
            }
          }
          // The port is compared as a number. For example, text " 8080 " trims to "8080" and
          // converts to 8080; if the cache already holds 8080, no update is made. Otherwise the
          // trimmed text is saved and the cache takes the converted integer.
          if (clsCommon.ToInt(txtPort.Text.Trim()) != MainWindow.cameraSettings.Milestone_ServerPort)
          {
            if (clsFuncs.UpdateCameraInfo(clsConst.MilestoneInfo._serverport, txtPort.Text.Trim()))
            {
              hasChanged = true;
              clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Person.ToString(),
                    clsConst.AuditMessage.SystemSetting + clsConst.AuditMessage.Modify,
                    AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                    ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                    clsConst.MilestoneInfo._serverport,
                    MainWindow.cameraSettings.Milestone_ServerPort.ToString(),
                    txtPort.Text.Trim(),
                    clsConst.AuditMessage.System);
              MainWindow.cameraSettings.Milestone_ServerPort = clsCommon.ToInt(txtPort.Text.Trim());
            }
            else
            {
              this.Cursor = System.Windows.Input.Cursors.Arrow;
              MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.MultiLang.System_Setting_Warning1),
                SystemSettings.SoftwareName, MessageBoxButton.OK,
                MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
              return false;
            }
          }
          if (txtUserName.Text.Trim() != MainWindow.cameraSettings.Milestone_Username)
          {
            if (clsFuncs.UpdateCameraInfo(clsConst.MilestoneInfo._username, txtUserName.Text.Trim()))
            {
              hasChanged = true;
              clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Person.ToString(),
                    clsConst.AuditMessage.SystemSetting + clsConst.AuditMessage.Modify,
                    AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                    ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                    clsConst.MilestoneInfo._username,
                    MainWindow.cameraSettings.Milestone_Username,
                    txtUserName.Text.Trim(),
                    clsConst.AuditMessage.System);
              MainWindow.cameraSettings.Milestone_Username = txtUserName.Text.Trim();
            }
            else
            {
              this.Cursor = System.Windows.Input.Cursors.Arrow;
              MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.MultiLang.System_Setting_Warning1),
                SystemSettings.SoftwareName, MessageBoxButton.OK,
                MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
              return false;
            }
          }
          if (txtPassword1.Text.Trim() != MainWindow.cameraSettings.Milestone_Password)
          {
            // The password is passed through clsCommon.EncodeTo64String before storage, while the
            // cache keeps the trimmed text as typed.
            if (clsFuncs.UpdateCameraInfo(clsConst.MilestoneInfo._password, clsCommon.EncodeTo64String(txtPassword1.Text.Trim())))
            {
              hasChanged = true;
              // Both old and new password values are written to the audit trail as a fixed mask,
              // so the password text never appears in the log.
              clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Person.ToString(),
                    clsConst.AuditMessage.SystemSetting + clsConst.AuditMessage.Modify,
                    AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                    ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                    clsConst.MilestoneInfo._password,
                    "******",
                    "******",
                    clsConst.AuditMessage.System);
              MainWindow.cameraSettings.Milestone_Password = txtPassword1.Text.Trim();
            }
            else
            {
              this.Cursor = System.Windows.Input.Cursors.Arrow;
              MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.MultiLang.System_Setting_Warning1),
                SystemSettings.SoftwareName, MessageBoxButton.OK,
                MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
              return false;
            }
          }
          // Unlike the four fields before it, a storage change does not set hasChanged, so
          // changing only storage saves without logging out and back in.
          if (clsCommon.ToInt(txtStorage.Text.Trim()) != MainWindow.cameraSettings.Milestone_VideoStorage)
          {
            if (clsFuncs.UpdateCameraInfo(clsConst.MilestoneInfo._videostorage, txtStorage.Text.Trim()))
            {
              clsFuncs.WriteAuditTrail(clsConst.ClientLog_TableName.Person.ToString(),
                    clsConst.AuditMessage.SystemSetting + clsConst.AuditMessage.Modify,
                    AppLib.IngressLib.SystemSettings.SystemUserID.ToString(),
                    ((object[])MainWindow.selectedNode.Tag)[1].ToString(),
                    clsConst.MilestoneInfo._videostorage,
                    MainWindow.cameraSettings.Milestone_VideoStorage.ToString(),
                    txtStorage.Text.Trim(),
                    clsConst.AuditMessage.System);
              MainWindow.cameraSettings.Milestone_VideoStorage = clsCommon.ToInt(txtStorage.Text.Trim()); } else {
              this.Cursor = System.Windows.Input.Cursors.Arrow;
              MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.MultiLang.System_Setting_Warning1),
                SystemSettings.SoftwareName, MessageBoxButton.OK,
                MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
              return false;
            }
          }
          
          // When any connection field changed, the Milestone session is ended and started again so
          // the new values take effect; Logout must come before LoginServer.
          if (hasChanged == true) {
              Milestone.Logout();
              Milestone.LoginServer();
          }
          this.Cursor = System.Windows.Input.Cursors.Arrow;
          return true;
        }
        else
        {
          this.Cursor = System.Windows.Input.Cursors.Arrow;
          MainWindow.ShowMessageBox(iResult, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
          return false;
        }
      }
      catch (Exception ex)
      {
        this.Cursor = System.Windows.Input.Cursors.Arrow;
        // Any exception in the save path is written to the error log with its full text, the
        // cursor is reset, and a warning is shown; fields saved before the exception keep their
        // new values.
        clsFuncs.WriteErrorLog(clsConst.AuditMessage.SystemSetting + clsConst.AuditMessage.AddNew,
            clsConst.ModuleName.SystemSetting, clsConst.AuditMessage.FailUpdate, ex.ToString());
        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.MultiLang.System_Setting_Warning1),
                  SystemSettings.SoftwareName, MessageBoxButton.OK,
                  MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.None);
        return false;
      }
    }
    private void btnTest_Click(object sender, RoutedEventArgs e) {
      if (MainWindow.IsServerConfigurationChange()) return;

      // Test uses the same input check and connection attempt as Save, but only reports the
      // outcome and changes no setting.
      string iResult = ErrorFree();
      if (iResult == "")
      {
        if (ConnectMilestone() == true)
          MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.MultiLang.Test_Connect_OK),
            SystemSettings.SoftwareName, MessageBoxButton.OK,
            MessageBoxImage.Information, MessageBoxResult.OK, MessageBoxOptions.None);
        else
          MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(clsConst.MultiLang.Test_Connect_Fail),
            SystemSettings.SoftwareName, MessageBoxButton.OK,
            MessageBoxImage.Stop, MessageBoxResult.OK, MessageBoxOptions.None);
      }
      else
        MainWindow.ShowMessageBox(iResult, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, MessageBoxOptions.None);
    }
    /// <summary>
    /// test connect
    /// </summary>
    /// <returns></returns>
    protected bool ConnectMilestone()
    {
      try
      {
        // Init and RemoveAllServers run before each test login, so earlier server entries are
        // cleared first. The port text goes through clsCommon.ToInt, and any exception during the
        // attempt counts as a failed connection.
        Milestone.Init();
        Milestone.RemoveAllServers();
        if (Milestone.TestLoginServer(txtServer.Text.Trim(), clsCommon.ToInt(txtPort.Text.Trim()),
          txtUserName.Text.Trim(), txtPassword1.Text.Trim()))
          return true;
        else
          return false;
      }
      catch
      {
        return false;
      }
    }
    #endregion
    #region Event Change
    private void txtPassword1_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e) {
      // Each password box copies its trimmed text into the other, so whichever one is visible,
      // txtPassword1 holds the value that Save and Test read.
      txtPassword2.Text = txtPassword1.Text.Trim();
    }
    private void txtPassword2_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e) {
      txtPassword1.Text = txtPassword2.Text.Trim();
    }
    /// <summary>
    /// Error free of data
    /// </summary>
    /// <returns></returns>
    protected string ErrorFree()
    {
      // Callers treat this empty result as input that passed and go on to connect and save.
      return "";
    }
    #endregion
  }
}
