/*
 * Holds a device's identifier, user name, password and XML encoding as public, mutable strings;
 * the constructor stores them unchanged, without null or empty checks.
 */
namespace VideoOS.DBExporterClient
{
    public class Device 
    {
        public string GUID;
        public string UserName;
        public string Password;
        public string XmlEncoding;

        public Device(string guid, string userName, string password, string xmlEncoding)
        {
            GUID = guid;
            UserName = userName;
            Password = password;
            XmlEncoding = xmlEncoding;
        }
    }
}
