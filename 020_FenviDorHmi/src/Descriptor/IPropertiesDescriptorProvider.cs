/*
 * Supplies the property descriptor for a given data object.
 */
namespace FenviDor.Hmi.Descriptor
{
    /// <summary>
    /// 属性描述器提供者.
    /// </summary>
    public interface IPropertiesDescriptorProvider<T>
    {
        IPropertiesDescriptor<T> GetDescriptor(object data);
    }
}
