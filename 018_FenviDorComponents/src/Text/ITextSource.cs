using Torvoto.Annotations;
using System.ComponentModel;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// 文本源接口
    /// </summary>
    public interface ITextSource : INotifyPropertyChanged
    {
        /// <summary>
        /// 文本
        /// </summary>
        [CanBeNull]
        string Text { get; }
    }
}
