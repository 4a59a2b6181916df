namespace AppLib
{
    /// <summary>The outcome of a call to a service.</summary>
    public enum StatusCode
    {
        Success,
        Failed
    }
}
