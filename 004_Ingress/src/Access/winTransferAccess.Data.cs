namespace Ingress.Access
{
    /// <summary>The encoded text block of winTransferAccess that its hidden-string calls read (left empty: nothing is decoded).</summary>
    public partial class winTransferAccess
    {
        private static readonly byte[] _data = new byte[0];
    }
}
