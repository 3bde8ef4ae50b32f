using System;
using System.Runtime.Serialization;

namespace FenviDor.GraphicsDesign.GraphicsClipboard
{
    /// <summary>
    /// GraphicsClipboard的异常类。
    /// </summary>
    [Serializable]
    public class GraphicsClipboardException : Exception
    {
        /// <summary>
        /// 构造GraphicsClipboardException实例，使用默认的错误信息。
        /// </summary>
        public GraphicsClipboardException()
            : base()
        {

        }

        /// <summary>
        /// 构造GraphicsClipboardException实例。
        /// </summary>
        /// <param name="message">错误信息。</param>
        public GraphicsClipboardException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// 构造GraphicsClipboardException实例。
        /// </summary>
        /// <param name="message">错误信息。</param>
        /// <param name="inner">內部导致异常的Exception。</param>
        public GraphicsClipboardException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// 构造GraphicsClipboardException实例。
        /// </summary>
        protected GraphicsClipboardException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
