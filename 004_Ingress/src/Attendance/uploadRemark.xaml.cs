/*
 * Shows a copy of a remark table in a DevExpress grid beside a device tree view, with a tick
 * column for rows and a log pane for status messages. The constructor builds the control, its
 * labels and the tree, copies the caller's table into dtRemark and binds it, then attaches an
 * empty flow document to the log box. Row ticks live in each row's colSelect cell. Mouse clicks,
 * the Ctrl or Shift key held while clicking, and the header checkbox all write that cell, after
 * which SetViewFlag recounts the ticks to redraw the header. ShowCurrentUpdateStatus may be called
 * from any thread and puts the newest message at the top of the log.
 */
using AppLib.lib;
using System;
using System.Data;
using System.Windows.Controls;
using TreeViewHelpers;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for uploadRemark.xaml
    /// </summary>
    public partial class uploadRemark : UserControl
    {
        #region "Global"

        /// <summary>
        /// Table bound to the grid; it is a copy of the table given to the constructor, so ticks
        /// and edits here leave the caller's table untouched until the caller reads this field
        /// back.
        /// </summary>
        public DataTable dtRemark;
        /// <summary>
        /// Name of the key last pressed on the grid, as Key.ToString gives it (such as "LeftCtrl"),
        /// or empty once a key is released; the mouse handler reads it to pick Ctrl or Shift
        /// behaviour.
        /// </summary>
        private string sLastPressKey = "";
        /// <summary>
        /// Log document shown in rtbStatus; each status message becomes one paragraph in it.
        /// </summary>
        private System.Windows.Documents.FlowDocument doc = new System.Windows.Documents.FlowDocument();
        private System.Windows.Documents.Paragraph paragraph = new System.Windows.Documents.Paragraph();
        /// <summary>
        /// Counts whether the first log paragraph has been added yet; zero means the document has
        /// no block to insert before.
        /// </summary>
        private int iFisrit = 0;

        #endregion
        #region "Initial Constructor"
        /// <summary>
        /// InitializeComponent must run first because every later step touches named controls; the
        /// grid can be bound only after dtRemark holds the copy.
        /// </summary>
        public uploadRemark(DataTable dtOldRemark)
        {
            InitializeComponent();
            InitialMultilangal();
            PopulateTreeView();
            dtRemark = dtOldRemark.Copy();
            SetViewDataSource();
            rtbStatus.Document = doc;
            rtbStatus.Document.Blocks.Clear();

        }
        /// <summary>
        /// Sets the titles, column headers and labels; the keys passed in are looked up by
        /// PopulateMultilangual, and the text after each » is appended unchanged.
        /// </summary>
        private void InitialMultilangal()
        {
            lblTitle.Content = clsFuncs.PopulateMultilangual("Áã·þÎñÆ÷") + " » " + "Áã·þÎñÆ÷3";
            lblTitle1.Content = clsFuncs.PopulateMultilangual("Òì³£¼Ç¼") + " » " + "Òì³£¼Ç¼1";
            grcNo.Header = clsFuncs.PopulateMultilangual("ÐÐÐòºÅ");
            grcWorkCode.Header = clsFuncs.PopulateMultilangual("¹¤ºÅ");
            grcRemark.Header = clsFuncs.PopulateMultilangual("±¸×¢");
            tblSearch.Text = clsFuncs.PopulateMultilangual("²éÕÒ");
            grpLog.Header = clsFuncs.PopulateMultilangual("ÈÕÖ¾");
        }

        /// <summary>
        /// Any exception from building the tree is logged and not rethrown, so the control still
        /// opens with an empty or partial tree.
        /// </summary>
        protected void PopulateTreeView()
        {
            try
            {
                DeviceTreeView.Items.Clear();

                GenerateTreeView();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.ToString(), "PopulateTreeView", ex.ToString());
            }
        }

        /// <summary>
        /// Needs the tree to have at least one top-level item, since Items[0] is read; that item
        /// gets the style that keeps its children expanded, while every other item uses the general
        /// style.
        /// </summary>
        protected void GenerateTreeView()
        {
            ControlInvoker.ReloadNewItemContainerStyle(DeviceTreeView);
            DeviceTreeView.ItemContainerStyle = this.FindResource("TreeViewItemStyle") as System.Windows.Style;
            var treeViewItemPointRow = DeviceTreeView.Items[0] as TreeViewItem;
            treeViewItemPointRow.ItemContainerStyle = this.FindResource("TreeViewItemStyleStayExpand") as System.Windows.Style;
        }
        #endregion

        #region "DataGrid Events"
        /// <summary>
        /// Binds the grid to dtRemark and resets it to no selection with the header checkbox
        /// unticked.
        /// </summary>
        private void SetViewDataSource()
        {
            try
            {
                gridControl1.ItemsSource = dtRemark;
                gridControl1.UnselectAll();
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
                SetViewHeaderChecked(false);
            }

            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.ToString(), "", ex.ToString());
            }
        }

        #region Sekect
        /// <summary>
        /// Tree checkbox click: selects the item holding the checkbox, then calls SelectChildren
        /// with the opposite of the box's current IsChecked value and refreshes the parent's
        /// tri-state. Assumes the checkbox sits in a StackPanel whose parent is the TreeViewItem;
        /// any other layout throws and is logged.
        /// </summary>
        void On_StackClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is System.Windows.Controls.CheckBox)
                {
                    System.Windows.Controls.CheckBox SelectedItem = (e.Source as System.Windows.Controls.CheckBox);
                    System.Windows.Controls.StackPanel sp = (SelectedItem.Parent as System.Windows.Controls.StackPanel);
                    System.Windows.Controls.TreeViewItem treeviewItem = sp.Parent as System.Windows.Controls.TreeViewItem;
                    treeviewItem.IsSelected = true;
                    if (SelectedItem.IsChecked == true)
                    {
                        ControlInvoker.SelectChildren(treeviewItem, false);
                        ControlInvoker.UpdateParentCheckState(treeviewItem);
                    }
                    else
                    {
                        ControlInvoker.SelectChildren(treeviewItem, true);
                        ControlInvoker.UpdateParentCheckState(treeviewItem);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.ToString(), "System.Windows.Input.MouseButtonEventArgs", ex.Message);
            }
        }

        /// <summary>
        /// Right-click on a tree checkbox only selects its item; failures are ignored silently.
        /// </summary>
        void StackPanel_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (e.Source is System.Windows.Controls.CheckBox)
                {
                    System.Windows.Controls.CheckBox SelectedItem = (e.Source as System.Windows.Controls.CheckBox);
                    System.Windows.Controls.StackPanel sp = (SelectedItem.Parent as System.Windows.Controls.StackPanel);
                    System.Windows.Controls.TreeViewItem treeviewItem = sp.Parent as System.Windows.Controls.TreeViewItem;
                    treeviewItem.IsSelected = true;
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Fills the colNo column with a 1-based position from the row handle, so handle 0 shows
        /// "1" and handle 4 shows "5".
        /// </summary>
        private void gridControl1_CustomColumnDisplayText(object sender, DevExpress.Xpf.Grid.CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column.FieldName == "colNo") e.DisplayText = (e.RowHandle + 1).ToString();
        }

        #region "Select Rows"
        /// <summary>
        /// With Ctrl held, flips the focused row's tick. With Shift held, clears every data row's
        /// tick and then ticks exactly the rows the table view has selected, so the ticks match the
        /// Shift range. With no key held, only the header state is refreshed. Data updates are
        /// batched and the edit committed in finally, even after an error.
        /// </summary>
        private void gridControl1_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                gridControl1.BeginDataUpdate();
                if (sLastPressKey != "")
                {
                    int i = gridControl1.View.FocusedRowHandle;
                    int j = 0;
                    bool SrcValue = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("colSelect"));
                    if (sLastPressKey == "LeftCtrl" || sLastPressKey == "RightCtrl")
                    {
                        gridControl1.SetFocusedRowCellValue("colSelect", !(Boolean)SrcValue);

                    }
                    else if (sLastPressKey == "LeftShift" || sLastPressKey == "RightShift")
                    {
                        for (int v = 0; v < gridControl1.VisibleRowCount; v++)
                        {
                            int handle = gridControl1.GetRowHandleByVisibleIndex(v);
                            if (!gridControl1.IsGroupRowHandle(handle))
                            {
                                gridControl1.SetCellValue(handle, "colSelect", false);
                            }
                        }
                        foreach (System.Data.DataRowView selectedRow in (this.gridControl1.View as DevExpress.Xpf.Grid.TableView).SelectedRows)
                        {
                            selectedRow["colSelect"] = true;
                            j++;
                        }
                    }
                }
                SetViewFlag();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.ToString(), "", ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
                gridControl1.View.CommitEditing();
            }
        }

        /// <summary>
        /// Clearing on release means a click after Ctrl or Shift was let go counts as a plain
        /// click.
        /// </summary>
        private void gridControl1_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            sLastPressKey = "";
        }
        private void gridControl1_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            sLastPressKey = e.Key.ToString();
        }
        /// <summary>
        /// A row checkbox click only needs the header state recomputed; the cell value is already
        /// written by the editor.
        /// </summary>
        private void CheckBox_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            SetViewFlag();
        }

        /// <summary>
        /// Writes isChecked into colSelect for every visible data row, skipping group rows; the
        /// update is batched so the grid redraws once.
        /// </summary>
        private void SetViewChecked(bool isChecked)
        {
            gridControl1.BeginDataUpdate();
            try
            {
                for (int v = 0; !(v > (gridControl1.VisibleRowCount - 1)); v++)
                {
                    int handle = gridControl1.GetRowHandleByVisibleIndex(v);
                    if (!gridControl1.IsGroupRowHandle(handle))
                    {
                        gridControl1.SetCellValue(handle, "colSelect", isChecked);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.ToString(), "SetViewChecked", ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Counts ticked data rows and marks each one through colBackGround. The header is shown
        /// ticked only when that count equals VisibleRowCount and is not zero: with 5 visible rows
        /// all ticked it is ticked, with 4 of 5 or with an empty grid it is not.
        /// </summary>
        protected void SetViewFlag()
        {
            int checkedFlag = 0;
            try
            {
                for (int v = 0; !(v > (gridControl1.VisibleRowCount - 1)); v++)
                {
                    int handle = gridControl1.GetRowHandleByVisibleIndex(v);
                    if (!gridControl1.IsGroupRowHandle(handle))
                    {
                        bool SrcValue = clsCommon.ToBoolean(gridControl1.GetCellValue(handle, "colSelect"));
                        if (SrcValue)
                        {
                            checkedFlag = checkedFlag + 1;
                            gridControl1.SetCellValue(handle, "colBackGround", true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }
                // VisibleRowCount includes group rows, which are never counted, so a grouped grid
                // never shows the header as ticked.
                if (checkedFlag == gridControl1.VisibleRowCount && checkedFlag != 0) SetViewHeaderChecked(true);
                else SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.ToString(), "SetViewFlag", ex.ToString());
            }
        }

        /// <summary>
        /// Rebuilds column 0's header template so the header checkbox shows status and calls
        /// CheckBoxHeader_CheckChanged when clicked; column 0 is assumed to be the tick column.
        /// </summary>
        protected void SetViewHeaderChecked(bool status)
        {
            try
            {
                gridControl1.Columns[0].HeaderTemplate = ControlInvoker.CheckBoxHeaderTemplate(status, CheckBoxHeader_CheckChanged);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.ToString(), "SetViewHeaderChecked", ex.ToString());
            }
        }

        #region HeaderCheckBox
        /// <summary>
        /// Acts on the opposite of the header box's IsChecked value: if it reads ticked, all rows
        /// are unticked and the selection cleared, otherwise all rows are ticked and selected.
        /// Focus is returned to the grid so the Ctrl and Shift key handlers keep receiving keys.
        /// </summary>
        void CheckBoxHeader_CheckChanged(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                var THCheckBox = sender as DevExpress.Xpf.Editors.CheckEdit;
                if (THCheckBox.IsChecked == true)
                {
                    SetViewChecked(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SetViewChecked(true);
                    gridControl1.SelectAll();
                }
                gridControl1.View.CommitEditing();
                gridControl1.Focus();
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, this.ToString(), "CheckBoxHeader_CheckChanged", ex.ToString());
            }
        }
        #endregion
        #endregion
        #endregion

        #region CallBackLog
        private delegate void StatusUpdateHandler(string sTarget, string sMessage, bool isError);

        /// <summary>
        /// Returns at once when both texts are empty. From another thread it re-queues itself on
        /// the UI thread; the trailing array supplies the message and error flag as the remaining
        /// delegate arguments.
        /// </summary>
        public void ShowCurrentUpdateStatus(string sTarget, string sMessage, bool isError)
        {
            if (sTarget == string.Empty && sMessage == string.Empty) return;
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new StatusUpdateHandler(ShowCurrentUpdateStatus), sTarget, new Object[] { sMessage, isError });
            }
            else
            {
                try
                {
                    // A fresh paragraph per message, because a block can belong to only one
                    // document and earlier ones stay in the log.
                    paragraph = new System.Windows.Documents.Paragraph();
                    paragraph.LineHeight = 0.5;
                    // One fixed target string is written alone in black with no time stamp; any
                    // other entry gets the time, is red when isError is set, and leaves out the
                    // target when it is empty.
                    if (sTarget == "²¶»ñÖÐ¡­")
                    {
                        paragraph.Foreground = System.Windows.Media.Brushes.Black;
                        paragraph.Inlines.Add(sTarget);
                    }
                    else
                    {
                        paragraph.Foreground = isError ? System.Windows.Media.Brushes.Red : System.Windows.Media.Brushes.Black;
                        if (sTarget == string.Empty) paragraph.Inlines.Add(clsFuncs.Process_Time(DateTime.Now) + " " + sMessage);
                        else paragraph.Inlines.Add(clsFuncs.Process_Time(DateTime.Now) + " " + sTarget + " " + sMessage);
                    }

                    // The first paragraph is appended and later ones go before the first block, so
                    // after messages A, B and C the log reads C, B, A from the top.
                    if (iFisrit == 0)
                    {
                        doc.Blocks.Add(paragraph);
                        iFisrit = iFisrit + 1;
                    }
                    else doc.Blocks.InsertBefore(doc.Blocks.FirstBlock, paragraph);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region "Others"
        /// <summary>
        /// Runs a nested dispatcher frame that a Background-priority callback ends, so work already
        /// queued at higher priority, such as rendering and input, is processed before this
        /// returns.
        /// </summary>
        private void DoEvents()
        {
            System.Windows.Threading.DispatcherFrame frame = new System.Windows.Threading.DispatcherFrame();
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
            new System.Threading.SendOrPostCallback(delegate (object arg)
            {
                System.Windows.Threading.DispatcherFrame f = arg as System.Windows.Threading.DispatcherFrame;
                f.Continue = false;
            }), frame);

            System.Windows.Threading.Dispatcher.PushFrame(frame);
        }

        /// <summary>
        /// Filters the tree's item headers by the search text on every keystroke; errors from
        /// filtering are ignored.
        /// </summary>
        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ControlInvoker.FilterItemHeader(DeviceTreeView, txtSearch.Text);
            }
            catch
            {
            }
        }
        #endregion
    }
}
