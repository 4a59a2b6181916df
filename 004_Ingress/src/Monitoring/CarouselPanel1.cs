/*
 * Steps a DevExpress carousel forward on its own, one item at a time, after Run is called and
 * until the active index reaches TotalItem - 1. Run sets the running flag and makes the first
 * MoveNext. While the flag is set, each coercion of the active index queues the next MoveNext.
 */
using System;
using DevExpress.Xpf.Carousel;

namespace Ingress.Monitoring
{
    public class CarouselPanel1 : CarouselPanel
    {
        /// <summary>
        /// With the default of 0, no index equals totalItem - 1, so a run never stops by itself;
        /// only Stop ends it.
        /// </summary>
        private int totalItem;
        private bool isRunning;

        public bool IsRunning
        {
            get
            {
                return isRunning;
            }

            private set
            {
                isRunning = value;
            }
        }

        public int TotalItem
        {
            get
            {
                return totalItem;
            }

            set
            {
                totalItem = value;
            }
        }       

        public void Run()
        {
            IsRunning = true;            
            this.MoveNext();
        }

        public void Stop()
        {
            IsRunning = false;
        }

        protected override int CoerceActiveItemIndex(int baseValue)
        {
            int num = base.CoerceActiveItemIndex(baseValue);
            if(IsRunning)
            {
                // The flag clears at the last index, but the MoveNext below is still queued this
                // once.
                if (num == totalItem - 1)
                    isRunning = false;
                // BeginInvoke queues the call, so the current coercion finishes before the next
                // move starts.
                base.Dispatcher.BeginInvoke(new Action(this.MoveNext), System.Windows.Threading.DispatcherPriority.Render, new object[0]);
            }
            return num;
        }

        public CarouselPanel1()
        {

            totalItem = 0;
            isRunning = false;
        }

    }
}
