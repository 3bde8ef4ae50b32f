using Torvoto.Annotations;
using FenviDor.Hmi.Components.Text;
using System.ComponentModel;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// 根据当前语言获取Text的对象
    /// </summary>
    public interface ICurrentText : INotifyPropertyChanged
    {
        /// <summary>
        /// 根据当前语言Id选取或添加的Text对象。可能为空
        /// </summary>
        [CanBeNull]
        IText Text { get; }
    }
}
