// Stand-in for DevExpress WPF (DevExpress.Xpf.Core.ObservableCollectionCore<T>): an observable collection.
using System.Collections.ObjectModel;

namespace DevExpress.Xpf.Core
{
    public class ObservableCollectionCore<T> : ObservableCollection<T>
    {
    }
}
