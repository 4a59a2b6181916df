/*
 * Holds three start and end time pairs as plain strings, plus separate enabled and checked flags
 * for the second and third pairs only; the pnlTime part shown here adds no members.
 */
using AppLib;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Access
{
    public partial class pnlTime : UserControl
    {
    }
    public class TimeController
    {
        /// <summary>
        /// Nothing here parses these strings or checks that a start comes before its end.
        /// </summary>
        public string StartTime_1 { get; set; }
        public string StartTime_2 { get; set; }
        public string StartTime_3 { get; set; }
        public string EndTime_1 { get; set; }
        public string EndTime_2 { get; set; }
        public string EndTime_3 { get; set; }
        /// <summary>
        /// No rule ties enabled to checked, or either flag to the matching times.
        /// </summary>
        public bool Range_2_Enabled { get; set; }
        public bool Range_3_Enabled { get; set; }
        public bool Range_2_Checked { get; set; }
        public bool Range_3_Checked { get; set; }
    }
}
