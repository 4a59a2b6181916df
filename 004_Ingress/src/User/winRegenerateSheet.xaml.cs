/*
 * A DevExpress dialog that offers two ways to choose dates: a preset from a combo box, or a start
 * and end date range. The constructor sets the main window as data context, loads localized texts,
 * fills the presets and defaults the range before wiring the date handlers. Editing either control
 * checks its matching radio button, so the mode follows the last control edited.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Core;

namespace Ingress.User
{
    public partial class winRegenerateSheet : DXWindow
    {
        /// <summary>
        /// Passed together with cboDate to Populate_DateSelection in InitButtons.
        /// </summary>
        private readonly List<SelectionDate> _lstDate = new List<SelectionDate>();

        public winRegenerateSheet()
        {
            InitializeComponent();
            Helpers.AppHelper.InitializeWindow(this);
            DataContext = MainWindow.objMainWindow;
            Init();
            InitButtons();
            // Removing before adding keeps each handler attached once. Because wiring follows
            // InitButtons, the default dates shown there are set before the handler exists.
            datStart.TextBox.EditValueChanged -= DateTimePicker_EditValueChanged;
            datStart.TextBox.EditValueChanged += DateTimePicker_EditValueChanged;
            datEnd.TextBox.EditValueChanged -= DateTimePicker_EditValueChanged;
            datEnd.TextBox.EditValueChanged += DateTimePicker_EditValueChanged;
        }

        private void Init()
        {
            Title = clsFuncs.PopulateMultilangual(global::Resources.Ingress.Resource_WinRegenerateSheet.Title);
            grpDate.Header = clsFuncs.PopulateMultilangual(global::Resources.Ingress.Resource_WinRegenerateSheet.GroupBox_Header);
            tblDateSelection.Text = clsFuncs.PopulateMultilangual(global::Resources.Ingress.Resource_WinRegenerateSheet.TblDateSelection_Text);
            tblDateRange.Text = clsFuncs.PopulateMultilangual(global::Resources.Ingress.Resource_WinRegenerateSheet.TblDateRange_Text);
            // Joins two strings taken from the live monitor resources, not this window's.
            txtBlockName.Text = clsFuncs.PopulateMultilangual(global::Resources.Ingress.Resource_WinLiveMonitor.TxtBlockName_Text)
                                + clsFuncs.PopulateMultilangual(global::Resources.Ingress.Resource_WinLiveMonitor.TxtBlockName_Subtitle);
            tblKeep.Text = clsFuncs.PopulateMultilangual(global::Resources.Ingress.Resource_WinRegenerateSheet.TblKeep_Text);
            btnOK.Content = clsFuncs.PopulateMultilangual(global::Resources.Ingress.Resource_WinRegenerateSheet.BtnOk_Content);
            btnCancel.Content = clsFuncs.PopulateMultilangual(global::Resources.Ingress.Resource_WinRegenerateSheet.BtnCancel_Content);
        }

        private void InitButtons()
        {
            // Both start as now and are replaced through ref; if the call throws, the pickers are
            // not set.
            var currentDate = DateTime.Now;
            var endDate = DateTime.Now;
            var shamsi = false;
            try
            {
                Ingress.Attendance.DateSelectionExtension.Populate_DateSelection(_lstDate, cboDate);
                clsFuncs.Get_CurrentYearStartEnd(0, ref currentDate, ref endDate, ref shamsi);

                datStart.DisplayDate(currentDate);
                datEnd.DisplayDate(endDate);
            }
            catch (Exception exception)
            {
                // The error is only logged, and the window stays open with the presets filled so
                // far.
                clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "winRegenerateSheet.InitButtons", "EXCEPTION: winRegenerateSheet", exception.ToString());
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // When the check returns true the window stays open; the selection is not read here.
            if (MainWindow.IsServerConfigurationChange()) return;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void DateTimePicker_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Any change to either date marks range mode.
            rdbDateRange.IsChecked = true;
        }

        private void cboDate_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            rdbDateSelection.IsChecked = true;
        }
    }
}
