// Stand-in for VideoOS.Platform.EnvironmentManager: message passing between the application and the
// SDK's controls. With no server reachable, no control sends anything, so no receiver is called.
using System;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform
{
    public class EnvironmentManager
    {
        public static EnvironmentManager Instance { get; } = new EnvironmentManager();

        /// <summary>The site that is logged in to; with none, an empty identity.</summary>
        public FQID MasterSite { get; } = new FQID();

        /// <summary>Registers a receiver; with no server, no message ever comes to it.</summary>
        public object RegisterReceiver(MessageReceiver receiver, MessageIdFilter filter) => receiver;

        /// <summary>Sends a message to a playback controller; none exists without a server.</summary>
        public void SendMessage(Message message, FQID destination)
        {
        }

        public void ExceptionDialog(string title, Exception exception)
        {
            System.Windows.Forms.MessageBox.Show(exception.Message, title);
        }
    }
}
