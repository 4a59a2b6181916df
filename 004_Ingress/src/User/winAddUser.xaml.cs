/*
 * Hosts one of several user-import panels in a single dialog and runs the import that matches the
 * mode chosen when the dialog is opened. LoadUI stores a mode key in _Status, creates the matching
 * child control, places it in stackPanel1, and sets the window title and Add button text. When the
 * Add button is clicked, the same key selects which child method runs. ControlEnabled locks the
 * dialog while that work runs and unlocks it afterwards. A true result closes the dialog; a false
 * result leaves it open so the user can retry.
 */
using System;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using System.ServiceModel;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for winAddUser.xaml
    /// </summary>
    public partial class winAddUser : DXWindow
    {
        /// <summary>
        /// LoadUI creates only the panel that matches _Status, so the other panel fields stay null
        /// for the life of the window.
        /// </summary>
        private ImportFromDevice _ImportWindow = null;     // From Device
        private ReadFromFile _ReadFileWindow = null;       // From File
        private LoopFromSequence _LoopWindow = null;       // From Card Sequence
        private ReadFromUSB _ReadUSBWindow = null;         // From USB
        private ImportFromUBS _UBSWindow = null;           // From UBS Payroll
        private ReadFromAD _ReadADWindow = null;           // From AD
        /// <summary>
        /// Mode key written by LoadUI; ControlEnabled and btnAdd_Click switch on it, so LoadUI must
        /// run before either of them.
        /// </summary>
        private string _Status = string.Empty;
        /// <summary>
        /// Selections from the import panel's checkboxes, read again on every Add click and passed
        /// straight to the import call.
        /// </summary>
        private bool bIsSelectedFPMatcher = false;
        private bool bIsSelectedFDMatcher = false;
        private bool bIsSelectedRFIDMatcher = false;
        private bool bIsSelectedUserInfo = false;
        private bool bIsSelectedAccessInfo = false;

        public winAddUser()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against the shared main window object rather than
            // against this dialog.
            this.DataContext = MainWindow.objMainWindow;
        }

        public void LoadUI(string sStatus)
        {
            _Status = sStatus;
            // An unrecognised key adds no panel, leaves the title unchanged and keeps the Add
            // button's content from the XAML, but still localises the Cancel button.
            switch (sStatus)
            {
                case "Import":
                    _ImportWindow = new ImportFromDevice(barProgress, this);
                    this.Title = clsFuncs.PopulateMultilangual("FROM_DEVICE");
                    btnAdd.Content = clsFuncs.PopulateMultilangual("READ_FROM_DEVICE");
                    stackPanel1.Children.Add(_ImportWindow);
                    break;
                case "FromFile":
                    _ReadFileWindow = new ReadFromFile(barProgress);
                    this.Title = clsFuncs.PopulateMultilangual("FROM_FILE");
                    btnAdd.Content = clsFuncs.PopulateMultilangual("READ_FROM_FILE");
                    stackPanel1.Children.Add(_ReadFileWindow);
                    break;
                case "LoopSequence":
                    _LoopWindow = new LoopFromSequence();
                    this.Title = clsFuncs.PopulateMultilangual("LOOP_SEQUENCE");
                    btnAdd.Content = clsFuncs.PopulateMultilangual("READ_FROM_DEVICE");
                    stackPanel1.Children.Add(_LoopWindow);
                    break;
                case "ReadUSB":
                    _ReadUSBWindow = new ReadFromUSB(barProgress);
                    this.Title = clsFuncs.PopulateMultilangual("READ_USB");
                    btnAdd.Content = clsFuncs.PopulateMultilangual("READ_FROM_DEVICE");
                    stackPanel1.Children.Add(_ReadUSBWindow);
                    break;
                case "FromUBS":
                    _UBSWindow = new ImportFromUBS(barProgress);
                    this.Title = clsFuncs.PopulateMultilangual("IMPORT_FROM_UBS");
                    btnAdd.Content = clsFuncs.PopulateMultilangual("IMPORT");
                    stackPanel1.Children.Add(_UBSWindow);
                    break;
                case "ReadAD":
                    _ReadADWindow = new ReadFromAD(barProgress);
                    this.Title = clsFuncs.PopulateMultilangual("ADD_USERS_FROM_AD");
                    btnAdd.Content = clsFuncs.PopulateMultilangual("LISTING_XOST_LIST");
                    stackPanel1.Children.Add(_ReadADWindow);
                    break;
            }
            btnCancel.Content = clsFuncs.PopulateMultilangual("CANCEL");
        }

        /// <summary>
        /// Locks the dialog while work runs (false) or unlocks it afterwards (true). It toggles the
        /// bottom button grid, the title-bar close button and, for the modes listed in the switch,
        /// the active panel's own controls.
        /// </summary>
        private void ControlEnabled(bool a)
        {
            //Enable/Disable all buttons
            GridBottom.IsEnabled = a;
            // Finds the close button inside the window template by its part name; the cast assumes
            // the template contains that button.
            Button CurBtn = (Button)LayoutHelper.FindElementByName(this, ButtonParts.PART_CloseButton.ToString());
            CurBtn.IsEnabled = a;
            // With opacity 0 the close button is invisible as well as disabled while work is in
            // progress.
            CurBtn.Opacity = (a) ? 100 : 0;

            switch (_Status)
            {
                case "Import":
                    _ImportWindow.EnabledController(a);
                    break;
                case "FromFile":
                    _ReadFileWindow.EnabledController(a);
                    break;
                case "LoopSequence":
                    _LoopWindow.EnabledController(a);
                    break;
                case "FromUBS":
                    _UBSWindow.EnabledController(a);
                    break;
                case "ReadAD":
                    _ReadADWindow.EnabledController(a);
                    break;
            }
        }

        /// <summary>
        /// Runs the import for the current mode. The Add button and the panels are locked while it
        /// runs, so a second click cannot start another import. On success (bSucceed true) the
        /// finally block closes the dialog.
        /// </summary>
        private async void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Returns before anything is disabled, so the dialog stays fully usable when this
            // check stops the import.
            if (MainWindow.IsServerConfigurationChange()) return;
            // Any path that does not set this to true, including validation messages and
            // exceptions, leaves the dialog open.
            bool bSucceed = false;
            try
            {
                //Disabled All Button Pane
                ControlEnabled(false);
                string SelectedAdapter = _Status;
                switch (SelectedAdapter)
                {
                    case "Import":
                        bIsSelectedFPMatcher = _ImportWindow.chkFingerprint.IsChecked == true;
                        bIsSelectedFDMatcher = _ImportWindow.chkFaceID.IsChecked == true;
                        bIsSelectedRFIDMatcher = _ImportWindow.chkCardID.IsChecked == true;
                        bIsSelectedUserInfo = _ImportWindow.chkUserInfo.IsChecked == true;
                        bIsSelectedAccessInfo = _ImportWindow.chkPhoto.IsChecked == true;
                        // At least one data type must be ticked. Otherwise a message is shown and
                        // bSucceed stays false. The fifth flag comes from the photo checkbox.
                        if (bIsSelectedFPMatcher || bIsSelectedFDMatcher || bIsSelectedRFIDMatcher || bIsSelectedUserInfo || bIsSelectedAccessInfo)
                        {
                            // The panel's IsSelectedAWDMS flag decides which of its two methods
                            // receives the same five flags.
                            if (_ImportWindow.IsSelectedAWDMS)
                            {
                                bSucceed = await _ImportWindow.GetImportData(bIsSelectedFPMatcher, bIsSelectedFDMatcher, bIsSelectedRFIDMatcher, bIsSelectedUserInfo, bIsSelectedAccessInfo);
                            }
                            else
                            {
                                bSucceed = await _ImportWindow.DownloadUserInfo(bIsSelectedFPMatcher, bIsSelectedFDMatcher, bIsSelectedRFIDMatcher, bIsSelectedUserInfo, bIsSelectedAccessInfo);
                            }
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("PLEASE_SELECT_DATA_TO_IMPORT"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        break;

                    case "FromFile":
                        bSucceed = _ReadFileWindow.ReadFile();
                        break;

                    case "LoopSequence":
                        // Both range boxes must contain text before any number is parsed.
                        if (_LoopWindow.txtStartUser.Text != "" && _LoopWindow.txtEndUser.Text != "")
                        {
                            // Convert.ToInt32 throws on text that is not a number; the catch below
                            // logs that error and the dialog stays open. For example, start 5 and
                            // end 3 shows the range message, while start 3 and end 5 goes on to
                            // insert.
                            if (Convert.ToInt32(_LoopWindow.txtStartUser.Text) <= Convert.ToInt32(_LoopWindow.txtEndUser.Text))
                            {
                                // The panel sets bSucceed through ref. The returned table is
                                // disposed when this block ends, after any upload dialog has
                                // closed.
                                using (DataTable dt = _LoopWindow.LoopInsertUserWithCard(ref bSucceed))
                                {
                                    if (bSucceed)
                                    {
                                        string strMsgEnrollCard = clsFuncs.PopulateMultilangual("SUCCESS_LOOP_INSERT_USER_WITH_CARD_ID") + "\n" +
                                            clsFuncs.PopulateMultilangual("WOULD_YOU_LIKE_TO_ISSUE_AN_ACCESS_CARD_FOR_THEM_NOW_");
                                        // Only the Hiper software type adds a note that answering
                                        // No keeps the users for later issuing.
                                        if (SystemSettings.SoftwareType == TypeOfSoftware.Hiper)
                                        {
                                            strMsgEnrollCard += "\n\" " + clsFuncs.PopulateMultilangual("'NO'_WILL_JUST_BUFFER_THEM_FOR_LATER_ISSUANCE") + " \"";
                                        }
                                        // Only Yes opens the upload window. No or Cancel still
                                        // leaves bSucceed true, so the finally block closes this
                                        // dialog.
                                        if (MainWindow.ShowMessageBox(strMsgEnrollCard, SystemSettings.SoftwareName,
                                            MessageBoxButton.YesNoCancel, MessageBoxImage.Question) == MessageBoxResult.Yes)
                                        {
                                            // This dialog closes before the upload window opens
                                            // modally. dt is still inside the using block, so the
                                            // upload window gets a table that has not yet been
                                            // disposed.
                                            this.Close();

                                            winUploadUser objUploadUser = new winUploadUser(dt);
                                            objUploadUser.LoadUI();
                                            objUploadUser.ShowDialog();
                                            objUploadUser = null;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("YOUR_START_USER_ID_IS_MORE_THEN_END_USER_ID"), SystemSettings.SoftwareName, MessageBoxButton.OK , MessageBoxImage.Information);
                            }
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("PLEASE_FILL_USER_RANGE_YOU_WANT_TO_APPEND"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        break;

                    case "ReadUSB":
                        bSucceed = _ReadUSBWindow.ReadFromGridControl();
                        break;

                    case "FromUBS":
                        // A path that is empty or only whitespace shows a message and skips the
                        // import.
                        if (string.IsNullOrEmpty(_UBSWindow.txtPayrollPath.Text.Trim()) || _UBSWindow.txtPayrollPath.Text.Trim() == "")
                        {
                            MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("PLEASE_SELECT_PAYROLL_PATH_BEFORE_IMPORT"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            bSucceed = _UBSWindow.ReadFromGridControl();
                        }
                        break;

                    case "ReadAD":
                        bSucceed = _ReadADWindow.ReadAD();
                        break;
                }
            }
            catch (Exception x)
            {
                // The mode key is logged as context for the error. No message is shown to the user
                // here, and the dialog stays open because bSucceed is still false.
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, _Status, x.UserFriendlyMessage(), x.ToString());
            }
            finally
            {
                // Runs after success, failure or an exception alike, so the controls are never
                // left locked.
                ControlEnabled(true);
                if (bSucceed) this.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog without importing; nothing read into the panels is kept.
            this.Close();
        }
    }
}
