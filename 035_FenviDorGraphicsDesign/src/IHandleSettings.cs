using Torvoto.Annotations;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 设置对话框预处理和后处理.
    /// </summary>
    public interface IHandleSettings
    {
        /// <summary>
        /// 打开设置对话框前预处理.
        /// </summary>
        /// <param name="designItem">
        /// 选中的设计项.
        /// </param>
        void BeforeSettings([NotNull] DesignItem designItem);

        /// <summary>
        /// 打开设置对话框后处理.
        /// </summary>
        /// <param name="designItem">
        /// 选中的设计项.
        /// </param>
        /// <param name="isSetted">
        /// 对话框是否进行设置.
        /// </param>
        void AfterSettings([NotNull] DesignItem designItem, bool isSetted);
    }
}
