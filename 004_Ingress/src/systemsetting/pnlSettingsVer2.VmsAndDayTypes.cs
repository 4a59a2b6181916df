/*
 * Saves the visitor, VMS and day-type options edited on this settings panel, and supplies the
 * helpers that turn brushes, indices and flags into colour IDs, date formats and audit text. Each
 * store method compares what the control now holds with the value held when the panel was loaded
 * (an ori… field, a ref argument, a brush or the in-memory system settings) and writes only when
 * they differ. A successful write is followed by an audit-trail entry, and the first failed write
 * makes the method return false at once. Every audit call reads MainWindow.selectedNode.Tag as an
 * object array and uses its second element, so that node must be set before any store runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using System.IO;
using System.Windows.Threading;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlSettingsVer2.xaml
    /// </summary>
    public partial class pnlSettingsVer2 : UserControl
    {

        #region function

        /// <summary>
        /// Writes each changed visitor and VMS field one at a time, in the order start user, end
        /// user, visitor photo, language. A failed write returns false straight away, and the
        /// fields already written stay written. Returns true when every change was stored, and also
        /// when nothing changed.
        /// </summary>
        protected bool Store_VMS()
        {
            // Set only by a successful write. It decides whether the restart prompt below is
            // shown.
            bool updated = false;

            // The whole visitor and VMS block is skipped for an MSSQLServer database. In that case
            // updated stays false and the method returns true without writing anything.
            if (AppLib.IngressLib.SystemSettings.Database != AppLib.DatabaseType.MSSQLServer)
            {
                #region Visitor

                // Values are trimmed before both the comparison and the write. Text that differs
                // from oriStartUser only by surrounding spaces therefore counts as unchanged.
                if (txtStartUser.Text.Trim() != oriStartUser)
                {
                    if (AppLib.lib.clsFuncs.UpdateSystemSettings(AppLib.lib.clsConst.strStartUser, txtStartUser.Text.Trim()))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Systemsetting.ToString(), "Update start user to ", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), AppLib.lib.clsConst.strStartMessageUser, oriStartUser, txtStartUser.Text.Trim(), "sucessfully.");
                        updated = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                if (txtEndUser.Text.Trim() != oriEndUser)
                {
                    if (AppLib.lib.clsFuncs.UpdateSystemSettings(AppLib.lib.clsConst.strEndUser, txtEndUser.Text.Trim()))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Systemsetting.ToString(), "Update end user to ", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), AppLib.lib.clsConst.strEndMessageUser, oriEndUser, txtEndUser.Text.Trim(), "sucessfully.");
                        updated = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                int intChecked;
                // IsChecked is a nullable bool, so both false and the indeterminate null are
                // stored as 0 and only true is stored as 1.
                intChecked = chkVisitorPhoto.IsChecked == true ? 1 : 0;
                if (intChecked != oriVisitorPhoto)
                {
                    if (AppLib.lib.clsFuncs.UpdateSystemSettings(AppLib.lib.clsConst.strVisitor_Photo, intChecked.ToString()))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Systemsetting.ToString(), "Update visitor photo to ", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), AppLib.lib.clsConst.strVisitor_Photo, oriVisitorPhoto.ToString(), intChecked.ToString(), "sucessfully.");
                        updated = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                #endregion

                #region VMS

                // The helper turns the combo's SelectedIndex into a language code, so the stored
                // value depends on the order of the combo's items.
                string VMS_Language = Ingress.Common.clsHelper.GetEnFrItSimplifiedChineseLanguageCode(cboVMSLanguage.SelectedIndex);
                if (VMS_Language != oriVMSLanguage)
                {
                    if (AppLib.lib.clsFuncs.UpdateSystemSettings(AppLib.lib.clsConst.strVMS_Language, VMS_Language))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Systemsetting.ToString(), "Update VMS language to ", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), AppLib.lib.clsConst.strVMS_Language, oriVMSLanguage, VMS_Language, "sucessfully.");
                        updated = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                #endregion
            }

            // The restart question is asked only when at least one field was actually written and
            // the software type is ATTENDANCE. Answering No still returns true, because the
            // settings are already stored.
            if (updated)
            {
                if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.ATTENDANCE)
                {
                    if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("Restart services?") ,
                                                AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        AppLib.Data.Function.restartServices();
                    }
                }

            }

            return true;
        }

        /// <summary>
        /// Puts the day-type, colour, name and payroll controls back to their defaults without
        /// writing anything to storage. The new values are saved only when the store methods run
        /// later. The colour and cycle selections are combo indices, so they depend on the order of
        /// each combo's items.
        /// </summary>
        protected void Reset()
        {
            cboColor_Working.SelectedIndex = 0;
            // Default names are passed through PopulateMultilangual so they appear in the current
            // language. StoreSingleDayType_Name later compares the entered name against this same
            // translated text.
            txtName_Working.Text = AppLib.lib.clsFuncs.PopulateMultilangual("WORK");
            txtW_Work.Value = 100;
            txtW_OT.Value = 100;
            txtW_DiffOT.Value = 100;
            // The total check box is set to true for working, rest and off days but set to false
            // for holidays.
            chkW_total.IsChecked = true;

            cboColor_Holiday.SelectedIndex = 3;
            txtName_Holiday.Text = AppLib.lib.clsFuncs.PopulateMultilangual("HOLIDAY");
            txtH_Work.Value = 100;
            txtH_OT.Value = 100;
            txtH_DiffOT.Value = 100;
            chkH_total.IsChecked = false;

            cboColor_Restday.SelectedIndex = 8;
            txtName_Restday.Text = AppLib.lib.clsFuncs.PopulateMultilangual("RESTDAY");
            txtR_Work.Value = 100;
            txtR_OT.Value = 100;
            txtR_DiffOT.Value = 100;
            chkR_total.IsChecked = true;

            cboColor_Offday.SelectedIndex = 1;
            txtName_Offday.Text = AppLib.lib.clsFuncs.PopulateMultilangual("OFFDAY");
            txtO_Work.Value = 100;
            txtO_OT.Value = 100;
            txtO_DiffOT.Value = 100;
            chkO_total.IsChecked = true;

            cboColor_LeaveType.SelectedIndex = 7;
            cboColor_FalseLog.SelectedIndex = 0;
            cboDay_Working.SelectedIndex = 0;
            txtName_Absent.Text = AppLib.lib.clsFuncs.PopulateMultilangual("ABSENT");

            cboPayrollCycle.SelectedIndex = 3;
            // Clears the payroll start date instead of assigning a date.
            txtPayrollStartDate.DisplayDate_Empty();
            chkShowPayClassSetting.IsChecked = false;
            chkAcceptEditedData.IsChecked = false;
            cboDefaultPayroll.SelectedIndex = 0;
        }

        /// <summary>
        /// Store a single setting from day type table.
        /// </summary>
        /// <param name="ori">The original data to compare.</param>
        /// <param name="newValue">The new data for that field.</param>
        /// <param name="colName">The column name to update to.</param>
        /// <param name="whereName">The conditional expression name.</param>
        /// <param name="audit">The audit description.</param>
        /// <returns></returns>
        protected bool StoreSingleDayType(string ori, decimal newValue, string colName, string whereName, string audit)
        {
            // The stored text is converted with ToInt and compared with the decimal editor value.
            // For example, ori "100" and newValue 100 match, so nothing is written or audited. The
            // new value is written with decimal.ToString, so a fractional value keeps its
            // decimals.
            if (AppLib.lib.clsCommon.ToInt(ori) != newValue)
            {
                if (AppLib.lib.clsFuncs.UpdateSystemDayType(whereName, colName, newValue.ToString()))
                {
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Systemsetting.ToString(), "Update ", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), audit, ori, newValue.ToString(), "sucessfully.");
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Store a single setting from day type table.
        /// </summary>
        /// <param name="ori">The original data to compare.</param>
        /// <param name="newValue">The new data for that field.</param>
        /// <param name="colName">The column name to update to.</param>
        /// <param name="whereName">The conditional expression name.</param>
        /// <param name="audit">The audit description.</param>
        /// <returns></returns>
        protected bool StoreSingleDayType(int ori, int newValue, string colName, string whereName, string audit)
        {
            // Used for flag columns, because the audit records both values through GetYesNoDesc. A
            // change from 0 to 1 is logged as No to Yes, and any value other than 1 is logged as
            // No.
            if (ori != newValue)
            {
                if (AppLib.lib.clsFuncs.UpdateSystemDayType(whereName, colName, newValue.ToString()))
                {
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Systemsetting.ToString(), "Update ", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), audit, GetYesNoDesc(ori.ToString()), GetYesNoDesc(newValue.ToString()), "sucessfully.");
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Store a single setting from both day type table and user control.
        /// </summary>
        /// <param name="newValue">The new data for that field.</param>
        /// <param name="whereName">The conditional expression name.</param>
        /// <param name="color">The color data from that field.</param>
        /// <returns></returns>
        protected bool StoreSingleDayType_Color(int newValue, string whereName, ref SolidColorBrush color)
        {
            // The current colour ID is worked out from the brush the panel is showing, not from a
            // stored number. A brush that matches none of the known colours gives 0, so any
            // non-zero selection counts as a change.
            int index = GetDayTypeColorID(color);

            if (index != newValue)
            {
                if (AppLib.lib.clsFuncs.UpdateSystemDayType(whereName, AppLib.lib.clsConst.strColor_ID, newValue.ToString()))
                {
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Systemsetting.ToString(), "Update ", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "colour", GetDayTypeColorDescription(index), GetDayTypeColorDescription(newValue), "sucessfully.");
                    // After a successful write, the caller's brush is replaced through the ref
                    // parameter and blnUseStandardColor is set to true. The next comparison then
                    // starts from the saved colour.
                    color = Ingress.Common.clsHelper.GetColor(newValue.ToString());
                    blnUseStandardColor = true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Store a single setting from false log table and user control.
        /// </summary>
        /// <param name="newValue">The new data for that field.</param>
        /// <param name="whereName">The conditional expression name.</param>
        /// <param name="color">The color data from that field.</param>
        /// <returns></returns>
        protected bool StoreFalseLog_Color(int newValue, string whereName, ref SolidColorBrush color)
        {
            // Works like StoreSingleDayType_Color but uses the false-log palette, the
            // false_log_color column and GetColor2. It does not touch blnUseStandardColor.
            int index = GetFalseLogColorID(color);

            if (index != newValue)
            {
                if (AppLib.lib.clsFuncs.UpdateSystemDayType(whereName, "false_log_color", newValue.ToString()))
                {
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Systemsetting.ToString(), "Update ", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "colour", GetFalseLogColorDescription(index), GetFalseLogColorDescription(newValue), "sucessfully.");
                    color = Ingress.Common.clsHelper.GetColor2(newValue.ToString());
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Store the working/resting day selection.
        /// </summary>
        /// <param name="newValue">The new data for that field.</param>
        /// <returns></returns>
        protected bool StoreSingleDayType_DayRange(int newValue)
        {
            // The original value is read from the in-memory WorkingDay setting, not from a field
            // of this panel.
            int oriDayRange = (int)AppLib.IngressLib.SystemSettings.WorkingDay;
            if (oriDayRange != newValue)
            {
                if (AppLib.lib.clsFuncs.UpdateSystemSettings(AppLib.lib.clsConst.strWorkingDay, newValue.ToString()))
                {
                    AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Systemsetting.ToString(), "Update day type schema", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), AppLib.lib.clsConst.strWorkingDay, oriDayRange.ToString(), newValue.ToString(), "sucessfully.");
                    // Both WorkingDay and RestingDay are set from the same number, so the
                    // in-memory settings match what was stored. Without this, the next call would
                    // compare against the old schema and write again.
                    AppLib.IngressLib.SystemSettings.WorkingDay = (AppLib.WorkdaySelection)newValue;
                    AppLib.IngressLib.SystemSettings.RestingDay = (AppLib.RestdaySelection)newValue;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Store the name for day type table.
        /// </summary>
        /// <param name="newValue">The new data for that field.</param>
        /// <param name="whereName">The conditional expression name.</param>
        /// <param name="ori">The description data.</param>
        /// <param name="multilangual">Must follow the language code.</param>
        /// <returns></returns>
        protected bool StoreSingleDayType_Name(string newValue, string whereName, ref string ori, string multilangual)
        {
            // Trimming first means that text differing only by outer spaces, or only by letter
            // case in the comparison below, is treated as unchanged. For example, "Holiday"
            // against ori "HOLIDAY" writes nothing.
            newValue = newValue.Trim();

            if (!ori.Equals(newValue, StringComparison.InvariantCultureIgnoreCase))
            {
                string strLang = AppLib.lib.clsFuncs.PopulateMultilangual(multilangual);

                // When the entered name equals the translated default label exactly
                // (case-sensitive), an empty description is stored and the default label is shown.
                // ori is then set to that translated label, so the next comparison matches the
                // on-screen text.
                if (strLang == newValue)
                {
                    if (AppLib.lib.clsFuncs.UpdateSystemDayType(whereName, AppLib.lib.clsConst.strDescription, ""))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Systemsetting.ToString(), "Update name to ", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), AppLib.lib.clsLanguage.Name, ori, newValue, "sucessfully.");
                        ori = strLang;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (AppLib.lib.clsFuncs.UpdateSystemDayType(whereName, AppLib.lib.clsConst.strDescription, newValue))
                    {
                        AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Systemsetting.ToString(), "Update name to ", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), AppLib.lib.clsLanguage.Name, ori, newValue, "sucessfully.");
                        // An empty name is stored as empty but remembered as the translated
                        // default label, the same way as the branch above.
                        ori = newValue == string.Empty ? strLang : newValue;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Get couter value for day range combobox.
        /// </summary>
        /// <param name="sDayType">This must be "OFF" or "WORK". This is for checking purpose only.</param>
        /// <param name="listDayRange">The list to check against.</param>
        /// <returns></returns>
        protected int GetDayRangeIndex(string sDayType, List<int> listDayRange)
        {
            // The list is joined with commas and matched against exact sequences, so both order
            // and duplicates matter. For example, {6,7} becomes "6,7", which gives 3 for WORK and
            // 2 for any other sDayType. {7,6} matches nothing and gives 0.
            string result = string.Join(",", listDayRange);

            // Only the exact string "WORK" chooses this mapping. Any other sDayType, including
            // null, uses the second mapping, where indices 2 and 3 are swapped.
            if (sDayType == "WORK")
            {
                if (result == "0,7") return 0;
                else if (result == "1,2,3,4,5,6") return 1;
                else if (result == "1,2,3,4,5") return 2;
                else if (result == "6,7") return 3;
            }
            else
            {
                if (result == "0,7") return 0;
                else if (result == "1,2,3,4,5,6") return 1;
                else if (result == "6,7") return 2;
                else if (result == "1,2,3,4,5") return 3;
            }
            // An unmatched list falls back to 0, the same index as the first pattern, so a caller
            // cannot tell the two apart.
            return 0;
        }

        /// <summary>
        /// Get the colour ID for dayt type.
        /// </summary>
        /// <param name="brushes">Input brushes color to check.</param>
        /// <returns></returns>
        protected int GetDayTypeColorID(SolidColorBrush brushes)
        {
            // SolidColorBrush does not overload ==, so each test compares references. Only the
            // exact Brushes instances match, and a separately created brush of the same colour
            // gives 0, the same result as null.
            if (brushes == null) return 0;
            else if (brushes == Brushes.DarkGray) return 1;
            else if (brushes == Brushes.Violet) return 2;
            else if (brushes == Brushes.Aqua) return 3;
            else if (brushes == Brushes.Blue) return 4;
            else if (brushes == Brushes.LightGreen) return 5;
            else if (brushes == Brushes.Green) return 6;
            else if (brushes == Brushes.Yellow) return 7;
            else if (brushes == Brushes.Orange) return 8;
            else if (brushes == Brushes.Red) return 9;
            else return 0;
        }

        /// <summary>
        /// Get the colour ID for false log.
        /// </summary>
        /// <param name="brushes">Input brushes color to check.</param>
        /// <returns></returns>
        protected int GetFalseLogColorID(SolidColorBrush brushes)
        {
            // The false-log palette has IDs 1 to 8. It shares Violet, Aqua and LightGreen with the
            // day-type palette but uses lighter brushes for the other IDs.
            if (brushes == null) return 0;
            else if (brushes == Brushes.LightGray) return 1;
            else if (brushes == Brushes.Violet) return 2;
            else if (brushes == Brushes.Aqua) return 3;
            else if (brushes == Brushes.LightBlue) return 4;
            else if (brushes == Brushes.LightGreen) return 5;
            else if (brushes == Brushes.LightYellow) return 6;
            else if (brushes == Brushes.LightSalmon) return 7;
            else if (brushes == Brushes.LightCoral) return 8;
            else return 0;
        }

        /// <summary>
        /// Get description from colour ID for day type.
        /// </summary>
        /// <param name="index">The value of colour ID</param>
        /// <returns></returns>
        protected string GetDayTypeColorDescription(int index)
        {
            // Gives the translated audit label for a day-type colour ID from 1 to 9. Any other ID,
            // including 0 for an unknown brush, gives an empty string.
            switch (index)
            {
                case 1:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("lightGray / gray");
                case 2:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("medium purple / purple");
                case 3:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("light blue / blue");
                case 4:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("bright blue / blue");
                case 5:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("light green / green");
                case 6:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("bright green / green");
                case 7:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("bright yellow / yellow");
                case 8:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("medium orange / orange");
                case 9:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("red / orange");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Get description from colour ID for false log.
        /// </summary>
        /// <param name="index">The value of colour ID</param>
        /// <returns></returns>
        protected string GetFalseLogColorDescription(int index)
        {
            // Gives the translated audit label for a false-log colour ID from 1 to 8. Any other ID
            // gives an empty string.
            switch (index)
            {
                case 1:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("gray");
                case 2:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("purple");
                case 3:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("light blue");
                case 4:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("blue");
                case 5:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("green");
                case 6:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("yellow");
                case 7:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("orange");
                case 8:
                    return AppLib.lib.clsFuncs.PopulateMultilangual("red");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Get the date format from the currently selected date format item.
        /// </summary>
        /// <returns></returns>
        protected string GetDateFormat()
        {
            // SelectedItem.ToString() is matched against the three known display strings and
            // converted to .NET format patterns. For example, "DD/MM/YYYY" becomes "dd/MM/yyyy".
            // Any other text is returned trimmed but unchanged.
            string format = cboDateFormat.SelectedItem.ToString().Trim();

            switch (format)
            {
                case "MM/DD/YYYY":
                    format = "MM/dd/yyyy";
                    break;
                case "DD/MM/YYYY":
                    format = "dd/MM/yyyy";
                    break;
                case "YYYY/MM/DD":
                    format = "yyyy/MM/dd";
                    break;
                default:
                    break;
            }
            return format;
        }

        /// <summary>
        /// Only the exact string "1" is treated as yes. "0", "", " 1" and "true" all give the No
        /// label.
        /// </summary>
        protected string GetYesNoDesc(string index)
        {
            if (index == "1") return AppLib.lib.clsLanguage.YesNo_Yes;
            else return AppLib.lib.clsLanguage.YesNo_No;
        }

        /// <summary>
        /// Matches the incoming text against the enum member names produced by ToString and returns
        /// the panel's matching label field. Any other text, including a number, gives an empty
        /// string.
        /// </summary>
        protected string GetWatermarkDisplayModeDesc(string index)
        {
            if (index == PrintOperationWatermarkDisplayMode.FirstPageOnly.ToString()) return s_FirstPageOnly;
            else if (index == PrintOperationWatermarkDisplayMode.LastPageOnly.ToString()) return s_LastPageOnly;
            else if (index == PrintOperationWatermarkDisplayMode.AllPages.ToString()) return s_PrintingAllPages;
            else return "";
        }

        protected bool UploadWatermarkImageToServer()
        {
            // An empty path means no new image was chosen. The method returns true without
            // writing, so the save can continue.
            if (strWatermarkImagePath == "") { return true; }

            try
            {
                using (FileStream fs = new FileStream(strWatermarkImagePath, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        // The whole file is read into memory and stored as a Base64 string under
                        // the machine-logo company key.
                        byte[] data = br.ReadBytes((int)fs.Length);
                        if (AppLib.lib.clsFuncs.UpdateSystemCompanyInfo(AppLib.lib.clsConst.strSystemCompany_MachineLogo, Convert.ToBase64String(data)))
                        {
                            // The old and new values are logged as empty strings, so the audit
                            // records only that the image changed, not its contents.
                            AppLib.lib.clsFuncs.WriteAuditTrail(AppLib.lib.clsConst.ClientLog_TableName.Systemsetting.ToString(), "Update ", AppLib.IngressLib.SystemSettings.SystemUserName.ToString(), ((object[])MainWindow.selectedNode.Tag)[1].ToString(), "watermark image", "", "", "sucessfully.");
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        #endregion

    }
}
