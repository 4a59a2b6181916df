namespace Framework
{
    /// <summary>The places in the Tag of the operator's account node.</summary>
    public enum OPERATOR_TYPE
    {
        ID,
        NAME,
        ROLE_TYPE
    }
}
