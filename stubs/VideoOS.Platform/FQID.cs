// Stand-in for VideoOS.Platform.FQID: the identity of a server object (camera, playback controller, site).
using System;

namespace VideoOS.Platform
{
    public class FQID
    {
        public Guid ObjectId { get; set; } = Guid.NewGuid();

        public Guid Kind { get; set; }

        public FolderType FolderType { get; set; } = FolderType.No;

        public ServerId ServerId { get; set; } = new ServerId();
    }
}
