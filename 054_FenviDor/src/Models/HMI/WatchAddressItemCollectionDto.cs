using System.Runtime.Serialization;
using FenviDor.Tools;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// Empty contract kept so the data contract name stays registered.
    /// </summary>
    [DataContract(Name = "WatchAddressItemCollection", Namespace = DataContractConstants.Namespace)]
    public class WatchAddressItemCollectionDto
    {
    }
}
