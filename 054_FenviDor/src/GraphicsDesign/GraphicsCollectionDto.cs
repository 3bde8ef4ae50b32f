/*
 * Declares an empty contract named GraphicsCollection with no serialized members.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesign
{
    [DataContract(Name = "GraphicsCollection", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class GraphicsCollectionDto
    {
    }
}
