// Stand-in for VideoOS.Platform.Item: an object of the server's configuration (site, folder, camera).
using System.Collections.Generic;

namespace VideoOS.Platform
{
    public class Item
    {
        private readonly List<Item> children = new List<Item>();

        public string Name { get; set; } = string.Empty;

        public FQID FQID { get; set; } = new FQID();

        public HasChildren HasChildren => children.Count > 0 ? HasChildren.Yes : HasChildren.No;

        public List<Item> GetChildren() => new List<Item>(children);

        /// <summary>The items related to this one (a camera's microphones and speakers).</summary>
        public List<Item> GetRelated() => new List<Item>();
    }
}
