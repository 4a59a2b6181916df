using System.Collections.Generic;

namespace AppLib.Data.model
{
    /// <summary>One section of the release notes: its header and its note lines.</summary>
    public class objReleaseNote
    {
        public string Header { get; set; }
        public List<string> lReleaseNotes { get; set; }
    }
}
