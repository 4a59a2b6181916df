/*
 * Logs in to the ADMS service using connection details read from the first row of a login table,
 * and also covers the login caption, device removal and two delegate types for the main window.
 * LoginAsync builds a domain URL from several row columns and stores the URL, user name and
 * password in the shared gAdms fields before calling ADMSapi. It then checks the connection and
 * looks up a company. It returns true only when both checks pass. DisplayUserInfo reads
 * stopWatchIdleTime to show elapsed hours, minutes and seconds on bbiLoginInfo.
 */
using AppLib;
using AppLib.Data;
using AppLib.Data.api;
using AppLib.IngressLib;
using AppLib.lib;
using AppLib.model;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using Ingressus;
using System;
using System.Data;
using System.DirectoryServices;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using Ingress.Properties;
using VideoOS.Platform;
using System.ServiceModel;
using DevExpress.Xpf.Bars;
using Microsoft.VisualBasic;

namespace Ingress
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : DevExpress.Xpf.Ribbon.DXRibbonWindow, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Returns false if the row is missing, any required field is empty, ADMSapi.LoginAsync
        /// returns false, the connection or company check fails, or any exception is thrown.
        /// </summary>
        private static async Task<bool> LoginAsync()
        {
            // Every value starts empty, so the check after the catch treats fields that were never
            // read as missing.
            string str1 = string.Empty;
            string str2 = string.Empty;
            string str3 = string.Empty;
            string str4 = string.Empty;
            string str5 = string.Empty;
            string str6 = string.Empty;
            string str7 = string.Empty;
            string str8 = string.Empty;
            try
            {
                using (DataTable admsLogin = AppLib.Data.Function.GetADMSLogin())
                {
                    // With no table or no rows nothing is read, and control falls through to the
                    // check after the catch.
                    if (admsLogin != null && admsLogin.Rows.Count > 0)
                    {
                        DataRow row = admsLogin.Rows[0];
                        str2 = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961138)].ToString();
                        str3 = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961158)].ToString();
                        str4 = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961188)].ToString();
                        str5 = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961214)].ToString();
                        str6 = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961234)].ToString();
                        if (str2 != string.Empty && str3 != string.Empty && str4 != string.Empty)
                        {
                            // Splits a semicolon-separated column: "a;b;c" gives str1 = "a", str8
                            // = "b", and str7 is chosen by comparing "c". With fewer than three
                            // parts, str7 and str8 stay empty.
                            string[] strArray = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961254)].ToString().Split(';');
                            if (strArray.Length > 2)
                            {
                                str8 = strArray[1];
                                str7 = strArray[2].Equals(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961280)) ? Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961304) : Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961286);
                                str1 = strArray[0];
                            }
                            // The URL is always assembled this way, so a missing suffix or prefix
                            // only drops that piece and does not stop the login.
                            str2 = str7 + str2 + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961324) + str8;
                            gAdmsDomainUrl = str2;
                            gAdmsUsername = str5;
                            gAdmsPassword = str6;
                            // The && chain short-circuits, so ADMSapi.LoginAsync is only called
                            // when the URL, user name and password are all non-empty.
                            if (str2 != "" && str5 != "" && str6 != "" && await ADMSapi.LoginAsync(str5, str6, gAdmsDomainUrl))
                            {
                                // A true login result alone is not enough; the Connected flag must
                                // also be set, or the user sees an error and the method returns
                                // false.
                                if (!ADMSapi.Connected)
                                {
                                    ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961330)), MessageBoxImage.Hand);
                                    return false;
                                }
                                DataTable dataTable = await AppLib.Data.api.ADMSapi.GetCompany(str3);
                                // The company check relies on ADMSapi.CompanyId after GetCompany
                                // is called with the value from the third column. An empty id is
                                // treated as failure.
                                if (AppLib.Data.api.ADMSapi.CompanyId == "")
                                {
                                    ShowMessageBox(AppLib.lib.clsFuncs.PopulateMultilangual(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961370)), MessageBoxImage.Hand);
                                    return false;
                                }
                                return true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Reached on every false path except the two message-box returns; the success path
            // returns before this and leaves IsConvertPhotoToFace unchanged.
            if (str2 == "" || str5 == "" || str6 == "")
                SystemSettings.IsConvertPhotoToFace = false;
            else
                SystemSettings.IsConvertPhotoToFace = true;
            return false;
        }

        /// <summary>
        /// Writes the login caption and session time to bbiLoginInfo. When isLoggedOff is set, only
        /// a short caption is shown, with no elapsed time.
        /// </summary>
        private void DisplayUserInfo(bool IsV3, bool IsWithoutLogin)
        {
            if (isLoggedOff)
            {
                bbiLoginInfo.Content = AppLib.Data.Function.StringDisplay(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961410) + OTRBvVB3CF + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961418), Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961428));
                return;
            }
            // (int)TotalHours does not wrap at a day, so 1 day 2 h 5 min 3 s is shown as 26 hours,
            // 5 minutes and 3 seconds.
            TimeSpan elapsed = stopWatchIdleTime.Elapsed;
            // & evaluates both flags and gives the same result as && here. Only this mode leaves
            // SystemUserName out of the caption.
            if (IsV3 & IsWithoutLogin)
                bbiLoginInfo.Content = AppLib.Data.Function.StringDisplay(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961452) + OTRBvVB3CF + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961460), string.Format(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961470), (int)elapsed.TotalHours, elapsed.Minutes, elapsed.Seconds) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961514));
            else
                bbiLoginInfo.Content = AppLib.Data.Function.StringDisplay(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961522) + OTRBvVB3CF + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961530) + SystemSettings.SystemUserName, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961540) + string.Format(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961550), (int)elapsed.TotalHours, elapsed.Minutes, elapsed.Seconds) + Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(1961594));
        }

        private async void bbiRemoveDevice_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // Device removal is handed entirely to objDeviceManagement; async void means its
            // exceptions are not observed by the caller.
            await objDeviceManagement.RemoveDevice();
        }

        private delegate void NoArgDelegate();

        private delegate void DoorMapDelegate(string iddoor, string idVisualMap);
    }
}
