using FenviDor.Hmi.Components;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 可更新的组件.
    /// </summary>
    public interface IUpdatableComponent : IGraphic, IComponent
    {
        /// <summary>
        /// 根据componentid更新组件内容.
        /// </summary>
        /// <param name="id">
        /// 组件id.
        /// </param>
        void SetComponentId(int id);

        /// <summary>
        /// 更新组件显示名.
        /// </summary>
        void UpdateDisplayName();

        /// <summary>
        /// 立刻更新组件显示名.
        /// </summary>
        void UpdateDisplayNameImmediately();
    }
}
