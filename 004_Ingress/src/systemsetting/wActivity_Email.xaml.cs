/*
 * A DevExpress dialog for picking email recipients as tokens in a combo box whose drop-down is
 * filled from two database lookups run on a background worker. Picking an item adds it to
 * TokenizedSelectedItems unless an entry with the same Email is already there, colors it by
 * validity, then clears the edit value. Typed text that matches no item is added to the drop-down
 * list by the ProcessNewValue handler. Save keeps the dialog open while any selected address is
 * invalid. The caller reads the result through ListEmail, which returns the collection handed to
 * the constructor.
 */
#pragma warning disable CS1591

namespace Ingress.systemsetting
{
    using AppLib;
    using AppLib.Data;
    using AppLib.lib;
    using AppLib.IngressLib;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors;
    using DevExpress.Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Windows.Media;
    using System.Xml.Serialization;


    public partial class TokenComboBoxEdit : ComboBoxEdit
    {
        /// <summary>
        /// Gets or sets the list of email tags.
        /// </summary>
        public ObservableCollection<objActivityEmail> TokenizedSelectedItems
        {
            get { return (ObservableCollection<objActivityEmail>)GetValue(TokenizedSelectedItemsProperty); }
            set { SetValue(TokenizedSelectedItemsProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="TokenizedSelectedItems"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TokenizedSelectedItemsProperty =
           DependencyProperty.Register("TokenizedSelectedItems", typeof(ObservableCollection<objActivityEmail>), typeof(TokenComboBoxEdit));

        /// <summary>
        /// Created on first read of DeleteItemCommand and reused after that.
        /// </summary>
        ICommand deleteItemCommand;
        public TokenComboBoxEdit()
        {
            InitializeComponent();
            TokenizedSelectedItems = new ObservableCollection<objActivityEmail>();
            EditValueChanged += new EditValueChangedEventHandler(TokenComboBoxEdit_EditValueChanged);

        }

        private void TokenComboBoxEdit_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                // When NewValue is null, the color assignment below throws and the empty catch
                // swallows it, so nothing is added and the edit value is still reset.
                objActivityEmail Object = (objActivityEmail)(e.NewValue);

                // Black marks an address that passes IsValidEmail_kw and red one that fails, so
                // invalid tokens stay selectable but visible.
                Object.Color = AppLib.Data.Function.IsValidEmail_kw(Object.Email) ? System.Windows.Media.Brushes.Black : System.Windows.Media.Brushes.Red;
                if (e.NewValue != null)
                {
                    bool isFound = false;
                    foreach (objActivityEmail o in TokenizedSelectedItems)
                    {
                        if (o.Email == Object.Email)
                        {
                            isFound = true;
                        }
                    }
                    if (!isFound)
                    {
                        TokenizedSelectedItems.Add(Object);
                    }
                }
            }
            catch { }
            // Clearing the edit value leaves the text box empty and lets the same item be picked
            // again to raise the event.
            this.EditValue = null;
        }

        public ICommand DeleteItemCommand
        {
            get
            {
                if (deleteItemCommand == null)
                    deleteItemCommand = new DelegateCommand<objActivityEmail>(DeleteToken);
                return deleteItemCommand;
            }
        }


        void DeleteToken(objActivityEmail email)
        {
            // objActivityEmail does not override Equals, so only this exact instance is removed,
            // not another entry with the same Email.
            TokenizedSelectedItems.Remove(email);
        }

    }

    public class objActivityEmail
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public string Display { get; set; }
        public SolidColorBrush Color { get; set; }
    }

    /// <summary>
    /// Interaction logic for wActivity_Email.xaml
    /// </summary>
    public partial class wActivity_Email : DevExpress.Xpf.Core.DXWindow
    {
        #region Variable
        /// <summary>
        /// This is the candidate list for the drop-down, not the selected recipients exposed by
        /// ListEmail.
        /// </summary>
        public ObservableCollection<objActivityEmail> listEmails { get; set; }
        private DataTable dt = new DataTable();
        /// <summary>
        /// Written on the worker thread and read in the completion handler, which runs after DoWork
        /// finishes.
        /// </summary>
        private DataTable dtUser = null;
        #endregion
        #region Constructor
        public wActivity_Email(ObservableCollection<objActivityEmail> listEmail)
        {
            

            try
            {
                this.InitializeComponent();
                // Starts the lookups asynchronously, so the drop-down stays empty until the worker
                // completes.
                LoadDefault();
                Helpers.AppHelper.ApplyFlowDirection(this);
                PopulateMultilangual();
                this.DataContext = this;
                // The caller's collection is used directly, so additions and removals change it in
                // place.
                cboEmailTo.TokenizedSelectedItems = listEmail;
                btnSave.IsEnabled = AppLib.IngressLib.UserPrivilege.SystemSettings.Email;
            }
            catch { }
        }
        #endregion
        #region Method


