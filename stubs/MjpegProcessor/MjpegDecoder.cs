// Stand-in for MjpegProcessor.MjpegDecoder: reads a camera's MJPEG stream and raises FrameReady for
// each frame. No camera can be reached, so the stream delivers no frame.
using System;

namespace MjpegProcessor
{
    public class MjpegDecoder
    {
        public event EventHandler<FrameReadyEventArgs> FrameReady;
        public event EventHandler<ErrorEventArgs> Error;

        public void ParseStream(Uri uri, string username, string password)
        {
        }

        public void StopStream()
        {
        }
    }
}
