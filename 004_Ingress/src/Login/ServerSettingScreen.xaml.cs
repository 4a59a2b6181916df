/*
 * Lets the user edit the server address and port, test them, and save them. The constructor fills
 * the text boxes from MainWindow.GetServerConfig and keeps a snapshot of the address, port and
 * connection string. Test only probes the server through ClsServerConnection.ReLogin and shows the
 * outcome in the status label. Save closes at once if nothing changed; otherwise it checks the new
 * values with MainWindow.TestNewServerConfig, applies them with
 * ClsServerConnection.ChangeServerSetting and closes with a DialogResult. After the dialog closes,
 * callers read ConnectedToServer and IsConnectionStringChanged, and the second compares the
 * snapshot against the current SystemSettings.ConnectionString.
 */
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ingress.Login
{
    /// <summary>
    /// Interaction logic for ServerSettingScreen.xaml
    /// </summary>
    public partial class ServerSettingScreen : DXWindow
    {
        #region "Declarations"

        /// <summary>
        /// Backing field for ConnectedToServer; only the Save path sets it, once
        /// TestNewServerConfig has succeeded.
        /// </summary>
        private bool _Connected = false;

        /// <summary>
        /// Address and port as shown when the window opened; Save compares the edited values
        /// against them to decide whether any work is needed.
        /// </summary>
        private string _LastAdress = string.Empty;
        private string _LastPort = string.Empty;
        /// <summary>
        /// Status texts looked up once in PopulateMultilangual and reused on every Test click.
        /// </summary>
        private string _Connected2Server = string.Empty;
        private string _DisConnected2Server = string.Empty;
        /// <summary>
        /// Snapshot taken at construction so IsConnectionStringChanged can tell whether saving
        /// altered SystemSettings.ConnectionString.
        /// </summary>
        private string _ConnectionString = string.Empty;
        #endregion

        #region "Constructor"

        public ServerSettingScreen()
        {
            InitializeComponent();
            try
            {
                // Index 0 is used as the address and index 1 as the port; a shorter array throws
                // here, and the catch below leaves both boxes and both snapshots empty.
                string[] arr = MainWindow.GetServerConfig();
                txtIp.Text = arr[0];
                txtPort.Text = arr[1];
                this._LastAdress = arr[0];
                this._LastPort = arr[1];
                this._ConnectionString = SystemSettings.ConnectionString;

                //Load multilingual.
                this.PopulateMultilangual();

                this.txtIp.Focus();
                // Makes Enter trigger Save from any field.
                btnSave.IsDefault = true;

                this.WindowState = WindowState.Normal;
                this.Focus();
                this.Activate();
            }
            catch (Exception ex)
            {
                // Failures are only written to the debug file, so the window still opens.
                clsFuncs.WriteErrorDebugFile(ex.ToString());
            }
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Assigns to controls declared in XAML, so it must run after InitializeComponent; it also
        /// sets the shared clsLanguage.Label_OK used outside this window.
        /// </summary>
        protected void PopulateMultilangual()
        {
            clsLanguage.Label_OK = clsFuncs.PopulateMultilangual("2101");
            _Connected2Server = clsFuncs.PopulateMultilangual_Original("Message", "520851");
            _DisConnected2Server = clsFuncs.PopulateMultilangual_Original("Message", "637252");

            lblIP.Content = clsFuncs.PopulateMultilangual_Original("Label", "7552");
            lblPort.Content = clsFuncs.PopulateMultilangual_Original("Label", "7552");
            btnTest.Content = clsFuncs.PopulateMultilangual_Original("Label", "5010");
            btnCancel.Content = clsFuncs.PopulateMultilangual_Original("Label", "137");
            btnSave.Content = clsFuncs.PopulateMultilangual_Original("Label", "153");
            btnHelp.Content = clsFuncs.PopulateMultilangual_Original("Label", "162");
            // The title is the localized label followed by " - " and the display version.
            this.Title = clsFuncs.PopulateMultilangual_Original("Label", "636") + " - " + clsConst.Application_Version_Display;
        }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            // Topmost is cleared so the message box can appear above this window.
            this.Topmost = false;
            // A blank address shows a warning and returns focus without any connection attempt.
            if (txtIp.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_Original("Message", "520795"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Popup);
                this.txtIp.Focus();
            }
            else
            {
                this.Cursor = Cursors.Wait;
                // The port text goes through clsCommon.ToInt; the result only changes the status
                // label and nothing is saved.
                if (ClsServerConnection.ReLogin(txtIp.Text.Trim(), clsCommon.ToInt(txtPort.Text.Trim())))
                {
                    lblStatus.Content = this._Connected2Server;
                }
                else
                {
                    lblStatus.Content = this._DisConnected2Server;
                }
                this.Cursor = Cursors.Arrow;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel leaves ConnectedToServer false.
            this.DialogResult = false;
            this.Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            this.Topmost = false;
            if (txtIp.Text.Trim() == string.Empty)
            {
                MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_Original("Message", "520851"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Popup);
                this.txtIp.Focus();
            }
            else if (txtIp.Text.Trim().ToUpper() == this._LastAdress.Trim().ToUpper() && txtPort.Text.Trim() == this._LastPort.Trim())
            {
                // The address match ignores case and surrounding spaces, and the port must match
                // exactly after trimming; for example "Server1" against "SERVER1 " with the same
                // port counts as unchanged and closes with true without testing again.
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                this.Cursor = Cursors.Wait;
                string message = string.Empty;
                // Passes 5 along with the address and port; the ref message may come back holding
                // the failure text.
                if (MainWindow.TestNewServerConfig(txtIp.Text.Trim(), clsCommon.ToInt(txtPort.Text), 5, ref message))
                {
                    // The settings are applied only after the test succeeded, with the port passed
                    // as trimmed text.
                    if (ClsServerConnection.ChangeServerSetting(txtIp.Text.Trim(), txtPort.Text.Trim()))
                    {
                        this.Cursor = Cursors.Arrow;
                        this._Connected = true;
                        this.DialogResult = true;
                        this.Close();
                    }
                    else
                    {
                        this._Connected = true;
                        this.Cursor = Cursors.Arrow;
                        // The message key is built from a prefix, the application name and a
                        // suffix; for other names the default name inside the text is replaced by
                        // the current one.
                        if (clsConst.Application_Name.Equals("VideoOS.Ingress", StringComparison.InvariantCultureIgnoreCase))
                        {
                            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_Original("Message", "520796" + clsConst.Application_Name + "963668"), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Popup);
                        }
                        else
                        {
                            MainWindow.ShowMessageBox(Window.GetWindow(this), clsFuncs.PopulateMultilangual_Original("Message", "520868" + clsConst.Application_Name + "963668").Replace("VideoOS.Ingress", clsConst.Application_Name), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Popup);
                        }
                        // If applying fails, the dialog closes with false after the warning.
                        this.DialogResult = false;
                        this.Close();
                    }
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                    // An empty message from the test falls back to a localized text; the window
                    // stays open so the user can correct the values.
                    message = message == string.Empty ? clsFuncs.PopulateMultilangual_Original("Message", "520869" + clsConst.Application_Name + "862598") : message;
                    if (clsConst.Application_Name.Equals("VideoOS.Ingress", StringComparison.InvariantCultureIgnoreCase))
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), message, SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Popup);
                    }
                    else
                    {
                        MainWindow.ShowMessageBox(Window.GetWindow(this), message.Replace("VideoOS.Ingress", clsConst.Application_Name), SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK, MessageBoxOptions.None, DevExpress.Xpf.Core.FloatingMode.Popup);
                    }
                }
            }
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Read by the caller after the dialog has closed.
        /// </summary>
        public bool ConnectedToServer
        {
            get { return this._Connected; }
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens a fixed web address in the default handler; any exception is swallowed so
                // Help never breaks the dialog.
                System.Diagnostics.Process.Start("https://www.google.com");
            }
            catch { }
        }

        public bool IsConnectionStringChanged
        {
            get
            {
                // True whenever the current setting differs from the value captured at
                // construction, for example after ChangeServerSetting replaced it.
                if (this._ConnectionString != SystemSettings.ConnectionString)
                    return true;
                else
                    return false;
            }
        }
        #endregion
    }
}
