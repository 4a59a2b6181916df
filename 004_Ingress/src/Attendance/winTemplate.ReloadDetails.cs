/*
 * Picks which settings panel to show for the item selected in the template window, and switches
 * the window's buttons between viewing and editing. ReloadDetails reads the category string at
 * index 3 of mySelectedItem.Tag and passes it to one of the payroll user controls, or to
 * ucTemplateDetails when nothing matches. sStatus decides whether the panel opens blank or with a
 * stored template. EnabledController swaps Edit/Close for Apply/Cancel and also sets
 * btnAddtoScheduler, which ReloadDetails may have disabled, so calling EnabledController(false)
 * afterwards enables it again.
 */
using System.Windows;

namespace Ingress.Attendance
{
    partial class winTemplate
{
    /// <summary>
    /// Tag must be an object array of at least four elements whose index 3 is not null; otherwise
    /// the cast, the index or ToString throws before any panel is shown.
    /// </summary>
    protected void ReloadDetails() 
    {
        // Only the exact, case-sensitive value "Template" takes the new-template path; any other
        // value, including null, opens the stored template by iSelectedTemplateID.
        if (sStatus == "Template")
        {
            // The switch compares the whole string ordinally, so "Payroll/MYOB" calls
            // ucPayrollMyob.ShowPanel() while "payroll/myob" falls through to the default case.
            switch (((object[])mySelectedItem.Tag)[3].ToString()) 
            {
                case "Payroll/Detailed Timesheet":
                    ucPayroll.ShowPanel();
                    break;
                case "Payroll/USA":
                    ucPayrollWc7.ShowPanel();
                    break;
                case "Payroll/SQL Payroll":
                    ucPayrollSQL.ShowPanel();
                    break;
                case "Payroll/Million":
                    ucPayrollMillion.ShowPanel();
                    break;
                case "Payroll/DataVision":
                    ucPayrollGarlero.ShowPanel();
                    break;
                case "Payroll/GARLERO":
                    ucPayrollUSA.ShowPanel();
                    break;
                case "Payroll/UniPay":
                    ucPayrollUnipay.ShowPanel();
                    break;
                case "Payroll/MYOB":
                    ucPayrollMyob.ShowPanel();
                    break;
                case "Payroll/Reckon":
                    ucPayrollReckon.ShowPanel();
                    break;
                case "Payroll/DATEV":
                    ucPayrollDatev.ShowPanel();
                    break;
                case "Payroll/Pastel":
                    ucPayrollPastel.ShowPanel();
                    break;
                case "Payroll/TAS":
                    ucPayrollVip.ShowPanel();
                    break;
                default:
                    // Categories without their own control share one generic panel, which receives
                    // the category string itself.
                    ucTemplateDetails.ShowPanel(((object[])mySelectedItem.Tag)[3].ToString());
                    break;
            }
        }
        else 
        {
            // Saved templates pass iSelectedTemplateID to the panel so it can show the stored settings.
            switch (((object[])mySelectedItem.Tag)[3].ToString()) 
            {
                case "Payroll/Detailed Timesheet":
                    ucPayroll.ShowPanelByDoubleClick(iSelectedTemplateID);
                    break;
                case "Payroll/USA":
                    ucPayrollWc7.ShowPanelByDoubleClick(iSelectedTemplateID);
                    break;
                case "Payroll/SQL Payroll":
                    ucPayrollSQL.ShowPanelByDoubleClick(iSelectedTemplateID);
                    break;
                case "Payroll/Million":
                    ucPayrollMillion.ShowPanelByDoubleClick(iSelectedTemplateID);
                    break;
                case "Payroll/DataVision":
                    ucPayrollGarlero.ShowPanelByDoubleClick(iSelectedTemplateID);
                    // Scheduling is turned off for these saved templates, and nothing in
                    // ReloadDetails turns it back on, so it stays disabled until
                    // EnabledController(false) runs.
                    btnAddtoScheduler.IsEnabled = false;
                    break;
                case "Payroll/GARLERO":
                    ucPayrollUSA.ShowPanelByDoubleClick(iSelectedTemplateID);
                    break;
                case "Payroll/UniPay":
                    ucPayrollUnipay.ShowPanelByDoubleClick(iSelectedTemplateID);
                    break;
                case "Payroll/MYOB":
                    ucPayrollMyob.ShowPanelByDoubleClick(iSelectedTemplateID);
                    break;
                case "Payroll/Reckon":
                    ucPayrollReckon.ShowPanelByDoubleClick(iSelectedTemplateID);
                    break;
                case "Payroll/DATEV":
                    ucPayrollDatev.ShowPanelByDoubleClick(iSelectedTemplateID);
                    // Disables scheduling the same way as the DataVision case above.
                    btnAddtoScheduler.IsEnabled = false;
                    break;
                case "Payroll/Pastel":
                    ucPayrollPastel.ShowPanelByDoubleClick(iSelectedTemplateID);
                    break;
                case "Payroll/TAS":
                    ucPayrollVip.ShowPanelByDoubleClick(iSelectedTemplateID);
                    break;
                default:
                    ucTemplateDetails.ShowPanelByDoubleClick(iSelectedTemplateID, ((object[])mySelectedItem.Tag)[3].ToString());
                    break;
            }
        }
    }

/// <summary>
/// true enters edit mode: Apply/Cancel replace Edit/Close, using Hidden so the layout keeps their
/// space, and scheduling is blocked while editing. false restores the view buttons and always
/// enables btnAddtoScheduler again, whatever category is selected.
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
