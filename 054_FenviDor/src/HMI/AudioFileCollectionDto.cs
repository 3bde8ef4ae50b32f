/*
 * Declares an empty data contract, so an instance carries no data.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    [DataContract(Name = "AudioFileCollection", Namespace = DataContractConstants.Namespace)]
    public class AudioFileCollectionDto
    {
    }
}
