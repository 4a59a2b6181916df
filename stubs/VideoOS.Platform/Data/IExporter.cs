// Stand-in for VideoOS.Platform.Data.IExporter: exports recordings of cameras to files.
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    public interface IExporter
    {
        string Path { get; set; }

        List<Item> CameraList { get; set; }

        List<Item> AudioList { get; set; }

        int Progress { get; }

        int LastError { get; }

        string LastErrorString { get; }

        void Init();

        bool StartExport(DateTime start, DateTime end);

        void EndExport();
    }
}
