namespace FenviDor.GraphicsDesigner.MultiCopy
{
    using Csla;
    using System;
    using FenviDor.Model;

    /// <summary>
    /// 道址偏移集合类
    /// </summary>
    [Serializable]
    public class AddressShiftDescriptorCollection : ModelListBase<AddressShiftDescriptorCollection, AddressShiftDescriptor>
    {
        /// <summary>
        /// 构造器
        /// </summary>
        AddressShiftDescriptorCollection()
        { /* Require use of factory method */
        }

        /// <summary>
        /// 建立示例
        /// </summary>
        /// <returns></returns>
        public static AddressShiftDescriptorCollection CreateAsChild()
        {
            // CSLA's child data portal runs the private constructor, so this list is created as a
            // child object owned by its parent and is saved only through that parent.
            return DataPortal.CreateChild<AddressShiftDescriptorCollection>();
        }
    }
}
