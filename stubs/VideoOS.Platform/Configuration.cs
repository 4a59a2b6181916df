// Stand-in for VideoOS.Platform.Configuration: the configuration of the logged-in servers; with no
// server reachable it holds no items.
using System.Collections.Generic;

namespace VideoOS.Platform
{
    public class Configuration
    {
        public static Configuration Instance { get; } = new Configuration();

        public List<Item> GetItems() => new List<Item>();
    }
}
