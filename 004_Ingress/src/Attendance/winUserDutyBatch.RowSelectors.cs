/*
 * Small selectors that read values from a DataRow, for use as key, value, group and filter
 * callbacks over table rows. The file also declares a delegate type that sets a dependency
 * property to a value.
 */
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;

using DevExpress.XtraEditors;

namespace Ingress.Attendance
{
    /// <summary>
    /// Interaction logic for winUserDutyBatch.xaml
    /// </summary>
    public partial class winUserDutyBatch : DXWindow
    {
        private sealed partial class DataRowSelectors
        {
            /// <summary>
            /// The key and the group key both read column index 2, so keyed lookups and groupings
            /// split rows the same way.
            /// </summary>
            internal object SelectKey(DataRow b) => b[2];
            internal object SelectValue(DataRow a) => a[9];
            internal object SelectGroupKey(DataRow b) => b[2];
            /// <summary>
            /// Field&lt;bool&gt; throws on a DBNull cell, so every row passed here needs this flag
            /// column filled.
            /// </summary>
            internal bool IsFirstFlagSet(DataRow x) => DataRowExtensions.Field<bool>(x, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2051668));
            internal bool IsSecondFlagSet(DataRow x) => DataRowExtensions.Field<bool>(x, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2051682));

            internal int SelectNumber(DataRow x) => DataRowExtensions.Field<int>(x, Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2051696));
        }

        private delegate void PropertyValueSetter(DependencyProperty dp, object value);
    }
}
