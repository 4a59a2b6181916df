namespace Ingress.Door
{
    /// <summary>Key handling of the time boxes of the door time zones.</summary>
    public static class mod_function
    {
        /// <summary>On the 12-hour clock the A and P keys set the morning or afternoon part of the focused time box.</summary>
        public static void FormatTimesKeyDown(string key, object sender)
        {
            new Ingress.Access.SelectNextList().CheckAndSelectNextList(key, sender);
        }
    }
}
