namespace Ingress.User
{
    /// <summary>The kind of profile entry that winAddDetails edits.</summary>
    public enum ProfileDetails
    {
        Education
    }
}
