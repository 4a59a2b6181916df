using AppLib.Data;
using AppLib.lib;
using Ingress.reports.popup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for wReportOptions.xaml
    /// </summary>
    public partial class wReportOptions : DevExpress.Xpf.Core.DXWindow
    {
        #region Form event
        private void btnGroupDutyRoster_Click(object sender, RoutedEventArgs e)
        {
            // Opens the roster picker seeded with the current selection, the box text and the
            // all-selected flag, so reopening it shows the earlier choice.
            wAttendance frm = new wAttendance(cdt149INXAJ, txtGroupDutyRoster.Text.Trim(), G4114IKJ6jg, true, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(936986));
            if (frm.ShowDialog() == true)
            {
                G4114IKJ6jg = frm.AllSelected;
                cdt149INXAJ = frm.ScheInfo;
                w6n1kZmDkkr = frm.ScheduleName;
                // Text and tooltip are reset first so no value from an earlier selection can
                // survive a branch that does not assign them.
                IP51kCN3twU = string.Empty;
                dh31kxaEcyF = string.Empty;
                if (G4114IKJ6jg)
                {
                    IP51kCN3twU = w6n1kZmDkkr;
                    // With everything selected the tooltip is removed; only a partial selection
                    // gets a list tooltip.
                    dh31kxaEcyF = null;
                }
                else
                {
                    // Split never returns an empty list, so Count is at least 1 here and the else
                    // branch below is not reached through this path; an empty name gives one empty
                    // element.
                    uSc1knpjeOQ = w6n1kZmDkkr.Split(',').ToList();
                    if (uSc1knpjeOQ.Count > 0)
                    {
                        IP51kCN3twU = Function.Report_tbDisplayFormat_Text(uSc1knpjeOQ);
                        dh31kxaEcyF = Function.Report_tbDisplayFormat_List(uSc1knpjeOQ);
                    }
                    else
                    {
                        // Falls back to "all": the flag is set back, the stored selection is
                        // cleared in place and the box shows the localised all-text with no
                        // tooltip.
                        G4114IKJ6jg = true;
                        if (cdt149INXAJ != null)
                            cdt149INXAJ.Clear();
                        IP51kCN3twU = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(937002));
                        dh31kxaEcyF = null;
                    }
                }
                txtGroupDutyRoster.Text = IP51kCN3twU;
                txtGroupDutyRoster.ToolTip = dh31kxaEcyF;
            }
        }

        private void btnSchedule_Click(object sender, RoutedEventArgs e)
        {
            // Report 34 opens the picker with its own schedule type; every other report, including
            // none selected (ToInt of an empty string), uses the other type.
            string scheduleType = clsCommon.ToInt((cboReportName.EditValue ?? string.Empty).ToString()) == 34
                ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(937034)
                : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(937014);
            wAttendance frm = new wAttendance(R0F14KgxKwW, txtSchedule.Text.Trim(), JMM145URgiP, true, scheduleType);
            if (frm.ShowDialog() == true)
            {
                JMM145URgiP = frm.AllSelected;
                R0F14KgxKwW = frm.ScheInfo;
                wg41kjXHsFk = frm.ScheduleName;
                KjX1kwNfscW = string.Empty;
                VEB1ko4VclN = string.Empty;
                if (JMM145URgiP)
                {
                    KjX1kwNfscW = wg41kjXHsFk;
                    VEB1ko4VclN = null;
                }
                else
                {
                    ykH1kDyP0QO = wg41kjXHsFk.Split(',').ToList();
                    if (ykH1kDyP0QO.Count > 0)
                    {
                        KjX1kwNfscW = Function.Report_tbDisplayFormat_Text(ykH1kDyP0QO);
                        VEB1ko4VclN = Function.Report_tbDisplayFormat_List(ykH1kDyP0QO);
                    }
                    else
                    {
                        JMM145URgiP = true;
                        if (R0F14KgxKwW != null)
                            R0F14KgxKwW.Clear();
                        KjX1kwNfscW = clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(937054));
                        VEB1ko4VclN = null;
                    }
                }
                txtSchedule.Text = KjX1kwNfscW;
                txtSchedule.ToolTip = VEB1ko4VclN;
            }
        }

        private void btnLeaveType_Click(object sender, RoutedEventArgs e)
        {
            wOnLeaveLeaveType frm = new wOnLeaveLeaveType(V6Q14qMFGJM, Spb14dl1LsQ, true);
            if (frm.ShowDialog() == true)
            {
                Spb14dl1LsQ = frm.AllSelected;
                V6Q14qMFGJM = frm.ListLeaveType;
                IHO1ki0ZTJX = string.Empty;
                gR91k2Xaetx = string.Empty;
                if (Spb14dl1LsQ)
                {
                    IHO1ki0ZTJX = XOG1im7c90n;
                    gR91k2Xaetx = null;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    // Joins the selected leave names with one separator each, then drops the
                    // trailing one; e.g. "A" and "B" give "A,B" when the separator is a comma.
                    foreach (KeyValuePair<string, string> item in V6Q14qMFGJM)
                    {
                        sb.Append(item.Value + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(937066));
                    }
                    if (sb.Length > 0)
                        sb.Remove(sb.Length - 1, 1);
                    g2F1kkZrqpY = sb.ToString();
                    // Splits on a comma, so a leave name that itself contains a comma shows up as
                    // two entries.
                    FUH1k7Xam6r = g2F1kkZrqpY.Split(',').ToList();
                    // Even with no leave types chosen the split yields one empty entry, so the
                    // display helpers then get a list with a single empty string.
                    if (FUH1k7Xam6r.Count > 0)
                    {
                        IHO1ki0ZTJX = Function.Report_tbDisplayFormat_Text(FUH1k7Xam6r);
                        gR91k2Xaetx = Function.Report_tbDisplayFormat_List(FUH1k7Xam6r);
                    }
                }
                txtLeaveType.Text = IHO1ki0ZTJX;
                txtLeaveType.ToolTip = gR91k2Xaetx;
            }
        }

        private void btnZoneType_Click(object sender, RoutedEventArgs e)
        {
            wZoneZoneType frm = new wZoneZoneType(JjQ14MS3huw, ptw14umJr8C, true);
            if (frm.ShowDialog() == true)
            {
                ptw14umJr8C = frm.AllSelected;
                JjQ14MS3huw = frm.DictionaryZone;
                mmJ1kG5klAy = string.Empty;
                Xfx1kBfdwLX = string.Empty;
                if (ptw14umJr8C)
                {
                    mmJ1kG5klAy = XOG1im7c90n;
                    Xfx1kBfdwLX = null;
                }
                else
                {
                    // The zone box is used as scratch space for building the joined names; it is
                    // overwritten with the formatted text further down.
                    txtZoneType.Text = string.Empty;
                    foreach (KeyValuePair<string, string> item in JjQ14MS3huw)
                    {
                        txtZoneType.Text = txtZoneType.Text + item.Value + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(937074);
                    }
                    // Trims the trailing separator added in the loop, assuming it is one character
                    // long.
                    fYt1kpVLLM8 = clsCommon.RemoveLastChar(txtZoneType.Text, 1);
                    pF01k4hNJ4n = fYt1kpVLLM8.Split(',').ToList();
                    if (pF01k4hNJ4n.Count > 0)
                    {
                        mmJ1kG5klAy = Function.Report_tbDisplayFormat_Text(pF01k4hNJ4n);
                        Xfx1kBfdwLX = Function.Report_tbDisplayFormat_List(pF01k4hNJ4n);
                    }
                }
                txtZoneType.Text = mmJ1kG5klAy;
                txtZoneType.ToolTip = Xfx1kBfdwLX;
            }
        }

        /// <summary>
        /// Clocking count and in/out clocking exclude each other: checking one clears the other,
        /// while unchecking leaves both off.
        /// </summary>
        private void chkClockingCount_Checked(object sender, RoutedEventArgs e)
        {
            chkInOutClocking.IsChecked = false;
        }

        private void chkInOutClocking_Checked(object sender, RoutedEventArgs e)
        {
            chkClockingCount.IsChecked = false;
        }

        private void chkSendEmail_Unchecked(object sender, RoutedEventArgs e)
        {
            // Sending to the user only makes sense when e-mail is on, so it is cleared and also
            // taken out of the tab order.
            chkSendEmailUser.IsChecked = false;
            chkSendEmailUser.IsEnabled = chkSendEmailUser.IsTabStop = false;
        }

        private void chkSendEmail_Checked(object sender, RoutedEventArgs e)
        {
            // Re-enables the user option without checking it; the user must choose it again.
            chkSendEmailUser.IsEnabled = chkSendEmailUser.IsTabStop = true;
        }
        #endregion
        
        #region Form load data
        /// <summary>
        /// Read-only for the caller after the dialog closes, to decide whether its data must be
        /// reloaded.
        /// </summary>
        public bool ReloadData
        {
            get { return D9h1i4EfyyH; }
        }
        #endregion
    }
}
