// Stand-in for DevExpress reporting: DevExpress.XtraReports.UI.XRControl, a control of a report with its
// text, size, place and child controls. Its lines in a report's document are its text, then its children's.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;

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

        public XRControlCollection Controls { get; private set; }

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
    }
}
