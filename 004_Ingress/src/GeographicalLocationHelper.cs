/*
 * Lists Windows nations with friendly names. EnumSystemGeoID calls the callback once per nation,
 * the callback adds each ID whose name GetGeoInfo returns, and the filled list is returned after
 * enumeration ends.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Ingress
{
    /// <summary>The nations of the Windows geographical list (EnumSystemGeoID, GetGeoInfo).</summary>
    public static class GeographicalLocationHelper
    {
        private const int GEOCLASS_NATION = 16;
        private const int GEO_FRIENDLYNAME = 8;

        private delegate bool GeoEnumProc(int geoId);

        [DllImport("kernel32.dll")]
        private static extern bool EnumSystemGeoID(int geoClass, int parentGeoId, GeoEnumProc callback);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetGeoInfo(int geoId, int geoType, StringBuilder data, int dataCount, int langId);

        public static IEnumerable<GeographicalLocation> GetGeographicalLocations()
        {
            List<GeographicalLocation> locations = new List<GeographicalLocation>();
            GeoEnumProc callback = geoId =>
            {
                StringBuilder name = new StringBuilder(256);
                // A zero result, for example a name too long for the 256-character buffer, skips
                // that nation.
                if (GetGeoInfo(geoId, GEO_FRIENDLYNAME, name, name.Capacity, 0) > 0)
                    locations.Add(new GeographicalLocation { GeoNation = geoId, FriendlyName = name.ToString() });
                // Returning true tells Windows to keep enumerating, and false would stop after
                // this nation.
                return true;
            };
            EnumSystemGeoID(GEOCLASS_NATION, 0, callback);
            // KeepAlive holds the delegate until enumeration returns, so native code never calls a
            // collected callback.
            System.GC.KeepAlive(callback);
            return locations;
        }
    }
}
