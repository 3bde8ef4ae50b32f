using Torvoto.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace FenviDor.Components.Text
{
    /// <summary>
    /// 有效的Text容器
    /// </summary>
    public interface IEffectiveWritableTextsContainer : INotifyPropertyChanged
    {
        /// <summary>
        /// 获取有效的Text集合（长度总为2）
        /// </summary>
        [NotNull]
        IEnumerable<IWritableText> EffectiveTexts { get; }

        /// <summary>
        /// Texts数量发生变化时触发。
        /// </summary>
        /// <remarks>
        /// <para>
        /// 变化情况如下：
        /// </para>
        /// <para>
        /// 减少一种时：删除不需要的，保留对应版本的；
        /// </para>
        /// <para>
        /// 增加一种时：新增一种新版文本。
        /// </para>
        /// </remarks>
        event EventHandler EffectiveTextsChanged;

        /// <summary>
        /// 更新Texts
        /// </summary>
        void RefreshTexts();
    }
}
