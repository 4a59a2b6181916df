/*
 * Shows a popup window that hosts the user pay-class panel: the constructor builds the window and
 * sets its localized title, then gives the panel this window and the popup flag before loading the
 * passed user and pay-class values into it.
 */
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Core;
using AppLib.lib;

namespace Ingress.User
{
    public partial class wUserPayClass : DXWindow
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public wUserPayClass(string userid, string employeeid, string pay_class_id, string sUsername, string sName, string sLastName, string sPayClassName)
        {
            // Any exception during setup is swallowed, so the caller can still get back a partly
            // initialized window.
            try
            {
                this.InitializeComponent();
                Helpers.AppHelper.InitializeWindow(this);
                this.Title = clsFuncs.PopulateMultilangual("کلاسه بندی کاربر ");
                pnlUserPayClass1.WinPayClass = this;
                pnlUserPayClass1.IsPopup = true;
                pnlUserPayClass1.ShowPanel_User(userid, employeeid, pay_class_id, sUsername, sName, sLastName, sPayClassName);
            }
            catch
            {
            }
        }
    }
}
