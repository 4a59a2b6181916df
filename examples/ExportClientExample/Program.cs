/*
 * Creates a database export client, applies three settings, calls Cancel, prints its error code
 * and progress, and then prints one AVI exporter error code.
 */
using System;
using VideoOS.DBExporterClient;

internal static class Program
{
    private static void Main()
    {
        // The using block disposes the client when it ends, even if a call inside throws.
        using (var client = new DBExportClient())
        {
            client.SetBestEffortMode(true);
            client.SetCreateConfigFiles(false);
            client.SetUseDeviceNameInPath(true);
            client.Cancel();
            Console.WriteLine($"DB export: {client.GetErrorCode()}, progress {client.QueryProgress()}%");
        }
        Console.WriteLine($"AVI export: {VideoOS.AVIExporterClient.ErrorCode.EXPORT_CANCELLED}");
    }
}
