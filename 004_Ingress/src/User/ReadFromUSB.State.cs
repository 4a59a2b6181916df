using System.Data;
using System.Windows.Controls;

namespace Ingress.User
{
    /// <summary>
    /// State that ReadFromUSB's pieces read and write and that none of them declares.
    /// </summary>
    public partial class ReadFromUSB
    {
        // The USB tree item chosen last, and the key held over the grid.
        private TreeViewItem selectedTreeItem;
        private string pressedKey = "";
        // Data read from the USB files: cards, fingerprint templates and PINs.
        private DataTable dtCards = new DataTable();
        private DataTable dtFingerprints = new DataTable();
        private DataTable dtPins = new DataTable();
        // Users added and users updated in the last import; the chosen department.
        private int addedCount;
        private int updatedCount;
        private int departmentNo;
    }
}
