/*
 * Wraps a DevExpress grid in a WPF control that keeps a per-row selection flag and a "select all"
 * header checkbox in step. KeyDown and KeyUp record which key is held in a string field. The
 * grid's MouseDown handler reads that field to toggle the focused row or rebuild flags from the
 * grid selection, then calls SetViewFlag, which counts checked rows and redraws the header.
 * Clicking the header runs SwitchAll over every data row. Each handler logs exceptions instead of
 * rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ingress.Properties;
using System.Collections;
using AppLib;
using AppLib.lib;
using AppLib.IngressLib;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Data;
using System.Data;

namespace Ingress.User
{
    public partial class PopulateUserGrid : UserControl
    {
        /// <summary>
        /// Name of the key currently held down, or empty when none is held; gridControl1_MouseDown
        /// reads it to tell a plain click from a click made with a key pressed.
        /// </summary>
        string key;

        public PopulateUserGrid()
        {
            key = string.Empty;

            InitializeComponent();

            // The checkbox caption is looked up as multilingual text by its numeric id.
            chkReplace.Content = clsFuncs.PopulateMultilangual(360566);
        }

        private void SwitchAll(bool a)
        {
            // One begin/end pair around the loop refreshes the grid once, and the finally block
            // releases the lock even when a cell write throws.
            gridControl1.BeginDataUpdate();

            try
            {

                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    // Group rows hold no row data, so only data rows get the value.
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        gridControl1.SetCellValue(rowHandle, "Select", a);

                    }
                }
            }
            catch(Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "PopulateUserGrid.xaml.cs", "SwitchAll", er.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// Example: 4 visible data rows with "Select" true gives i1 = 4 = VisibleRowCount, so the
        /// header is checked. With no rows, i1 = 0 and the header stays unchecked. A visible group
        /// row counts in VisibleRowCount but never in i1, which also leaves it unchecked.
        /// </summary>
        protected void SetViewFlag()
        {
           int i1 = 0;
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool xSelect = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "Select"));                    

                        if (xSelect)
                        {
                            i1 += 1;
                            gridControl1.SetCellValue(rowHandle, "grcSelect", true);
                            // Each write is committed at once so it reaches the data source before
                            // the next row.
                            gridControl1.View.CommitEditing();
                        }
                    }
                }
                if (i1 == gridControl1.VisibleRowCount && i1 != 0)
                    SetViewHeaderChecked(true);
                else
                    SetViewHeaderChecked(false);


            }
            catch(Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "PopulateUserGrid.xaml.cs", "SetViewFlag", er.ToString());
            }
        }

        public void SetViewHeaderChecked(bool status)
        {
            try
            {
                // Column 0 is taken as the selection column. A new header template is built each
                // call, carrying both the state and the click handler.
                gridControl1.Columns[0].HeaderTemplate = clsFuncs.PopulateHeaderckeckedBoxWithMouseEvent(status, ViewSelectAllRows_MouseDown);

            }
            catch(Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "PopulateUserGrid.xaml.cs", "SetViewHeaderChecked", er.ToString());
            }
        }

        private void ViewSelectAllRows_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CheckEdit chk = sender as CheckEdit;

                // The checkbox still shows its state from before the click, so checked means clear
                // every row and unchecked means set every row.
                if (chk.IsChecked == true)
                {
                    SwitchAll(false);
                    gridControl1.UnselectAll();
                }
                else
                {
                    SwitchAll(true);
                    gridControl1.SelectAll();
                }

                gridControl1.View.CommitEditing();

                gridControl1.Focus();

            }
            catch(Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "PopulateUserGrid.xaml.cs", "ViewSelectAllRows_MouseDown", er.ToString());
            }
        }

        private void SelectAllRows_Click(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
        }

        private void gridControl1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                gridControl1.BeginDataUpdate();
                // Non-empty only between KeyDown and KeyUp, so only a click made while a key is
                // held takes this branch.
                if (key != "")
                {
                    int focusedRowHandle = gridControl1.View.FocusedRowHandle;

                    int xcount = 0;

                    bool xSelect = clsCommon.ToBoolean(gridControl1.GetFocusedRowCellValue("Select"));

    
                    // The focused row's "grcSelect" gets the inverse of its "Select" value.
                    if (key == "Space" || key == "Enter")
                    {
                        gridControl1.SetFocusedRowCellValue("grcSelect", !xSelect);
                    }
                    else if (key == "PageUp" || key == "PageDown")
                    {
                        // Every data row's flag is cleared first, then set again only for rows in
                        // the grid selection. Items are cast to DataRowView, and any other item
                        // type throws into the log.
                        for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                        {
                            int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                            if (!gridControl1.IsGroupRowHandle(rowHandle))
                            {
                                gridControl1.SetCellValue(rowHandle, "grcSelect", false);
                            }
                        }

                        foreach (DataRowView row in gridControl1.SelectedItems)
                        {
                            row["grcSelect"] = true;
                            xcount++;
                        }

                    }                   
                }


                // Runs after every click, with or without a held key, so the header reflects the
                // current flags.
                SetViewFlag();

            }
            catch(Exception er)
            {
                clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "PopulateUserGrid.xaml.cs","gridControl1_MouseDown", er.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();

                gridControl1.View.CommitEditing();

            }
        }

        private void gridControl1_KeyUp(object sender, KeyEventArgs e)
        {
            key = "";
        }

        private void gridControl1_KeyDown(object sender, KeyEventArgs e)
        {
            key = e.Key.ToString();
        }

        private void gridControl1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Number column shows the row handle plus one, so handle 0 displays "1".
            if (e.Column.FieldName == "grcNo")
                e.DisplayText = (e.RowHandle + 1).ToString();
        }

        private void gridControl1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Shorter strings sort first and equal lengths fall back to Comparer.Default, so "9"
            // sorts before "10", and "12" after "10".
            if (e.Column.FieldName == "grcUserID")
            {
                e.Handled = true;
                string s1 = e.Value1.ToString();
                string s2 = e.Value2.ToString();
                if (s1.Length > s2.Length)
                    e.Result = 1;
                else if (s1.Length == s2.Length)
                    e.Result = Comparer.Default.Compare(s1, s2);
                else
                    e.Result = -1;
            }
        }
    }
}
