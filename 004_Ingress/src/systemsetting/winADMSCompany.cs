/*
 * Shows a window for choosing a cloud ADMS company and activating a license from a selected zip
 * file. The constructor fills a list box from a caller-supplied company table, marking only the
 * first row as selected. Browsing puts the chosen path into txtFileName, and
 * txtFileName_EditValueChanging builds an AdmsLicense from the local company record and awaits
 * ADMSapi.ActiveLicense while the buttons are disabled. The shared _status flag records whether
 * activation has happened. btnClose_Click uses it to decide whether to show a warning before
 * closing.
 */
namespace Ingress.systemsetting
{
    using AppLib;
    using AppLib.Data;
    using AppLib.Data.api;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Core.Native;
    using DevExpress.Xpf.Editors;
    using Ingress;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;

    public partial class winADMSCompany : DXWindow
    {
        #region Public Constructors

        /// <summary>
        /// Builds the window from the company table. isActivate sets the starting _status and
        /// collapses the two license rows, so an already activated caller sees only the company
        /// list.
        /// </summary>
        public winADMSCompany(System.Data.DataTable dTable, bool isActivate)
        {
            InitializeComponent();
            DataContext = this;
            _dTable = dTable;
            _status = isActivate;

            if (isActivate)
            {
                rdfLicenseTitle.Height = new GridLength(0);
                rdfLicenseSelection.Height = new GridLength(0);
            }

            // Captions are set before the list is filled. Neither step depends on the other.
            _Resources_dict();
            PopulateListBox();
        }

        #endregion Public Constructors

        #region Protected Methods

        /// <summary>
        /// Converts each DataRow into an AWDMS_Company. Only the first row gets company_select
        /// true. With three rows, the flags are true, false, false. A null or empty table leaves an
        /// empty list bound to the box. Any exception, such as a missing company_name column, is
        /// logged rather than rethrown.
        /// </summary>
        protected void PopulateListBox()
        {
            bool _IsFirstItem = true;
            try
            {
                this._companyCollection = new List<AWDMS_Company>();
                if ((_dTable != null) && (_dTable.Rows.Count > 0))
                {
                    foreach (DataRow row in this._dTable.Rows)
                    {
                        // Copies the flag before it is cleared, so only the first iteration sees
                        // true.
                        bool _settleElected = _IsFirstItem;
                        this._companyCollection.Add(new AWDMS_Company() { company_name = row["company_name"].ToString(), company_id = row["company_id"].ToString(), company_select = _settleElected });
                        _IsFirstItem = false;
                    }
                }

                // DisplayMember and ValueMember are property names of AWDMS_Company, so renaming
                // those properties breaks the binding.
                this.listBoxEdit1.ItemsSource = this._companyCollection;
                this.listBoxEdit1.DisplayMember = "company_name";
                this.listBoxEdit1.ValueMember = "company_id";
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winADMSCompany -> PopulateListBox", "خطا در بازیابی لیست", ex.ToString());
            }
        }

        #endregion Protected Methods

        #region Private Methods

        private void _Resources_dict()
        {
            Title = AppLib.lib.clsFuncs.PopulateMultilangual("Select Company in Cloud ADMS");
            btnBrowse.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Select File");
            tblNoteInline.Text = AppLib.lib.clsFuncs.PopulateMultilangual("Please select a file in zip extension.");
            btnApply.Content = AppLib.lib.clsFuncs.PopulateMultilangual("Apply");
        }

