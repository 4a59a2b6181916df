/*
 * Fills the settings panel's tab headers, group titles, labels, check box and button captions, and
 * tooltips with translated text. Each text comes from a key looked up through
 * clsFuncs.PopulateMultilangual. Tab headers and tooltips pass through UiTextHelper before
 * assignment, while other strings are assigned directly. Some texts depend on current settings: an
 * expired software type selects different keys, and one language code shrinks two labels. Three
 * looked-up strings go into members instead of controls, and every named element must already
 * exist, so this runs only after the markup has been loaded.
 */
using AppLib;
using AppLib.lib;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IngressLib = AppLib.IngressLib;

namespace Ingress.systemsetting
{
    /// <summary>
    /// Interaction logic for pnlSettingsVer2.xaml
    /// </summary>
    public partial class pnlSettingsVer2 : UserControl
    {
        /// <summary>
        /// Stops the runtime from inlining this method, so it always runs as its own call and shows
        /// as its own frame in stack traces. The body only assigns values, so calling it again
        /// after the language setting changes rewrites every caption in place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void PopulateMultilangual()
        {
            // Each of the seven tab headers gets its translated title wrapped by
            // UiTextHelper.FormatHeader with the same argument, 150. A new tab should pass the
            // same value so that all headers are formatted alike.
            tabSystem.Header = UiTextHelper.FormatHeader(clsFuncs.PopulateMultilangual("97V53uerHp"), 150);
            tabAttendace.Header = UiTextHelper.FormatHeader(clsFuncs.PopulateMultilangual("TZ8ED5BxLK"), 150);
            tabDevice.Header = UiTextHelper.FormatHeader(clsFuncs.PopulateMultilangual("GmaPRcyCel"), 150);
            tabReport.Header = UiTextHelper.FormatHeader(clsFuncs.PopulateMultilangual("5cfasaJzR2"), 150);
            tabVisitor.Header = UiTextHelper.FormatHeader(clsFuncs.PopulateMultilangual("y0pg17k2BO"), 150);
            tabUser.Header = UiTextHelper.FormatHeader(clsFuncs.PopulateMultilangual("jW1gVfwWLJ"), 150);
            tabServerAndServices.Header = UiTextHelper.FormatHeader(clsFuncs.PopulateMultilangual("jwlaDEmaFQ"), 150);

            // Group box headers take the looked-up string as is, with no UiTextHelper call, unlike
            // the tab headers above.
            grpSystem.Header = clsFuncs.PopulateMultilangual("dAQ84VNW4m");
            grpAttendance.Header = clsFuncs.PopulateMultilangual("NHnsrWDKlt");
            grpDevice.Header = clsFuncs.PopulateMultilangual("hHnTfcTFRm");
            grpUser.Header = clsFuncs.PopulateMultilangual("ThvMc5kXXG");
            grpReports.Header = clsFuncs.PopulateMultilangual("J68mogDV8O");
            grpServer.Header = clsFuncs.PopulateMultilangual("lPPaHm7wwa");
            grpVisitor.Header = clsFuncs.PopulateMultilangual("vb759phSgf");

            //System
            tblDateFormat.Text = clsFuncs.PopulateMultilangual("6vL7rGX5Dx");
            // The System tab captions each read one key and write it to the matching text block. A
            // key that PopulateMultilangual cannot resolve shows whatever that method returns for
            // it.
            tblTimeFormat.Text = clsFuncs.PopulateMultilangual("BrnfU7oxDz");
            tblHourFormat.Text = clsFuncs.PopulateMultilangual("jaxh3X5gt8");
            tblMiniMapCount.Text = clsFuncs.PopulateMultilangual("q8zGRu6WYL");
            tblClientLogOff.Text = clsFuncs.PopulateMultilangual("hxMSlZrE0Q");
            // tblLanguage is filled here before the device section reads it back. Moving this line
            // below that section would leave the device language caption with the text from the
            // previous pass.
            tblLanguage.Text = clsFuncs.PopulateMultilangual("j30Yu6Jiwc");
            tblCalendarType.Text = clsFuncs.PopulateMultilangual("IwrBxFU3Wh");
            tblAutoCheckUpdate.Text = clsFuncs.PopulateMultilangual("TW1h3XG8J8");
            tblEnableTroubleshootLog.Text = clsFuncs.PopulateMultilangual("CKpxGEVXbW");
            tblFirstdayOfWeek.Text = clsFuncs.PopulateMultilangual("HQJVC3wZ7v");
            tblCurrency.Text = clsFuncs.PopulateMultilangual("67IefChcol");
            tblDefaultCSV.Text = clsFuncs.PopulateMultilangual("FmZ17r5dV6");
            tblPasswordExpiryDay.Text = clsFuncs.PopulateMultilangual("C1j9dTOouM");
            // This is the last System tab caption. Its tooltip is set further down and has more
            // parts than the others.
            tblEnableAuthentication.Text = clsFuncs.PopulateMultilangual("ISy0pe3ao6");

            //device
            tblTotalCount.Text = clsFuncs.PopulateMultilangual("GNGDjpBoQI");
            // The device section has no lookup for the default language caption. It reuses another
            // caption, so both labels always show the same wording.
            tblTemperatureV3.Text = clsFuncs.PopulateMultilangual("AM6CYlLt7s");
            // This copies the text already in tblLanguage, not the key. It depends on that control
            // being filled first, which happens earlier in this method.
            tblDefaultVMSLanguage.Text = tblLanguage.Text;

            //user
            tblUserID.Text = clsFuncs.PopulateMultilangual("UeKrzb29I4");
            // Only two user captions are set here. The user ID tooltip is assigned later, in the
            // tooltip section.
            tblVisitorPhoto.Text = clsFuncs.PopulateMultilangual("ok14wgrQZY");

            //server
            lblConnectionTimeOut.Text = clsFuncs.PopulateMultilangual("OsEZvcUujw");
            // Server settings labels are named lbl but are text elements set through Text, the
            // same way as the tbl elements.
            lblSyncUserTerminal.Text = clsFuncs.PopulateMultilangual("E391BFbZLC");
            lblAllowWiegandSettings.Text = clsFuncs.PopulateMultilangual("ba6gcBGOxs");
            lblRemoveTerminalOffline.Text = clsFuncs.PopulateMultilangual("lcoe8tJXb1");
            lblDisableOffline.Text = clsFuncs.PopulateMultilangual("najDbdeJqG");
            lblDisableRealTime.Text = clsFuncs.PopulateMultilangual("nanWy3zcgg");
            lblAutoSyncTime.Text = clsFuncs.PopulateMultilangual("CHvhvSFgCt");
            lblEnableDeviceWorkingStatus.Text = clsFuncs.PopulateMultilangual("cT8mmREh6g");
            lblEnableTimezoneSettings.Text = clsFuncs.PopulateMultilangual("3EjnN5cbdJ");
            lblTemperatureThreshold.Text = clsFuncs.PopulateMultilangual("8zl1Yw56fo");
            lblDisableRealTimeADMS.Text = clsFuncs.PopulateMultilangual("uoYstwpFEn");
            // Buttons take their caption through Content instead of Text. Any string assigned here
            // becomes the button's displayed content.
            btnResetAccess.Content = clsFuncs.PopulateMultilangual("0lZwIKzNoq");

            //visitor
            tblUserIDFormat.Text = clsFuncs.PopulateMultilangual("CID67FjKUm");
            // These captions sit under a visitor comment but belong to the user ID and user
            // options. Their tooltips follow in the second visitor tooltip block.
            tblShowSuspendUser.Text = clsFuncs.PopulateMultilangual("LD0EoHSoBf");
            tblSelectUserIdFormat.Text = clsFuncs.PopulateMultilangual("FcmqErcqR2");
            tblEnableUserIDEditable.Text = clsFuncs.PopulateMultilangual("QL3GqPx1FN");
            tblShowLastNameFirst.Text = clsFuncs.PopulateMultilangual("QbJI6c1ewH");
            tblDuplicatedPassword.Text = clsFuncs.PopulateMultilangual("phxvwjDGV2");
            tblFilterUser.Text = clsFuncs.PopulateMultilangual("Ep08vRZq0D");
            tblPayrate3dp.Text = clsFuncs.PopulateMultilangual("mcBkBBWOtS");
            tblDuplicatedEmpID.Text = clsFuncs.PopulateMultilangual("BkHDw58TSV");
            tblConvertPhoto.Text = clsFuncs.PopulateMultilangual("qiEkyTFsm3");

            //tooltip
            tblHourFormatDesc.ToolTip = UiTextHelper.FormatToolTip(
                    clsFuncs.PopulateMultilangual("a3fhzKIt30"),
                    clsFuncs.PopulateMultilangual("tXuqXVlPH7"),
                    clsFuncs.PopulateMultilangual("4XWRlox4of")
                );
            // Most tooltips get a title key and one body key, while the hour format tooltip before
            // this one passes three. UiTextHelper.FormatToolTip is therefore called with two or
            // three strings here, and the authentication tooltip builds its second argument from
            // several pieces.
            lblCalendarTypeDesc.ToolTip = UiTextHelper.FormatToolTip(
                    clsFuncs.PopulateMultilangual("fZeEM02Rs0"),
                    clsFuncs.PopulateMultilangual("YGXIaB4oZh")
                );
            lblMiniVisualMapDesc.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("3v79ohqv2b"),
                            clsFuncs.PopulateMultilangual("MvT49wMpHY")
                        );
            lblLogOffDesc.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("wvvcnZtAoo"),
                            clsFuncs.PopulateMultilangual("yTQoF23ABi")
                        );
            tblPasswordExpiryDayDesc.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("T989zjNF8J"),
                            clsFuncs.PopulateMultilangual("GTuVtLXA2W")
                        );
            lblEnableTroubleshootLog.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("c8VcqYWF73"),
                            clsFuncs.PopulateMultilangual("QsAqTwK5Iw")
                        );
            // The second argument joins three looked-up strings, each followed by the literal text
            // exactly as written. The literal is not passed through PopulateMultilangual, so it
            // stays the same whatever the language.
            lblEnableAuthentication.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("ghEfvZc2rY"),
                            clsFuncs.PopulateMultilangual("eAJ3XuRGuw") +
                            "hXk2XXcIav" +
                            clsFuncs.PopulateMultilangual("CwjSCFqH8C") +
                            "hXk2XXcIav" +
                            clsFuncs.PopulateMultilangual("wYfKUFc7Wf") +
                            "hXk2XXcIav"
                        );
            lblColorDesc.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("T9WXAUF6vo"),
                            clsFuncs.PopulateMultilangual("etE0pyTRX7")
                        );
            lblAcceptEditedDataDesc.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("yLIhIVUI20"),
                            clsFuncs.PopulateMultilangual("pHjgWzfB3v")
                        );
            lblShowPayClassDesc.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("OuSYTuHNgE"),
                            clsFuncs.PopulateMultilangual("Brzz3cx1lZ")
                        );
            lblAllowWiegandDesc.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("Zdl3oJu6T3"),// لا يمنح افتراضيا
                            clsFuncs.PopulateMultilangual("fRBPJftmAv")// تفقد كلمة المرور الافتراضية على الصالة التي تستخدم Wiegand عند توصيلها بالسيرفر
                        );
            lblEnableTimezoneSettingsDesc.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("33HVVdzm10"),
                            clsFuncs.PopulateMultilangual("igO0CTplNM")
                        );
            // The trailing comments give the expected English text for each key. When a key is
            // changed, these comments should change with it.
            lblSyncUserTerminalDesc.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("0xKPI3IzjU"), //Sync user terminal
                            clsFuncs.PopulateMultilangual("ugvQg82zd5") //Enable this function to specify (include) the devices to be synchoronized with user
                        );

            //visitor
            lblUserIdSelection.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("j7HxoCLkOZ"), //UserID
                            clsFuncs.PopulateMultilangual("YM4ZV7FoCM") //UserID format must be same with time attendance system. Takes effect in next system startup
                        );
            // This body key is longer than the others but is passed to PopulateMultilangual the
            // same way.
            lblDuplicatedPassword.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("fvUrQpxUCn"), //Duplicated Password
                            clsFuncs.PopulateMultilangual("CTM220OC7afUa9kpZCLu3ykmk6nOsU") //If button "Check for card collision" has used to detect duplicated password previously, user will get a warning message before save record.
                        );
            lblUserSelection.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("x9KehJI7SM"), //Enable User ID Editable
                            clsFuncs.PopulateMultilangual("lBi2qN7qrX") //Enable user ID can be modify. Fail to provide correct format will result in invalid user ID (duplicated).
                        );
            lblDuplicatedEmpID.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("dHaXYn5s3Q"), //Duplicated EmpID
                            clsFuncs.PopulateMultilangual("pE2xiXci55") //If button "Check for card collision" has used to detect duplicated EmpId previously, user will get a warning message before save record.               
                        );
            lblUserIDFormatDesc.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("BJvuheMV7J"), //UserID format
                            clsFuncs.PopulateMultilangual("D8znx4c3xm") //Please note that the selected user id format option will be applied to the other modules of ingress (especially data bulk insert).   
                        );
            lblConvertPhoto.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("NSt8Eei32k"), //Convert the image of picture to smaller,
                            clsFuncs.PopulateMultilangual("mcWm8nBPMp") //Use convert to smaller photo can improve processing speed
                        );

            //server
            lblDisableAutoDownloadDesc.ToolTip = UiTextHelper.FormatToolTip(
                                IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Expired ? clsFuncs.PopulateMultilangual("nHXMGImpNn") : clsFuncs.PopulateMultilangual("MJEw1vzc0x"),
                                clsFuncs.PopulateMultilangual("Q7mVd2LxTe")
                            );

            // From here on, the tooltips are set without any condition. Only the auto download
            // tooltip before this one changes its title with the software type.
            lblDailyAutoDownloadDesc.ToolTip = UiTextHelper.FormatToolTip(
                                    clsFuncs.PopulateMultilangual("nzvm76ausT"),
                                    clsFuncs.PopulateMultilangual("3BW0UXJjMR")
                                );
            tipsFMMPhoto.ToolTip = UiTextHelper.FormatToolTip(
                                    clsFuncs.PopulateMultilangual("GMlZG2fzZ6"),
                                    clsFuncs.PopulateMultilangual("ziMBgpXyGz")
                                );

            lblUserIDDesc.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("0cH30SzOMc"),
                            clsFuncs.PopulateMultilangual("qQrK5QBSkP")
                        );

            lblLanguageDesc.ToolTip = UiTextHelper.FormatToolTip(
                            clsFuncs.PopulateMultilangual("AYSu1Mc4OI"),
                            clsFuncs.PopulateMultilangual("YvTAXvaCs1")
                        );

            // Wage, day type and payroll captions are plain text assignments. The trailing
            // comments give the English wording for each key.
            tblWageDesc.Text = clsFuncs.PopulateMultilangual("RZ3eQVfXir"); //- Description of Wage -
            tblWork.Text = clsFuncs.PopulateMultilangual("q72ZJpbAOF"); //Work
            tblOT.Text = clsFuncs.PopulateMultilangual("8WpSPuafmM"); //OT
            tblDiffOT.Text = clsFuncs.PopulateMultilangual("MIQGB3s340"); //~OT
            tblWorkOTTotal.Text = clsFuncs.PopulateMultilangual("Xx9iBkCrtw"); //Work+OT Total
            lblName.Text = clsFuncs.PopulateMultilangual("6jDTDrKjzz");//Name
            lblDay.Text = clsFuncs.PopulateMultilangual("zq7BgZm4Bs");//Day
            lblColor.Text = clsFuncs.PopulateMultilangual("SI80RKsEDn");//Color
            tblWorkday.Text = clsFuncs.PopulateMultilangual("adQr69UwMB"); //Workday
            tblHoliday.Text = clsFuncs.PopulateMultilangual("eKE9GoLbda");//Holiday
            tblRestday.Text = clsFuncs.PopulateMultilangual("g821pvD5kz"); //Rest day
            tblFalseLog.Text = clsFuncs.PopulateMultilangual("GbWk6JFvYh"); //False
            tblAbsent.Text = clsFuncs.PopulateMultilangual("U34kJYoM9z"); //Absent
            tblPayrollCycle.Text = clsFuncs.PopulateMultilangual("QBAexbeAVI");//Payroll cycle
            tblShowPayClass.Text = clsFuncs.PopulateMultilangual("TzUzMMb14Q"); //Show Payroll Class
            tblAcceptEditedData.Text = clsFuncs.PopulateMultilangual("fiKe21KfOq");  //Accept edited data in data source
            tblShowWorkCode.Text = clsFuncs.PopulateMultilangual("vUZrT6OcJx"); //Show Work Code
            tblDefaultPayroll.Text = clsFuncs.PopulateMultilangual("FWaKT4mHSz"); //Default report print layout

            // The language code is compared as a string. Only the exact value "1057" shrinks the
            // two captions below, which are likely the ones whose translation runs longest.
            if (AppLib.IngressLib.SystemSettings.LanguageCode == "1057")
            {
                tblDiffOT.FontSize = Convert.ToDouble(9);
                tblAbsent.FontSize = Convert.ToDouble(10);
            }

            //Report
            lblWatermark.Text = clsFuncs.PopulateMultilangual("v0kAkLcwvY");  //Watermark
            // The watermark description is shown inside literal double quotes. For example, a
            // looked-up value of Draft is displayed as "Draft".
            lblWatermarkDesc.Text = "\"" + clsFuncs.PopulateMultilangual("tLqJHRZowh") + "\"";
            lblDisplay.Text = clsFuncs.PopulateMultilangual("UXQOGychyB"); //Display
            lblShowWatermark.Text = clsFuncs.PopulateMultilangual("XSDl4x8UwY"); //Show Watermark
            lblReportLogo.Text = clsFuncs.PopulateMultilangual("PHRb0LyAL1"); //Report Logo
            lblReportLogoDesc.Text = clsFuncs.PopulateMultilangual("5FLgED7HY7"); //Please drag n drop the logo to this area or browse it manually

            //status
            strConnectionStatus = clsFuncs.PopulateMultilangual("G9bgnEb2vW");//Connection Status
            // These status strings are stored in members of the class instead of on a control.
            // They hold the current language's text until this method runs again.
            strUserSyncStatus = clsFuncs.PopulateMultilangual("YuSTQLaLz5"); //User terminal is syncing or not
            strAttendanceStatus = clsFuncs.PopulateMultilangual("tTRc3hQUhV"); //Attendance Status

            // The software type is read once, when this method runs, to pick between two keys. If
            // the type changes later, the caption only updates when this method is called again.
            tblServerAutoDownload.Text = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Expired ?
                                clsFuncs.PopulateMultilangual("0XxjBR9EKS") : clsFuncs.PopulateMultilangual("1sP3Xvja7U");
            chkDeleteAtt.Content = clsFuncs.PopulateMultilangual("sEn9jUK8Mi");
            // This uses the same expired or not choice as the server auto download caption above,
            // with its own pair of keys.
            tblServerAutoGenerate.Text = IngressLib.SystemSettings.SoftwareType == TypeOfSoftware.Expired ?
                                clsFuncs.PopulateMultilangual("pAAtR8jxUC") : clsFuncs.PopulateMultilangual("BDhLkBiHxL");
            tblSpecifyAutoDownload.Text = clsFuncs.PopulateMultilangual("ZtWTHPPdzS");
            chkSpecify.Content = clsFuncs.PopulateMultilangual("UWraoCOE1G");
            tblAutoUpServer.Text = clsFuncs.PopulateMultilangual("NrJFiUN7RP");
            chkDownloadAttPhoto.Content = clsFuncs.PopulateMultilangual("RMDcbRX1hN");
            tblDeleteAttPhoto.Text = clsFuncs.PopulateMultilangual("Fj5xmmZBSG");
            lblTimingPath.Text = clsFuncs.PopulateMultilangual("2kURvp6IzH");
            chkGenerateAfter.Content = clsFuncs.PopulateMultilangual("5COywcxYua");
            // Check boxes, like buttons, take their caption through Content.
            chkCreateUser.Content = clsFuncs.PopulateMultilangual("3ddch5j3cH"); //Auto add transaction user.
            // Action buttons are captioned last. Nothing else in this method reads them, so the
            // order of these lines does not matter.
            btnApply.Content = clsFuncs.PopulateMultilangual("2Jf8J8PPdp");
            btnEdit.Content = clsFuncs.PopulateMultilangual("stoEAGxU4O");
            btnCancel.Content = clsFuncs.PopulateMultilangual("QPFKeK9EHv");
            btnReset.Content = clsFuncs.PopulateMultilangual("dNpUXCStSH");
            // This is the last assignment. After it, every element named in this method shows text
            // for the language that was current when the method was called.
            btnScheSetting.Content = clsFuncs.PopulateMultilangual("JhuD8Q2UdM");

        }
    }
}
