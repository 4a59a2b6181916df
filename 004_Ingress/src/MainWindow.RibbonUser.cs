using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;

namespace Ingress
{
    /// <summary>
    /// Handlers of the user page's items. The import and export items open winAddUser or
    /// winExportUser in the mode that its LoadUI names.
    /// </summary>
    public partial class MainWindow : DXRibbonWindow
    {
        private void barUserDownload_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddUserByMAnual("Import");
        }

        private void barUserImport_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddUserByMAnual("FromFile");
        }

        private void barUserBatchCreateUser_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddUserByMAnual("LoopSequence");
        }

        private void barUserReadUserFromUSB_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddUserByMAnual("ReadUSB");
        }

        private void barUserImportFromUBS_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddUserByMAnual("FromUBS");
        }

        private void barUserImportFromAD_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddUserByMAnual("ReadAD");
        }

        private void barUserExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportUser("EXPORT_TO_FILE");
        }
    }
}
