using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Components.Parts.QRCodePart
{
    /// <summary>
    /// 条码元件模型接口
    /// </summary>
    public interface IQRCodeModel : IComponentModel, IGraphicModel, IHasComment
    {
        /// <summary>
        /// 条码数据模型
        /// </summary>
        /// <value>条码数据模型</value>
        [NotNull]
        IQRCodeNormalModel NormalInfo { get; }

        /// <summary>
        /// 显示设置模型
        /// </summary>
        /// <value>显示设置模型</value>
        [NotNull]
        IDisplaySettingsWithConditionModel DisplaySettings { get; }

        /// <summary>
        /// 动态图形模型
        /// </summary>
        /// <value>动态图形模型</value>
        [NotNull]
        IDynamicGraphModel DynamicGraphInfo { get; }
    }
}
