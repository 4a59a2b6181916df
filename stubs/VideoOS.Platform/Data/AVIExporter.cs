// Stand-in for VideoOS.Platform.Data.AVIExporter: export to an AVI file.
namespace VideoOS.Platform.Data
{
    public class AVIExporter : Exporter
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public string Codec { get; set; }
    }
}
