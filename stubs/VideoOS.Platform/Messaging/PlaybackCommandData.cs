// Stand-in for VideoOS.Platform.Messaging.PlaybackCommandData: a command to a playback controller.
using System;

namespace VideoOS.Platform.Messaging
{
    public class PlaybackCommandData
    {
        public string Command { get; set; }

        public double Speed { get; set; }

        public DateTime DateTime { get; set; }
    }
}
