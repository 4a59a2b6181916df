/*
 * Loads one schedule into this panel and shows it read-only. ShowPanel and ShowPanelByDoubleClick
 * are the two public entry points, and each follows the same order: OnLoad, set sShowMode and
 * iScheduleID, then GetData. OnLoad refreshes captions only when the language has changed, and
 * then rebinds the rounding combos, input masks, tab selection and grid columns. GetData reads the
 * schedule row and keeps its original values for auditing. It then calls LoadScheduleSettings and
 * SetEditMode(false). Any exception in either entry point is written to the error log and not
 * rethrown.
 */
using System;
using System.Windows.Controls;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using System.Data;
using System.Windows;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

namespace Ingress.Attendance
{
  /// <summary>
  /// 勤怠区分登録のビューモードです
  /// </summary>
  public partial class pnlPayClass : UserControl
  {
    #region __Function__
    /// <summary>
    /// Methods： use for changing the language
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ChangeLanguage()
    {
      MainWindow.DW_Schedule.Caption = clsFuncs.PopulateMultilangual("DW_スケジュール");

      tblScheduleID.Text = clsFuncs.PopulateMultilangual("TBL_Schedule ID");

      tblName.Text = clsLanguage.Label_Name;
      tblDesc.Text = clsLanguage.Label_Description;
      // Replace(" ", null) removes every space from the translated tab header, so headers show
      // without spaces in every language.
      dXTabItem3.Header = clsFuncs.PopulateMultilangual("TAB_基本設定").Replace(" ", null);
      dXTabItem4.Header = clsFuncs.PopulateMultilangual("TAB_丸め設定").Replace(" ", null);
      dXTabItem5.Header = clsFuncs.PopulateMultilangual("TAB_控除 / 加算設定").Replace(" ", null);
      dXTabItem6.Header = clsFuncs.PopulateMultilangual("TAB_承認時間設定").Replace(" ", null);
      dXTabItem7.Header = clsFuncs.PopulateMultilangual("TAB_割り当てられたユーザー").Replace(" ", null);

      groupBox1.Header = clsFuncs.PopulateMultilangual("屋外勤務判定");

      tblInOut.Text = clsFuncs.PopulateMultilangual("TBL_入り口出口扱い不可");
      tblInOutDesc.Text = clsFuncs.PopulateMultilangual("TBL_INOUT_DESC");

      tblMaxWorkHours.Text = clsFuncs.PopulateMultilangual("TBL_MAX 労働時間");
      tblSeparationHours.Text = clsFuncs.PopulateMultilangual("TBL_SEPARATION 時間");
      tblSeparationHoursDesc.Text = clsFuncs.PopulateMultilangual("TBL_SEPARATION 時間DESC");

      tblLastOut.Text = clsFuncs.PopulateMultilangual("TBL_LAST OUT を前日の勤務シフトに含める");
      tblLastOutDesc.Text = clsFuncs.PopulateMultilangual("TBL_LAST OUT を前日の勤務シフトに含めるDESC");

      tblDoublePunch.Text = clsFuncs.PopulateMultilangual("TBL_DOUBLE_PUNCH");

      chkInOut.Content = clsFuncs.PopulateMultilangual("不可入る音入る音。出る音出る音。");

      // The example suffix is added after translation, so it appears unchanged whatever the
      // language.
      tblRoundWork.Text = clsFuncs.PopulateMultilangual("TBL_勤怠時間を丸める（分）") + " (例：30分)";
      tblRoundOvertime.Text = clsFuncs.PopulateMultilangual("TBL_残業時間を丸める（分）") + " (例：30分)";
      tblRoundShort.Text = clsFuncs.PopulateMultilangual("TBL_短時間労働時間を丸める（分）") + " (例：30分)";

      tblFirstRound.Text = clsFuncs.PopulateMultilangual("TBL_先着丸め（分）") + " (例：30分)";
      tblLastRound.Text = clsFuncs.PopulateMultilangual("TBL_最終丸め（分）") + " (例：30分)";

      tblRounding1.Text = clsFuncs.PopulateMultilangual("丸める時の方法");
      // The second label copies the first label's translated text rather than looking it up again,
      // so the two always match.
      tblRounding2.Text = tblRounding1.Text;

      tblRoundTo1.Text = clsFuncs.PopulateMultilangual("勤怠締め時間で四捨五入");
      tblRoundTo2.Text = tblRoundTo1.Text;

      tblIgnoreBreak.Text = clsFuncs.PopulateMultilangual("TBL_短時間勤務には控除を適用しない");
      tblIgnoreBreakDesc.Text = clsFuncs.PopulateMultilangual("TBL_短時間勤務には控除を適用しないDESC");


      tblDeductBreakFromOT.Text = clsFuncs.PopulateMultilangual("残業時間から休憩時間を控除する");
      tblOvertimeExceed.Text = clsFuncs.PopulateMultilangual("一定の残業時間を超える場合のみ控除する");

      tblDeductBreakFromWork.Text = clsFuncs.PopulateMultilangual("TBL_拘束時間から休憩時間を控除する");

      tblTotalWorkExceed.Text = clsFuncs.PopulateMultilangual("一定の拘束時間を超える場合のみ控除する");

      tblAutoDeduction.Text = clsFuncs.PopulateMultilangual("自動控除時間");
      tblAutoAddTime.Text = clsFuncs.PopulateMultilangual("付与時間");

      tblWorkSurpassed.Text = clsFuncs.PopulateMultilangual("残業時間もしくは拘束時間が指定された時間を超えた場合減算を行う");

      tblAutoAddition.Text = clsFuncs.PopulateMultilangual("自動付与時間");

      tblWorkExceeds.Text = clsFuncs.PopulateMultilangual("勤怠時間が一定時間を越えた場合");

      tblDifferentialOvertime.Text = clsFuncs.PopulateMultilangual("TBL_差分残業時間設定を残業時間に付与");

      tblMinMinute.Text = clsFuncs.PopulateMultilangual("最小残業時間");
      tblMaxHour.Text = clsFuncs.PopulateMultilangual("最大残業時間");

      grpDouble.Header = clsFuncs.PopulateMultilangual("TBL_割増設定");

      // These three premium labels take their text from MainWindow fields instead of
      // PopulateMultilangual.
      tblDoubleTime.Text = MainWindow.gContentRestday;
      tblDoubleTime_O.Text = MainWindow.gContentOffday;
      tblDoubleTime_H.Text = MainWindow.gContentHoliday;
      // A chained assignment gives the same translated text to all three ignore labels.
      tblDoubleIgnore_R.Text = tblDoubleIgnore_O.Text = tblDoubleIgnore_H.Text = clsFuncs.PopulateMultilangual("残業時間がない場合は割り増しを行わない");

      btnEdit.Content = clsLanguage.Label_Edit;
      btnCancel.Content = clsLanguage.Label_Cancel;
      btnApply.Content = clsLanguage.Label_Apply;

      btnAdd1.Content = clsFuncs.PopulateMultilangual("Btn_ADD_SHIFT");
      btnDelete1.Content = clsFuncs.PopulateMultilangual("Btn_REMOVE_SHIFT");

      grcNo1.Header = clsFuncs.PopulateMultilangual("No");
      grcUserID.Header = clsFuncs.PopulateMultilangual("ユーザーＩＤ");
      grcEmployeeID.Header = clsFuncs.PopulateMultilangual("人事指定ＩＤ");
      grcName.Header = clsFuncs.PopulateMultilangual("名前");
      grcLastName.Header = clsFuncs.PopulateMultilangual("前にxxx");
      grcDepartment.Header = clsFuncs.PopulateMultilangual("指定グループ");

      // Font sizes are set per language code. Any code other than ja-JP, id-ID or vi-VN falls to
      // the last branch, which sets all four labels to 12.
      if (SystemSettings.LanguageCode == "ja-JP")
      {
        tblInOutDesc.FontSize = 11;
        tblIgnoreBreakDesc.FontSize = 11;
      }
      else if (SystemSettings.LanguageCode == "id-ID")
      {
        tblSeparationHours.FontSize = 11;

        tblIgnoreBreakDesc.FontSize = 10;

        tblTotalWorkExceed.FontSize = 10;
      }
      else if (SystemSettings.LanguageCode == "vi-VN")
      {
        tblIgnoreBreakDesc.FontSize = 10;
      }
      else
      {
        tblInOutDesc.FontSize = 12;
        tblIgnoreBreakDesc.FontSize = 12;

        tblSeparationHours.FontSize = 12;

        tblTotalWorkExceed.FontSize = 12;
      }

    }

