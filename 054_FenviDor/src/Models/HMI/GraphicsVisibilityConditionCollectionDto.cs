/*
 * Empty data contract for a visibility condition collection; it fixes a contract name and
 * namespace but declares no members.
 */
using System.Runtime.Serialization;

namespace FenviDor.Models.HMI
{
    [DataContract(Name = "GraphicsVisibilityConditionCollection", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class GraphicsVisibilityConditionCollectionDto
    {
    }
}
