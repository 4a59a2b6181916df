namespace AppLib.lib
{
    /// <summary>Codes that the terminals and the stored templates share.</summary>
    public static class clsEnum
    {
        /// <summary>The bio_type of a stored bio template (the face templates are stored as type 5).</summary>
        public enum bioType
        {
            Face = 5
        }
    }
}
