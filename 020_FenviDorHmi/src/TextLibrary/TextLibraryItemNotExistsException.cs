using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace FenviDor.Hmi.TextLibrary
{
    /// <summary>
    /// 字库文本未找到异常
    /// </summary>
    [Serializable]
    public class TextLibraryItemNotExistsException : Exception
    {
        /// <summary>
        /// 字库文本Id
        /// </summary>
        public Guid ItemId { get; private set; }

        /// <summary>
        /// 初始化<see cref="TextLibraryItemNotExistsException"/>类的新实例
        /// </summary>
        public TextLibraryItemNotExistsException()
        {
        }

        /// <summary>
        /// 初始化<see cref="TextLibraryItemNotExistsException"/>类的新实例
        /// </summary>
        /// <param name="message">异常信息</param>
        public TextLibraryItemNotExistsException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// 初始化<see cref="TextLibraryItemNotExistsException"/>类的新实例
        /// </summary>
        /// <param name="itemId">字库文本Id</param>
        public TextLibraryItemNotExistsException(Guid itemId)
            : base("Can not find the text library item of id:" + itemId)
        {
            ItemId = itemId;
        }

        /// <summary>
        /// 初始化<see cref="TextLibraryItemNotExistsException"/>类的新实例
        /// </summary>
        /// <param name="message">异常信息</param>
        /// <param name="inner">内部异常信息</param>
        public TextLibraryItemNotExistsException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// 反序列化构造函数
        /// </summary>
        /// <param name="info">序列化信息对象</param>
        /// <param name="context">流环境</param>
        /// <exception cref="ArgumentNullException">参数为null抛出异常</exception>
        protected TextLibraryItemNotExistsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // The key must match the one written in GetObjectData. SerializationInfo.GetValue
            // throws SerializationException when the name is missing.
            ItemId = (Guid)info.GetValue("ItemId", typeof(Guid));
        }

        /// <summary>
        /// allows an Exception to specify a SerializationInfo
        /// object that is populated with data about the
        /// exception being serialized. This method is an
        /// implementation of <see cref="ISerializable" />.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Streaming context.</param>
        /// <exception cref="ArgumentNullException">info is null.</exception>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // The base call stores the message, the inner exception and the stack data. ItemId is
            // added after it, under the key the deserializing constructor reads.
            base.GetObjectData(info, context);
            // Only the item-id constructor and deserialization assign ItemId; an instance built
            // through the other constructors carries Guid.Empty here.
            info.AddValue("ItemId", ItemId);
        }
    }
}
