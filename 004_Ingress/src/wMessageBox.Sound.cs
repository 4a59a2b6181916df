using System.Media;

namespace Ingress
{
    public partial class wMessageBox
    {
        /// <summary>The system's notification sound, played as the message box opens.</summary>
        private void PlayNotificationSound()
        {
            SystemSounds.Asterisk.Play();
        }
    }
}
