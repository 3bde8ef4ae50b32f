
namespace FenviDor.Hmi.Descriptor
{
    /// <summary>
    /// 属性描述器.
    /// </summary>
    public interface IPropertyDescriptor<T>
    {
        /// <summary>
        /// The owner.
        /// </summary>
        object Owner { get; }

        /// <summary>
        /// Name of the property.
        /// </summary>
        string PropertyName { get; }

        /// <summary>
        /// 获取属性值.
        /// </summary>
        T GetValue();

        /// <summary>
        /// 设置属性值.
        /// </summary>
        /// <param name="value">The value.</param>
        void SetValue(T value);
    }
}
