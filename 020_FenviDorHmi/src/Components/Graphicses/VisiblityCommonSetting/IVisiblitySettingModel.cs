/*
 * Pairs a visibility type with visibility condition details, for components shown in the scroll,
 * normal or storage area.
 */
namespace FenviDor.Hmi.Components.Graphicses.VisiblityCommonSetting
{
    using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;

    /// <summary>
    ///     定义显示在不同位置（滚动区，普通区，存储区）的组件的公共显示条件的接口。
    /// </summary>
    public interface IVisiblitySettingModel
    {
        VisibilityType VisibilityType { get; }

        IGraphicsVisibilityModel VisibilityInfo { get; }
    }
}
