// Stand-in for MjpegProcessor.FrameReadyEventArgs: one frame of the stream.
using System;
using System.Windows.Media.Imaging;

namespace MjpegProcessor
{
    public class FrameReadyEventArgs : EventArgs
    {
        public BitmapImage BitmapImage { get; set; }
    }
}
