// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.XRControl, a control of a report with its
// text, size, place and child controls. Its lines in a report's document are its text, then its children's.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public class XRControl : Component
    {
        public XRControl()
        {
            Controls = new XRControlCollection();
        }

        public string Name { get; set; }

        public virtual string Text { get; set; } = string.Empty;

        public Font Font { get; set; } = new Font("Times New Roman", 9.75f);

        public object Tag { get; set; }

        public float WidthF { get; set; }

        public float HeightF { get; set; }

        public int Width
        {
            get { return (int)WidthF; }
            set { WidthF = value; }
        }

        public int Height
        {
            get { return (int)HeightF; }
            set { HeightF = value; }
        }

        public PointFloat LocationF { get; set; }

        public BorderSide Borders { get; set; }

        public PaddingInfo Padding { get; set; }

        public XRControlCollection Controls { get; private set; }

        /// <summary>
        /// A control's part of the document is only its text as one row, then its children's rows,
        /// with no size or position, unlike DevExpress, which lays controls out on pages.
        /// </summary>
        internal virtual IEnumerable<string[]> DocumentLines()
        {
            if (!string.IsNullOrEmpty(Text))
                yield return new[] { Text };
            foreach (XRControl control in Controls)
                foreach (string[] line in control.DocumentLines())
                    yield return line;
        }

        internal IEnumerable<XRControl> AllChildren()
        {
            foreach (XRControl control in Controls)
            {
                yield return control;
                foreach (XRControl child in control.AllChildren())
                    yield return child;
            }
        }

        // The rows of a data source (a DataSet's DataMember table, a table, a view or a list).
        internal static IEnumerable<string[]> DataLines(object source, string dataMember)
        {
            if (source is DataSet set)
                source = string.IsNullOrEmpty(dataMember) ? (set.Tables.Count > 0 ? set.Tables[0] : null) : set.Tables[dataMember];
            if (source is IListSource listSource)
                source = listSource.GetList();
            IList rows = source as IList;
            if (rows == null)
                yield break;
            PropertyDescriptorCollection fields = rows is ITypedList typed ? typed.GetItemProperties(null) : rows.Count > 0 ? TypeDescriptor.GetProperties(rows[0]) : PropertyDescriptorCollection.Empty;
            yield return fields.Cast<PropertyDescriptor>().Select(field => field.Name).ToArray();
            foreach (object row in rows)
                yield return fields.Cast<PropertyDescriptor>().Select(field => System.Convert.ToString(field.GetValue(row))).ToArray();
        }
    }
}
