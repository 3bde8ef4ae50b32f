using System;
using System.Runtime.Serialization;

namespace FenviDor.Hmi.Models.Text
{
    /// <summary>当<see cref="ITextReplacer"/>执行替换操作之前或之后出现错误时抛出的异常。</summary>
    [Serializable]
    public class TextReplacementException : Exception
    {
        /// <summary>
        /// 初始化<see cref="TextReplacementException"/>类的新实例。
        /// </summary>
        public TextReplacementException()
        {
        }

        /// <summary>
        /// 初始化<see cref="TextReplacementException"/>类的新实例。
        /// </summary>
        /// <param name="message">描述替换操作失败原因的消息。</param>
        public TextReplacementException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 初始化<see cref="TextReplacementException"/>类的新实例。
        /// </summary>
        /// <param name="message">描述替换操作失败原因的消息。</param>
        /// <param name="inner">导致替换操作失败的原始异常。</param>
        public TextReplacementException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// 初始化<see cref="TextReplacementException"/>类的新实例。
        /// </summary>
        /// <param name="info"><see cref="SerializationInfo"/> 包含序列化对象的数据。</param>
        /// <param name="context"><see cref="StreamingContext"/> 包含序列化对象的上下文信息。</param>
        protected TextReplacementException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
