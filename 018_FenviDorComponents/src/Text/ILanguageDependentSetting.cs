using System.ComponentModel;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// 与语言相关的设置基接口
    /// </summary>
    public interface ILanguageDependentSetting : INotifyPropertyChanged
    {
        /// <summary>
        /// 是否要将Text的Content值与语言无关
        /// </summary>
        bool IsLanguageIndependent { get; }
    }
}
