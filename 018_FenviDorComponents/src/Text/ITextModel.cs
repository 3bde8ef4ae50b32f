using FenviDor.Hmi.Components.Text;
using Csla;
using ContinuousLinq;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;
using System.ComponentModel;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// 文本模型持久化类型（针对单分辨率）
    /// </summary>
    public interface ITextModel : INotifyPropertyChanged, IReadonlyTextModel, IReadonlyTextPosition, IWritableTextPosition
    {
        /// <summary>
        /// 获取或设置是否使用项目的位置特性
        /// </summary>
        bool UsePositionSettingsOfItem { get; set; }

        /// <summary>
        /// 获取子项集合
        /// </summary>
        [NotNull]
        ReadOnlyContinuousCollection<ITextModelItem> Items { get; }

        /// <summary>
        /// 添加项目
        /// </summary>
        /// <param name="languageConfig">语言设置</param>
        /// <returns>添加的项目</returns>
        [NotNull]
        ITextModelItem AddItem([NotNull] ILanguageConfigItem languageConfig);

        /// <summary>
        /// 尝试获取项目
        /// </summary>
        /// <param name="languageId">语言Id</param>
        /// <returns>项目。如果指定的语言项目不存在则返回空</returns>
        [CanBeNull]
        ITextModelItem TryGetTextModelItem(int languageId);
    }

}