        protected void PopulateMultilangual()
        {
            this.Title = clsFuncs.PopulateMultilangual(objActivityCode.Title_Activity_Email);
            lblEmail.Text = clsFuncs.PopulateMultilangual(objActivityCode.Main_Email);
            btnCancel.Content = clsLanguage.Label_Cancel;
            btnSave.Content = clsFuncs.PopulateMultilangual(objActivityCode.Button_Send);
        }

        protected void LoadDefault() {
            try {
                listEmails = new ObservableCollection<objActivityEmail>();
                BackgroundWorker bgWorker = new BackgroundWorker();
                
                // If GetAllUserEmails throws, dtUser stays null and the system email query never
                // runs. The exception then appears as args.Error.
                bgWorker.DoWork += delegate (object s, DoWorkEventArgs args) {
                    dtUser = clsFuncs.GetAllUserEmails();
                    args.Result = clsFuncs.GetAllSystemEmail();
                };
                bgWorker.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs args) {
                    if (dtUser != null && dtUser.Rows.Count > 0) {
                        foreach (DataRow Row in dtUser.Rows) {
                            string DisplayAndName = Row["ClientName"].ToString() + " (" + Row["DepartmentName"].ToString();
                            string Display = DisplayAndName.Trim() == string.Empty ? Row["Email"].ToString() : DisplayAndName + " [" + Row["Email"].ToString() + "]";

                            listEmails.Add(new objActivityEmail { Email = Row["Email"].ToString(), Name = DisplayAndName, Display = Display });
                        }
                    }
                    // This local shadows the field and is only set when the worker finished
                    // without an error.
                    DataTable dt = args.Error == null ? args.Result as DataTable : null;
                    if (dt != null) {
                        foreach (DataRow Row in dt.Rows) {
                            string Display = Row["MemberName"].ToString() == "" ? Row["Email"].ToString() : Row["Email"].ToString() + " (" + Row["MemberName"].ToString() + ")";
                            listEmails.Add(new objActivityEmail { Email = Row["EmailAddress"].ToString(), Name = Row["MemberName"].ToString(), Display = Display });
                        }
                    }
                    // ItemsSource is assigned only after both tables have been merged into
                    // listEmails.
                    cboEmailTo.ItemsSource = listEmails;
                };
                bgWorker.RunWorkerAsync();
            }
            catch { }
        }
        #endregion
        #region Control Properties
        public ObservableCollection<objActivityEmail> ListEmail { get { return cboEmailTo.TokenizedSelectedItems; } }
        #endregion
        #region Events
        private void TokenComboBoxEdit_ProcessNewValue(DependencyObject sender, ProcessNewValueEventArgs e) {
            // Email, Name and Display all take the raw typed text. Validity is checked only when
            // the item is picked and when Save is clicked.
            listEmails.Add(new objActivityEmail {Name = e.DisplayText, Email = e.DisplayText, Display = e.DisplayText });
        }

        private void btnSave_Click(object sender, RoutedEventArgs e) {
            // Stops at the first invalid address, shows a warning and returns without closing. An
            // empty selection passes straight through.
            try {
                foreach (objActivityEmail Object in cboEmailTo.TokenizedSelectedItems)
                {
                    if (!Function.IsValidEmail_kw(Object.Email))
                    {
                        MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual(objActivityCode.Message_EmailInvalid), MessageBoxImage.Warning);
                        return;
                    }
                }
            }
            catch { }

            // Also reached when the loop throws, because the catch is empty.
            DialogResult = true;
            Close();
        }


        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
          
            // The dialog closes as cancelled, but changes already made to the caller's collection
            // are not undone here.
            DialogResult = false;
            Close();
        }
        #endregion
    }
}
