using System;

namespace FenviDor.HMI
{
    /// <summary>
    /// 语种配置项未找到异常
    /// </summary>
    [Serializable]
    public class LanguageConfigItemNotExistsException : Exception
    {
        /// <summary>
        /// 语种Id
        /// </summary>
        public int LanguageId { get; private set; }

        /// <summary>
        /// 初始化<see cref="LanguageConfigItemNotExistsException"/>类的新实例
        /// </summary>
        /// <param name="languageId">语种Id</param>
        public LanguageConfigItemNotExistsException(int languageId)
            : base("Can not find the language config item of id:" + languageId)
        {
            LanguageId = languageId;
        }
    }
}