    /// <summary>
    /// Methods： this method is data when page load
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnLoad()
    {
      // sLanguageCode holds the language last applied, so ChangeLanguage runs on the first load or
      // after a language switch. The cache is updated only after ChangeLanguage returns, so if it
      // throws, the captions are tried again on the next load.
      if (sLanguageCode != SystemSettings.LanguageCode)
      {
        ChangeLanguage();
        sLanguageCode = SystemSettings.LanguageCode;
      }

      // The rounding list is fetched fresh on each load and must be stored before
      // Update_Combo_Rounding, which reads this field. All three combos share the same list.
      roundingList = clsFuncs.List_GetRounding();
      Update_Combo_Rounding(cboRoundWork);
      Update_Combo_Rounding(cboRoundOvertime);
      Update_Combo_Rounding(cboRoundShort);

      // Masks depend on the hour format. In HourMinute mode, "000:00" takes three hour digits and
      // two minute digits. The other format uses the second layout instead.
      if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
      {
        txtMaxWorkHours.Mask = "000:00";
        txtSeparationHours.Mask = "000:00";

        txtDeductBreakFromOT.Mask = "000";
        txtOvertimeExceed.Mask = "000:00";

        txtDeductBreakFromWork.Mask = "000";
        txtTotalWorkExceed.Mask = "000:00";

        txtAutoAddTime.Mask = "000";
        txtWorkSurpassed.Mask = "000:00";

        txtWorkExceeds.Mask = "00:00";
        txtDifferentialOvertime.Mask = "00:00";

        txtMaxOT.Mask = "00:00";
      }
      else
      {
        txtMaxWorkHours.Mask = "00:0000";
        txtSeparationHours.Mask = "00:0000";

        txtDeductBreakFromOT.Mask = "0000";
        txtOvertimeExceed.Mask = "00:0000";

        txtDeductBreakFromWork.Mask = "0000";
        txtTotalWorkExceed.Mask = "00:0000";

        txtAutoAddTime.Mask = "0000";
        txtWorkSurpassed.Mask = "00:0000";

        txtWorkExceeds.Mask = "0:0000";
        txtDifferentialOvertime.Mask = "0:0000";

        txtMaxOT.Mask = "0:0000";
      }

      // The Edit button is enabled only when the user holds the EditPayClass privilege.
      btnEdit.IsEnabled = UserPrivilege.Attendance.EditPayClass;

      // The tab follows AttendanceManagement.SelectedIndex, but indexes 0 and 1 both open tab 2.
      // For example, index 1 opens tab 2 and index 4 opens tab 4.
      if (AttendanceManagement.SelectedIndex == 0 || AttendanceManagement.SelectedIndex == 1)
        dXTabControl1.SelectedIndex = 2;
      else
        dXTabControl1.SelectedIndex = AttendanceManagement.SelectedIndex;

      // Every column is hidden first and then shown again in reverse order. Only the ID columns
      // depend on a setting.
      grcNo1.Visible = false;
      grcUserID.Visible = false;
      grcEmployeeID.Visible = false;
      grcName.Visible = false;
      grcLastName.Visible = false;
      grcDepartment.Visible = false;

      grcDepartment.Visible = true;
      grcLastName.Visible = true;
      grcName.Visible = true;
      // Exactly one ID column is visible: EmployeeID when the system is in EmployeeID mode, and
      // UserID otherwise.
      grcEmployeeID.Visible = SystemSettings.SystemUserIDMode == SystemUserIDMode.EmployeeID;
      grcUserID.Visible = SystemSettings.SystemUserIDMode != SystemUserIDMode.EmployeeID;
      grcNo1.Visible = true;
    }

