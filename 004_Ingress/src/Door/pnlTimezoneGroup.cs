/*
 * Lists timezone groups in a grid and, on double-click, selects the matching node in the main
 * window's tree and shows either the timezone or the holiday panel for it. LoadUI must run before
 * any double-click, because it stores the two panels that SearchSelectedRowTreeNode later
 * displays. LoadUI also rewrites the column headers, but only when the language code differs from
 * the one last applied. The grid rows are fetched on a background worker while the calling thread
 * waits and pumps UI events, so LoadUI returns only after the grid has been filled.
 */
#pragma warning disable CS1591

namespace Ingress.Door
{
    using AppLib;
    using AppLib.Data;
    using AppLib.IngressLib;
    using AppLib.lib;
    using DevExpress.Xpf.Grid;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for pnlTimezoneGroup.xaml
    /// </summary>
    public partial class pnlTimezoneGroup : System.Windows.Controls.UserControl
    {
        private pnlTimezone pnl = null;
        private pnlTimezoneHoliday pnlHoliday = null;
        /// <summary>
        /// Language code whose headers were last applied; LoadUI compares against it so headers are
        /// rebuilt only after a language change.
        /// </summary>
        string _currentLanguageCode = "";

        [MethodImpl(MethodImplOptions.NoInlining)]
        public pnlTimezoneGroup()
        {
            this.pnl = null;
            this.pnlHoliday = null;
            this._currentLanguageCode = "";
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadUI(pnlTimezone pnl, pnlTimezoneHoliday pnlHoliday)
        {
            // Header text is refreshed only when the global language code has changed since the
            // previous call.
            if (this._currentLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                this.PopulateMultilangual();
                this._currentLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
            }
            
            // These panels are needed by SearchSelectedRowTreeNode, which calls ShowPanel or
            // LoadUI on one of them, so they must be set before the grid is double-clicked.
            this.pnl = pnl;
            this.pnlHoliday = pnlHoliday;
            this.LoadGridViewTimezone();
        }

        /// <summary>
        /// Populate the grid column headers in the current language
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PopulateMultilangual()
        {
            ((BaseColumn)this.grdTimezone.Columns[0]).Header = clsLanguage.GridControl_No;
            ((BaseColumn)this.grdTimezone.Columns[1]).Header = MainWindow.oTxtName.Text;
            ((BaseColumn)this.grdTimezone.Columns[2]).Header = clsFuncs.PopulateMultilangual("TXT_NAMEOFGROUP");
            ((BaseColumn)this.grdTimezone.Columns[3]).Header = clsFuncs.PopulateMultilangual("TXT_DESCRIPTION");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void LoadGridViewTimezone()
        {
            try
            {
                using (BackgroundWorker worker = new BackgroundWorker())
                {
                    worker.DoWork += delegate (object s, DoWorkEventArgs e)
                    {
                        using (DataTable dt = clsFuncs.GetAllPermenantDoorOpenTimezone_TreeView())
                        {
                            e.Result = dt;
                        }
                    };

                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate (object s, RunWorkerCompletedEventArgs args)
                    {
                        using (DataTable dtAccessGroups = args.Result as DataTable)
                        {
                            // RunWorkerCompleted is raised on the thread that started the worker,
                            // so the grid can be updated here directly.
                            this.grdTimezone.ItemsSource = dtAccessGroups;
                            this.grdTimezone.RefreshData();
                        }
                    });
                    worker.RunWorkerAsync();
                    // IsBusy stays true until the completion callback has been posted back to this
                    // thread, so DoEvents must pump messages or this loop would never end.
                    while (worker.IsBusy)
                    {
                        Thread.Sleep(100);
                        MainWindow.DoEvents();
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the exception is not rethrown.
                clsFuncs.WriteErrorLog("pnlTimezoneGroup.xaml.cs", "LoadGridViewTimezone", "LoadGridViewTimezone", ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void grdTimezone_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // While the server configuration page has unsaved changes, a double-click does
            // nothing.
            if (MainWindow.IsServerConfigurationChange()) //represent unsaved data in server configuration page
            {
            }
            else
            {
                this.Cursor = System.Windows.Input.Cursors.Wait;

                // Clicks outside a data row give InvalidRowHandle, and group rows are skipped, so
                // only data rows carrying an id lead to the tree search.
                int row = this.grdTimezone.View.GetRowHandleByMouseEventArgs(e);
                if (row != GridControl.InvalidRowHandle)
                {
                    if (!this.grdTimezone.IsGroupRowHandle(row))
                    {
                        // Only the direct children of the current MainWindow.tviParent are
                        // searched, not the whole tree.
                        this.SearchSelectedRowTreeNode(MainWindow.tviParent, this.grdTimezone.GetCellValue(row, "id").ToString());
                    }
                }
                
                this.Cursor = System.Windows.Input.Cursors.Arrow;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SearchSelectedRowTreeNode(TreeViewItem parent, String id)
        {
            foreach (TreeViewItem subItem in parent.Items)
            {
                // Each tree node's Tag is an object array: index 0 holds the id and index 3 the
                // node type, and only types 5001 and 5002 are matched.
                if (((object[])subItem.Tag)[3].ToString().Equals("5001") || ((object[])subItem.Tag)[3].ToString().Equals("5002"))
                {
                    if (((object[])subItem.Tag)[0].ToString().Equals(id))
                    {
                        // The matched node becomes the main window's current node, and its id is
                        // stored as an integer in nTVID.
                        MainWindow.tviParent = subItem;
                        MainWindow.nTVID = clsCommon.ToInt(id);
                        MainWindow.tviParent.IsSelected = true;
                        MainWindow.tviParent.Focus();
                        MainWindow.tviParent.BringIntoView();

                        MainWindow.ShowTreeNodeBarItem();
                        // Type 5001 shows the timezone panel; 5002 reloads and shows the holiday
                        // panel.
                        if (((object[])subItem.Tag)[3].ToString().Equals("5001"))
                        {
                            pnl.ShowPanel();
                            MainWindow.cdTimeZone.Content = pnl;
                        }
                        else
                        {
                            pnlHoliday.LoadUI();
                            MainWindow.cdTimeZone.Content = pnlHoliday;
                        }

                        // The search stops at the first match; if nothing matches, the selection
                        // and panel stay unchanged.
                        break;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void grdTimezone_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // The rowNo column shows a 1-based position, so row handle 0 is displayed as "1".
            if (e.Column.FieldName == "rowNo") e.DisplayText = (e.RowHandle + 1).ToString();
        }
    }
}
