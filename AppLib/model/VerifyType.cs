/*
 * Pairs a display text with its value text for a verify type.
 */
namespace AppLib.model
{
    public class VerifyType
    {
        public string displayVerifyType { get; set; }
        public string valueVerifyType { get; set; }
    }
}
