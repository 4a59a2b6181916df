// Stand-in for VideoOS.Platform.MessageReceiver: the handler of messages from the SDK.
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform
{
    public delegate object MessageReceiver(Message message, FQID destination, FQID sender);
}
