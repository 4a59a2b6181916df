/*
 * Holds the login reply: a text success flag, a token and a message.
 */
namespace Ingress {
    public class EpicLogin {
        public string logged { get; set; }
        public string token { get; set; }
        public string message { get; set; }
    }
}
