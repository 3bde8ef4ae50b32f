/*
 * Declares an empty serialized contract named ComponentCollection that carries no data members.
 */
using System.Runtime.Serialization;

namespace FenviDor.ComponentLibrary
{
    [DataContract(Name = "ComponentCollection", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class ComponentCollectionDto
    {
    }
}
