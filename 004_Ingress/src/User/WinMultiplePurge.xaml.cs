/*
 * Shows a user table in a grid with a "Select" checkbox column and returns the UserID text of the
 * ticked rows. Rows can be ticked one by one or all at once through a header checkbox. After each
 * row click, SetViewFlag recounts the ticked rows and SetViewHeaderChecked rebuilds the header
 * checkbox to match. Pressing OK fills lSelectedTreeView and closes with DialogResult true when at
 * least one row is ticked; with none ticked it shows a message and stays open. Callers read
 * lSelectedTreeView after a true result.
 */
using AppLib;
using AppLib.lib;
using DevExpress.Xpf.Editors;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Markup;
using IngressLib = AppLib.IngressLib;

namespace Ingress.User
{
    /// <summary>
    /// Interaction logic for WinMultiplePurge.xaml
    /// </summary>
    public partial class WinMultiplePurge
    {
        /// <summary>
        /// Holds the UserID display text of each ticked visible row; GetSelectedUser clears it on
        /// every OK press, so it reflects only the latest attempt.
        /// </summary>
        public List<string> lSelectedTreeView;
        public bool bAllSelected;
        private DataTable dtData;

        public WinMultiplePurge(DataTable dtData)
        {
            lSelectedTreeView = new List<string>();
            bAllSelected = false;
            this.dtData = new DataTable();
            this.dtData = dtData;
            InitializeComponent();
            MultilanguageSetup();
            Helpers.AppHelper.InitializeWindow(this);
            DataContext = MainWindow.objMainWindow;
            // The bound table must expose "Select" and "UserID" columns, because every method
            // below reads or writes cells by those field names.
            gridControl1.ItemsSource = dtData;
            // The header checkbox starts unchecked whatever Select values the table already holds;
            // it is only recomputed after a row checkbox click.
            SetViewHeaderChecked(false);
        }

        private void MultilanguageSetup()
        {
            Title = clsFuncs.PopulateMultilangual("Ingress.User.WinMultiplePurge.Title");

            PurgeMultipleUser.Text = clsFuncs.PopulateMultilangual("Ingress.PurgeMultiple.DisplayLabel");
            btnOk.Content = clsFuncs.PopulateMultilangual("Ingress.PurgeMultiple.btnOK");
            btnCancel.Content = clsFuncs.PopulateMultilangual("Ingress.PurgeMultiple.btnCancel");

            // Each column header gets a template built from the localized text for its key.
            grcNo.HeaderTemplate = clsFuncs.PopulateHeaderText(clsFuncs.PopulateMultilangual("Ingress.PurgeMultiple.No"));
            grcUserID.HeaderTemplate = clsFuncs.PopulateHeaderText(clsFuncs.PopulateMultilangual("Ingress.PurgeMultiple.UserID"));
            grcUsername.HeaderTemplate = clsFuncs.PopulateHeaderText(clsFuncs.PopulateMultilangual("Ingress.PurgeMultiple.Username"));
            grcName.HeaderTemplate = clsFuncs.PopulateHeaderText(clsFuncs.PopulateMultilangual("Ingress.PurgeMultiple.Name"));
            grcLastName.HeaderTemplate = clsFuncs.PopulateHeaderText(clsFuncs.PopulateMultilangual("Ingress.PurgeMultiple.Lastname"));
        }

