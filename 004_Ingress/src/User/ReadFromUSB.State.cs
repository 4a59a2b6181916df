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
        private TreeViewItem Rc1nUlvQtM;
        private string ElSnRdlxHA = "";
        // Data read from the USB files: cards, fingerprint templates and PINs.
        private DataTable xg5n4gPYu8 = new DataTable();
        private DataTable T0KnBPpuwr = new DataTable();
        private DataTable Kw5nkMRLfw = new DataTable();
        // Users saved and users that failed in the last import; the chosen department.
        private int aAdnNmHhOr;
        private int i3knpHYne6;
        private int eHlnxSrJNX;
    }
}
