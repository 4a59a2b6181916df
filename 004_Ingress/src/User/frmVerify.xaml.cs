using AppLib;
using AppLib.IngressLib;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using ZKFPEngXControl;

namespace Ingress.User
{
    using lib = AppLib.lib;

    public partial class winOFISVerify
    {
        private ZKFPEngX axZKFPEngX1;
        public string sFp;
        public string sFpTab;
        public string sTempID;
        public static string sID;
        public static bool bIsNotConnected = false;
        public static bool showUser = false;
        public static bool bIsVerify = false;
        private string _form = string.Empty;
        /// <summary>
        /// sForm selects the mode. "usersearch" matches scanned fingers against user templates,
        /// "template" forces engine version 9, and any other value runs the administrator login
        /// branch in Verify.
        /// </summary>
        public winOFISVerify(string sForm)
        {
            axZKFPEngX1 = null;
            try
            {
                InitializeComponent();
                _form = sForm;
                if (_form == "usersearch")
                {
                    // The version and user ID come from pnlUser only when showUser is set.
                    // Otherwise sFp keeps its default, so Verify's test for "9" fails and the fp10
                    // tables are used.
                    if (winOFISVerify.showUser == true)
                    {
                        sFp = pnlUser.sFp;
                        sFpTab = pnlUser.sFpTab;
                        sTempID = pnlUser.sUid;
                        chkVeriForAll.Visibility = Visibility.Visible;
                        chkVeriForAll.IsChecked = false;
                    }
                    else
                    {
                        chkVeriForAll.Visibility = Visibility.Hidden;
                    }
                }
                else if (_form == "template")
                {
                    chkVeriForAll.Visibility = Visibility.Hidden;
                    sFp = "9";
                }
                // These flags are static and outlive the window, so reset this one before init. A
                // stale true from an earlier window would otherwise skip the engine setup below.
                winOFISVerify.bIsNotConnected = false;
                ZKFPEngX_Init();
                // The flag is read only after ZKFPEngX_Init has run. The engine properties are
                // touched only on this path.
                if (winOFISVerify.bIsNotConnected == false)
                {
                    axZKFPEngX1.SensorIndex = 0;
                    // Set from sFp first, then overridden for template mode, so template mode
                    // always runs engine version 9.
                    axZKFPEngX1.FPEngineVersion = sFp;
                    if (this._form == "template")
                        axZKFPEngX1.FPEngineVersion = "9";
                    form_visible();
                    lbl_verifyType();
                }
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "frmVerify", "frmVerify", ex.Message);
            }
        }
        /// <summary>
        /// Template mode has a fixed version, so the version choice controls are collapsed rather
        /// than hidden and take no layout space.
        /// </summary>
        private void lbl_verifyType()
        {
            try
            {
                if (_form == "template")
                {
                    lblFp.Visibility = Visibility.Collapsed;
                    rb10.Visibility = Visibility.Collapsed;
                    rb9.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "frmVerify", "lbl_verifyType", ex.Message);

            }
        }
        private void form_visible()
        {
            Title = lib.Resource.Header + lib.clsFuncs.PopulateMultilangual("verify finger");
            tblPressFinger.Text = lib.clsFuncs.PopulateMultilangual("press your finger");
            lblFp.Text = lib.clsFuncs.PopulateMultilangual("FINGER PRINT");
            chkVeriForAll.Content = lib.clsFuncs.PopulateMultilangual("Verify All");
        }

