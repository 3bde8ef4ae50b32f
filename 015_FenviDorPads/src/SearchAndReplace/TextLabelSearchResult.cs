/*
 * Holds one text label found by a search: the matched text, its optional language and state ids,
 * and the target, owner and property name that LocationService combines into a readable location.
 * Location and Content are computed on each read rather than stored.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Locating;

namespace FenviDor.Pads.SearchAndReplace
{
    /// <summary>
    /// 文本标签搜索结果
    /// </summary>
    public class TextLabelSearchResult : ISearchResult
    {
        /// <summary>
        /// 搜索范围类型
        /// </summary>
        public TextSearchScope Type { get; set; }

        /// <summary>
        /// 起始索引值
        /// </summary>
        public Int32 Index { get; private set; }

        /// <summary>
        /// 位置信息描述
        /// </summary>
        public String Location
        {
            // This is recomputed on each read, so it reflects the current values of the three
            // locating properties.
            get { return LocationService.GetCombinedLocationDescriptor(TargetForLocating, PropertyNameForLocating, OwnerForLocating).Location; }
        }

        /// <summary>
        /// 新的位置信息
        /// </summary>
        public Locating.Location NewLocation { get; private set; }

        /// <summary>
        /// 文本标签内容
        /// </summary>
        public String Content
        {
            get
            {
                // Content appends the ids in brackets after the text. For example, Text "Start"
                // with LanguageId 2 and StateId 1 gives "Start[语种2,状态1]", and with only StateId 1
                // it gives "Start[状态1]".
                var b = new System.Text.StringBuilder(Text);
                b.Append("[");
                
                if (LanguageId.HasValue)
                {
                    b.Append("语种"+LanguageId);
                }

                if (StateId.HasValue)
                {
                    if (LanguageId.HasValue)
                    {
                        // The comma is written only when a language part comes before the state
                        // part.
                        b.Append(",");
                    }

                    b.Append("状态" + StateId);
                }

                b.Append("]");

                // With neither id set, the builder holds Text followed by "[]". Removing the two
                // characters at Text.Length leaves only the text, so "Start[]" becomes "Start".
                if (!LanguageId.HasValue)
                {
                    if (!StateId.HasValue)
                    {
                        b.Remove(Text.Length, 2);
                    }
                }

                return b.ToString();
            }
        }

        /// <summary>
        /// 目标位置信息
        /// </summary>
        public Object TargetForLocating { get; set; }

        /// <summary>
        /// 目标宿主位置信息
        /// </summary>
        public Object OwnerForLocating { get; set; }

        /// <summary>
        /// 目标属性名称位置信息
        /// </summary>
        public String PropertyNameForLocating { get; set; }

        /// <summary>
        /// 状态Id
        /// </summary>
        public int? StateId { get; set; }

        /// <summary>
        /// 语种Id
        /// </summary>
        public int? LanguageId { get; set; }

        /// <summary>
        /// 文本
        /// </summary>
        public String Text { get; set; }

        /// <summary>
        /// Owner
        /// </summary>
        public object Owner { get; set; }

        /// <summary>
        /// PropertyName
        /// </summary>
        public string PropertyName { get; set; }
    }
}
