/*
 * Holds a numeric sound ID together with its media bytes in memory and a name.
 */
using System.IO;

namespace Ingress.systemsetting
{
    public class EventSoundInfo
    {
        public int SoundID { get; set; }
        public MemoryStream Media { get; set; }
        public string MediaName { get; set; }
    }
}
