// Stand-in for DevExpress reporting: the WPF stand-in's printable-control link fills a printing system's document.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DevExpress.Xpf")]
