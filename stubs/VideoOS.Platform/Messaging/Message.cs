// Stand-in for VideoOS.Platform.Messaging.Message: a message id with its data.
namespace VideoOS.Platform.Messaging
{
    public class Message
    {
        public Message(string messageId, object data)
        {
            MessageId = messageId;
            Data = data;
        }

        public string MessageId { get; }

        public object Data { get; }
    }
}
