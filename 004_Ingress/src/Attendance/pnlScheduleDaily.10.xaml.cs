using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using AppLib;
using Ingress.Attendance.Reports;
using Ingress.SecurityCom;
using System.Windows.Controls.Primitives;
using Ingress.Attendance.Options;
using System.Web;
#pragma warning disable CS0105
using DevExpress.Xpf.Grid;
using DevExpress.Export;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraPrinting.Export;
using VideoOS.Platform;
using System.Web.Script.Serialization;
using Newtonsoft.Json.Linq;
using Ingress.Personel;
#pragma warning restore CS0105
using Newtonsoft.Json;
using ZipHelper;
namespace Ingress.Attendance
{
    /// <summary>
    /// Holds logic for Daily Attendance Sheet
    /// </summary>
    public partial class pnlScheduleDaily : UserControl
    {
        /// <summary>
        /// Matches the signature of DependencyObject.SetValue, so that method can be bound as a
        /// typed delegate; a bare method group has no delegate type and cannot be passed where
        /// Delegate is expected.
        /// </summary>
        private delegate void DependencyPropertySetter(DependencyProperty dp, object value);
    }
}