        /// <summary>
        /// Any failure here, including a dialog error, is swallowed and leaves txtFileName
        /// unchanged.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Select Cloud ADMS file";
                dlg.DefaultExt = ".zip";
                dlg.Filter = "(License files)|*.zip";
                if (dlg.ShowDialog() == true)
                {
                    ExportFormat FaveFormat = ExportFormat.NONE;
                    // The global default export format changes only when the helper returns true.
                    // Otherwise FaveFormat's NONE value is discarded.
                    if (AppLib.Data.Function.SaveFavouriteExportExtension(Path.GetExtension(dlg.FileName), ref FaveFormat))
                    {
                        AppLib.IngressLib.SystemSettings.DefaultExportFormat = FaveFormat;
                    }
                    // Writing the path into txtFileName is the step that hands the file on to the
                    // activation code in txtFileName_EditValueChanging.
                    txtFileName.Text = dlg.FileName;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs activation whenever the trimmed file name is non-empty. Because the method is async
        /// void, the surrounding try/catch is the only place its errors, including those from the
        /// awaited call, are handled.
        /// </summary>
        private async void txtFileName_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(txtFileName.Text.Trim()))
                {
                    using (var myDt = AppLib.lib.clsFuncs.GetAllCompanyInfo())
                    {
                        // Reads only the first row of the company info. An empty table throws here
                        // and lands in the catch, which shows the exception message.
                        string countryName = AppLib.Data.Function.ADMS_CountryName(myDt.Rows[0]["country_name"].ToString().Trim());
                        string continentsName = AppLib.Data.Function.Return_Continents(myDt.Rows[0]["country_name"].ToString().Trim());
                        // An unknown continent replaces both continent and country with fixed
                        // defaults, so the pair stays consistent, even if the country lookup
                        // itself succeeded.
                        if (continentsName == string.Empty)
                        {
                            continentsName = "Europe";
                            countryName = "Denmark";
                        }

                        // Each blank company field is replaced by a fixed fallback string, so the
                        // request never carries an empty value for these fields.
                        var AdmsLicense = new AdmsLicense()
                        {
                            snFile = txtFileName.Text.Trim(),
                            activeType = "CompanyActivating",
                            continents = continentsName,
                            country = countryName,
                            city = myDt.Rows[0]["city_name"].ToString() == string.Empty ? "Capital - Undefined" : myDt.Rows[0]["city_name"].ToString(),
                            name = myDt.Rows[0]["company_name"].ToString() == string.Empty ? "assignedCustom" : myDt.Rows[0]["company_name"].ToString(),
                            industry = "Communication",
                            persons = myDt.Rows[0]["number_user"].ToString() == string.Empty ? "11-50" : myDt.Rows[0]["number_user"].ToString(),
                            contacts = myDt.Rows[0]["owner_name"].ToString() == string.Empty ? "undefined" : myDt.Rows[0]["owner_name"].ToString(),
                            email = myDt.Rows[0]["email_com"].ToString() == string.Empty ? "undefined" : myDt.Rows[0]["email_com"].ToString(),
                            address = myDt.Rows[0]["address_com"].ToString() == string.Empty ? "School of Computer Engineering, University of Tehran, 14395-515, Enghelab Ave., Tehran, Iran." : myDt.Rows[0]["address_com"].ToString(),
                            productsSuppliers = myDt.Rows[0]["type_device"].ToString() == string.Empty ? "TCP/IP GSL SFACT" : myDt.Rows[0]["type_device"].ToString().ToString()
                        };
                        // The progress bar is shown and both buttons are disabled for the duration
                        // of the await. Every path below, including the catch, restores them.
                        marqueeProgressBarEdit1.Visibility = Visibility.Visible;
                        btnApply.IsEnabled = btnBrowse.IsEnabled = false;
                        if (await AppLib.Data.api.ADMSapi.ActiveLicense(AdmsLicense))
                        {
                            MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("مجوز با موفقیت فعال شد"), AppLib.IngressLib.SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            marqueeProgressBarEdit1.Visibility = Visibility.Hidden;
                            btnApply.IsEnabled = btnBrowse.IsEnabled = true;
                            // Marks the window as activated, so a later close skips the warning.
                            _status = true;
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(Window.GetWindow(this), AppLib.lib.clsFuncs.PopulateMultilangual("فعالسازی ناموفق. یا مجوز فعال شده است و یا دیتابیس در وضعیت عملکرد عادی قرار نمی گیرد"), AppLib.IngressLib.SystemSettings.SoftwareName,
                                MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            marqueeProgressBarEdit1.Visibility = Visibility.Hidden;
                            btnApply.IsEnabled = btnBrowse.IsEnabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(Window.GetWindow(this), ex.Message, AppLib.IngressLib.SystemSettings.SoftwareName,
                       MessageBoxButton.OK, MessageBoxImage.Asterisk);
                btnApply.IsEnabled = btnBrowse.IsEnabled = true;
                marqueeProgressBarEdit1.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Closes at once when _status is true. Otherwise it shows the warning first and closes
        /// only if the box returns OK.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (_status)
            {
                Close();
            }
            else
            {
                if (MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual("باید مجوز فعال شود تا نرم افزار قابل استفاده باشد"),
                            AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Looks up the DXWindow's own close button part, then disables it and makes it fully
        /// transparent. The button still takes up layout space. If the lookup or the Button cast
        /// fails, the exception is ignored.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button closeBtn = (Button)LayoutHelper.FindElementByName(this,
                    DXWindow.ButtonParts.PART_CloseButton.ToString());
                closeBtn.IsEnabled = false;
                closeBtn.Opacity = 0.0;
            }
            catch
            {
            }
        }
        #endregion Private Methods

        #region Private Fields

        /// <summary>
        /// The initial empty table is replaced by the constructor argument, which may itself be
        /// null.
        /// </summary>
        private System.Data.DataTable _dTable = new System.Data.DataTable();
        /// <summary>
        /// Holds the list box items. PopulateListBox rebuilds it on each call.
        /// </summary>
        public List<AWDMS_Company> _companyCollection;
        /// <summary>
        /// Becomes true either from the constructor argument or after a successful activation.
        /// </summary>
        private bool _status = false;

        #endregion Private Fields
    }

    /// <summary>
    /// Row model for the company list box. Its property names are the member names used by the list
    /// box binding.
    /// </summary>
    public class AWDMS_Company
    {
        public string company_id { get; set; }

        public string company_name { get; set; }

        /// <summary>
        /// Set to true only for the first row loaded.
        /// </summary>
        public bool company_select { get; set; }
    }
}
