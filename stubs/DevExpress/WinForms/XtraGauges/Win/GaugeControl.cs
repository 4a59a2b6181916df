// Stand-in for DevExpress Windows Forms (DevExpress.XtraGauges.Win.GaugeControl): a plain control
// that holds its gauges.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGauges.Base;

namespace DevExpress.XtraGauges.Win
{
    public class GaugeControl : Control
    {
        public GaugeControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public bool AutoLayout { get; set; } = true;

        public BorderStyles BorderStyle { get; set; }

        /// <summary>
        /// The gauges held here are never painted, unlike DevExpress, which draws them.
        /// </summary>
        public List<IGauge> Gauges { get; } = new List<IGauge>();

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}
