using System.Windows;

namespace Ingress.Attendance
{
    partial class winTemplate
{
    /// <summary>
    /// Shows the settings panel matching the payroll format stored at index 3 of the selected
    /// item's Tag, which must be an object array of at least four elements. A Tag of any other
    /// shape throws before any panel is shown.
    /// </summary>
    protected void ReloadDetails() 
    {
        // Only the exact status "Template" opens a fresh panel; every other status value,
        // including null, takes the saved-template path below.
        if (sStatus == "Template")
        {
            switch (((object[])mySelectedItem.Tag)[3].ToString()) 
            {
                case "Payroll/Detailed Timesheet":
                    z04HMZyQvZR.ShowPanel();
                    break;
                case "Payroll/USA":
                    t4aHMxqyfP9.ShowPanel();
                    break;
                case "Payroll/SQL Payroll":
                    HxIHMoRurF3.ShowPanel();
                    break;
                case "Payroll/Million":
                    qibHMeZfkIp.ShowPanel();
                    break;
                case "Payroll/DataVision":
                    PQRHMWHHIN1.ShowPanel();
                    break;
                case "Payroll/GARLERO":
                    KGxHMCnHuVx.ShowPanel();
                    break;
                case "Payroll/UniPay":
                    xYwHMnN7LuM.ShowPanel();
                    break;
                case "Payroll/MYOB":
                    g0fHMjqLGJD.ShowPanel();
                    break;
                case "Payroll/Reckon":
                    d8tHMwQs8ML.ShowPanel();
                    break;
                case "Payroll/DATEV":
                    NstHMDhX9Yv.ShowPanel();
                    break;
                case "Payroll/Pastel":
                    s5IHMT5niuE.ShowPanel();
                    break;
                case "Payroll/TAS":
                    vW5HMhu0B51.ShowPanel();
                    break;
                // Any format not listed falls through to the generic panel, which receives the
                // format string so it can tell formats apart.
                default:
                    TDPHM7pUdBF.ShowPanel(((object[])mySelectedItem.Tag)[3].ToString());
                    break;
            }
        }
        else 
        {
            // Saved templates pass CGFHMtF5yet to the panel so it can show the stored settings.
            switch (((object[])mySelectedItem.Tag)[3].ToString()) 
            {
                case "Payroll/Detailed Timesheet":
                    z04HMZyQvZR.ShowPanelByDoubleClick(CGFHMtF5yet);
                    break;
                case "Payroll/USA":
                    t4aHMxqyfP9.ShowPanelByDoubleClick(CGFHMtF5yet);
                    break;
                case "Payroll/SQL Payroll":
                    HxIHMoRurF3.ShowPanelByDoubleClick(CGFHMtF5yet);
                    break;
                case "Payroll/Million":
                    qibHMeZfkIp.ShowPanelByDoubleClick(CGFHMtF5yet);
                    break;
                case "Payroll/DataVision":
                    PQRHMWHHIN1.ShowPanelByDoubleClick(CGFHMtF5yet);
                    // DataVision and DATEV are the only formats that turn off scheduling here. A
                    // later EnabledController(false) turns it back on for every format.
                    btnAddtoScheduler.IsEnabled = false;
                    break;
                case "Payroll/GARLERO":
                    KGxHMCnHuVx.ShowPanelByDoubleClick(CGFHMtF5yet);
                    break;
                case "Payroll/UniPay":
                    xYwHMnN7LuM.ShowPanelByDoubleClick(CGFHMtF5yet);
                    break;
                case "Payroll/MYOB":
                    g0fHMjqLGJD.ShowPanelByDoubleClick(CGFHMtF5yet);
                    break;
                case "Payroll/Reckon":
                    d8tHMwQs8ML.ShowPanelByDoubleClick(CGFHMtF5yet);
                    break;
                case "Payroll/DATEV":
                    NstHMDhX9Yv.ShowPanelByDoubleClick(CGFHMtF5yet);
                    btnAddtoScheduler.IsEnabled = false;
                    break;
                case "Payroll/Pastel":
                    s5IHMT5niuE.ShowPanelByDoubleClick(CGFHMtF5yet);
                    break;
                case "Payroll/TAS":
                    vW5HMhu0B51.ShowPanelByDoubleClick(CGFHMtF5yet);
                    break;
                default:
                    TDPHM7pUdBF.ShowPanelByDoubleClick(CGFHMtF5yet, ((object[])mySelectedItem.Tag)[3].ToString());
                    break;
            }
        }
    }

/// <summary>
/// Switches between edit mode (true: Apply/Cancel shown) and view mode (false: Edit/Close shown).
/// The pairs are Hidden, not Collapsed, so they keep their layout space. Scheduling stays off while
/// editing so unapplied changes are not scheduled.
/// </summary>
public void EnabledController(bool isEnabled)
    {
        if (isEnabled == true)
        {
            btnEdit.Visibility = Visibility.Hidden;
            btnClose.Visibility = Visibility.Hidden;
            btnApply.Visibility = Visibility.Visible;
            btnCancel.Visibility = Visibility.Visible;
            btnAddtoScheduler.IsEnabled = false;
        }
        else
        {
            btnEdit.Visibility = Visibility.Visible;
            btnClose.Visibility = Visibility.Visible;
            btnApply.Visibility = Visibility.Hidden;
            btnCancel.Visibility = Visibility.Hidden;
            btnAddtoScheduler.IsEnabled = true;
        }
    }
}

}
