// Stand-in for VideoOS.Platform.Messaging.MessageIdFilter: the message id a receiver listens for.
namespace VideoOS.Platform.Messaging
{
    public class MessageIdFilter
    {
        public MessageIdFilter(string messageId)
        {
            MessageId = messageId;
        }

        public string MessageId { get; }
    }
}