        protected void SetViewHeaderChecked(Boolean status)
        {
            try
            {
                // The whole header template is replaced by a new checkbox on every call, so its
                // mouse handler is re-created each time. When the box reports checked, every data
                // row is unticked and the grid selection cleared; otherwise every row is ticked
                // and selected.
                gridControl1.Columns[0].HeaderTemplate = clsFuncs.PopulateHeaderckeckedBoxWithMouseEvent(status, new System.Windows.Input.MouseButtonEventHandler((sender, e) =>
                {
                    try
                    {
                        CheckEdit chk = sender as CheckEdit;
                        if (chk.IsChecked == true)
                        {
                            SelectedRowChecked(false);
                            gridControl1.UnselectAll();
                        }
                        else
                        {
                            SelectedRowChecked(true);
                            gridControl1.SelectAll();
                        }

                        // Commits any open cell editor so its value is written to the row, then
                        // returns focus to the grid.
                        gridControl1.View.CommitEditing();
                        gridControl1.Focus();
                    }
                    catch (Exception ex)
                    {
                        clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "WinMultiplePurge - headercheckedbox", "GUI", ex.ToString());
                    }
                }));
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "WinMultiplePurge - SetViewHeaderChecked", "GUI", ex.ToString());
            }
        }

        protected void SetViewFlag()
        {
            int iFlag = 0;
            try
            {
                // Walks the visible indices, skipping group rows, and counts the data rows whose
                // Select cell is true.
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool itemChecked = clsCommon.ToBoolean(gridControl1.GetCellValue(rowHandle, "Select"));
                        if (itemChecked)
                        {
                            iFlag += 1;

                            gridControl1.SetCellValue(rowHandle, "Select", true);
                            gridControl1.View.CommitEditing();
                        }
                    }
                }

                // The header is checked only when the ticked count equals VisibleRowCount and is
                // non-zero. For example, 4 visible rows with 4 ticked give checked, 4 with 3
                // ticked give unchecked, and an empty grid stays unchecked.
                if (iFlag == gridControl1.VisibleRowCount && iFlag != 0) SetViewHeaderChecked(true);
                else SetViewHeaderChecked(false);
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "WinMultiplePurge - SetViewFlag", "GUI", ex.ToString());
            }
        }

        /// <summary>
        /// Sets the Select cell of every visible data row to the given value; group rows and rows
        /// hidden by filtering are left unchanged.
        /// </summary>
        private void SelectedRowChecked(bool a)
        {
            // Batches the cell writes between BeginDataUpdate and EndDataUpdate. The finally block
            // ensures EndDataUpdate runs even when a write throws partway through.
            gridControl1.BeginDataUpdate();
            try
            {
                for (int i = 0; i <= gridControl1.VisibleRowCount - 1; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        gridControl1.SetCellValue(rowHandle, "Select", a);
                    }
                }
            }
            catch (Exception ex)
            {
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "WinMultiplePurge - SelectedRowChecked", "GUI", ex.ToString());
            }
            finally
            {
                gridControl1.EndDataUpdate();
            }
        }

        /// <summary>
        /// A row checkbox click only recalculates the header state; the clicked value itself is
        /// already stored by the grid binding.
        /// </summary>
        private void chkSelect_Click(object sender, RoutedEventArgs e)
        {
            SetViewFlag();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            GetSelectedUser();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel leaves lSelectedTreeView as it was after any earlier OK attempt.
            DialogResult = false;
            Close();
        }

        protected void GetSelectedUser()
        {
            //Get UserCollection Collection 
            try
            {
                bool isSelectedVisible = false;
                lSelectedTreeView.Clear();
                for (int i = 0; i < gridControl1.VisibleRowCount; i++)
                {
                    int rowHandle = gridControl1.GetRowHandleByVisibleIndex(i);
                    if (!gridControl1.IsGroupRowHandle(rowHandle))
                    {
                        bool itemChecked = Convert.ToBoolean(gridControl1.GetCellValue(rowHandle, "Select"));
                        if (itemChecked)
                        {
                            // Takes the formatted display text of the UserID cell rather than its
                            // raw value.
                            string cellText = gridControl1.GetCellDisplayText(rowHandle, "UserID").ToString();
                            lSelectedTreeView.Add(cellText);
                            isSelectedVisible = true;
                        }
                    }
                }

                // The dialog closes only with at least one ticked row; otherwise the localized
                // warning is shown and the user can keep choosing.
                if (isSelectedVisible)
                {
                    DialogResult = true;
                    Close();
                }
                else
                {
                    MainWindow.ShowMessageBox(clsFuncs.PopulateMultilangual("Ingress.PurgeMultiple.ErrorCheck"), IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                // Any exception here is only logged, so the window stays open with DialogResult
                // unset.
                clsFuncs.WriteErrorLog(IngressLib.SystemSettings.ModuleName, "WinMultiplePurge - GetSelectedUser", "GUI", ex.ToString());
            }
        }
    }
}
