using System.Windows.Controls;
using Annotations = Torvoto.Annotations;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    ///     位状态属性页(控件暴露接口）
    /// </summary>
    public interface ITagPropertyViewNew
    {
        /// <summary>
        ///     标签的名称
        /// </summary>
        [Annotations.NotNull]
        TextBox TextBox { get; }
    }
}
