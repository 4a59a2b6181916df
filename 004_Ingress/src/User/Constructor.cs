namespace Ingress.User
{
    /// <summary>Pieces of text and stored values that the user scheduler options build with.</summary>
    public static class Constructor
    {
        public static class Text
        {
            public const string BracketLeft = " (";
        }

        public static class KeyValuePair
        {
            public const string SERIAL_NO = "SERIAL_NO";
            public const string ALL_COMM_DEVICE = "ALL_COMM_DEVICE";
        }
    }
}
