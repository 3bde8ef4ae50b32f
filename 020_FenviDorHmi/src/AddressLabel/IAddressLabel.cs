using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.AddressLabel
{

    /// <summary>
    /// old Semantic Address
    /// </summary>
    public interface IAddressLabel
    {
        /// <summary>
        /// Key of the label in the label service collection.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Never null, but not unique: two labels may share a name, so look labels up by Id.
        /// </summary>
        [NotNull]
        string Name { get; }// Name maybe repeat in diffirent condition, Like two Button Both have (ButtonControl1.P1 Label) , their Label Name is P1;
        /// <summary>
        /// Never null; the controller address the label stands for.
        /// </summary>
        [NotNull]
        IWritableAddress Address { get; }
        string Description { get; }
        bool IsMqttLabel { get; }
        string GroupName { get; }
        /// <summary>
        /// 标签的权限
        /// 权限的 位置 如下索引：0~7位
        /// </summary>
        int AccessRight { get; }//标签的权限
    }
}
