using System.Runtime.Serialization;
using FenviDor.GraphicsDesign;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 创建一个图元的参数。
    /// </summary>
    [DataContract(Name = "GraphicsDashStyle", Namespace = DataContractConstants.Namespace)]
    public class GraphicsDashStyleDto:GraphicsDashStyleBaseDto
    {

    }
}
