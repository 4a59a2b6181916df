namespace Ingress.Door
{
    /// <summary>
    /// A visual map in pnlMapGroup's map lists: its ID and name.
    /// </summary>
    public class VisualMap
    {
        public string sID { get; set; }
        public string sName { get; set; }
    }
}
