/*
 * Declares a data contract named WatchAddressItemCollection that has no members.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "WatchAddressItemCollection", Namespace = DataContractConstants.Namespace)]
    public class WatchAddressItemCollectionDto
    {
    }
}
