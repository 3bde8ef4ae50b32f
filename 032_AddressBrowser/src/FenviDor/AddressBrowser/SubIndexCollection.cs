using System.Collections.ObjectModel;

namespace FenviDor.AddressBrowser
{
    /// <summary>
    /// The sub-index choices of the address browser's sub-address box (selected by position).
    /// </summary>
    public class SubIndexCollection : ObservableCollection<string>
    {
    }
}
