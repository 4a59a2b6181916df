/*
 * Handles in-place renaming of attendance templates shown in a tree, and selects a template's node
 * from its group and root key. EditTemplate(true) swaps a node header's label for an edit box and
 * hooks txt_LostFocus. Losing focus, or calling EditTemplate(false), checks the typed name, and
 * RenameTemplate then writes it to the database, logs the change and updates the name held in the
 * node's Tag. The shared isRenaming flag is set while an edit box is open and cleared at the start
 * of every commit or cancel, so txt_LostFocus commits only while an edit is open. Each node's Tag
 * is an object array whose element 1 holds the name and element 3 the root key.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;

using AppLib.IngressLib;
using System.Windows.Threading;
using System.ServiceModel;
using Newtonsoft.Json.Linq;
using DevExpress.Xpf.Grid;
using System.Windows.Input;
using System.IO.Compression;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using AppLib.lib;
using AppLib;

namespace Ingress.Attendance
{
    public partial class winTemplate : DevExpress.Xpf.Core.DXWindow
    {
        #region TreeView Module

        /// <summary>
        /// Selects the template node for a group under the top-level tree item that matches the
        /// root key, passing the group number to SelectTemplateNode as text. Several keys share one
        /// item: "ssRoot", "rusRoot", "bubRoot", "grRoot", "lwrRoot" and "lstRoot" all go to item
        /// 2. Keys not listed select nothing, and any exception is only written to the error log.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

        public void StoreAttendanceDetailsCallPanel(int iGroup, string sTreeNode)
        {
            try
            {
                // Runs before the lookups below, which index TemplateTreeView.Items directly, so
                // an index past the end throws and is only logged by the catch block.
                CallTreeView(false, 0);

                switch (sTreeNode)
                {
                    case "cwrRoot":

                        SelectTemplateNode((TreeViewItem)TemplateTreeView.Items[0], iGroup.ToString());

                        break;

                    case "twRoot":

                        SelectTemplateNode((TreeViewItem)TemplateTreeView.Items[1], iGroup.ToString());

                        break;

                    case "ssRoot":
                    case "rusRoot":

                        SelectTemplateNode((TreeViewItem)TemplateTreeView.Items[2], iGroup.ToString());

                        break;

                    case "flaRoot":

                        SelectTemplateNode((TreeViewItem)TemplateTreeView.Items[3], iGroup.ToString());

                        break;

                    case "gaRoot":

                        SelectTemplateNode((TreeViewItem)TemplateTreeView.Items[4], iGroup.ToString());

                        break;

                    case "naRoot":

                        // The item used for "naRoot" depends on SystemSettings.CountryName:
                        // Singapore uses item 2, Hong Kong uses item 5, and any other country
                        // selects nothing.
                        if (SystemSettings.CountryName == "Singapore") SelectTemplateNode((TreeViewItem)TemplateTreeView.Items[2], iGroup.ToString());
                        else if (SystemSettings.CountryName == "Hong Kong") SelectTemplateNode((TreeViewItem)TemplateTreeView.Items[5], iGroup.ToString());

                        break;

                    case "budRoot":

                        SelectTemplateNode((TreeViewItem)TemplateTreeView.Items[6], iGroup.ToString());

                        break;

                    case "bubRoot":
                    case "grRoot":
                    case "lwrRoot":
                    case "lstRoot":
                        {
                            SelectTemplateNode((TreeViewItem)TemplateTreeView.Items[2], iGroup.ToString());
                        }break;
                    case "babRoot":
                    case "lbrRoot":
                        {
                            SelectTemplateNode((TreeViewItem)TemplateTreeView.Items[3], iGroup.ToString());
                        }break;
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SystemSettings.EventCollection.Method_CallTMSView, "StoreAttendanceDetailsCallPanel(iGroup, sTreeNode)", ex.ToString());
            }
        }

        /// <summary>
        /// Opens an in-place rename of mySelectedItem when a is true, and commits it when a is
        /// false. Nodes whose Tag[0] is "TR" are skipped, as are nodes whose root key needs an edit
        /// privilege the user lacks. Keys outside the switch pass with no check. Only headers built
        /// as a StackPanel holding a "TemplateEdit" TextBox and a "TemplateName" TextBlock are
        /// handled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        
        private void EditTemplate(bool a)
        {
            try
            {
                if (mySelectedItem != null && mySelectedItem != null)
                {
                    if (((object[])mySelectedItem.Tag)[0].ToString() == "TR")
                    {
                        return;
                    }
                    else
                    {
                        // The privilege gate applies both when a rename opens and when it commits,
                        // so a user without the right can neither start nor save one.
                        switch (((object[])mySelectedItem.Tag)[3].ToString())
                        {
                            case "cwrRoot":

                                if (UserPrivilege.Attendance.TemplateConfiguration_TemplateDetails_Edit == false) return;

                                break;

                            case "twRoot":

                                if (UserPrivilege.Attendance.TemplateConfiguration_TemplateSummary_Edit == false) return;

                                break;

                            case "ssRoot":
                            case "rusRoot":
                            case "bubRoot":
                            case "grRoot":
                            case "gaRoot":
                            case "naRoot":
                            case "budRoot":
                            case "lwrRoot":
                            case "lstRoot":
                            case "babRoot":
                            case "lbrRoot":

                                if (UserPrivilege.Attendance.TemplateConfiguration_Payroll_Edit == false) return;

                                break;

                            // "flaRoot" is checked against the same payroll edit right as the keys
                            // above.
                            case "flaRoot":

                                if (UserPrivilege.Attendance.TemplateConfiguration_Payroll_Edit == false) return;

                                break;
                        }

                        if (mySelectedItem.Header is StackPanel)
                        {
                            StackPanel e = mySelectedItem.Header as StackPanel;

                            TextBox txt = LogicalTreeHelper.FindLogicalNode(e, "TemplateEdit") as TextBox;

                            TextBlock txtb = LogicalTreeHelper.FindLogicalNode(e, "TemplateName") as TextBlock;

                            if (a == true)
                            {
                                // Set before the box is shown so that the LostFocus handler
                                // attached below commits the rename when focus leaves.
                                isRenaming = true;

                                txt.Visibility = Visibility.Visible;

                                txtb.Visibility = Visibility.Collapsed;

                                txt.SelectAll();

                                // Focus is requested through the dispatcher at Input priority, so
                                // it runs after this handler returns and the box has become
                                // visible. A collapsed TextBox cannot take keyboard focus.
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() => 
                                {
                                    if (txt.IsKeyboardFocused == false)
                                    {
                                        Keyboard.Focus(txt);

                                        if (txt.IsKeyboardFocused == true) return;
                                    }
                                }));

                                // Removing the handler before adding it keeps one subscription, so
                                // repeated renames of the same node do not run txt_LostFocus
                                // several times for one focus loss.
                                txt.LostFocus -= txt_LostFocus;

                                txt.LostFocus += txt_LostFocus;
                            }
                            else
                            {
                                // Cleared first, so focus changes caused by the message boxes or
                                // by hiding the box below do not re-enter this method through
                                // txt_LostFocus.
                                isRenaming = false;

                                // The stored name is kept so that it can be restored if the typed
                                // name is rejected.
                                string sTemp = ((object[])mySelectedItem.Tag)[1].ToString();

                                // Example: "  " trims to length 0 and is rejected. " Night " is
                                // checked as "Night", but RenameTemplate receives the untrimmed
                                // text.
                                if (txt.Text.Trim().Length > 0)
                                {
                                    if (IsNewTemplateName(mySelectedItem, txt.Text.Trim()) == true)
                                    {
                                        RenameTemplate(txt.Text);

                                        // Label and box are refreshed from Tag[1] rather than from
                                        // the typed text. RenameTemplate sets Tag[1] only after a
                                        // successful save, so a failed or unchanged save shows the
                                        // old name again.
                                        txtb.Text = ((object[])mySelectedItem.Tag)[1].ToString().Trim();

                                        txt.Text = ((object[])mySelectedItem.Tag)[1].ToString();
                                    }
                                    else
                                    {
                                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Template name already exists, please provide another name."),
                                                                  SystemSettings.SoftwareName,
                                                                  MessageBoxButton.OK,
                                                                  MessageBoxImage.Asterisk);

                                        txtb.Text = sTemp;

                                        txt.Text = sTemp;
                                    }
                                }
                                else
                                {
                                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Template name cannot be empty string.  Template name not modify."),
                                                              SystemSettings.SoftwareName,
                                                              MessageBoxButton.OK,
                                                              MessageBoxImage.Asterisk);

                                    txtb.Text = sTemp;

                                    txt.Text = sTemp;
                                }

                                // Whatever the outcome, the edit box closes, the label returns and
                                // focus goes back to the tree item.
                                txt.Visibility = Visibility.Collapsed;

                                txtb.Visibility = Visibility.Visible;

                                mySelectedItem.Focus();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Client", "WFM_WPF_Interface_Attendance_MasterData.winTemplate", "EditTemplate(bool)", ex.ToString());
            }
        }

        /// <summary>
        /// Abandons an in-place rename, restoring the label and edit box to the name stored in
        /// Tag[1] with nothing saved. Unlike EditTemplate, it works on MainWindow.selectedNode but
        /// then focuses mySelectedItem.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        
        private void CancelEditTemplate()
        {
            string sTemplateName = string.Empty;

            try
            {
                if (MainWindow.selectedNode != null && MainWindow.selectedNode != null)
                {
                    if (((object[])MainWindow.selectedNode.Tag)[0].ToString() == "TR")
                    {
                        return;
                    }
                    else
                    {
                        if (MainWindow.selectedNode.Header is StackPanel)
                        {
                            StackPanel e = MainWindow.selectedNode.Header as StackPanel;

                            TextBox txt = LogicalTreeHelper.FindLogicalNode(e, "TemplateEdit") as TextBox;

                            TextBlock txtb = LogicalTreeHelper.FindLogicalNode(e, "TemplateName") as TextBlock;

                            // Cleared before the box is collapsed, so a LostFocus raised by hiding
                            // it does nothing in txt_LostFocus and the typed name is not
                            // committed.
                            isRenaming = false;

                            txt.Visibility = Visibility.Collapsed;

                            txtb.Visibility = Visibility.Visible;

                            // Tag[1] still holds the last saved name, because nothing on the
                            // cancel path writes to it.
                            sTemplateName = ((object[])MainWindow.selectedNode.Tag)[1].ToString();

                            txt.Text = sTemplateName;

                            txtb.Text = sTemplateName;

                            mySelectedItem.Focus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, SystemSettings.EventCollection.Method_Rename, "CancelEditTemplate()", ex.ToString());
            }
        }

        /// <summary>
        /// Saves a new name for the template identified by iSelectedTemplateID and records the
        /// change in the attendance log. The root key in Tag[3] picks both the field description
        /// passed to the update and the panel name used in the log, and "lwrRoot" and "lstRoot"
        /// share one field description. A key outside the switch leaves both strings empty, and
        /// they still go to the update. Tag[1] changes and the details panel reloads only when the
        /// update returns true; otherwise nothing changes, and exceptions are only logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        
        protected void RenameTemplate(string sName)
        {
            string sModuleHeader = string.Empty;

            string sFieldDesc_UsedByMethod_DashboardViewer = string.Empty;

            string sOldValue = string.Empty;

            string sNewValue = string.Empty;

            // Called before the try and before the unchanged-name check, so it runs on every call,
            // including calls that return early.
            MainWindow.ShowTreeNodeBarItem();

            try
            {
                sOldValue = ((object[])mySelectedItem.Tag)[1].ToString();

                sNewValue = sName;

                // An identical name causes no write and no log entry. The comparison is exact and
                // case-sensitive, so changing "night" to "Night" is still saved.
                if (sOldValue == sNewValue) return;

                switch (((object[])mySelectedItem.Tag)[3].ToString())
                {
                    case "cwrRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_TemplateDetails";

                        sModuleHeader = "Attendance-Template Details Panel";

                        break;

                    case "twRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_TemplateSummary";

                        sModuleHeader = "Attendance-Template Summary Panel";

                        break;

                    case "ssRoot":
                    case "rusRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_TemplatePayroll";

                        sModuleHeader = "Attendance-Template Payroll Panel";

                        break;

                    case "bubRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_BasicUrgentDuty";

                        sModuleHeader = "Attendance-Payroll-Basic Urgent Duty Panel";

                        break;

                    case "grRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_GraveyardShift";

                        sModuleHeader = "Attendance-Payroll-Graveyard Shift Panel";

                        break;

                    case "gaRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_GrossAddition";

                        sModuleHeader = "Attendance-Payroll-Gross Addition Panel";

                        break;

                    case "naRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_NettAddition";

                        sModuleHeader = "Attendance-Payroll-Nett Addition Panel";

                        break;

                    case "budRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_BasicUnpaidDays";

                        sModuleHeader = "Attendance-Payroll-Basic Unpaid Days Panel";

                        break;

                    case "lwrRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_PublicHoliday";

                        sModuleHeader = "Attendance-Payroll-Latest Work Rule Panel";

                        break;

                    case "lstRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_PublicHoliday";

                        sModuleHeader = "Attendance-Payroll-Latest Summary Panel";

                        break;

                    case "flaRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_DetailsEditor";

                        sModuleHeader = "Attendance-Details Editor Panel";

                        break;

                    case "babRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_BasicAllowance";

                        sModuleHeader = "Attendance-Payroll-Basic Allowance Panel";

                        break;

                    case "lbrRoot":

                        sFieldDesc_UsedByMethod_DashboardViewer = "TemplateName_BasicRest";

                        sModuleHeader = "Attendance-Payroll-Latest Basic Rest Panel";

                        break;
                }

                // The template ID as text, the field description chosen above, the configured
                // TemplateNameField setting and the new name go to the update. Its true result
                // gates every step that follows.
                if (clsSQL.ExportAttn_Template_UpdateSingleRecord(iSelectedTemplateID.ToString(), sFieldDesc_UsedByMethod_DashboardViewer, SystemSettings.Setting.AttendanceSetting.TemplateNameField, sName) == true)
                {
                    // Example: with iSelectedTemplateID equal to 12 and the new name "Night", the entry
                    // reads "12 - Night is updated.".
                    string sActionDescription = iSelectedTemplateID.ToString() + " - " + sNewValue + " is updated.";

                    // Logged as an "Edit" with the old and new names before Tag[1] is overwritten,
                    // while sOldValue still matches the stored name.
                    clsFuncs.WriteClientAttendanceLog(sModuleHeader, sActionDescription, "Edit", "", sOldValue, sNewValue);

                    ((object[])mySelectedItem.Tag)[1] = sName;

                    // Called only after a successful save and after Tag[1] has been given the new
                    // name.
                    CallTemplateDetailPanel();
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog("Client", SystemSettings.EventCollection.Method_Rename, "RenameTemplate(string)", ex.ToString());
            }
        }

        #endregion

        #region TextBox Event

        /// <summary>
        /// EditTemplate(true) attaches this LostFocus handler. It commits the rename only while
        /// isRenaming is set, so a focus loss after a commit or cancel does nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void txt_LostFocus(object sender, RoutedEventArgs e)
        {
            if (isRenaming == true) EditTemplate(false);
        }

        #endregion
    }
}
