/*
 * Shows and edits the alarm email template for one event priority. The constructor stores the
 * priority, fills the localized labels, then loads the saved title and message for that priority,
 * using a default title when none is stored. Save passes the edited title and message to the
 * update call, writes audit entries that compare them with the row loaded at open time, and closes
 * with DialogResult true. Cancel closes with false. The DataTable loaded at open is shared by
 * loading and auditing, so the audit's old values are those read when the window opened.
 */
using Ingress.systemsetting;
using System;
using System.Data;
using AppLib.lib;
using AppLib.IngressLib;
using AppLib;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using System.Net;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for wSystem_Alarm_EmailPreview.xaml
    /// </summary>
    public partial class wSystem_Alarm_EmailPreview : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Holds the rows read when the window opened; WriteAuditTrail uses its row count to choose
        /// between an added and an updated entry, and its first row as the old values.
        /// </summary>
        private DataTable dtEventPriorityEmailDetails = new DataTable();
        private string pEventPriority = "";
        public wSystem_Alarm_EmailPreview(string priority)
        {
            // Any exception during setup is swallowed, so the window can still open with some
            // fields left unfilled.
            try
            {
                InitializeComponent();
                Helpers.AppHelper.ApplyTheme(this);
                Title = clsFuncs.PopulateMultilangual("ALARM EMAIL PREVIEW");
                // The priority must be stored before PopulateMultilangual runs, because the event
                // type text embeds it.
                pEventPriority = priority;

                PopulateMultilangual();
                LoadDefault();
            }
            catch
            {
            }
        }

        protected void PopulateMultilangual()
        {
            lblTitle.Text = clsFuncs.PopulateMultilangual("TITLE");
            lblMsg.Text = clsFuncs.PopulateMultilangual("MSG");
            lblAdditionalMsg.Text = clsFuncs.PopulateMultilangual("ADDITIONAL MSG");
            lblDate.Text = clsFuncs.PopulateMultilangual("DATE") + " :";

            string strType = clsFuncs.PopulateMultilangual("TYPE");
            lblEventType.Text = strType + " :";
            // The priority sits in parentheses between the localized "Alarm Priority" and "TYPE"
            // texts, with no space before the type text.
            txtEventType.Text = clsFuncs.PopulateMultilangual("Alarm Priority") + "   (" + pEventPriority + ")" + strType;

            string strDoorName = clsFuncs.PopulateMultilangual("Door name");
            lblDoorName.Text = strDoorName + " :";
            // The door name shows only as its localized label in angle brackets, not as a real
            // door.
            txtDoorName.Text = "< " + strDoorName + " >";

            btnSave.Content = clsFuncs.PopulateMultilangual("Save");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Cancel");



        }
        protected void LoadDefault()
        {
            txtDate.Text = clsCommon.GetCurrentDateTime();
            // Only the first returned row is read below; any further rows are ignored.
            dtEventPriorityEmailDetails = clsFuncs.GetSystemEventPriorityEmailDetails(pEventPriority);
            if (dtEventPriorityEmailDetails.Rows.Count > 0)
            {
                // An empty stored title falls back to a default that holds the priority, so
                // priority "3" gives "PROMPT ATTENTION REQUIRED:  3".
                if (dtEventPriorityEmailDetails.Rows[0]["EMAIL_TITLE"].ToString() != "")
                    txtTitle.Text = dtEventPriorityEmailDetails.Rows[0]["EMAIL_TITLE"].ToString();
                else
                    txtTitle.Text = "PROMPT ATTENTION REQUIRED:  " + pEventPriority;

                if (dtEventPriorityEmailDetails.Rows[0]["EMAIL_MSG"].ToString() != "")
                {
                    // The stored message is decoded from HTML entities before it is shown for
                    // editing.
                    txtMsg.Text = WebUtility.HtmlDecode(dtEventPriorityEmailDetails.Rows[0]["EMAIL_MSG"].ToString());
                }
                else
                {
                    txtMsg.Text = "";
                }
            }
            else
            {
                txtTitle.Text = "PROMPT ATTENTION REQUIRED:  " + pEventPriority;
                txtMsg.Text = "";
            }
        }

        #region Main Button
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Save stops silently, with nothing stored and the window left open, when
            // IsServerConfigurationChange returns true.
            if (MainWindow.IsServerConfigurationChange())
            {
                return;
            }
            StoreEmailDetailsInfo();
        }

        protected void StoreEmailDetailsInfo()
        {
            try
            {
                // On success the audit is written before the message box, and the window then
                // closes; on false the window stays open with the edits kept.
                if (clsFuncs.UpdateSystemEventPriorityEmailDetails(pEventPriority, txtTitle.Text, txtMsg.Text))
                {
                    WriteAuditTrail();
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Email Template Updated"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
                    this.DialogResult = true;
                    this.Close();
                }
                else
                {
                    MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Not saved. An error has occurred"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);

                }
            }
            catch
            {
                // An exception from the update, the audit or the message box ends here; the error
                // is shown and the window stays open.
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual("Unable to save. An error has occurred"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }

        }
        protected void WriteAuditTrail()
        {

            // With no row loaded at open, the template counts as new: each entry is logged as
            // added with an empty old value. Otherwise the loaded title and message become the old
            // values. Each branch writes one entry for the title, flagged "True", and one for the
            // message, flagged "False".
            if (dtEventPriorityEmailDetails.Rows.Count == 0)
            {
                // The node name is the second element of MainWindow.selectedNode.Tag, read as an
                // object array.
                clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.System_NotifPriorityEmail.ToString(),
                    "Event Priority Notification, Added", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                    (MainWindow.selectedNode.Tag as object[])[1].ToString(), "Email Notification Info", "  " + pEventPriority,
                    "", "", txtTitle.Text.Trim(), "True");
                clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.System_NotifPriorityEmail.ToString(),
                   "Event Priority Notification, Added", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                   (MainWindow.selectedNode.Tag as object[])[1].ToString(), "Email Notification Info", "  " + pEventPriority,
                   "", "", txtMsg.Text.Trim(), "False");

            }
            else
            {
                clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.System_NotifPriorityEmail.ToString(),
                   "Failed Access Alarm, Updated", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                   (MainWindow.selectedNode.Tag as object[])[1].ToString(), "Email Notification Info", "  " + pEventPriority,
                   "", dtEventPriorityEmailDetails.Rows[0]["EMAIL_TITLE"].ToString(),
                   txtTitle.Text.Trim(), "True");
                clsFuncs.WriteAuditTrail_WithChildNoHyphen(clsConst.ClientLog_TableName.System_NotifPriorityEmail.ToString(),
                   "Failed Access Alarm, Updated", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(),
                   (MainWindow.selectedNode.Tag as object[])[1].ToString(), "Email Notification Info", "  " + pEventPriority,
                   "", dtEventPriorityEmailDetails.Rows[0]["EMAIL_MSG"].ToString(), txtMsg.Text.Trim(), "False");

            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel discards the edits and stores nothing.
            this.DialogResult = false;
            this.Close();
        }
        #endregion


    }
}
