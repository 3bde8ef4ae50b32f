/*
 * Abstract container contract adding no members, registered as a known type on both base
 * contracts.
 */
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesign
{
    [DataContract(Name = "RootGraphicsContainerBase", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public abstract class RootGraphicsContainerBaseDto : GraphicsContainerBaseDto
    {
    }
}
