/*
 * Collects filter choices for a visitor health-screening report (date range, doors, sort order,
 * door grouping, all-or-either matching and temperature/mask checks), queries the rows on a
 * BackgroundWorker, and shows the resulting DevExpress report in a shared preview panel. LoadUI
 * must run first: it initialises the selectors, applies translated text, fills the sort list and
 * restores the user's saved choices. btnGenerate_Click validates the range, copies control values
 * into fields and the Report object, and starts the worker; bw_DoWork reads those fields off the
 * UI thread, and bw_RunWorkerCompleted builds the report on the UI thread and then saves the
 * choices. btnAddToScheduler_Click packs the same choices into a scheduler row instead, and
 * SetControlEnablement brackets each run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Media.Animation;
using System.ComponentModel;
using DevExpress.XtraReports.UI;
using AppLib.lib;
using AppLib;
using System.Threading;
using System.Globalization;

namespace Ingress.reports
{
    public partial class pnlReport_HealthScreenVisitor: System.Windows.Controls.UserControl
    {
        #region CLASS VARIABLES

        /// <summary>
        /// sLanguageCode is the language whose text was last applied; it starts empty, so the first
        /// LoadUI always runs PopulateMultilangual. sOrderBy and sDirection hold the sort combo
        /// edit values captured at click time.
        /// </summary>
        string sLanguageCode = string.Empty, sOrderBy = string.Empty, sDirection = string.Empty;

        /// <summary>
        /// These fields snapshot control state in btnGenerate_Click so that bw_DoWork can use it
        /// from the worker thread. iGroupType is 1 when grouping by door is checked and 0
        /// otherwise.
        /// </summary>
        int iUserID = 0, iCboOrderBySelectedIndex = 0, iCboDirectionSelectedIndex = 0, iGroupType = 0;
        /// <summary>
        /// bSplitByDoor mirrors iGroupType == 1; bAll, bTemperature and bMask are passed straight
        /// to the data query.
        /// </summary>
        bool bSplitByDoor = false, bAll = false, bTemperature = false, bMask = false;

        /// <summary>
        /// Set only in btnGenerate_Click and read by the query; they stay at DateTime.MinValue
        /// until the first click.
        /// </summary>
        DateTime dDateFrom = DateTime.MinValue, dDateTo = DateTime.MinValue;

        /// <summary>
        /// One preview panel is reused for every run: LoadUI places it in the main layout panel and
        /// each completed run loads its new report into it.
        /// </summary>
        pnlReport pnl = new pnlReport();

        /// <summary>
        /// Replaced on each click. bw_DoWork clears HasData when no rows come back, and the report
        /// built on completion receives this object.
        /// </summary>
        AppLib.model.Report oReport = new AppLib.model.Report();

        /// <summary>
        /// A single worker is reused for all runs; its handlers are re-attached on each click.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker();

        #endregion CLASS VARIABLES

        /// <summary>
        /// Only builds the XAML tree; all data-dependent setup waits for LoadUI.
        /// </summary>
        public pnlReport_HealthScreenVisitor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prepares the panel each time it is shown. The order matters: the user ID must be known
        /// before saved settings are loaded, and the sort list must be filled before its saved
        /// index is applied. Any exception is logged and swallowed, which can leave the panel
        /// partly set up.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void LoadUI()
        {
            try
            {
                // The date and sort selectors are initialised before their combo indexes are set
                // below.
                DateSel.init();
                SortOrderSel.init();

                // The progress row stays collapsed until a report is generated.
                fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);

                // Default date choice and grouping; LoadPreviouslyEntered overrides both when a
                // saved row exists.
                DateSel.cboDate.SelectedIndex = 5;
                chkGroupByDoor.IsChecked = false;

                // LoadPreviouslyEntered and SaveSettings both key their stored settings on this
                // ID.
                iUserID = AppLib.IngressLib.SystemSettings.SystemUserID;
                
                // The door selector is initialised and its row sized to content only for the NET
                // software type; for any other type the row is collapsed to zero height.
                if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.NET)
                {
                    DoorSel.init();
                    rdfDoor.Height = new GridLength(1, GridUnitType.Auto);
                }
                else
                {
                    rdfDoor.Height = new GridLength(0, GridUnitType.Pixel);
                }

                // Translation runs again only when the language has changed since the last load;
                // storing the code afterwards prevents repeated work on later loads.
                if (sLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
                {
                    PopulateMultilangual();
                    sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                }

                // Rebuilt on every load, so the restored sort index below always refers to a
                // freshly filled list.
                LoadCboOrderBy();

                // For the Ingress type, both the door selector and the options group that holds
                // group-by-door are hidden.
                if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.Ingress)
                {
                    DoorSel.Visibility = Visibility.Collapsed;
                    gbOptions.Visibility = Visibility.Collapsed;
                }

                LoadPreviouslyEntered();

                // The caption is set and the shared preview panel becomes the inner layout panel's
                // content.
                MainWindow.layoutPanel_Inner.Caption = AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("C5608B39DC587E3AAC445232532624BE51D86436FB0CF2D6B67AE1BA42EF27FD"));
                MainWindow.layoutPanel_Inner.Content = pnl;
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("07059F79CFEEB8B17120ABC9210F801B4B41FC5FCAE989721068B1332C9083347FA37FAABA1B2C7E434D189AC3D348B2"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("ADE1882EF681AECA8629AE01E05E2F086B3DCACF6339932481384821F2ECA4B4BF0015ABF1C96245D67E781A1F9E099FC24B293F8946A15672CA1987A50B5E32"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("CFE2919A71E4356871831D05C2A173880E143823A40EAAACF09A4205B0E38C16"), ex.Message);
            }
        }

        /// <summary>
        /// Applies translated text to labels, buttons and group headers. The door selector's
        /// display text is replaced only when it is in all-doors mode; a specific door list keeps
        /// its own text.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void PopulateMultilangual()
        {
            if (DoorSel.bAllDoor)
            {
                DoorSel.DisplayText(AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("4C83C264D15ED20A055B3D5F4677EE3D8B423C6EB2FF175F4B4906289E5CCA59AD83A30EF9766D66B8804A736B516C19")));
            }

            gbOptions.Header = AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("F0FDFCA462C8C93D6520CCDCF2C13A1EE0725C0485536FBF8DC63FF70A63B787"));
            chkGroupByDoor.Content = AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("598660080015F19FD11407BF9C881B85CFFDA0FA6EFB2557C42F499D146F174E"));

            gbHealthScreeningOptions.Header = AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("83D1DE9E17B3E43C4359FC6728314FA380943CEB8967F01102BC1EE4E78037E0"));
            tblAll.Text = AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("D5625F086F25A4FD0E4179BB046C0E2ED464E7A2EE52E5E3A55879E900CF07F0"));
            tblEither.Text = AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("80D20F9FE6614C4FC7342CBCEE7B9AD9994178FF4E03B3A7F9BE1A92F3086F05"));
            tblTemperature.Text = AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("A43B284DF6256C1376845084F2BBB4EEA04D57AF294FE8F09ECBF55337B8A116"));
            tblMask.Text = AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("A96E789CA7180AB830D77FBBBE03BCDD057314481D28FDA737ED23E5CBC87C4B"));

            btnGenerate.Content = AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("6A6465F70D5101BC10C90687ACAF1E58F5052D682948C54570552F1A0318B17A"));
            btnAddToScheduler.Content = AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("833BD51C61CC4492F5635F19597EEE26FF0098C4D07E92C369B27C0CF8C39D53"));
        }

        /// <summary>
        /// Fills the sort-order combo from a key-to-text dictionary of ten entries; some display
        /// texts go through translation and others are used as given. A duplicate key makes
        /// Dictionary.Add throw, which is caught and logged, leaving the combo unfilled. The
        /// indexes saved by SaveSettings and restored by LoadPreviouslyEntered refer to positions
        /// in this list, so inserting or reordering entries changes what existing saved settings
        /// select.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void LoadCboOrderBy()
        {
            try
            {
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("5004BA48324ED205E3EA30DECBD1F185640FD2C708472432D30AA0288771EEDC"), AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("B320918CC3517E47DF3FE1037F62CDE919C62B54126F15A9BE412EC820BB3DE2")));
                data.Add(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("F84B5BA808E81EF18DFA99CCFA2B59FD7BB55ED24AE50265A73F52053FCB24B3"), AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("BB5E408096FABE4DB27BBA26DFD2A069CE32549453E9F9C76F8FA7D39262D622")));
                data.Add(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("07AD9C996624F8018E923865BE3DF0A1E264FC24C464E22A1AFB113F7AB958CC"), AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("E29C9B01A7AF78BDED1278973E5DD7E8F0576B86CEC203F0C88791B2A8E16E13")));
                data.Add(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("A11B2E71A27E5097D7F59A0398501AB8ED137210960FC698FABDC419C30ECDC5"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("872F0F1A20F39ACAACCB9ED49FA5E1189A30CD60AD2F67EC8980140F628B7F4C"));
                data.Add(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("08579B52D4B1E210B55D0AC4C2E744E7F0AE31D77120B55AC056E082BEE9FCFD"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("D9E1594E0C08CCE1A93E085236DC5202457F3C09E64ACDFE0B3FC15957918C97"));
                data.Add(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("D0CA6FFE7ED03D49C2C07152002879D07C612311D4FEC1C7CF7CF0CE2DFE53C6"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("ED50EDE3283BA023F71E0A7588C7DEF53521488C964AB05FF7BEE05FD7EB1A65"));
                data.Add(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("6326CAC131EAAEBCA7E15B216F8BF4A3D4689FCF19525879C6E07E7BF64DBBF8"), AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("353BD05BC58E52625465A4B95FC322E2AF4B7FCA5477A55D7CD830DB1BB997DE")));
                data.Add(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("6F1666F03733C73BE4D706550EE7343AAD3BC6FC765A310351E2BDF950ED0BD1"), AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("2BE44C086A618969AD86DD339A97D59FB6FE150E7C8D87EB5C5290BB47FD1D34")));
                data.Add(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("18C3CCFD7C22A6E8791F209C40A7036DDCF8DEFC64A220C231D279DB11745ABE"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("2B751A37086129C5CD776C48CB581BC58725F93FB14CBB037C28A0C153176870"));
                data.Add(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("04F19CBF0E9E1B742C847FD2AA4BABB0E377FA22E7B3E0B3F9FFE3B1AE855D1D"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("11747F82F8F8255790CCB3D346C3533934E3C466749F9411057F2FF87D5EDCC5"));

                // SortOrderSel receives the whole dictionary; an exception before this call means
                // the combo is never populated.
                SortOrderSel.PopulateComboBox(data);
            }
            catch (Exception ex)
            {
                AppLib.lib.clsFuncs.WriteErrorLog(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("42DDCDC9ABD5CA0A925F19CAA564C8327E8F1AC100ACE282CBD7752FBB2D3FD9"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("0BF65540DDBFA4E4F37FDBAB965EC944F5ECEA72523C9BEC2FCF3D4C35E11FDE2598F1B7484905631E14AFF5F275094A8EEE914BD9D65F1999A74B048582E8CA"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("57F2F7E42482AF79C8F734AADC75B3CA9180B9260BE41DAF575BE3A74BB56399"), ex.Message);
            }
        }

        /// <summary>
        /// Restores the controls from the settings stored for iUserID. It has no handler of its
        /// own, so a failure here, such as an unparseable stored date, is caught and logged by
        /// LoadUI.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void LoadPreviouslyEntered()
        {
            AppLib.Data.model.HealthScreenVisitor oHealthScreenVisitor = new AppLib.Data.model.HealthScreenVisitor(iUserID);

            // Index 0 is the custom-range choice: only then are the stored start and end strings
            // parsed with DateTime.Parse under the current culture and shown. Any other index
            // selects a preset and ignores the stored dates.
            if (oHealthScreenVisitor.CboDateSelectedIndex == 0)
            {
                DateSel.cboDate.SelectedIndex = 0;
                DateSel.datStart.DisplayDate(DateTime.Parse(oHealthScreenVisitor.DateStart));
                DateSel.datEnd.DisplayDate(DateTime.Parse(oHealthScreenVisitor.DateEnd));
            }
            else
            {
                DateSel.cboDate.SelectedIndex = oHealthScreenVisitor.CboDateSelectedIndex;
            }

            // Door selections are restored only for the NET type, matching where the door selector
            // is initialised.
            if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.NET)
            {
                DoorSel.dtDoor = oHealthScreenVisitor.dtDoor;
                DoorSel.bAllDoor = oHealthScreenVisitor.bAllDoor;
                DoorSel.DisplayDoor();
            }

            SortOrderSel.cboOrderBy.SelectedIndex = oHealthScreenVisitor.CboOrderBy;
            SortOrderSel.cboDirection.SelectedIndex = oHealthScreenVisitor.CboDirection;
            chkGroupByDoor.IsChecked = oHealthScreenVisitor.ChkGroupByDoor;
            // Both radio buttons are set explicitly, so exactly one of them is checked after
            // restoring.
            rbAll.IsChecked = oHealthScreenVisitor.RbAll;
            rbEither.IsChecked = !oHealthScreenVisitor.RbAll;
            chkTemperature.IsChecked = oHealthScreenVisitor.ChkTemperature;
            chkMask.IsChecked = oHealthScreenVisitor.ChkMask;
        }

        /// <summary>
        /// Serialises the current choices into one delimited string and stores it for this user
        /// under a fixed report key. The field order is date index, start, end, sort index,
        /// direction index, group flag, all flag, temperature flag, mask flag and doors, and
        /// LoadPreviouslyEntered depends on that order. It runs only after a report has been built
        /// successfully.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SaveSettings()
        {
            string sCboDateSelectedIndex = DateSel.GetCboDateSelectedIndex().ToString();
            DateTime dDateStart = DateSel.datStart.DateTime;
            DateTime dDateEnd = DateSel.datEnd.DateTime;
            string sCboOrderBy = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
            string sCboDirection = SortOrderSel.cboDirection.SelectedIndex.ToString();

            int iRbAll;

            string sDoor = string.Empty;
            string sRbValue;

            // This flag is inverted relative to the check boxes: 0 when rbAll is checked and 1 for
            // "either", whereas the other flags use 1 for checked.
            iRbAll = rbAll.IsChecked == true ? 0 : 1;

            // Begin: For Door Only.
            if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.NET)
            {
                // With all doors selected, a single fixed marker is stored; otherwise the selected
                // doors are listed.
                if (DoorSel.bAllDoor)
                {
                    sDoor = Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai(":");
                }
                else
                {
                    // Each selected door's column value is wrapped between two fixed strings and
                    // appended. RemoveLastChar then trims one trailing character from the joined
                    // text.
                    foreach (DataRow dr in DoorSel.dtDoor.Rows)
                    {
                        sDoor += Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("44") + dr[Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("79349F84FBA0AB68D2A8449E00F08F7D")].ToString() + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("94");
                    }

                    sDoor = clsCommon.RemoveLastChar(sDoor, 1);
                }
            }
            // End: For Door Only.

            sRbValue = sCboDateSelectedIndex + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("E5") + dDateStart.ToString(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("732DC02CC37704A2F4FFA709704FAC76")) + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("E5") + dDateEnd.ToString(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("732DC02CC37704A2F4FFA709704FAC76")) + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("E5")
                        + sCboOrderBy + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("E5") + sCboDirection + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("E5")
                        + Convert.ToInt32(chkGroupByDoor.IsChecked).ToString() + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("E5") + iRbAll.ToString() + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("E5") + Convert.ToInt32(chkTemperature.IsChecked).ToString() + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("E5") + Convert.ToInt32(chkMask.IsChecked).ToString() + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("E5")
                        + sDoor;

            // Update-or-insert keeps a single saved settings row per user for this report key.
            if (AppLib.Data.Function.CheckReportExisted(iUserID, Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("180841CAC4B84127F28EFEF61D4556E101A2A10B1937D9A66AA375FCCE9ADD6E")))
            {
                AppLib.Data.Function.SaveReportSettingsSelectedField(iUserID, sRbValue, Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("180841CAC4B84127F28EFEF61D4556E101A2A10B1937D9A66AA375FCCE9ADD6E"));
            }
            else
            {
                AppLib.Data.Function.InsertReportSettingSelectedField(iUserID, sRbValue, Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("180841CAC4B84127F28EFEF61D4556E101A2A10B1937D9A66AA375FCCE9ADD6E"));
            }
        }

        #region GENERATE REPORT

        /// <summary>
        /// Validates the chosen range, fills oReport and starts the worker. Controls are disabled
        /// only after validation passes, so early returns leave the buttons usable. On an
        /// exception, the handler shows a message, logs the error and re-enables the controls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnGenerate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Passing null to BeginAnimation removes any running animation on Value; without
                // this, an animated value would override the reset to 0.
                prgBarGenerate.BeginAnimation(System.Windows.Controls.Primitives.RangeBase.ValueProperty, null);
                prgBarGenerate.Value = 0;
                oReport = new AppLib.model.Report();
                // Shows the 40-pixel progress row; every path that ends the run collapses it back
                // to 0.
                fRowPrgBar.Height = new GridLength(40, GridUnitType.Pixel);

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 10, 1);

                // Values are captured here on the UI thread because the worker later reads these
                // fields rather than the controls.
                dDateFrom = DateSel.DateFrom_DateTime;
                dDateTo = DateSel.DateTo_DateTime;
                sOrderBy = SortOrderSel.cboOrderBy.EditValue.ToString();
                sDirection = SortOrderSel.cboDirection.EditValue.ToString();

                iCboOrderBySelectedIndex = SortOrderSel.cboOrderBy.SelectedIndex;
                iCboDirectionSelectedIndex = SortOrderSel.cboDirection.SelectedIndex;

                // Checked maps to 1 and unchecked or indeterminate to 0; bSplitByDoor is derived
                // from the same value.
                iGroupType = chkGroupByDoor.IsChecked == true ? 1 : 0;
                bSplitByDoor = iGroupType == 1 ? true : false;

                bAll = rbAll.IsChecked == true;
                bTemperature = chkTemperature.IsChecked == true;
                bMask = chkMask.IsChecked == true;

                // An inverted range stops here before the worker starts, so no cleanup besides
                // hiding the bar is needed.
                if (dDateFrom > dDateTo)
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_EndDateStartDate, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    return;
                }

                // TimeSpan.Days counts whole days and drops the remainder. For example, day 1 at
                // 00:00 to day 31 at 23:59 gives 30 and passes, while day 1 to day 32 at 00:00
                // gives 31 and is rejected.
                TimeSpan ts = dDateTo - dDateFrom;
                int differenceInDays = ts.Days;

                if (differenceInDays > 30)
                {
                    // The translated message has a placeholder replaced by a fixed value before it
                    // is shown.
                    MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("F19EE79F073C3EA7A79181FDECA279234DF4BA776E0DE08BA4A31A8870CCB45F")).Replace(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("484B416AEC0491EE3A9985378D190A74"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("67BD351A5BE8D4BE606540611273E2FF18217BEF7F7F28F4F27B3F3CBFF5F264")), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    return;
                }

                // A fresh Report is filled with the range, split flag and sort values, then tagged
                // with language, user name and the combo indexes.
                oReport = new AppLib.model.Report();
                AppLib.lib.clsFuncs.SetObjectReport(oReport, dDateFrom, dDateTo, bSplitByDoor, sOrderBy, sDirection);

                oReport.sLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
                oReport.sUserName = AppLib.IngressLib.SystemSettings.SystemUserName;
                oReport.iGroupType = iGroupType;
                oReport.iOrderBy = iCboOrderBySelectedIndex;
                oReport.iDirection = iCboDirectionSelectedIndex;
                // HasData starts true; bw_DoWork sets it to false when the query returns nothing.
                oReport.HasData = true;

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 50, 1);

                // Disables both buttons, shows the wait cursor and sets the global busy flag
                // before the worker starts; bw_RunWorkerCompleted undoes this on every path.
                SetControlEnablement(true);

                // Removing before adding keeps exactly one subscription per handler across
                // repeated clicks. Without the removal, each click would add another handler, and
                // the query and the completion logic would run several times.
                bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);

                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                // If the worker is still busy, this click starts nothing. Controls stay disabled
                // until the running job completes and re-enables them.
                if (!bw.IsBusy)
                {
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("5FD251AF337D17196A030FD6D6C97A54E15468C465B2F017D9FCFCE0F45376D5"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("020C75053FBFE6E86F03A09EAAAE9575C1C3CE378197E0E35BC387EC02629B512630BDF6E37AC1F9D2D3236A0226D601"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("76E3832B3D0176AE5440864BF585867F0057AC456580F01A395CB66EA6C6D90F"), ex.Message);
                SetControlEnablement(false);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It reads only the captured fields, marshals UI updates
        /// through the dispatcher and returns the rows through e.Result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The worker thread's culture and UI culture are set to fixed values, so formatting
            // inside the query does not follow the machine's regional settings.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("4E66632460A26DC4A9DB16FAAD823C6EECF7372EC2BE"));
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("DE6A7E3E6DD9216DF415D8CE555A7FE41C362CE302A5"));

            try
            {
                // Dispatcher.Invoke runs the progress update on the UI thread and blocks the
                // worker until it has finished.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 80, 4);
                });

                // For the NET type, the selected doors from DoorSel are passed; otherwise an empty
                // door string is used. The temperature threshold comes from MainWindow.
                List<AppLib.Data.model.RptHealthScreenVisitor_obj> entries = AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.NET ? AppLib.Data.Function.Report_GetHealthScreenVisitor(dDateFrom, dDateTo, DoorSel.GetDoor(), bAll, bTemperature, bMask, MainWindow.gTempThreshold) : AppLib.Data.Function.Report_GetHealthScreenVisitor(dDateFrom, dDateTo, "", bAll, bTemperature, bMask, MainWindow.gTempThreshold);

                // With no rows, the bar is completed and hidden and a message is shown. The run is
                // not cancelled, so completion still builds a report, now with HasData false and a
                // possibly null data source.
                if (entries == null || entries.Count == 0)
                {
                    Dispatcher.Invoke(() =>
                    {
                        AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);
                        this.fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                        MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    });
                    oReport.HasData = false;
                }

                e.Result = entries;
            }
            catch (Exception ex)
            {
                Dispatcher.Invoke(() =>
                {
                    MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                    AppLib.lib.clsFuncs.WriteErrorLog(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("400FCA38B0D09D07042A7743C4DF5A414A94DFE0ABB7234CFCDED680FE1E6AE9"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("BD2AF503C82DC07E41340E26ECDBA97E3F49DC342C12B56FB775F1E8F19E1C3193A86E0F1E64CDCAD4DDD3828E96B09C"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("247F28175EDD38B9E77C61D944658430EBDBF8B57CE563B1F90F5C1ADFE31A59"), ex.Message);
                });

                // Setting Cancel here makes e.Cancelled true in bw_RunWorkerCompleted, which then
                // skips building the report.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs on the UI thread after the worker finishes. A cancelled run only resets the
        /// controls. Otherwise it builds the report from oReport and the returned rows, shows it in
        /// pnl and saves the settings. An exception thrown inside bw_DoWork and not caught there
        /// surfaces when e.Result is read, and is caught below.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // This early return skips the shared reset at the end of the method, so this
                // branch performs the same reset itself.
                if (e.Cancelled)
                {
                    SetControlEnablement(false);
                    fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
                    return;
                }

                DevExpress.XtraReports.UI.RightToLeft rtl = DevExpress.XtraReports.UI.RightToLeft.No;
                RightToLeftLayout rtlLayout = DevExpress.XtraReports.UI.RightToLeftLayout.No;

                // Right-to-left text and layout are both switched on together for right-to-left
                // languages.
                if (clsFuncs.IsRightToLeftLanguage())
                {
                    rtl = DevExpress.XtraReports.UI.RightToLeft.Yes;
                    rtlLayout = DevExpress.XtraReports.UI.RightToLeftLayout.Yes;
                }

                AppLib.Data.Function.SetPercentPrgBar(prgBarGenerate, 100, 0);

                List<AppLib.Data.model.RptHealthScreenVisitor_obj> result = (List<AppLib.Data.model.RptHealthScreenVisitor_obj>)e.Result;

                // The report takes its dates, sort order, grouping and HasData from oReport, as
                // filled on the click and possibly changed by the worker.
                AppLib.Data.reports.rHealthScreenVisitor newRpt = new AppLib.Data.reports.rHealthScreenVisitor(oReport);

                newRpt.DataSource = result;
                newRpt.RightToLeft = rtl;
                newRpt.RightToLeftLayout = rtlLayout;

                // The report is placed in the panel before CreateDocument(true), which builds the
                // pages in the background.
                pnl.LoadUI(newRpt, "");

                newRpt.CreateDocument(true);

                // Settings are saved only when everything above succeeded; an exception skips the
                // save.
                SaveSettings();
            }
            catch (Exception ex)
            {
                MainWindow.ShowMessageBox(AppLib.lib.clsLanguage.Msg_NoRecordFound, AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("12CD172D8F33557E85929E8F02BF17EE"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("148A59186B9ED53B776409D060CDE10E35421CA371AA17DB9EE7B8CE22C48FBDE2F1554A8C06A0CEAA67AAA8A39E1340"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("0E305C428B8A4CE4AE3D63F33883994666CBAB1160FCA9162C04BF0F8F6EDBFB"), ex.Message);
            }

            // Reached after both success and a caught exception, so the bar is hidden and the
            // controls are re-enabled either way.
            fRowPrgBar.Height = new GridLength(0, GridUnitType.Pixel);
            SetControlEnablement(false);
        }

        #endregion GENERATE REPORT

        #region ADD TO SCHEDULER

        /// <summary>
        /// Fills the first row of a scheduler template table with the current choices and opens the
        /// report options dialog on it. The wait cursor is reset before the modal dialog opens and
        /// also on failure.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnAddToScheduler_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string sDoor = string.Empty;
            Cursor = System.Windows.Input.Cursors.Wait;

            try
            {
                System.Data.DataTable dt = AppLib.Data.Function.GetAddReportScheduler();

                // Marks the row with a fixed report identifier.
                dt.Rows[0][Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("16EB425825E218E583300DA50325496C")] = Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("398E760E0239423990019A5EFE3A2B4074621C731730EBE7B1A9B32CDA95B17F");

                // Begin: For Door Only.
                if (AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.NET)
                {
                    // For the NET type, the all-doors case writes a fixed marker to one column,
                    // while a specific selection writes the joined door IDs to another column.
                    if (DoorSel.bAllDoor)
                    {
                        dt.Rows[0][Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("F30B70823AB517A2E360DA984E611AB8")] = Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("323960FA3EB784ECA75C8BB0C05AD0EE");
                    }
                    else
                    {
                        // Only the door ID is used in the stored value. Each ID is followed by a
                        // fixed separator, and RemoveLastChar trims one character from the end of
                        // the result.
                        foreach (System.Data.DataRow dr in DoorSel.dtDoor.Rows)
                        {
                            string iDoorID = dr[Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("196DF7B24EAE20BBD5D2A5423B6CDED9")].ToString();
                            string sDoorName = dr[Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("0B28ACC109991FA74DFB5C8E1636E249")].ToString();
                            string sLocationName = dr[Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("31EA2DC656B4CB487F08C2F3355ADADC")].ToString();

                            string sValue = iDoorID;

                            sDoor = sDoor + sValue + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("A768959D737C38AD7CA9D24B666CA880");
                        }

                        sDoor = AppLib.lib.clsCommon.RemoveLastChar(sDoor, 1);
                        dt.Rows[0][Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("FE559153FB43EA75026E5BD636FB99F4")] = sDoor;
                    }
                }
                else
                {
                    // For any other software type, a fixed value is written instead of a door
                    // list.
                    dt.Rows[0][Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("DF54EE0F20F272B85114F260D48C1E32")] = Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("1B1BC6EB3363E791BD632F2B51D2A06FA860665865846563D0C1B3A9769B1AFA");
                }
                // End: For Door Only.

                dt.Rows[0][Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("D42044DD9BE14FC36BD4D74374F5DAAE8148883AB2CE2030DE09BD058A082A68")] = SortOrderSel.cboOrderBy.SelectedIndex.ToString();
                // The sort and direction combo indexes are stored as text; the group flag is
                // stored as the integer 1 or 0.
                dt.Rows[0][Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("6190B37F1F53E694A098212925C8B19B2D422E08B354718661EC69F429279C6F")] = SortOrderSel.cboDirection.SelectedIndex.ToString();
                dt.Rows[0][Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("6609B75181529042359B4782FB029FE27AF253E13D4DF713E68EF9D737C82ED9")] = chkGroupByDoor.IsChecked == true ? 1 : 0;

                // The three matching options are each mapped to one of two fixed strings and
                // joined with a separator in the order all/either, temperature, mask.
                string sRbAll = rbAll.IsChecked == true ? Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("0D2B76C7490A60480669F368462E4D5BAB12DBB1F58DD0839F811A7075E4DEF3") : Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("0D77CE86BC68A72919C4BB5EE25C14C41BA965AD7F011C70B6A63CF112C77E96");
                string sRbTemperature = chkTemperature.IsChecked == true ? Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("65CD5EA06E20F0C800357743900A7AC8") : Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("56FF2EC2F566AFFFAB9E89465153A92E7F8D5A9C80CCC91C35DABB6C2E7235CE");
                string sRbMask = chkMask.IsChecked == true ? Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("D9B2D2C7674E377F10623B9E9A2CFB5846867D622932E4E884FA8293978F89B7") : Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("23266C36353AECD352234BC1118038C4C501CE96C3F17E55738C8A12764B15FB");
                dt.Rows[0][Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("C86934E0AC6BB0F0D0CA5CD53FD4AF86")] = sRbAll + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("E5") + sRbTemperature + Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("E5") + sRbMask;

                // The dialog receives the row before its own LoadUI runs.
                wReportOptions wReportOptions = new wReportOptions();
                wReportOptions.LoadAddFromReport(dt);
                wReportOptions.LoadUI("");

                Cursor = System.Windows.Input.Cursors.Arrow;

                // ShowDialog returns a nullable bool, so only an explicit true counts as accepted.
                bool ret = wReportOptions.ShowDialog() == true;

                if (ret == true)
                {
                    // The confirmation message is shown only when the dialog accepted and also
                    // reports that data should be reloaded.
                    if (wReportOptions.ReloadData)
                    {
                        MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("423F2494E6EDAC15D5F110E6723BF167F3D35E0BB7EB9554C9C70580841D9700")), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception ex)
            {
                Cursor = System.Windows.Input.Cursors.Arrow;
                MainWindow.ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("03728281F5F7473E2AC09C4268FD403B")), AppLib.IngressLib.SystemSettings.SoftwareName, MessageBoxButton.OK, MessageBoxImage.Error);
                AppLib.lib.clsFuncs.WriteErrorLog(Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("627E566AEC8C67529DBFE46C0511CD8B"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("C42B20A675F9FD57F231766D7563C9A576F33BCEE84834E6EC284BAB25A99CDCCAADEEEE914A2CC24B4FC6596D98B68175D34C184ADDCBA485EFC5C6DAC2F76E"), Sc1QerBghkSkU4UPfY8.IPV1Qd9R5o2JLSxMaai("67FB86367F2BF042E61625D71CFE99E7"), ex.Message);
            }
        }

        #endregion ADD TO SCHEDULER

        /// <summary>
        /// Disables or re-enables both buttons, switches the host window's cursor and sets the
        /// application-wide IsGenerateReport flag. Passing true marks a run as started and false
        /// marks it as finished, and the two calls are meant to be paired around each run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetControlEnablement(bool bValue)
        {
            // The cursor is changed on the containing window so that it covers the whole window,
            // not just this control.
            Window window = Window.GetWindow(this);

            if (bValue == true)
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = true;

                window.Cursor = System.Windows.Input.Cursors.Wait;

                btnGenerate.IsEnabled = false;
                btnAddToScheduler.IsEnabled = false;
            }
            else
            {
                AppLib.IngressLib.SystemSettings.IsGenerateReport = false;

                window.Cursor = System.Windows.Input.Cursors.Arrow;

                btnGenerate.IsEnabled = true;
                btnAddToScheduler.IsEnabled = true;
            }
        }
    }
}
