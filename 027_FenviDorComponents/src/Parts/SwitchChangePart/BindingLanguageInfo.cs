/*
 * Pairs a language-pack entity name with its LanguageInfo, and keeps one static state-info id that
 * any code in the process can read or overwrite.
 */
using FenviDor.HMI;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    public class BindingLanguageInfo
    {
        /// <summary>
        /// 多语言语言包实体名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 语言信息
        /// </summary>
        public LanguageInfo LanguageInfo { get; set; }
    }

    public class StateInfoChangeHelper
    {
        public static int CurrentStateInfoId { get; set; }
    }
}
