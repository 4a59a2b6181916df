// Stand-in for VideoOS.Platform.Messaging.MessageId: the message ids that the callers send.
namespace VideoOS.Platform.Messaging
{
    public static class MessageId
    {
        public static class System
        {
            public const string ModeChangeCommand = "System.ModeChangeCommand";
        }
    }
}
