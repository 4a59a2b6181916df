// Stand-in for MjpegProcessor.ErrorEventArgs: why the stream failed.
using System;

namespace MjpegProcessor
{
    public class ErrorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
