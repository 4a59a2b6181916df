namespace Ingress.reports
{
    // The caption the event report names, its own name as text.
    internal static class LanguageCaption
    {
        public const string CAPTION_VALIDATION_ERROR_MODULE = "CAPTION_VALIDATION_ERROR_MODULE";
    }
}
