/*
 * Holds two plain data shapes, one pairing a shown text with a stored value and one describing
 * three start/end time ranges, plus a pnlTimezone handler that hides the tab 1 message once its
 * background work finishes.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Ingress.Door
{
    public class VerifyType
    {
        public string displayVerifyType { get; set; }
        public string valueVerifyType { get; set; }
    }

    public class TimeController
    {
        public string StartTime_1 { get; set; }
        public string StartTime_2 { get; set; }
        public string StartTime_3 { get; set; }
        public string EndTime_1 {  get; set; }
        public string EndTime_2 {  get; set; }
        public string EndTime_3 {  get; set; }
        /// <summary>
        /// Only ranges 2 and 3 carry enabled and checked flags; range 1 has none.
        /// </summary>
        public bool Range_2_Enabled { get; set; }
        public bool Range_3_Enabled { get; set; }
        public bool Range_2_Checked { get; set; }
        public bool Range_3_Checked { get; set; }
    }

    /// <summary>
    /// Interaction logic for pnlTimezone.xaml
    /// </summary>
    public partial class pnlTimezone : UserControl
    {

        #region start control
        /// <summary>
        /// Ignores e, so the message is hidden whether the work succeeded, failed or was cancelled.
        /// </summary>
        private void _backgroundWorker_Tab1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            tblMessage_Tab1.Visibility = Visibility.Hidden;
        }
        #endregion
    }
}
