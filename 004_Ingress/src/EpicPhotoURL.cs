/*
 * Holds one photo entry from the camera photo list reply.
 */
namespace Ingress {
    public class EpicPhotoURL {
        public string photo { get; set; }
    }
}
