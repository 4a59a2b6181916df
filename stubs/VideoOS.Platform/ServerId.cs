// Stand-in for VideoOS.Platform.ServerId: the server an object belongs to; with no server, its type is empty.
namespace VideoOS.Platform
{
    public class ServerId
    {
        public string ServerType { get; set; } = string.Empty;
    }
}
