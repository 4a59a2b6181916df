/*
 * Holds settable properties describing one restore file: its year, path, name, format, selection
 * flag and main-file flag.
 */
namespace Ingress.systemsetting
{
    public class RestoreFile
    {
        public int Year { get; set; }
        public string FullPath { get; set; }
        public string FileName { get; set; }
        public string FileFormat { get; set; }
        public bool IsSelected { get; set; }
        public bool IsMainFile { get; set; }
    }
}
