namespace AppLib.lib
{
    /// <summary>The folders that clsCommon.GetPath gives under the program's folder.</summary>
    public enum FilePath
    {
        /// <summary>The log of the user acceptance runs (Log\UAT).</summary>
        PATH_LOG_UAT
    }
}
