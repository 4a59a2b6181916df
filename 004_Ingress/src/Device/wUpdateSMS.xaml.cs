using AppLib.lib;
using DevExpress.Xpf.Core;

namespace Ingress.Device
{
    /// <summary>
    /// pnlSMS's dialog to add or change a message: its number, text and the dates it is shown.
    /// pnlSMS handles OK and reads the fields; status is "Add" or "Update".
    /// </summary>
    public partial class wUpdateSMS : DXWindow
    {
        public string status;

        public wUpdateSMS(string sSMSID, string sSMS, string sStartDate, string sEndDate, string sStatus)
        {
            InitializeComponent();
            status = sStatus;
            txtSMSID.Text = sSMSID;
            txtSMSID.IsReadOnly = sStatus == "Update";
            txtSMS.Text = sSMS;
            txtDateFrom.DisplayDate(sStartDate);
            txtDateTo.DisplayDate(sEndDate);
            lblSMSID.Text = clsFuncs.PopulateMultilangual("List_SMSID");
            lblSMS.Text = clsFuncs.PopulateMultilangual("List_SMS");
            lblDateFrom.Text = clsFuncs.PopulateMultilangual("List_StartDate");
            lblDateTo.Text = clsFuncs.PopulateMultilangual("List_EndDate");
            btnOK.Content = clsLanguage.Label_OK;
            btnCancel.Content = clsLanguage.Label_Cancel;
        }
    }
}
