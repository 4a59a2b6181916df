/*
 * Sets up the user detail panel each time it is initialized. InitializePanel prepares the controls
 * and re-runs the localization step only when the system language code differs from the one cached
 * in currentLanguageCode. It then loads settings, applies the user's privileges to the edit,
 * search and QR buttons, resets the roster month and the item cache, and lays out the pay-class
 * columns. ApplyLanguage fills tab headers, labels, button captions, grid column headers and the
 * month list from StringTable, and applies font and arrow-image changes for certain language
 * codes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using AppLib.Data.model;
using FarsiLibrary.FX.Utils;

namespace Ingress.User
{
    public partial class pnlUser : UserControl
    {
        /// <summary>
        /// Runs its steps in this order: controls are prepared first, then localized text, then
        /// settings, privileges and layout. Calling it again re-applies privileges and clears
        /// cached items without reloading text unless the language has changed.
        /// </summary>
        private void InitializePanel()
        {
            PrepareControls();
            // Localization runs only when the cached code differs from the current setting. If the
            // codes are equal, ApplyLanguage and RefreshLanguageDependentItems are both skipped.
            if (currentLanguageCode != AppLib.IngressLib.SystemSettings.LanguageCode)
            {
                ApplyLanguage();
                RefreshLanguageDependentItems();
                // The cached code is updated only after both localization calls return. If either
                // call throws, the codes still differ, so the next initialization tries again.
                currentLanguageCode = AppLib.IngressLib.SystemSettings.LanguageCode;
            }
            LoadSettings();
            // Privileges are read again on every initialization, so a change in the current user's
            // rights takes effect the next time the panel is set up.
            btnEdit.IsEnabled = AppLib.IngressLib.UserPrivilege.User.EditUser;
            btnSearch.IsEnabled = AppLib.IngressLib.UserPrivilege.User.SearchEvent;
            // Hidden, unlike Collapsed, keeps the button's layout space, so the neighbouring
            // controls do not shift when the QR privilege is missing.
            btnCardQR.Visibility = AppLib.IngressLib.UserPrivilege.User.ViewQRCode ? Visibility.Visible : Visibility.Hidden;
            // The month number comes from CultureHelper.CurrentCalendar rather than
            // DateTime.Now.Month, so it follows whatever calendar that helper reports.
            rosterMonth = CultureHelper.CurrentCalendar.GetMonth(DateTime.Now);
            // Emptied on every initialization, so no entries cached before this call carry over.
            cachedItems.Clear();
            // The pay-rate input mask is one of two table strings, chosen by the three-decimal
            // pay-rate setting.
            txtPayRate.Mask = AppLib.IngressLib.SystemSettings.IsPayRate3DecimalPlaces ? StringTable.Get(514102) : StringTable.Get(514046);
            // Pay-class mode is detected by comparing the ShowPayClass setting to a table string.
            // When they match, the phone value column is fixed at 125 px and the pay-class value
            // column takes the star space. Fixed widths then total 140+155+105+155+100+125+100 =
            // 880 px.
            if (AppLib.IngressLib.SystemSettings.ShowPayClass == StringTable.Get(514168))
            {
                // Designation and email widths are the same in both branches. Only the phone and
                // pay-class columns differ.
                cdfDesignation_1.Width = new GridLength(140, GridUnitType.Pixel);
                cdfDesignation_2.Width = new GridLength(155, GridUnitType.Pixel);
                cdfEmail_1.Width = new GridLength(105, GridUnitType.Pixel);
                cdfEmail_2.Width = new GridLength(155, GridUnitType.Pixel);
                cdfPhone_1.Width = new GridLength(100, GridUnitType.Pixel);
                cdfPhone_2.Width = new GridLength(125, GridUnitType.Pixel);
                cdfPayClass_1.Width = new GridLength(100, GridUnitType.Pixel);
                cdfPayClass_2.Width = new GridLength(1, GridUnitType.Star);
                // With pay class shown, the phone box gets no right margin because the pay-class
                // label column follows it directly.
                txtPhone.Margin = new Thickness(0, 0, 0, 0);
                cboPayClass.Visibility = Visibility.Visible;
                tblPayClass.Visibility = Visibility.Visible;
            }
            else
            {
                // Otherwise the fixed widths total 140+155+105+155+150 = 705 px, and the phone
                // value column takes the remaining star space.
                cdfDesignation_1.Width = new GridLength(140, GridUnitType.Pixel);
                cdfDesignation_2.Width = new GridLength(155, GridUnitType.Pixel);
                cdfEmail_1.Width = new GridLength(105, GridUnitType.Pixel);
                cdfEmail_2.Width = new GridLength(155, GridUnitType.Pixel);
                cdfPhone_1.Width = new GridLength(150, GridUnitType.Pixel);
                cdfPhone_2.Width = new GridLength(1, GridUnitType.Star);
                // Zero-width pay-class columns, together with collapsed controls, remove the
                // pay-class field from the layout entirely.
                cdfPayClass_1.Width = new GridLength(0, GridUnitType.Pixel);
                cdfPayClass_2.Width = new GridLength(0, GridUnitType.Pixel);
                // A 10 px right margin keeps the phone box off the grid edge now that it fills the
                // last visible column.
                txtPhone.Margin = new Thickness(0, 0, 10, 0);
                cboPayClass.Visibility = Visibility.Collapsed;
                tblPayClass.Visibility = Visibility.Collapsed;
            }
            // Date selection is loaded after the column layout has been set.
            LoadDateSelection();
            // Stored once per initialization. A department change made after this call is not seen
            // until the panel is initialized again.
            departmentHasSubChild = AppLib.Data.Function.IsDepartmentHaveSubChild();
        }

        /// <summary>
        /// In this code, this method is called only from InitializePanel's language-change branch.
        /// Anything set here is therefore refreshed only when the language code changes.
        /// </summary>
        private void ApplyLanguage()
        {
            dXTabItem1.Header = HeaderFormatter.Format(AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514174)), AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514192)));
            dxTabItem11.Header = HeaderFormatter.Format(AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514230)), AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514250)));
            dXTabItem2.Header = HeaderFormatter.Format(AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514290)), AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514316)));
            dXTabItem4.Header = HeaderFormatter.Format(AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514362)), AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514374)));
            dXTabItem5.Header = HeaderFormatter.Format(AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514414)), AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514446)));
            dXTabItem6.Header = HeaderFormatter.Format(AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514514)), AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514546)));
            dXTabItem7.Header = HeaderFormatter.Format(AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514596)), AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514610)));
            dXTabItem10.Header = HeaderFormatter.Format(AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514664)), AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514682)));
            // This tab's visibility depends on IsTAFeatureOnly, not on language. Because it is set
            // here, a change to that setting is applied only when localization runs.
            dXTabItem5.Visibility = AppLib.IngressLib.SystemSettings.IsTAFeatureOnly ? Visibility.Collapsed : Visibility.Visible;
            btnProfileDetails.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514730));
            groupBox1.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514762));
            tblUserID.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514798));
            tblEmployeeID.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514816));
            tblID.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514840));
            tblName.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514884));
            tblLName.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514906));
            tblEmail.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514926));
            tblDesignation.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514940));
            tblDepartment.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514966));
            tblDOB.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(514990));
            tblGender.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515000));
            tblPhone.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515016));
            tblAddress.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515032));
            tblRoster.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515050));
            tblPayType.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515084));
            tblPayRate.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515102));
            tblPayClass.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515120));
            tblUsername.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515140));
            tblPassword.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515160));
            tblIssueDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515180));
            tblExpiryDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515202));
            tblSuspended.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515226));
            tblPrivilege.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515248));
            tblVerifyType.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515270));
            tblCard.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515302));
            // The fingerprint label text depends on the software type. It uses one table entry for
            // Ingress and another for every other type.
            tblFP9.Text = AppLib.IngressLib.SystemSettings.SoftwareType == AppLib.TypeOfSoftware.Ingress
                ? AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515344))
                : AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515320));
            tblFace.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515376));
            tblNationality.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515404));
            tblMaritalStatus.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515430));
            tblReligion.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515460));
            tblRace.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515480));
            tblEmergencyName.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515492));
            tblEmergencyContact.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515522));
            tblEmergencyRelation.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515558));
            dXTabItem8.Header = HeaderFormatter.Format(AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515596)));
            dXTabItem9.Header = HeaderFormatter.Format(AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515606)));
            btnRemove.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515618));
            btnRegister.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515636));
            btnRemoveFP10.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515664));
            btnRegisterFP10.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515682));
            btnCardAdd.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515710));
            btnCardEdit.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515720));
            btnCardDelete.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515736));
            grcCardNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515754));
            grcIssueDate.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515762));
            grcCardCardNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515784));
            grcRemarks.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515802));
            grcStatus.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515820));
            tblAccessGroup.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515844));
            grcNo.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515870));
            grcDoor.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515878));
            grcTimeSet.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515892));
            grcHoliday.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515910));
            tblAttendanceDate.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515928));
            tblAttendanceSchedule.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515940));
            tblAttendanceDayType.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515952));
            tblAttendanceLeaveType.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515970));
            tblAttendanceLeaveHour.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(515994));
            btnAttendanceSet.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516016));
            imgNextMonth.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516028));
            imgPreviousMonth.ToolTip = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516040));

            // Builds the month names in calendar order, so month 1 is at index 0 and month 12 is
            // at index 11. A new list replaces the combo box's ItemsSource each time localization
            // runs.
            List<string> months = new List<string>();
            months.Clear();
            for (int month = 1; month <= 12; month++)
            {
                // Each name comes from GetMultilangualMonth, using the month number and the
                // current language code.
                months.Add(AppLib.lib.clsFuncs.GetMultilangualMonth(month, AppLib.IngressLib.SystemSettings.LanguageCode));
            }
            cboRosterMonth.ItemsSource = months;

            lblPeriod.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516052));
            btnSearch.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516068));
            grcCheckTime.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516086));
            grcDeviceName.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516114));
            grcDoorName.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516138));
            grcVerifyType.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516158));
            grcWorkCode.Header = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516182));
            tblRemark.Text = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516202));
            btnApply.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516220));
            btnEdit.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516234));
            btnCancel.Content = AppLib.lib.clsFuncs.PopulateMultilangual(StringTable.Get(516246));

            // Language codes are compared as strings. The roster label uses size 11 for the two
            // listed codes and 12 for all others.
            if (AppLib.IngressLib.SystemSettings.LanguageCode == "107" || AppLib.IngressLib.SystemSettings.LanguageCode == "134")
            {
                tblRoster.FontSize = 11;
            }
            else
            {
                tblRoster.FontSize = 12;
            }

            // For the three listed codes, the month arrows are replaced with the alternate images
            // from the Ingress assembly's asset folder. For other codes the image sources are not
            // touched here.
            if (AppLib.IngressLib.SystemSettings.LanguageCode == "119" || AppLib.IngressLib.SystemSettings.LanguageCode == "132" || AppLib.IngressLib.SystemSettings.LanguageCode == "102")
            {
                // The pack URI refers to a resource compiled into the Ingress assembly. Because
                // the URI is absolute, UriKind.RelativeOrAbsolute accepts it as is.
                imgPreviousMonth.Source = new BitmapImage(new Uri("pack://application:,,,/Ingress;component/asset/Previous2.png", UriKind.RelativeOrAbsolute));
                imgNextMonth.Source = new BitmapImage(new Uri("pack://application:,,,/Ingress;component/asset/Next2.png", UriKind.RelativeOrAbsolute));
            }
        }
    }
}
