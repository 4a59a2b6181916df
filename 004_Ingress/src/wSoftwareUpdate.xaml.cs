/*
 * Shows an update prompt: sets a translated description and title, then either starts a local
 * setup program or closes. On load the window's close button is disabled and made invisible, so
 * the user leaves through the two buttons, and each button closes the window.
 */
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Data.SqlClient;
using DevExpress.Xpf.Core;
using Ingress;
using DevExpress.Xpf.Core.Native;
using AppLib.lib;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for wSoftwareUpdate.xaml
    /// </summary>
    public partial class wSoftwareUpdate : DXWindow
    {
        public wSoftwareUpdate()
        {
        InitializeComponent();
        UIHelper.CenterWindow(this);

            txtDesc.Text = clsFuncs.PopulateMultilangual("To download it, please enable WINDOWS UPDATE service.");

         
            this.Title = clsFuncs.PopulateMultilangual("Ingress update");
        }

        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The path starts from the parent of the startup folder: with a startup folder of
                // C:\A\B, the file looked for is C:\A\<name>/WSUSContent/<name>Setup.exe.
                string wsusContent = Path.GetDirectoryName(System.Windows.Forms.Application.StartupPath) + "\\" + clsConst.Application_Name + "/WSUSContent/" + clsConst.Application_Name + "Setup.exe";
                if (File.Exists(wsusContent))
                {
                    System.Diagnostics.Process.Start(wsusContent);
                }
                else
                {
                    System.Windows.MessageBox.Show(clsConst.Application_Name + " Setup file has not been downloaded yet.");
                }
            }
            catch { }
            // Any exception is swallowed, and the window closes whether the setup started, was
            // missing or failed.
            this.Close();
        }

        private void btnAskLater_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                // The button is looked up by its template part name; if it is not found, the cast
                // or property set throws, the catch ignores it, and the button stays usable.
                Button CloseButton = (Button)LayoutHelper.FindElementByName(this, DXWindow.ButtonParts.PART_CloseButton.ToString());
                CloseButton.IsEnabled = false;
                CloseButton.Opacity = 0;
            }
            catch { }
        }
    }
}
