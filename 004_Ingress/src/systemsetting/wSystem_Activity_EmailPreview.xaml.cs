/*
 * Dialog that lets the user preview and edit three notification message texts, one for each
 * outcome (success, denied and unknown), shown next to sample activity details. The constructor
 * copies the caller's three texts into the public Message1-Message3 fields, then localizes the
 * labels and fills the title combo box and the device line. The combo box selection decides which
 * field txtMsg shows, and each edit in txtMsg is written back into the field for the current
 * selection. After Save sets DialogResult to true, the caller reads the edited texts from those
 * public fields.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;



namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for wSystem_Activity_EmailPreview.xaml
    /// </summary>
    public partial class wSystem_Activity_EmailPreview : DevExpress.Xpf.Core.DXWindow
    {
        string auxActivityType = string.Empty;
        string auxUserName = string.Empty;
        string auxActivityId = string.Empty;
        string auxDeviceId = string.Empty;
        string auxDeviceName = string.Empty;
        public string Message1 = string.Empty;
        public string Message2 = string.Empty;
        public string Message3 = string.Empty;
        public wSystem_Activity_EmailPreview(string msgOld1, string msgOld2, string msgOld3)
        {
            
            // Any failure during setup, including an empty device table in LoadDefault, is
            // swallowed, so the window opens partly filled instead of failing.
            try
            {
                InitializeComponent();
                TreeViewHelpers.ControlInvoker.SetLanguage(this);
                this.Title = AppLib.lib.clsFuncs.PopulateMultilangual("Email Sending Preview");

                Message1 = msgOld1;
                Message2 = msgOld2;
                Message3 = msgOld3;

                txtMsg.Text = Message1;
                txtMsg.Text = Message2;
                txtMsg.Text = Message3;

                PopulateMultilangual();
                LoadDefault();
                
            }
            catch 
            {
                
            }
        }

        protected void PopulateMultilangual()
        {
            lblTitle.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Title");
            lblMsg.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Message");
            lblAdditionalMsg.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Additional Message");
            lblDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Date") + " :";
            lblActivityType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Activity Type") + " :";
            // auxActivityType is still empty at this point, so only the surrounding punctuation is
            // shown.
            txtActivityType.Text = " : " + auxActivityType + ";";
            lblDeviceName.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Device") + " :";
            btnSave.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Save");
            
            
            
        }

        protected void LoadDefault()
        {
            txtDate.Text = AppLib.Data.Function.UI_SetMask(DateTime.Now);

            cboTitle.Items.Clear();
            cboTitle.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual("Message Type") + " 1" + " - " + AppLib.lib.clsFuncs.PopulateMultilangual("On Success"));
            cboTitle.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual("Message Type") + " 2" + " - " + AppLib.lib.clsFuncs.PopulateMultilangual("On Denied"));
            cboTitle.Items.Add(AppLib.lib.clsFuncs.PopulateMultilangual("Message Type") + " 3" + " - " + AppLib.lib.clsFuncs.PopulateMultilangual("On Unknown"));
            // Items was cleared above, so the three entries map to indexes 0, 1 and 2, which the
            // handlers below rely on.
            cboTitle.SelectedIndex = 0;

            // Only the first row of the device table is used, and Rows[0] throws if the table is
            // empty.
            DataRow dr = AppLib.lib.clsSQL.Device_Get().Rows[0];
            auxDeviceId = dr["DeviceId"].ToString();
            auxDeviceName = dr["name"].ToString();
            txtDeviceName.Text = "Name :" + auxDeviceId + ", ID :" + auxDeviceName + ";";


        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // When this check returns true, the dialog stays open and DialogResult is not set.
            if (MainWindow.IsServerConfigurationChange()) return;

            if (cboTitle.SelectedIndex == 0)
            {
                txtMsg.Text = Message1;
            }
            else if (cboTitle.SelectedIndex == 1)
            {
                txtMsg.Text = Message2;
            }
            else if (cboTitle.SelectedIndex == 2)
            {
                txtMsg.Text = Message3;
            }
          
            // A true DialogResult tells the caller to take Message1-Message3 as the edited texts.
            this.DialogResult = true;
            this.Close();
        }

        private void cboTitle_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // SelectedIndex already holds the new choice here, so the text loaded below belongs to
            // that slot, and txtMsg_TextChanged, which reads the same index, can only write it
            // back into the same field.
            if (cboTitle.SelectedIndex == 0)
            {
                txtMsg.Text = Message1;
                // Only the success type shows the device line; the other two types collapse it.
                lblDeviceName.Visibility = Visibility.Visible;
                txtDeviceName.Visibility = Visibility.Visible;
                txtActivityType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Access Granted");
                txtActivityId.Text = "Activity ID: 2032, IP : 172.96.123.121;";

            }
            else if (cboTitle.SelectedIndex == 1)
            {
                txtMsg.Text = Message2;
                lblDeviceName.Visibility = Visibility.Collapsed;
                txtDeviceName.Visibility = Visibility.Collapsed;
                txtActivityType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Access Denied");
                txtActivityId.Text = "Activity ID: 2032, IP : 172.96.123.121, Denied Event : Expired.;";

            }
            else if (cboTitle.SelectedIndex == 2)
            {
                txtMsg.Text = Message3; 
                lblDeviceName.Visibility = Visibility.Collapsed;
                txtDeviceName.Visibility = Visibility.Collapsed;
                txtActivityType.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Unknown");
                txtActivityId.Text = "Activity ID: 2032, IP : 172.96.123.121, Unknown Activity.;";

            }
        }

      

        private void txtMsg_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Index -1 (no selection) or any index above 2 matches no case, so the text is not
                // stored.
                switch (cboTitle.SelectedIndex)
                {
                    case 0:
                        Message1 = txtMsg.Text;
                        break;
                    case 1:
                        Message2 = txtMsg.Text;
                        break;
                    case 2:
                        Message3 = txtMsg.Text;
                        break;
                }
            }
            catch 
            {
               
            }
        }

    }
}
