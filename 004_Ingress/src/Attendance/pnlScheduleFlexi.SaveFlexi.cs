/*
 * The two methods read the flexi schedule's general and rounding controls and turn them into
 * stored string forms. Blank text becomes Zero_Hours, checkboxes become Bool_Yes or Bool_No, and
 * time text goes through ProcessDateTimeFormat. Each value goes to CheckControl with its field
 * name, a default and the current value from the first row of ScheduleSettings, which fills the
 * paired Fields and Values lists. A non-empty list leads to one multi-field update for
 * iScheduleID. Failures are logged rather than thrown, and MyInvoke then reports step 2 for the
 * general settings or step 3 for rounding.
 */
using System;
using AppLib;
using System.Data;
using AppLib.lib;
using AppLib.IngressLib;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for pnlScheduleFlexi.xaml
    /// </summary>
    public partial class pnlScheduleFlexi
    {
        #region Module

        /// <summary>
        /// Flexi Schedule: Save general settings
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveFlexiGeneral(SetValueDelegate InvokedFrom, DataTable ScheduleSettings)
        {
            String l_s_Query = String.Empty;
            String l_s_FILO = String.Empty;

            // Every step, including reading Rows[0], sits inside this try. An empty
            // ScheduleSettings, a null combo value or a database error is therefore logged, and
            // the steps after it are skipped.
            try
            {
                #region Processing The Information

                // The == true test maps both an unchecked box and a null IsChecked to Bool_No.
                if (chkFILO.IsChecked == true)
                { l_s_FILO = clsSecurityConstants.Bool_Yes; }
                else
                { l_s_FILO = clsSecurityConstants.Bool_No; }

                // A null EditValue, meaning no pair selected, throws here, so nothing in this
                // method is saved.
                String l_s_PairType = cboPairs.EditValue.ToString();
                String l_s_InOut = String.Empty;
                if (chkInOut.IsChecked == true)
                { l_s_InOut = clsSecurityConstants.Bool_Yes; }
                else
                { l_s_InOut = clsSecurityConstants.Bool_No; }

                String l_s_WorkCode = String.Empty;
                if (chkWorkCode.IsChecked == true)
                { l_s_WorkCode = clsSecurityConstants.Bool_Yes; }
                else
                { l_s_WorkCode = clsSecurityConstants.Bool_No; }

                // Trimming comes first, so a box holding only spaces also counts as blank and is
                // stored as Zero_Hours.
                String l_s_MaxWorkHours = txtMaxWorkHours.Text.Trim() == String.Empty ? clsSecurityConstants.Zero_Hours : txtMaxWorkHours.Text.Trim();
                String l_s_SeparationHours = txtSeparationHours.Text.Trim() == String.Empty ? clsSecurityConstants.Zero_Hours : txtSeparationHours.Text.Trim();
                // Only these two values are converted for the hour-minute display format. The
                // double-punch value read below is passed on as typed.
                if (SystemSettings.HourFormat == DateTimeFormat_HourFormat.HourMinute)
                {
                    l_s_MaxWorkHours = clsFuncs.ConvertHHTOHM(l_s_MaxWorkHours);
                    l_s_SeparationHours = clsFuncs.ConvertHHTOHM(l_s_SeparationHours);
                }

                // Unlike the hour fields, the last-out text gets no blank-to-zero substitution
                // here. Blank input goes to ProcessDateTimeFormat as an empty string.
                String l_s_LastOut = clsFuncs.ProcessDateTimeFormat(txtLastOut.Text.Trim(), true);
                String l_s_DoublePunch = txtDoublePunch.Text.Trim() == String.Empty ? clsSecurityConstants.Zero_Hours : txtDoublePunch.Text.Trim();
                List<String> Fields = new List<String>();
                List<String> Values = new List<String>();

                // Each setting is handed to CheckControl with its field name, a default and the
                // value already stored in the first row of ScheduleSettings, and that call adds to
                // Fields and Values. Fields and Values are passed as a pair, so an entry at one
                // index in Fields goes with the entry at the same index in Values.
                CheckControl(l_s_FILO, clsDBConstants.Fld_Schedule_Settings_FILO, clsSecurityConstants.Bool_Yes, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_FILO].ToString(), Fields, Values);
                // The pair type comes from a combo, yet it is passed with Bool_Yes as its default,
                // just like the three checkbox settings.
                CheckControl(l_s_PairType, clsDBConstants.Fld_Schedule_Settings_WPID, clsSecurityConstants.Bool_Yes, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_WPID].ToString(), Fields, Values);
                CheckControl(l_s_InOut, clsDBConstants.Fld_Schedule_Settings_InOut, clsSecurityConstants.Bool_Yes, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_InOut].ToString(), Fields, Values);
                CheckControl(l_s_WorkCode, clsDBConstants.Fld_Schedule_Settings_WorkCode, clsSecurityConstants.Bool_Yes, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_WorkCode].ToString(), Fields, Values);
                // The hour-based fields use Zero_Hours as their default, the same value the blank
                // inputs above were replaced with.
                CheckControl(l_s_MaxWorkHours, clsDBConstants.Fld_Schedule_Settings_Max_Work_Hours, clsSecurityConstants.Zero_Hours, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_Max_Work_Hours].ToString(), Fields, Values);
                CheckControl(l_s_SeparationHours, clsDBConstants.Fld_Schedule_Settings_Separation_Hours, clsSecurityConstants.Zero_Hours, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_Separation_Hours].ToString(), Fields, Values);
                CheckControl(l_s_LastOut, clsDBConstants.Fld_Schedule_Settings_LastOut, clsLocalizationConstants.DateTime_DefaultLastOut, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_LastOut].ToString(), Fields, Values);
                CheckControl(l_s_DoublePunch, clsDBConstants.Fld_Schedule_Settings_Double, clsSecurityConstants.Zero_Hours, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_Double].ToString(), Fields, Values);

                // When CheckControl added nothing to Fields, no database call is made at all.
                if (Fields.Count > 0)
                { clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), Fields, Values); }
                #endregion
            }
            catch (Exception ex)
            { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "RefreshDetails at " + InvokedFrom, l_s_Query, ex.ToString()); }

            // This call sits outside the try, so the caller receives step 2 even after a logged
            // failure.
            MyInvoke(InvokedFrom, 2);
        }

        /// <summary>
        /// Flexi Schedule: Save rounding settings
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveFlexiRounding(SetValueDelegate InvokedFrom, DataTable ScheduleSettings)
        {
            String l_s_Query = String.Empty;

            try
            {
                #region Processing The Information

                // Blank rounding amounts become Zero_Hours. Unlike the general settings, no
                // HourFormat conversion is applied to these values.
                String l_s_RoundWork = txtRoundWork.Text.Trim() == String.Empty ? clsSecurityConstants.Zero_Hours : txtRoundWork.Text.Trim();
                String l_s_RoundOvertime = txtRoundOvertime.Text.Trim() == String.Empty ? clsSecurityConstants.Zero_Hours : txtRoundOvertime.Text.Trim();
                String l_s_RoundShort = txtRoundShort.Text.Trim() == String.Empty ? clsSecurityConstants.Zero_Hours : txtRoundShort.Text.Trim();

                // Each of these three combos must hold a value, since a null EditValue throws and
                // skips the whole save.
                String l_s_RoundWorkFrom = cboRoundWork.EditValue.ToString();
                String l_s_RoundOvertimeFrom = cboRoundOvertime.EditValue.ToString();
                String l_s_RoundShortFrom = cboRoundShort.EditValue.ToString();

                // All six time boxes go through ProcessDateTimeFormat with true, the same call
                // used for the last-out time in the general settings.
                String l_s_FirstRoundFrom = clsFuncs.ProcessDateTimeFormat(txtFirstRoundFrom.Text.Trim(), true);
                String l_s_FirstRoundTo = clsFuncs.ProcessDateTimeFormat(txtFirstRoundTo.Text.Trim(), true);
                String l_s_FirstRound = clsFuncs.ProcessDateTimeFormat(txtFirstRound.Text.Trim(), true);
                String l_s_LastRoundFrom = clsFuncs.ProcessDateTimeFormat(txtLastRoundFrom.Text.Trim(), true);
                String l_s_LastRoundTo = clsFuncs.ProcessDateTimeFormat(txtLastRoundTo.Text.Trim(), true);
                String l_s_LastRound = clsFuncs.ProcessDateTimeFormat(txtLastRound.Text.Trim(), true);

                List<String> Fields = new List<String>();
                List<String> Values = new List<String>();

                CheckControl(l_s_RoundWork, clsDBConstants.Fld_Schedule_Settings_Round_Work, clsSecurityConstants.Zero_Hours, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_Round_Work].ToString(), Fields, Values);
                CheckControl(l_s_RoundOvertime, clsDBConstants.Fld_Schedule_Settings_Round_Overtime, clsSecurityConstants.Zero_Hours, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_Round_Overtime].ToString(), Fields, Values);
                CheckControl(l_s_RoundShort, clsDBConstants.Fld_Schedule_Settings_Round_Short, clsSecurityConstants.Zero_Hours, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_Round_Short].ToString(), Fields, Values);
                // The three "from" settings pass null as their default, where every other setting
                // in this file passes a constant.
                CheckControl(l_s_RoundWorkFrom, clsDBConstants.Fld_Schedule_Settings_Round_Work_From, null, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_Round_Work_From].ToString(), Fields, Values);
                CheckControl(l_s_RoundOvertimeFrom, clsDBConstants.Fld_Schedule_Settings_Round_Overtime_From, null, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_Round_Overtime_From].ToString(), Fields, Values);
                CheckControl(l_s_RoundShortFrom, clsDBConstants.Fld_Schedule_Settings_Round_Short_From, null, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_Round_Short_From].ToString(), Fields, Values);
                // The Fields and Values lists follow the order of these calls, not the order the
                // times were read above. The From and To bounds are added before the first and
                // last round values.
                CheckControl(l_s_FirstRoundFrom, clsDBConstants.Fld_Schedule_Settings_First_Round_From, clsLocalizationConstants.DateTime_DefaultFirstRoundFrom, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_First_Round_From].ToString(), Fields, Values);
                CheckControl(l_s_FirstRoundTo, clsDBConstants.Fld_Schedule_Settings_First_Round_To, clsLocalizationConstants.DateTime_DefaultFirstRoundTo, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_First_Round_To].ToString(), Fields, Values);
                CheckControl(l_s_LastRoundFrom, clsDBConstants.Fld_Schedule_Settings_Last_Round_From, clsLocalizationConstants.DateTime_DefaultLastRoundFrom, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_Last_Round_From].ToString(), Fields, Values);
                CheckControl(l_s_LastRoundTo, clsDBConstants.Fld_Schedule_Settings_Last_Round_To, clsLocalizationConstants.DateTime_DefaultLastRoundTo, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_Last_Round_To].ToString(), Fields, Values);
                // First round and last round each have their own localization default, kept
                // separate from the defaults of their From and To bounds.
                CheckControl(l_s_FirstRound, clsDBConstants.Fld_Schedule_Settings_First_Round, clsLocalizationConstants.DateTime_DefaultFirstRound, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_First_Round].ToString(), Fields, Values);
                CheckControl(l_s_LastRound, clsDBConstants.Fld_Schedule_Settings_Last_Round, clsLocalizationConstants.DateTime_DefaultLastRound, ScheduleSettings.Rows[0][clsDBConstants.Fld_Schedule_Settings_Last_Round].ToString(), Fields, Values);

                // Only the fields collected above are written, all in one call keyed by
                // iScheduleID.
                if (Fields.Count > 0)
                { clsSQL.Schedule_Settings_UpdateMultiRecord(iScheduleID.ToString(), Fields, Values); }

                #endregion
            }
            catch (Exception ex)
            { clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "RefreshDetails at " + InvokedFrom, l_s_Query, ex.ToString()); }

            // As in the general save, this runs even after an exception, reporting step 3 to the
            // caller.
            MyInvoke(InvokedFrom, 3);
        }
        #endregion
    }
}
