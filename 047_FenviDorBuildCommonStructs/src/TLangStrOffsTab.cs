/*
 * Specialises the generic offset table for language strings. The base class drives the reading,
 * and these overrides only supply the display type name and a fresh TLangStr for each entry.
 */
namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 相对偏移量 语种表的相对偏移量,_lang,相对与前面的偏移，公式为：偏移量[i] = _lang + _lang[i]
    /// 语种表的相对偏移量暂时设定为Uint32
    /// </summary>
    internal class TLangStrOffsTab : ObjectOffsetTab<TLangStr>
    {
        /// <summary>
        /// 返回类型名
        /// </summary>
        protected override string GetTypeName()
        {
            return "->TLangStr";
        }

        /// <summary>
        /// 创建结构
        /// </summary>
        protected override TLangStr CreateObject()
        {
            return new TLangStr();
        }
    }
}
