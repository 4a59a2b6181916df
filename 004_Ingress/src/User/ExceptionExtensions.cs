using System;

namespace Ingress
{
    /// <summary>The message of an error as the error log's description takes it: the innermost cause's text.</summary>
    public static class ExceptionExtensions
    {
        public static string UserFriendlyMessage(this Exception ex)
        {
            while (ex.InnerException != null)
                ex = ex.InnerException;
            return ex.Message;
        }
    }
}
