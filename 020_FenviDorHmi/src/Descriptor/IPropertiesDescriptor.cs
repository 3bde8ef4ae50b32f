using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.Device;

namespace FenviDor.Hmi.Descriptor
{
    /// <summary>
    /// 属性描述器.
    /// </summary>
    public interface IPropertiesDescriptor<T>
    {
        /// <summary>
        /// 获取属性名称.
        /// </summary>
        IEnumerable<IPropertyDescriptor<T>> GetProperties();
        /// <summary>
        /// 获取有效属性.
        /// </summary>
        IEnumerable<IPropertyDescriptor<T>> GetEffectiveProperties();
    }
}
