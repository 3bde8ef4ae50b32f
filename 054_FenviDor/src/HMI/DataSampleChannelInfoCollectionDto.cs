/*
 * Declares an empty data contract, so an instance carries no data at all.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "DataSampleChannelInfoCollection", Namespace = DataContractConstants.Namespace)]
    public class DataSampleChannelInfoCollectionDto
    {
    }
}
