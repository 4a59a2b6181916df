/*
 * Pairs an int verify code with its string name.
 */
namespace AppLib.model
{
    public class VerifyTypeCollection
    {
        public int iVerify { get; set; }
        public string sVerify { get; set; }
    }
}
