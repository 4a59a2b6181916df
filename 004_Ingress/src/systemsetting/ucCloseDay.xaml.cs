/*
 * Measures how long an operation runs and publishes a formatted elapsed-time string for binding. A
 * Stopwatch keeps the time, while a DispatcherTimer polls it on the UI thread, rebuilds
 * TimeElapsed and raises PropertyChanged; StartTimer and StopTimer drive both together.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using AppLib.lib;

namespace Ingress.systemsetting
{
    public class ElapsedTimeModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string TimeElapsed { get; set; }

        private System.Windows.Threading.DispatcherTimer _timer;
        private Stopwatch _stopWatch;
        private string _strTimeElapsed;

        public ElapsedTimeModel()
        {
            _strTimeElapsed = string.Empty;
            _strTimeElapsed = clsFuncs.PopulateMultilangual("time_elapsed");

            _timer = new System.Windows.Threading.DispatcherTimer();
            _timer.Tick += _timer_Tick;
            // A 1 ms interval asks for ticks as often as the dispatcher allows, though the text
            // only changes once per second.
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 1);
            _stopWatch = new Stopwatch();
        }

        public void StartTimer()
        {
            // Stopwatch.Start resumes without resetting, so a stop followed by a start continues
            // from the earlier total.
            _stopWatch.Start();
            _timer.Start();
        }

        public void StopTimer()
        {
            _stopWatch.Stop();
            _timer.Stop();
            _timer.IsEnabled = false;
        }

        /// <summary>
        /// TotalHours is cast instead of using Hours so time past a day is not wrapped: 26h 3m 4s
        /// shows as "26 : 03 : 04" after the label.
        /// </summary>
        void _timer_Tick(object sender, EventArgs e)
        {
            // Calculate elapsed time.
            TimeSpan ts = _stopWatch.Elapsed;
            // Format as string.
            TimeElapsed = _strTimeElapsed + ": " + String.Format("{0:D2} : {1:D2} : {2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
            // The TimeElapsed setter raises nothing, so the notification for bound views is sent
            // here.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TimeElapsed"));
        }
    }
}
