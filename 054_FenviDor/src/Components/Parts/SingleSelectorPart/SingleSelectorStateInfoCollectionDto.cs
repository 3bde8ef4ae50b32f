#region Using Directives

using System.Runtime.Serialization;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

#endregion

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary>
    /// 状态字集合
    /// </summary>
    [DataContract(Name = Consts.FSSchema.SingleSelectorStateInfoCollection, Namespace = DataContractConstants.Namespace)]
    public class SingleSelectorStateInfoCollectionDto
    {
    }
}
