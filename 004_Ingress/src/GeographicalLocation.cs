namespace Ingress
{
    /// <summary>A location of the Windows geographical list: its nation ID (GEOID) and friendly name.</summary>
    public class GeographicalLocation
    {
        public long GeoNation { get; set; }
        public string FriendlyName { get; set; }
    }
}
