/*
 * Exposes all language configuration items held as clipboard addition data as a single read-only
 * sequence.
 */
using System.Collections;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.GraphicsDesign.GraphicsClipboard.Addition
{
    /// <summary>
    /// 语言配置<see cref="ILanguageConfigItem"/>附加数据的接口.
    /// </summary>
    public interface ILanguageConfigurationAddition
    {
        /// <summary>
        /// 获取全部的<see cref="ILanguageConfigItem"/>数据.
        /// </summary>
        [NotNull]
        IEnumerable<ILanguageConfigItem> Configurations
        {
            // NotNull: callers enumerate without a null check, so no items means an empty
            // sequence.
            get;
        }
    }
}
