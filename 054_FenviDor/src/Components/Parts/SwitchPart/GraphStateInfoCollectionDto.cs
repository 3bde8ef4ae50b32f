/*
 * Empty data contract for a graph state collection; it carries no serialized members.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.SwitchPart
{
    [DataContract(Name = "GraphStateInfoCollection", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class GraphStateInfoCollectionDto
    {
    }
}