    /// <summary>
    /// Methods： use for binding the rounding list to a combo box
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void Update_Combo_Rounding(ComboBoxEdit combo)
    {
      // The combo shows each item's Name and stores its Code as the selected value.
      combo.ItemsSource = roundingList;
      combo.DisplayMember = "Name";
      combo.ValueMember = "Code";
    }

    /// <summary>
    /// Methods: show the panel
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ShowPanel()
    {
      try
      {
        OnLoad();

        // sShowMode records which entry point opened the panel.
        sShowMode = "control";
        // The schedule ID is read from the first element of ssTable.Tag. If Tag is not an
        // object[], the cast throws and the catch below logs it.
        iScheduleID = clsCommon.ToInt(((object[])MainWindow.ssTable.Tag)[0]);
        GetData();
      }
      catch (Exception ex)
      {
        // When this fails, the panel may be left partly loaded, with OnLoad done but no data read.
        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "到出勤泰.ログインエラー", "ログイン画面の表示処理に失敗しました。", ex.ToString());
      }
    }

    /// <summary>
    /// Methods: use for show the panel by double click
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ShowPanelByDoubleClick(int iPayClass)
    {
      try
      {
        OnLoad();

        // The double-click path takes the schedule ID from its argument instead of from
        // ssTable.Tag.
        sShowMode = "control_dbclick";
        iScheduleID = iPayClass;
        GetData();
      }
      catch (Exception ex)
      {
        clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "控除请求到勤.ログインエラー", "ログイン画面の表示処理に失敗しました。", ex.ToString());
      }
    }

    /// <summary>
    /// Methods : To get Data
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void GetData()
    {
      // Sche_Get takes the ID as a string. The DataTable is disposed as soon as its first row has
      // been read.
      using (DataTable dt = clsSQL.Sche_Get(iScheduleID.ToString()))
      {
        // If no row comes back, the text boxes and the _old fields keep whatever they held before.
        if (dt.Rows.Count > 0)
        {
          // Chained assignments fill each text box and keep the loaded value in its _old field for
          // later comparison.
          txtScheduleID.Text = sID_old = dt.Rows[0]["ScheduleID"].ToString();
          txtName.Text = sName_old = dt.Rows[0]["Name"].ToString();
          txtDesc.Text = sDesc_old = dt.Rows[0]["Desc"].ToString();
        }
      }

      // The audit caption joins the original ID and name with bars. For example, ID "5" and name
      // "Day" give "5|Day|".
      sAuditCaption = sID_old + "|" + sName_old + "|";

      // Settings are loaded before edit mode is turned off, so the panel opens in view mode with
      // all values filled in.
      LoadScheduleSettings();
      SetEditMode(false);
    }
    #endregion

  }
}
