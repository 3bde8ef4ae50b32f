using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesign;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 刻度图元样式。
    /// </summary>
    [DataContract(Name = "ScaleGraphicsDashStyle", Namespace = DataContractConstants.Namespace)]
    public class ScaleGraphicsDashStyleDto : GraphicsDashStyleBaseDto
    {

    }
}
