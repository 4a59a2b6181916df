using System.Data;
using System.Windows;
using System.Windows.Controls;
using AppLib.lib;
using Ingress.Door;

namespace Ingress.Monitoring
{
    /// <summary>
    /// The monitoring module's entry (MainWindow.objMonitorManagement, shown in the tool panel):
    /// a tree of the real-time monitor and the visual maps. Choosing a node shows its panel: the
    /// monitor (MainWindow.pnlMonitoring), the map group (mapGp) or one visual map (map).
    /// </summary>
    public partial class MonitoringManagement : UserControl
    {
        public pnlMap map;
        public pnlMapGroup mapGp;

        private TreeViewItem mapFolder;

        public MonitoringManagement()
        {
            InitializeComponent();
        }

        /// <summary>Rebuilds the tree (the monitor, then the map folder with every visual map) and shows the monitor.</summary>
        public void LoadUI()
        {
            MainWindow.m_trvStructure = MonitorTreeView;
            MonitorTreeView.Items.Clear();

            TreeViewItem monitor = new TreeViewItem();
            monitor.Header = clsFuncs.PopulateMultilangual("&&Real-time Monitoring;");
            monitor.Tag = new object[] { 0, monitor.Header, "Monitor", "Monitor" };
            MonitorTreeView.Items.Add(monitor);

            mapFolder = new TreeViewItem();
            mapFolder.Header = clsFuncs.PopulateMultilangual("&&Visual Map;");
            mapFolder.Tag = new object[] { 0, mapFolder.Header, "Folder", "MapFolder" };
            mapFolder.IsExpanded = true;
            using (DataTable dt = clsFuncs.GetAllVisualMapIDAndName())
            {
                foreach (DataRow row in dt.Rows)
                    mapFolder.Items.Add(MapNode(row[0].ToString(), row[1].ToString()));
            }
            MonitorTreeView.Items.Add(mapFolder);

            monitor.IsSelected = true;
        }

        private static TreeViewItem MapNode(string sVisualMapID, string sName)
        {
            TreeViewItem node = new TreeViewItem();
            node.Header = sName;
            node.Tag = new object[] { sVisualMapID, sName, "VisualMap", "VisualMap" };
            return node;
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = e.OriginalSource as TreeViewItem;
            if (item == null) return;
            MainWindow.selectedNode = item;
            MainWindow.selectedNode = item;

            object[] tag = (object[])item.Tag;
            switch (tag[3].ToString())
            {
                case "Monitor":
                    if (MainWindow.pnlMonitoring == null) MainWindow.pnlMonitoring = new pnlMonitor();
                    MainWindow.pnlMonitoring.LoadUI();
                    MainWindow.layoutPanel_Inner.Content = MainWindow.pnlMonitoring;
                    break;
                case "MapFolder":
                    if (map == null) map = new pnlMap();
                    if (mapGp == null) mapGp = new pnlMapGroup();
                    mapGp.LoadUI(map);
                    MainWindow.layoutPanel_Inner.Content = mapGp;
                    break;
                case "VisualMap":
                    MainWindow.selectedVisualMapID = clsCommon.ToInt(tag[0]);
                    if (map == null) map = new pnlMap();
                    map.LoadUI();
                    MainWindow.layoutPanel_Inner.Content = map;
                    break;
            }
        }

        /// <summary>Adds a visual map (named after the map folder, numbered) and opens it for its name and background.</summary>
        public void BindAddNewVisualMap()
        {
            string sName = mapFolder.Header + " " + (mapFolder.Items.Count + 1);
            int iVisualMapID = clsFuncs.InsertNewVisualMap(sName);
            if (iVisualMapID <= 0) return;
            TreeViewItem node = MapNode(iVisualMapID.ToString(), sName);
            mapFolder.Items.Add(node);
            node.IsSelected = true;
        }

        /// <summary>Removes the selected visual map, its doors and its node, after the user agrees.</summary>
        public void RemoveVisualMap()
        {
            TreeViewItem node = MainWindow.selectedNode as TreeViewItem;
            if (node == null || ((object[])node.Tag)[3].ToString() != "VisualMap") return;
            if (MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("&&Remove the visual map?;"), AppLib.IngressLib.SystemSettings.SoftwareName,
                MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;
            if (clsFuncs.DeleteVisualMap(((object[])node.Tag)[0].ToString()))
            {
                mapFolder.Items.Remove(node);
                mapFolder.IsSelected = true;
            }
        }
    }
}
