// Stand-in for the export work shared by VideoOS.Platform.Data's exporters. With no server reachable
// no export starts: StartExport fails and reports why.
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    public abstract class Exporter : IExporter
    {
        public string Path { get; set; }

        public string Filename { get; set; }

        public List<Item> CameraList { get; set; } = new List<Item>();

        public List<Item> AudioList { get; set; } = new List<Item>();

        public int Progress { get; private set; }

        public int LastError { get; private set; }

        public string LastErrorString { get; private set; } = string.Empty;

        public void Init()
        {
            Progress = 0;
            LastError = 0;
            LastErrorString = string.Empty;
        }

        public bool StartExport(DateTime start, DateTime end)
        {
            LastError = 1;
            LastErrorString = "No recording server can be reached";
            return false;
        }

        public void EndExport()
        {
        }
    }
}
