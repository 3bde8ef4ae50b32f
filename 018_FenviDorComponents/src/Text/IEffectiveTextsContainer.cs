using System.ComponentModel;
using ContinuousLinq;
using Torvoto.Annotations;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// 有效的Text容器
    /// </summary>
    public interface IEffectiveTextsContainer : INotifyPropertyChanged
    {
        /// <summary>
        /// 获取有效的Text集合（长度总为2，若有空的Text，此属性存在null）
        /// </summary>
        [NotNull]
        ReadOnlyContinuousCollection<IText> EffectiveTexts { get; }
    }
}
