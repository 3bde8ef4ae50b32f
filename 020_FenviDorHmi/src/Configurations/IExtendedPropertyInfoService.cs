namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// 扩展属性服务.
    /// </summary>
    public interface IExtendedPropertyInfoService
    {
        /// <summary>
        /// 获取窗口切换动画效果.
        /// </summary>
        bool GetIsDefaultHorizontalSlide();
        /// <summary>
        /// 获取窗口缓入效果开启状态.
        /// </summary>
        bool GetIsDefaultSlowIn();
        /// <summary>
        /// 获取窗口缓出效果开启状态.
        /// </summary>
        bool GetIsDefaultSlowOut();
    }
}
