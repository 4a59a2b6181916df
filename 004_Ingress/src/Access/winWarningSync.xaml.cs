/*
 * Warning window with localized text whose Yes button opens the sync detail dialog, unless the
 * main window reports a server configuration change, and whose No button just closes it.
 */
using System; 
using System.Windows; 
using System.Windows.Controls; 
using System.Windows.Media.Effects; 
using DevExpress.Xpf.Core; 
using DevExpress.Xpf.Printing;
using AppLib.lib; 
using System.Security.Cryptography; 
using System.Data.SqlClient; using DevExpress.XtraReports.UI; using AppLib.Data;

namespace Ingress.Access 
{ public partial class winWarningSync:DXWindow 
{ 
    public winWarningSync() 
    {
        InitializeComponent();
        // Runs after InitializeComponent so the named elements exist; the assignments below then
        // set their texts by lookup key.
        WindowLanguage.Apply(this);

        txtTitle.Text = clsFuncs.PopulateMultilangual("5910");
        txtFirst.Text = clsFuncs.PopulateMultilangual("5911");
        txtSecond.Text =  clsFuncs.PopulateMultilangual("5912");
        txtThird.Text = clsFuncs.PopulateMultilangual("5913");
        btnYes.Content = clsFuncs.PopulateMultilangual("5914");
        btnNo.Content = clsFuncs.PopulateMultilangual("83");
    }

    private void BtnYes_Click(object sender, RoutedEventArgs e)
    {
        // When this is true, the warning stays open and nothing else runs.
        if (MainWindow.IsServerConfigurationChange())
            return;

        try 
        {
            // The warning closes before the detail dialog opens modally.
            Close();
            wSyncDetail w = new wSyncDetail();
            w.ShowDialog();
        }
        catch (Exception) { }
    }

    private void BtnNo_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }
}
}
