/*
 * Pairs an extra clipboard value with the Type it is filed under, so the value can later be looked
 * up by that type. Both properties are set only in the constructor, which rejects null for either,
 * and have private setters.
 */
using System;

namespace FenviDor.GraphicsDesign.GraphicsClipboard
{
    /// <summary>
    /// 添加到剪贴板中的额外信息。该类型天生支持XAML序列化。
    /// </summary>
    public sealed class AdditionalData
    {
        /// <summary>
        /// 额外信息的类型。
        /// </summary>
        public Type DataType { get; private set; }

        /// <summary>
        /// 额外信息的实际数据。
        /// </summary>
        public object Data { get; private set; }


        /// <summary>
        /// 构造AdditionData实例。
        /// </summary>
        /// <param name="additionalDataType">额外信息的类型。</param>
        /// <param name="additionalData">额外信息的实际数据。</param>
        public AdditionalData(Type additionalDataType, object additionalData)
        {
            if (additionalDataType == null)
            {
                throw new ArgumentNullException("additionalDataType");
            }

            if (additionalData == null)
            {
                throw new ArgumentNullException("additionalData");
            }

            // DataType comes from the caller, not from Data.GetType(), so a value can be filed
            // under a base or interface type; the extension methods pass typeof(T) here.
            DataType = additionalDataType;
            Data = additionalData;
        }
    }
}
