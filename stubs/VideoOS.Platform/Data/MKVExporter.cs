// Stand-in for VideoOS.Platform.Data.MKVExporter: export to an MKV file.
namespace VideoOS.Platform.Data
{
    public class MKVExporter : Exporter
    {
    }
}