        private void hide_tblStatus()
        {
            try
            {
                tblStatus.Visibility = Visibility.Hidden;
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "frmVerify", "hide_tblStatus", ex.Message);

            }
        }
        /// <summary>
        /// A status of 1 restores the prompt. Any other value clears it.
        /// </summary>
        private void process_FPregenerate(int status)
        {
            try
            {
                if (status == 1)
                {
                    tblPressFinger.Text = lib.clsFuncs.PopulateMultilangual("press your finger");
                }
                else
                {
                    tblPressFinger.Text = "";
                }
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "frmVerify", "process_FPregenerate", ex.Message);
            }
        }
        /// <summary>
        /// WPF elements have no window handle of their own, so the image is drawn through the
        /// top-level window's HWND. The offsets 115 and 138 are window pixels, not canvas
        /// coordinates. The size comes from the inner rectangle, 180 by 210, so moving that
        /// rectangle in XAML means changing these numbers too.
        /// </summary>
        private void OnFeatureInfo(ref bool isBeginCapture)
        {
            try
            {
                System.Windows.Interop.HwndSource presentationSource = (HwndSource)PresentationSource.FromVisual(recFingerprintInner);
                IntPtr windowHandle = presentationSource.Handle;
                Graphics g = Graphics.FromHwnd(windowHandle);

                axZKFPEngX1.PrintImageAt(g.GetHdc().ToInt32(), 115, 138, AppLib.lib.clsCommon.ToInt(recFingerprintInner.Width), AppLib.lib.clsCommon.ToInt(recFingerprintInner.Height));
                g.Dispose();
                tblPressFinger.Text = lib.clsFuncs.PopulateMultilangual("finger is ready to scan!");
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "frmVerify", "OnFeatureInfo", ex.Message);
            }
        }
        /// <summary>
        /// Each captured template is matched at once. No confirmation step comes between capture
        /// and Verify.
        /// </summary>
        private void OnEnroll(bool ActionResult, object ATemplate)
        {
            try
            {
                tblPressFinger.Text = lib.clsFuncs.PopulateMultilangual("template is generated!");

                string sFgr = axZKFPEngX1.GetTemplateAsString();
                Verify(sFgr);
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "frmVerify", "OnEnroll", ex.Message);
            }
        }
        /// <summary>
        /// Invalidating the rectangles makes WPF repaint over the image drawn straight onto the
        /// window handle.
        /// </summary>
        private void refresh_recFingerprintInner_Outer()
        {
            try
            {
                recFingerprintInner.InvalidateVisual();
                recFingerprintOuter.InvalidateVisual();
                tblPressFinger.Text = lib.clsFuncs.PopulateMultilangual("press your finger");
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "frmVerify", "refresh_recFingerprintInner_Outer", ex.Message);
            }
        }

        /// <summary>
        /// The two branches differ only in their fallback. With a chosen user an unknown version
        /// falls back to 9, and without one it falls back to 10.
        /// </summary>
        private void set_Zkfpversion()
        {
            try
            {
                if (_form == "usersearch")
                {
                    // Setting IsChecked raises the Checked handlers, which also push the version
                    // into the engine.
                    if (sTempID != "" && sTempID != null)
                    {
                        if (sFp == "9" || sFpTab == "9")
                            rb9.IsChecked = true;
                        else if (sFp == "10" || sFpTab == "10")
                            rb10.IsChecked = true;
                        else
                            rb9.IsChecked = true;
                    }
                    else
                    {
                        if (sFp == "9" || sFpTab == "9")
                            rb9.IsChecked = true;
                        else if (sFp == "10" || sFpTab == "10")
                            rb10.IsChecked = true;
                        else
                            rb10.IsChecked = true;
                    }
                }
                else
                {
                    // Outside user search the version is pinned to 9, matching the constructor.
                    sFp = "9";
                }
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "frmVerify", "set_Zkfpversion", ex.Message);
            }
        }
        /// <summary>
        /// Only the first matching row counts, so row order from the data layer decides which user
        /// is reported when several templates match.
        /// </summary>
        protected void Verify(string sFgr)
        {
            try
            {
                bool bMatched = false;
                string sTemplate = string.Empty;
                string sTemplate2 = string.Empty;
                string sUid = string.Empty;
                string sUname = string.Empty;
                bool bRegChanged;
                DataTable dtTemplate;
                if (_form == "usersearch")
                {
                    if (winOFISVerify.showUser == true)
                    {
                        if (this.chkVeriForAll.IsChecked == false)
                        {
                            // Exactly "9" selects the version 9 tables. Any other value, including
                            // null, reads the fp10 tables.
                            if (this.sFp == "9")
                                dtTemplate = AppLib.Data.Function.winOFIS_user_template(sTempID);
                            else
                                dtTemplate = AppLib.Data.Function.winOFIS_user_template_fp10(sTempID);
                        }
                        else
                        {
                            if (this.sFp == "9")
                                dtTemplate = AppLib.Data.Function.winOFIS_user_template();
                            else
                                dtTemplate = AppLib.Data.Function.winOFIS_user_template_fp10();
                        }
                    }
                    else
                    {
                        if (this.sFp == "9")
                            dtTemplate = AppLib.Data.Function.winOFIS_user_template();
                        else
                            dtTemplate = AppLib.Data.Function.winOFIS_user_template_fp10();
                    }

                    // With no rows, bMatched stays false and NOT MATCHED is shown.
                    if (dtTemplate.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtTemplate.Rows)
                        {
                            sTemplate = dr["template"].ToString();
                            // bRegChanged is reset before every call because the engine writes it
                            // back by reference.
                            bRegChanged = true;
                            if (axZKFPEngX1.VerFingerFromStr(ref sTemplate, sFgr, true, ref bRegChanged))
                            {
                                sUid = dr["u_id"].ToString();
                                using (DataTable dtUser = lib.clsSQL.User_GetUserInfo_All(sUid))
                                {
                                    // If several info rows come back, the last name wins. With
                                    // none, the name stays empty but the match is still reported.
                                    foreach (DataRow drUser in dtUser.Rows)
                                        sUname = drUser["u_name"].ToString();
                                }
                                bMatched = true;
                                break;
                            }
                        }
                    }

                    if (bMatched)
                    {
                        tblStatus.Visibility = System.Windows.Visibility.Visible;
                        tblStatus.Text = lib.clsFuncs.PopulateMultilangual("MATCHED") + "!" + Environment.NewLine + lib.clsFuncs.PopulateMultilangual("User Name") + ": " + sUname + Environment.NewLine + lib.clsFuncs.PopulateMultilangual("User ID") + ": " + sUid;
                    }
                    else
                    {
                        tblStatus.Visibility = System.Windows.Visibility.Visible;
                        tblStatus.Text = lib.clsFuncs.PopulateMultilangual("NOT MATCHED");
                    }
                    // In user search the window stays open after each result so another finger can
                    // be tried.
                    tblPressFinger.Text = lib.clsFuncs.PopulateMultilangual("press your finger");
                }
                else
                {
                    // Login mode checks each system user's two stored prints, tempr before tempr2,
                    // and skips empty columns.
                    dtTemplate = AppLib.Data.Function.SystemUser_Get();
                    if (dtTemplate.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtTemplate.Rows)
                        {
                            sTemplate = dr["tempr"].ToString();
                            sTemplate2 = dr["tempr2"].ToString();

                            if (sTemplate != "")
                            {
                                bRegChanged = true;
                                if (axZKFPEngX1.VerFingerFromStr(ref sTemplate, sFgr, true, ref bRegChanged))
                                {
                                    sUid = dr["sid"].ToString();
                                    bMatched = true;
                                    break;
                                }
                            }
                            if (sTemplate2 != "")
                            {
                                bRegChanged = true;
                                if (axZKFPEngX1.VerFingerFromStr(ref sTemplate2, sFgr, true, ref bRegChanged))
                                {
                                    sUid = dr["sid"].ToString();
                                    bMatched = true;
                                    break;
                                }
                            }
                        }
                    }

                    // On failure the window stays open and the static results keep their previous
                    // values.
                    if (!bMatched)
                    {
                        tblStatus.Visibility = System.Windows.Visibility.Visible;
                        tblStatus.Text = lib.clsFuncs.PopulateMultilangual("NOT MATCHED");
                        recFingerprintInner.InvalidateVisual();
                        recFingerprintOuter.InvalidateVisual();
                        return;
                    }

                    // Results are handed back through statics, because the caller reads them after
                    // Close. They stay set for the next window unless reset.
                    winOFISVerify.bIsVerify = bMatched;
                    winOFISVerify.sID = sUid;
                    this.Close();
                }

            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(SystemSettings.ModuleName, "frmVerify", "Verify", ex.ToString());
            }
        }

        /// <summary>
        /// These properties alias the same static fields as sID and bIsVerify, so writing through
        /// either name changes both.
        /// </summary>
        public static string sUid
        {
            get { return sID; }
            set { sID = value; }
        }

        public static bool isVerify
        {
            get { return bIsVerify; }
            set { bIsVerify = value; }
        }

        /// <summary>
        /// EndEngine runs on every close path, including the Close after a successful login.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.Wait;
                axZKFPEngX1.EndEngine();
                this.Cursor = Cursors.Arrow;
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "frmVerify", "Window_Closing", ex.ToString());
            }
        }

        /// <summary>
        /// This handler also fires for programmatic checks, so the engine version always follows
        /// the selected button.
        /// </summary>
        private void rb9_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                sFp = "9";
                axZKFPEngX1.FPEngineVersion = sFp;
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "frmVerify", "rb9_Checked", ex.ToString());
            }
        }

        private void rb10_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                sFp = "10";
                axZKFPEngX1.FPEngineVersion = sFp;
            }
            catch (Exception ex)
            {
                lib.clsFuncs.WriteErrorLog(AppLib.IngressLib.SystemSettings.ModuleName, "frmVerify", "rb10_Checked", ex.ToString());
            }
        }
    }
}
