using FenviDor.Hmi.Components;

namespace FenviDor.Hmi.Models.Components
{
    /// <summary>
    /// 表示组图模型: a group of graphics with its component number and display names.
    /// </summary>
    public interface IGroupGraphicModel : IGraphicContainerModel
    {
        /// <summary>获取组件编号。</summary>
        int ComponentId { get; }

        /// <summary>获取显示名称。</summary>
        string DisplayName { get; }

        /// <summary>获取带有组件编号的构件类名。</summary>
        string ComponentNameWithId { get; }
    }
}
