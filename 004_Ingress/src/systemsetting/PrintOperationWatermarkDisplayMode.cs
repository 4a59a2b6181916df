namespace Ingress.systemsetting
{
    /// <summary>The pages of a printed report that carry the watermark (stored by name in the company info).</summary>
    public enum PrintOperationWatermarkDisplayMode
    {
        AllPages,
        FirstPageOnly,
        LastPageOnly
    }
}
