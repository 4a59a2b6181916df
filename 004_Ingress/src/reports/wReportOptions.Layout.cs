/*
 * Lays out and initializes the report options window. LoadUI redoes language text, dropdowns and
 * theme only when the current settings differ from those last loaded, then reloads date controls
 * and defaults on every call. BuildOptionsRow arranges the given check boxes two per grid row, and
 * SetWindowPosition moves the window only for one report selection.
 */
using AppLib;
using AppLib.lib;
using AppLib.Data;
using AppLib.IngressLib;
using DevExpress.Xpf.Editors;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.reports
{
    /// <summary>
    /// Interaction logic for wReportOptions.xaml
    /// </summary>
    public partial class wReportOptions : DevExpress.Xpf.Core.DXWindow
    {

        #region default
        private void SetWindowPosition()
        {
            double screenHeight = SystemParameters.FullPrimaryScreenHeight;
            double screenWidth = SystemParameters.FullPrimaryScreenWidth;

            // A null or non-numeric selection goes through ToInt, so for any other value the
            // window keeps its position; with screen height 1080 and window height 580, Top
            // becomes 50.
            if (clsCommon.ToInt(cboReportName.EditValue != null ? cboReportName.EditValue.ToString() : string.Empty) == 23)
            {
                Top = (screenHeight - Height) / 10;
                // set horizontal center
                Left = (screenWidth - Width) / 2;
            }
        }

        protected void BuildOptionsRow(params CheckEdit[] arrayOptions)
        {
            // Clearing first keeps repeated calls from piling up rows.
            grdOptions.RowDefinitions.Clear();
            int irow = 0;
            for (int i = 0; i < arrayOptions.Length; i++)
            {
                arrayOptions[i].Visibility = System.Windows.Visibility.Visible;

                // Even indexes start a new row in column 0 and odd indexes fill column 1; with
                // five boxes, 0 and 1 share row 0, 2 and 3 share row 1, and 4 sits alone in row 2.
                if (clsCommon.IsOddNumber(i + 1))
                {
                    // add new row
                    var rd = new RowDefinition();
                    rd.Height = GridLength.Auto;
                    grdOptions.RowDefinitions.Add(rd);
                    // set column=0
                    Grid.SetRow(arrayOptions[i], irow);
                    Grid.SetColumn(arrayOptions[i], 0);
                }
                else
                {
                    // set column=1
                    Grid.SetRow(arrayOptions[i], irow);
                    Grid.SetColumn(arrayOptions[i], 1);
                    irow += 1;
                }
            }
            fRow15.Height = GridLength.Auto;
        }


        public void LoadUI(string reportName = "")
        {
            try
            {
                sSchedulerID = reportName;
                bReloadData = false;

                // Comparing with the stored code means repeated calls skip reloading text and
                // dropdowns.
                if (sLoadedLanguage != SystemSettings.LanguageCode)
                {
                    sLoadedLanguage = SystemSettings.LanguageCode;
                    PopulateMultilangual();
                    LoadDropdownlist();
                    LanguageHelper.LoadItem(ref cboLanguage, SystemSettings.LanguageCode, 0);
                }

                if (sLoadedTheme != SystemSettings.ThemeName)
                {
                    sLoadedTheme = SystemSettings.ThemeName;
                    InitializeWindowIconAndTheme();
                }

                LoadDateControl();
                LoadDefault();

                btnOK.IsEnabled = UserPrivilege.Report.ReportSchedular;
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so the steps after it are skipped and the window
                // stays as partly loaded.
                clsFuncs.WriteErrorLog("000028", "LoadUI Report Name Ingress", "wReportOptions", ex.Message);
            }
        }
        #endregion

    }
}
