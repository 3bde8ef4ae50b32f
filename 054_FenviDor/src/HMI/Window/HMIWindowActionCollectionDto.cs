/*
 * Data contract named HMIWindowActionCollection with no members, so it serializes with no child
 * elements.
 */
using System.Runtime.Serialization;

namespace FenviDor.HMI.Window
{
    [DataContract(Name = "HMIWindowActionCollection", Namespace = "http://schemas.vendor.example/fs/model/1")]
    public class HMIWindowActionCollectionDto
    {
    }
}
