/*
 * Collects To and CC recipients, a subject and a message for a scheduled report email. The
 * constructor fills the text boxes and starts a background load of user and system addresses into
 * listEmails, then gives both token combo boxes the caller's selected collections. When the load
 * finishes, listEmails becomes the item source for both boxes, and typed entries are appended to
 * it. Save checks every selected address before closing with a true result, after which the caller
 * reads ListEmail, ListEmail_CC, Subject and Message.
 */
using AppLib.lib;
using AppLib.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using objEmail = Ingress.systemsetting.objActivityEmail;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for wReportOptions_Email.xaml
    /// </summary>
    public partial class wReportOptions_Email : DXWindow
    {
        /// <summary>
        /// Written by the worker thread in DoWork and read afterwards in RunWorkerCompleted.
        /// </summary>
        DataTable dt_Email = null;

        public ObservableCollection<objEmail> listEmails { get; set; }
        /// <summary>
        /// Returns the combo box's live collection, so reading it after the dialog closes gives
        /// whatever the user left tokenized.
        /// </summary>
        public ObservableCollection<objEmail> ListEmail { get { return cboEmailTo.TokenizedSelectedItems; } }
        public ObservableCollection<objEmail> ListEmail_CC { get { return cboCCTo.TokenizedSelectedItems; } }
        public string Subject { get { return txtSubject.Text; } }
        public string Message { get { return txtMessage.Text; } }

        public wReportOptions_Email(string subject, string body, ObservableCollection<objEmail> listEmail, ObservableCollection<objEmail> listEmail_CC)
        {
            InitializeComponent();
            DataContext = this;
            txtSubject.Text = subject;
            txtMessage.Text = body;

            // LoadDefault creates listEmails before returning, so typed values can be appended
            // even while the worker is still loading.
            LoadDefault();
            PopulateMultilangual();

            cboCCTo.TokenizedSelectedItems = listEmail_CC;
            cboEmailTo.TokenizedSelectedItems = listEmail;

            // Without the report scheduler privilege, Save stays disabled and only Cancel can
            // close the dialog.
            btnSave.IsEnabled = AppLib.IngressLib.UserPrivilege.Report.ReportSchedular;
            btnSave.IsDefault = true;
            btnCancel.IsCancel = true;
        }

        #region Methods
        protected void LoadDefault()
        {
            try
            {
                // Created on the UI thread; both the completion handler and typed entries append
                // to this single instance.
                listEmails = new ObservableCollection<objEmail>();

                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
                bw.RunWorkerAsync();
            }
            catch { }
        }

        protected void PopulateMultilangual()
        {
            Title = clsFuncs.PopulateMultilangual("Email_Schedule");
            lblEmail.Text = clsFuncs.PopulateMultilangual("Email_To");
            lblCCTo.Text = clsFuncs.PopulateMultilangual("Email_CC");
            lblSubject.Text = clsFuncs.PopulateMultilangual("Email_Subject");
            lblMessage.Text = clsFuncs.PopulateMultilangual("Email_Name");
            btnCancel.Content = clsLanguage.Label_Cancel;
            btnSave.Content = clsLanguage.Label_Apply;
        }

        private void TokenComboBoxEdit_ProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e)
        {
            listEmails.Add(new objEmail() { Name = e.DisplayText, Email = e.DisplayText, Display = e.DisplayText });
        }
        #endregion

        #region Even Handler
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Stops at the first invalid address, showing a warning and leaving the dialog
                // open. CC entries are checked only after every To entry passes.
                foreach (objEmail o in cboEmailTo.TokenizedSelectedItems)
                {
                    if (!Function.IsValidEmail_kw(o.Email))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("EmailInvalid"), MessageBoxImage.Warning);
                        return;
                    }
                }

                foreach (objEmail o in cboCCTo.TokenizedSelectedItems)
                {
                    if (!Function.IsValidEmail_kw(o.Email))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("EmailCC_Invalid"), MessageBoxImage.Warning);
                        return;
                    }
                }
            }
            catch { }

            // An empty To or CC list passes its loop without checks.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
        #endregion

        #region Background Event
        void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // User addresses go into the shared field, while system addresses travel back through
            // e.Result.
            dt_Email = clsFuncs.GetAllUserEmails();
            e.Result = clsFuncs.GetAllSystemEmail();
        }

        void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (dt_Email != null && dt_Email.Rows.Count > 0)
            {
                foreach (DataRow dr in dt_Email.Rows)
                {
                    string name = dr["Lastname"].ToString() + ", " + dr["Firstname"].ToString();
                    // Lastname "Doe", Firstname "Jan" and UserLogin "jdoe" give the display text
                    // "Doe, Jan (jdoe)".
                    string display = string.IsNullOrWhiteSpace(name.Trim()) ? dr["UserLogin"].ToString() : name + " (" + dr["UserLogin"].ToString() + ")";
                    listEmails.Add(new objEmail() { Email = dr["Email"].ToString(), Name = name, Display = display});
                }
            }

            // Reading e.Result after a failed DoWork would throw, so the error is checked first.
            // User rows loaded before the failure are still added above.
            DataTable sysEmail = e.Error == null ? e.Result as DataTable : null;
            if (sysEmail != null)
            {
                foreach (DataRow dr in sysEmail.Rows)
                {
                    // Display "Support" with Name "helpdesk" gives "Support (helpdesk)"; a blank
                    // Display falls back to the Name alone.
                    string display = string.IsNullOrWhiteSpace(dr["Display"].ToString()) ? dr["Name"].ToString() : dr["Display"].ToString() + " (" + dr["Name"].ToString() + ")";
                    listEmails.Add(new objEmail() { Email = dr["Email"].ToString(), Name = dr["Name"].ToString(), Display = display });
                }
            }

            // Both boxes share one list, so a value typed into one box also becomes a choice in
            // the other.
            cboCCTo.ItemsSource = listEmails;
            cboEmailTo.ItemsSource = listEmails;
        }
        #endregion
    }

}
