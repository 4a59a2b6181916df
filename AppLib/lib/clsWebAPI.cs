using System.Data;
using System.Text;

namespace AppLib.lib
{
    /// <summary>The bodies that the push (cloud) service takes.</summary>
    public static class clsWebAPI
    {
        public static class BioMetric
        {
            public static class NewUserInfo
            {
                /// <summary>The fingerprint (version 10) templates of a table as the push service's FP lines, one a finger.</summary>
                public static StringBuilder PrepareFP10(DataTable dtFP10)
                {
                    StringBuilder sb = new StringBuilder();
                    if (dtFP10 == null)
                        return sb;
                    foreach (DataRow dr in dtFP10.Rows)
                    {
                        string template = dr["Template"].ToString();
                        sb.AppendLine("FP PIN=" + dr["UserID"] + "\tFID=" + dr["FingerIndex"] + "\tSize=" + template.Length + "\tValid=1\tTMP=" + template);
                    }
                    return sb;
                }
            }
        }
    }
}
