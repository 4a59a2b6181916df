namespace Ingress.systemsetting
{
    /// <summary>The language keys of the activity e-mail window's texts (wActivity_Email), each its own name.</summary>
    public static class objActivityCode
    {
        public const string Title_Activity_Email = "Title_Activity_Email";
        public const string Main_Email = "Main_Email";
        public const string Button_Send = "Button_Send";
        public const string Message_EmailInvalid = "Message_EmailInvalid";
    }
}
