using System.Collections.Generic;

namespace Ingress.Monitoring
{
    /// <summary>The access statistics: how many times each card holder's national code passed a door.</summary>
    public class pnlStatictics
    {
        private readonly Dictionary<string, int> accessCount = new Dictionary<string, int>();

        public void ResultNationalCode_Access(string sNationalCode)
        {
            lock (accessCount)
            {
                accessCount.TryGetValue(sNationalCode ?? string.Empty, out int count);
                accessCount[sNationalCode ?? string.Empty] = count + 1;
            }
        }
    }
}
