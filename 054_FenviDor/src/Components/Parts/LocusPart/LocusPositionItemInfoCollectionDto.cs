/*
 * A data contract with no members, so an instance serializes as an empty element under its
 * contract name.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.LocusPart
{
    [DataContract(Name = "LocusPositionItemInfoCollection", Namespace = "http://schemas.torvoto.example/fs/model/1")]
    public class LocusPositionItemInfoCollectionDto
    {
    }
}
