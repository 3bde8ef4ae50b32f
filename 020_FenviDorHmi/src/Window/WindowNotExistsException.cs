using System;
using System.Runtime.Serialization;

namespace FenviDor.Hmi.Window
{
    /// <summary>
    /// [异常]数据请求的窗口不存在
    /// </summary>
    [Serializable]
    public class WindowNotExistsException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WindowNotExistsException"/> class. 
        /// </summary>
        public WindowNotExistsException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowNotExistsException"/> class. 
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        public WindowNotExistsException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The window of the id is not there (the window services throw it with the id they looked up).
        /// </summary>
        public WindowNotExistsException(Guid windowId)
            : base("The window " + windowId + " does not exist.")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowNotExistsException"/> class. 
        /// </summary>
        /// <param name="message">
        /// The message.
        /// </param>
        /// <param name="inner">
        /// The inner.
        /// </param>
        public WindowNotExistsException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowNotExistsException"/> class.
        /// </summary> 
        protected WindowNotExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        } 
    }
}
