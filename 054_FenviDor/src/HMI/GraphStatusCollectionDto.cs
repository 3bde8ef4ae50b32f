/*
 * Empty DataContract type named GraphStatusCollection; having no members, it serializes without
 * content.
 */
using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicAdapters;

namespace FenviDor.HMI
{
    [DataContract(Name = "GraphStatusCollection", Namespace = DataContractConstants.Namespace)]
    public class GraphStatusCollectionDto
    {
    }
}
