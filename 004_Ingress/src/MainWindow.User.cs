using System.Collections.Generic;
using System.Data;
using System.Windows.Controls;

namespace Ingress
{
    public partial class MainWindow
    {
        // The user module's selected department, its hierarchy, the users read per tree depth and its tree.
        public static string sGroup_Default = "0";
        public static string sDepartmentHierarchy = "";
        public static Dictionary<int, DataTable> dictionaryUserList = new Dictionary<int, DataTable>();
        public static int iTreeDepth_Selected;
        public static TreeView UserTreeView;
    }
}
