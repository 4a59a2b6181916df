/*
 * Fills a user table from the data layer and supplies small row helpers for matching, reading and
 * flagging rows. The handler in ne calls AppLib.Data.Function.Win_GetUsers and copies selected
 * columns of each result row into a fresh row of dtl.dtUserSource, using the shared dRowGlobal
 * field. It also seeds two columns with false and 0. nf holds a single stateless instance in dtn,
 * and its static delegate fields have the same signatures as its instance methods, in the same
 * order, so those methods can be stored and reused. The helpers fall into three parallel
 * key-and-mark sets, a run of plain object readers and a run of typed readers.
 */
using AppLib.Data;
using DevExpress.Xpf.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Ingress.reports.popup {
    public partial class wUser : DXWindow
    {
        private sealed partial class ne {
            /// <summary>
            /// The (object, DoWorkEventArgs) signature fits the BackgroundWorker.DoWork event. The
            /// handler neither reads its arguments nor sets args.Result, so its only output is the
            /// rows it appends to dtl.dtUserSource. It never clears that table first, so each
            /// further run appends another copy of every user unless the table rejects duplicates.
            /// </summary>
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal void dtm(object s, DoWorkEventArgs args) {
                // Win_GetUsers is called with three empty strings. The using block disposes the
                // returned table after the loop, so only the values copied out of it remain. An
                // empty result adds nothing.
                using (DataTable users = AppLib.Data.Function.Win_GetUsers(string.Empty, string.Empty, string.Empty)) 
                {
                    foreach (DataRow row in users.Rows) 
                    {
                        // dRowGlobal is a field, not a local, so it is overwritten on every pass
                        // and afterwards refers to the last row added. NewRow returns a detached
                        // row that already has the target table's columns and defaults. The row
                        // joins the table only at Rows.Add below.
                        dRowGlobal = dtl.dtUserSource.NewRow();
                        // Each assignment copies one source column into one target column by name.
                        // A name that the row's table lacks makes the DataRow indexer throw
                        // ArgumentException, which ends the loop with the earlier rows already
                        // added.
                        dRowGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017354)] = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017362)];
                        dRowGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017380)] = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017396)];
                        // Tests one source column for DBNull and stores an empty string in that
                        // case. Otherwise it copies the value read from the source row unchanged.
                        dRowGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017412)] = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017444)] is DBNull ? string.Empty : row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017476)];
                        // ToString turns the source value into text before it is stored. A DBNull
                        // source becomes an empty string, because DBNull.ToString returns
                        // String.Empty.
                        dRowGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017508)] = (object)row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017520)].ToString();
                        dRowGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017532)] = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017552)];
                        dRowGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017572)] = (object)row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017596)].ToString();
                        dRowGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017620)] = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017638)];
                        dRowGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017662)] = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017684)];
                        dRowGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017706)] = row[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017732)];
                        // These two columns take no value from the source: every new row starts
                        // with false here and with 0 on the next line.
                        dRowGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017758)] = (object)false;
                        dRowGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017772)] = (object)0;
                        // Rows.Add can throw if the new row breaks a constraint of the table, such
                        // as a primary key. That would stop the loop partway, leaving the rows
                        // added so far in place.
                        dtl.dtUserSource.Rows.Add(dRowGlobal);
                    }
                }
            }
        }
        /// <summary>
        /// nf has no instance fields, so its methods depend only on their arguments. The delegate
        /// fields follow the methods one for one: eight per key-and-mark set, then twelve object
        /// readers, then seven typed readers.
        /// </summary>
        [Serializable]
        private sealed class nf {
            /// <summary>
            /// Created once by the static constructor. Because the methods need no state, one
            /// object serves every caller.
            /// </summary>
            public static readonly wUser.nf dtn;
            public static Func<DataRow, string> dto;
            public static Func<DataRow, string> dtp;
            public static Func<DataRow, IEnumerable<DataRow>, w<DataRow, IEnumerable<DataRow>>> dtq;
            public static Func<w<DataRow, IEnumerable<DataRow>>, bool> dtr;
            public static Func<w<DataRow, IEnumerable<DataRow>>, DataRow> dts;
            public static Func<DataRow, object> dtt;
            public static Func<DataRow, object> dtu;
            public static Action<DataRow> dtv;
            public static Func<DataRow, string> dtw;
            public static Func<DataRow, string> dtx;
            public static Func<DataRow, IEnumerable<DataRow>, w<DataRow, IEnumerable<DataRow>>> dty;
            public static Func<w<DataRow, IEnumerable<DataRow>>, bool> dtz;
            public static Func<w<DataRow, IEnumerable<DataRow>>, DataRow> dua;
            public static Func<DataRow, object> dub;
            public static Func<DataRow, object> duc;
            public static Action<DataRow> dud;
            public static Func<DataRow, string> due;
            public static Func<DataRow, string> duf;
            public static Func<DataRow, IEnumerable<DataRow>, w<DataRow, IEnumerable<DataRow>>> dug;
            public static Func<w<DataRow, IEnumerable<DataRow>>, bool> duh;
            public static Func<w<DataRow, IEnumerable<DataRow>>, DataRow> dui;
            public static Func<DataRow, object> duj;
            public static Func<DataRow, object> duk;
            public static Action<DataRow> dul;
            public static Func<DataRow, object> dum;
            public static Func<DataRow, object> dun;
            public static Func<DataRow, object> duo;
            public static Func<DataRow, object> dup;
            public static Func<DataRow, object> duq;
            public static Func<DataRow, object> dur;
            public static Func<DataRow, object> dus;
            public static Func<DataRow, object> dut;
            public static Func<DataRow, object> duu;
            public static Func<DataRow, object> duv;
            public static Func<DataRow, object> duw;
            public static Func<DataRow, object> dux;
            public static Func<DataRow, bool> duy;
            public static Func<DataRow, int> duz;
            public static Func<DataRow, string> dva;
            public static Func<DataRow, bool> dvb;
            public static Func<DataRow, int> dvc;
            public static Func<DataRow, int> dvd;
            public static Func<DataRow, string> dve;
            [MethodImpl((MethodImplOptions.NoInlining))]
            static nf() {
                dtn = new wUser.nf();
            }
            /// <summary>
            /// dvf and dvg read one column from each of two rows as text, so rows can be matched on
            /// a string key even when the two columns differ in type. DBNull on both sides reads as
            /// an empty string, so those two rows count as equal keys.
            /// </summary>
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal string dvf(DataRow drGlobal) => drGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017798)].ToString();
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal string dvg(DataRow drSelected) => drSelected[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017814)].ToString();
            /// <summary>
            /// Passes the row and the sequence to the w constructor without enumerating the
            /// sequence.
            /// </summary>
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal w<DataRow, IEnumerable<DataRow>> dvh(DataRow drGlobal, IEnumerable<DataRow> dt) => new w<DataRow, IEnumerable<DataRow>>(drGlobal, dt);
            /// <summary>
            /// True when a.dt holds at least one row and false when it is empty. Count walks the
            /// whole sequence instead of stopping at the first element, so a 50-row sequence is
            /// read in full to give this yes-or-no answer.
            /// </summary>
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal bool dvi(w<DataRow, IEnumerable<DataRow>> a) => Enumerable.Count<DataRow>(a.dt) > 0;
            /// <summary>
            /// Returns the drGlobal member of a and drops dt.
            /// </summary>
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal DataRow dvj(w<DataRow, IEnumerable<DataRow>> a) => a.drGlobal;
            /// <summary>
            /// dvk and dvl return raw column values with their stored types, unlike dvf and dvg,
            /// which convert to text.
            /// </summary>
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dvk(DataRow x) => x[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017830)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dvl(DataRow y) => y[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017854)];
            /// <summary>
            /// Writes true into one column of the row passed in. The row is changed in place, so
            /// the table that owns it sees the new value at once.
            /// </summary>
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal void dvm(DataRow r) {
                r[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017886)] = (object)true;
            }
            /// <summary>
            /// This second set repeats the key, pairing, test, pick and mark steps of dvf through
            /// dvm, each with its own column key.
            /// </summary>
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal string dvn(DataRow drGlobal) => drGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017900)].ToString();
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal string dvo(DataRow drSelected) => drSelected[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017916)].ToString();
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal w<DataRow, IEnumerable<DataRow>> dvp(DataRow drGlobal, IEnumerable<DataRow> dt) => new w<DataRow, IEnumerable<DataRow>>(drGlobal, dt);
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal bool dvq(w<DataRow, IEnumerable<DataRow>> a) => Enumerable.Count<DataRow>(a.dt) > 0;
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal System.Data.DataRow dvr(w<DataRow, IEnumerable<DataRow>> a) => a.drGlobal;
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dvs(DataRow x) => x[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017932)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dvt(DataRow y) => y[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017956)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal void dvu(DataRow r) {
                r[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2017988)] = (object)true;
            }
            /// <summary>
            /// This third set again follows dvf through dvm step for step, using its own column
            /// keys.
            /// </summary>
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal string dvv(DataRow drGlobal) => drGlobal[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018002)].ToString();
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal string dvw(DataRow drSelected) => drSelected[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018018)].ToString();
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal w<DataRow, IEnumerable<DataRow>> dvx(DataRow drGlobal, IEnumerable<DataRow> dt) => new w<DataRow, IEnumerable<DataRow>>(drGlobal, dt);
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal bool dvy(w<DataRow, IEnumerable<DataRow>> a) => Enumerable.Count<DataRow>(a.dt) > 0;
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal System.Data.DataRow dvz(w<DataRow, IEnumerable<DataRow>> a) => a.drGlobal;
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwa(DataRow x) => x[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018034)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwb(DataRow y) => y[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018058)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal void dwc(DataRow r) {
                r[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018090)] = (object)true;
            }
            /// <summary>
            /// dwd through dwo come in a/b pairs, each reading one column as a plain object. No
            /// conversion is made, so a null database value comes back as DBNull.Value rather than
            /// null.
            /// </summary>
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwd(DataRow a) => a[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018104)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwe(DataRow b) => b[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018128)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwf(DataRow a) => a[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018160)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwg(DataRow b) => b[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018184)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwh(DataRow a) => a[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018216)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwi(DataRow b) => b[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018240)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwj(DataRow a) => a[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018272)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwk(DataRow b) => b[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018296)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwl(DataRow a) => a[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018328)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwm(DataRow b) => b[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018352)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwn(DataRow a) => a[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018384)];
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal object dwo(DataRow b) => b[Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018408)];
            /// <summary>
            /// These read through Field&lt;T&gt;. For bool and int, a DBNull value throws
            /// InvalidCastException; for string it yields null. So dwr and dwv can return null,
            /// while the bool and int readers either return a value or throw.
            /// </summary>
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal bool dwp(DataRow x) => x.Field<bool>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018440));
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal int dwq(DataRow x) => x.Field<int>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018454));
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal string dwr(DataRow x) => x.Field<string>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018478));
            /// <summary>
            /// dws through dwv repeat the bool, int, string pattern of dwp through dwr, adding a
            /// second int reader at dwu, each with its own key.
            /// </summary>
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal bool dws(DataRow x) => x.Field<bool>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018510));
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal int dwt(DataRow x) => x.Field<int>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018524));
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal int dwu(DataRow x) => x.Field<int>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018550));
            [MethodImpl((MethodImplOptions.NoInlining))]
            internal string dwv(DataRow x) => x.Field<string>(Jqjn5mRAshI2bvUF4lw.ohEJ1DRXN6nDsWuknVi.z4YfmDYFPOC(2018574));
        }
    }
}
