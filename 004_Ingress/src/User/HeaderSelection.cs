/*
 * Pairs a header's text with a selected flag; the text starts empty and the flag false.
 */
namespace Ingress.User
{
    public class HeaderSelection
    {
        string sHeader = string.Empty;
        bool sSelected = false;
        public string Header { get { return sHeader; } set { sHeader = value; } }         
        public bool isSelected { get { return sSelected; } set { sSelected = value; } }
    }
}
