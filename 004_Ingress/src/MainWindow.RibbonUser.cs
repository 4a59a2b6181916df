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
        /// <summary>An import item opens winAddUser in the mode its Tag names.</summary>
        private void barUserAddUser_ItemClick(object sender, ItemClickEventArgs e)
        {
            AddUserByMAnual((string)e.Item.Tag);
        }

        private void barUserExport_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportUser("EXPORT_TO_FILE");
        }
    }
}
