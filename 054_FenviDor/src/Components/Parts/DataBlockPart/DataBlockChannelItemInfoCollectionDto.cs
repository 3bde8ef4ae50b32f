/*
 * Declares a data contract with no data members, so an instance serializes as an empty element
 * under its contract name.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.DataBlockPart
{
    [DataContract(Name = "DataBlockChannelItemInfoCollection", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class DataBlockChannelItemInfoCollectionDto
    {
    }
}
