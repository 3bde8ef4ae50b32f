/*
 * Declares an empty data contract named StaticTextContentInfoCollection, with no members.
 */
using System.Runtime.Serialization;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "StaticTextContentInfoCollection", Namespace = DataContractConstants.Namespace)]
    public class StaticTextContentInfoCollectionDto
    {
    }
}
