using System.Collections.ObjectModel;
using FenviDor.Models.HMI;

namespace FenviDor.AddressBrowser
{
    /// <summary>
    /// The address browser's address list (made empty when a project loads).
    /// </summary>
    public class AddressCollection : ObservableCollection<AddressInfo>
    {
    }
}
