/*
 * Fills the main window's localized text from string table lookups: string fields that other code
 * reads, ribbon item contents, ribbon page captions and tooltips, then the shared labels on
 * clsLanguage and the month, weekday and today names on LocalisedManager.
 * PopulateMultilangual_Basic is the entry point and runs every step in a fixed order. It first
 * assigns the strPage fields, then builds the page captions from them, and only then calls
 * SetRibbonPageCaption_MinWidth, ChangeConstLanguage and PopulateMultilangual_FarsiControl. One
 * try block covers the whole sequence, so the first exception stops everything after it, including
 * those three calls, and the error is logged rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using AppLib;
using AppLib.lib;
using FarsiLibrary.FX.Utils;
using StringResources;
using IngressLib = AppLib.IngressLib;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DXRibbonWindow
    {
        /// <summary>Executes basic multilanguage population routines.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void PopulateMultilangual_Basic()
        {
            // Values assigned before a failure keep their new text and later ones keep whatever
            // they held before, so a failed run can leave the window with mixed languages.
            try
            {
                strOutputType = clsFuncs.PopulateMultilangual(StringTable.Get(253782));
                strGroupLocation = clsFuncs.PopulateMultilangual(StringTable.Get(253804));
                strGateType = clsFuncs.PopulateMultilangual(StringTable.Get(253828));
                strSchedule = clsFuncs.PopulateMultilangual(StringTable.Get(253858));
                // The alarm output text depends on the software edition: TypeOfSoftware.Standard
                // takes the first lookup and every other edition takes the second.
                strAlarmOutput = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Standard
                    ? clsFuncs.PopulateMultilangual(StringTable.Get(253910))
                    : clsFuncs.PopulateMultilangual(StringTable.Get(253886));
                strBtnTest = clsFuncs.PopulateMultilangual(StringTable.Get(253942));

                // Populates TreeView Multilangual. 
                strTreeViewChangeNodeBeforeSave = clsFuncs.PopulateMultilangual(StringTable.Get(253994));

                strBtnVisible = clsFuncs.PopulateMultilangual(StringTable.Get(254054));

                strLoading = clsFuncs.PopulateMultilangual(StringTable.Get(254114));

                // These page names are read again below to build the ribbon page captions, so they
                // must be assigned before the caption calls. strPageAlarm and strPageExtra are set
                // here but are not used for any caption in this method.
                strPageReal = clsFuncs.PopulateMultilangual(StringTable.Get(254132));
                strPageDevice = clsFuncs.PopulateMultilangual(StringTable.Get(254158));
                strPageDoor = clsFuncs.PopulateMultilangual(StringTable.Get(254178));
                strPageUser = clsFuncs.PopulateMultilangual(StringTable.Get(254192));
                strPageAlarm = clsFuncs.PopulateMultilangual(StringTable.Get(254208));
                strPageAccess = clsFuncs.PopulateMultilangual(StringTable.Get(254234));
                strPageTime = clsFuncs.PopulateMultilangual(StringTable.Get(254260));
                strPageSystemSetting = clsFuncs.PopulateMultilangual(StringTable.Get(254286));
                strPageExtra = clsFuncs.PopulateMultilangual(StringTable.Get(254318));
                strPageReport = clsFuncs.PopulateMultilangual(StringTable.Get(254334));
                strInfoText = clsFuncs.PopulateMultilangual(StringTable.Get(254352));
                strWarningText = clsFuncs.PopulateMultilangual(StringTable.Get(254388));
                strConfirmText = clsFuncs.PopulateMultilangual(StringTable.Get(254438));

                // The ribbon bar items get their text through Content. Both the bbi and bsi items
                // are set the same way.
                bbiNotification.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254484));
                bbiSyncUser.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254532));
                bbiServerActivity.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254574));
                bbiShutDown.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254600));
                bbiLogOff.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254622));
                bbiAboutUs.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254640));
                bbiDatabaseTNC.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254660));
                bbiChangePassword.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254716));
                bsiSetupWizard.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254750));
                bbiQuickSetupWizard.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254776));
                bbiScheduleWizard.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254818));
                bbiDeviceWizard.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254860));
                bbiAccessControlWizard.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254886));
                bsiMigration.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254938));
                bbiMigrationWizardTCMS.Content = clsFuncs.PopulateMultilangual(StringTable.Get(254972));
                bbiMigrationWizardFCC.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255006));
                bbiMigrationWizardWelbeRixTA.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255050));
                bsiMigrationExport.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255072));
                bsiMigrationImport.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255088));
                bbiMigrationWizardWelbeRix.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255104));
                // The theme submenu is the one item in this block that gets a ToolTip instead of
                // Content.
                subMenuTheme.ToolTip = clsFuncs.PopulateMultilangual(StringTable.Get(255126));
                bbiSoftwareUpdate.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255164));
                bbiRemoteSupport.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255198));
                bbiReleaseNotes.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255230));
                bsiHelp.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255258));
                bsieLearning.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255272));
                bsiIngressUserManual.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255294));
                bbiVideoGuide.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255332));
                bbiUsefulTips.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255356));
                bbiEmailSupport.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255380));
                bbiCloudCenter.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255408));
                bbiJoinWebinar.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255452));
                bbiTrainingVideo.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255478));
                bbiPrivateTraining.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255508));
                bbiManualEnglish.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255542));
                bbiManualChineseT.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255562));
                bbiManualChineseS.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255604));
                bbiManualThai.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255644));
                bbiManualGerman.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255658));
                bbiManualSpanish.Content = clsFuncs.PopulateMultilangual(StringTable.Get(255676));

                // Populates RibbonGroupPage Multilangual.
                pReal.Caption = clsFuncs.CreateHeader(strPageReal, 12d, false);

                pDevice.Caption = clsFuncs.CreateHeader(strPageDevice, 12d, false);

                pUser.Caption = clsFuncs.CreateHeader(strPageUser, 12d, false);

                pDoor.Caption = clsFuncs.CreateHeader(strPageDoor, 12d, false);
                pAccess.Caption = clsFuncs.CreateHeader(strPageAccess, 12d, false);
                pTime.Caption = clsFuncs.CreateHeader(strPageTime, 12d, false);
                pReport.Caption = clsFuncs.CreateHeader(strPageReport, 12d, false);
                pSystemSetting.Caption = clsFuncs.CreateHeader(strPageSystemSetting, 12d, false);

                // Tooltips come from their own lookups rather than from the strPage fields, so a
                // page's caption and tooltip can be translated separately.
                pReal.ToolTip = clsFuncs.PopulateMultilangual(StringTable.Get(255696));
                pDevice.ToolTip = clsFuncs.PopulateMultilangual(StringTable.Get(255724));
                pUser.ToolTip = clsFuncs.PopulateMultilangual(StringTable.Get(255746));
                pDoor.ToolTip = clsFuncs.PopulateMultilangual(StringTable.Get(255764));
                pAccess.ToolTip = clsFuncs.PopulateMultilangual(StringTable.Get(255780));
                pTime.ToolTip = clsFuncs.PopulateMultilangual(StringTable.Get(255810));
                pReport.ToolTip = clsFuncs.PopulateMultilangual(StringTable.Get(255838));
                pSystemSetting.ToolTip = clsFuncs.PopulateMultilangual(StringTable.Get(255860));

                // Called only after all eight captions above have been replaced.
                SetRibbonPageCaption_MinWidth();
                // Runs inside this try block, so an exception from it is logged by the catch
                // below. When it is called directly, nothing catches its exceptions.
                ChangeConstLanguage();
                // Also covered by this try block. This method is public and has no handler of its
                // own, so other callers must handle its exceptions.
                PopulateMultilangual_FarsiControl();
            }
            catch (Exception ex)
            {
                // Logs three looked-up strings together with the exception message. The exception
                // is swallowed, so the caller carries on with whatever text was assigned before
                // the failure.
                clsFuncs.WriteErrorLog(StringTable.Get(255896), StringTable.Get(255912), StringTable.Get(255956),
                    ex.Message);
            }
        }

        /// <summary>Executes language population routines to constant classes.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ChangeConstLanguage()
        {
            // Other code reads these shared values on clsLanguage, so a language change only
            // reaches them when this method runs again. The door status texts come first, then the
            // yes/no, in/out, tree node, label and message texts.
            clsLanguage.DoorStatus_OnAlarm = clsFuncs.PopulateMultilangual(StringTable.Get(256018));
            clsLanguage.DoorStatus_DoorClosed = clsFuncs.PopulateMultilangual(StringTable.Get(256042));
            clsLanguage.DoorStatus_DoorOpened = clsFuncs.PopulateMultilangual(StringTable.Get(256066));
            clsLanguage.DoorStatus_DoorOpenTimeout = clsFuncs.PopulateMultilangual(StringTable.Get(256090));
            clsLanguage.DoorStatus_Offline = clsFuncs.PopulateMultilangual(StringTable.Get(256124));
            clsLanguage.DoorStatus_NoSensor = clsFuncs.PopulateMultilangual(StringTable.Get(256150));
            clsLanguage.DoorStatus_Disabled = clsFuncs.PopulateMultilangual(StringTable.Get(256182));

            // The yes/no and in/out pairs are filled as matching pairs. Leaving one half out would
            // mix languages in the same display.
            clsLanguage.YesNo_Yes = clsFuncs.PopulateMultilangual(StringTable.Get(256210));
            clsLanguage.YesNo_No = clsFuncs.PopulateMultilangual(StringTable.Get(256220));

            clsLanguage.InOutDesc_In = clsFuncs.PopulateMultilangual(StringTable.Get(256230));
            clsLanguage.InOutDesc_Out = clsFuncs.PopulateMultilangual(StringTable.Get(256238));

            // These are the tree node messages for a blank, a duplicate and an invalid name.
            clsLanguage.TreeNode_BlankName = clsFuncs.PopulateMultilangual(StringTable.Get(256248));
            clsLanguage.TreeNode_DuplicateName = clsFuncs.PopulateMultilangual(StringTable.Get(256286));
            clsLanguage.TreeNode_InvalidName = clsFuncs.PopulateMultilangual(StringTable.Get(256332));

            clsLanguage.Label_Apply = clsFuncs.PopulateMultilangual(StringTable.Get(256374));
            clsLanguage.Label_Edit = clsFuncs.PopulateMultilangual(StringTable.Get(256388));
            clsLanguage.Label_Cancel = clsFuncs.PopulateMultilangual(StringTable.Get(256400));
            clsLanguage.Label_OK = clsFuncs.PopulateMultilangual(StringTable.Get(256416));
            clsLanguage.Label_Name = clsFuncs.PopulateMultilangual(StringTable.Get(256424));
            clsLanguage.Label_Description = clsFuncs.PopulateMultilangual(StringTable.Get(256436));

            // Grid and message texts. Each line is an independent lookup, and a failure in any of
            // them stops the ones after it.
            clsLanguage.GridControl_No = clsFuncs.PopulateMultilangual(StringTable.Get(256462));
            clsLanguage.Msg_NoRecordFound = clsFuncs.PopulateMultilangual(StringTable.Get(256470));
            clsLanguage.Msg_FailedUpdate = clsFuncs.PopulateMultilangual(StringTable.Get(256500));
            clsLanguage.Msg_ClientChangeTabSave = clsFuncs.PopulateMultilangual(StringTable.Get(256528));
            clsLanguage.Msg_EndDateStartDate = clsFuncs.PopulateMultilangual(StringTable.Get(256570));
            clsLanguage.Msg_ConfirmSaveDataModified = clsFuncs.PopulateMultilangual(StringTable.Get(256606));
        }

        /// <summary>Executes language population routines for the Farsi date controls.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PopulateMultilangual_FarsiControl()
        {
            // Only the Gregorian calendar gets localized month and weekday lists. Any other
            // calendar type falls to the else branch.
            if (CultureHelper.CalendarType == FarsiLibrary.FX.Utils.CalendarType.Gregorian)
            {
                // Fresh lists are made on every call, so a list handed to LocalisedManager earlier
                // is replaced, not changed in place.
                List<string> listMonth = new List<string>();
                List<string> listDay = new List<string>();
                listDay.Clear();
                listMonth.Clear();

                // Months are looked up with numbers 1 to 12. This gives 12 entries, where index 0
                // holds month 1 and index 11 holds month 12.
                for (int i = 1; i <= 12; i++)
                {
                    // Uses the language code from the system settings at the moment of the call,
                    // so the settings must already hold the new language.
                    listMonth.Add(clsFuncs.GetMultilangualMonth(i, IngressLib.SystemSettings.LanguageCode));
                }

                // The whole month list is handed over at once, after all 12 names have been added.
                LocalisedManager.ListMonthNames = listMonth;

                // Weekdays are looked up with numbers 0 to 6, which gives 7 entries. Unlike the
                // month loop, this numbering starts at 0.
                for (int i = 0; i <= 6; i++)
                {
                    // Reads the same language code as the month loop.
                    listDay.Add(clsFuncs.GetMultilangualWeekday(i, IngressLib.SystemSettings.LanguageCode));
                }

                // The weekday list is handed over only after all 7 names have been added.
                LocalisedManager.ListWeekdayNames = listDay;
            }
            else
            {
                // For a non-Gregorian calendar both lists are set to null rather than left holding
                // a previous language's names.
                LocalisedManager.ListMonthNames = null;
                LocalisedManager.ListWeekdayNames = null;
            }

            // Runs for every calendar type. The today text is stored on the main window first and
            // then copied to LocalisedManager, so both hold the same string.
            objMainWindow.Today = clsFuncs.PopulateMultilangual(StringTable.Get(256656));
            LocalisedManager.Today = objMainWindow.Today;
        }
    }
}
