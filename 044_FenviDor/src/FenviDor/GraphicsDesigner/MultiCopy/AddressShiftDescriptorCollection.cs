using FenviDor.Model;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    ///     Represents a collection of <see cref="AddressShiftDescriptor" /> instances.
    /// </summary>
    [System.Serializable]
    public class AddressShiftDescriptorCollection : ModelListBase<AddressShiftDescriptorCollection,AddressShiftDescriptor>
    {
        /// <summary>
        /// Private so callers must use CreateAsChild; the data portal needs this parameterless
        /// constructor.
        /// </summary>
        private AddressShiftDescriptorCollection()
        { }

        /// <summary>
        /// Creates the as child.
        /// </summary>
        public static AddressShiftDescriptorCollection CreateAsChild()
        {
            // Created as a child, so it is saved through its parent object.
            return Csla.DataPortal.CreateChild<AddressShiftDescriptorCollection>();
        }
    }
}
