/*
 * Declares an empty data contract that defines only its contract name and namespace.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "AddressLabelCollection", Namespace = DataContractConstants.Namespace)]
    public class AddressLabelCollectionDto
    {
    }
}
