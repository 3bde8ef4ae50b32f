/*
 * A data contract with no data members, so writing an instance produces only an empty element
 * named by the contract.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DataTransmissionPart
{

    [DataContract(Name = "DataTransmissionItemInfoCollection", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class DataTransmissionItemInfoCollectionDto
    {
    }
}
