using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Reference;

namespace FenviDor.Hmi.Descriptor
{
    /// <summary>
    /// Gives the property describer of each kind of reference (addresses, libraries), so that
    /// pasting or importing graphics can find and reset the values that refer to the project.
    /// </summary>
    public abstract class PropertiesDescriptorProviderFactory
    {
        /// <summary>
        /// The describer of the kind, an IPropertiesDescriptorProvider of the kind's value type.
        /// </summary>
        public abstract object GetProvider(ReferenceType referenceType);

        public IPropertiesDescriptorProvider<IAddressInfo> AddressProvider
        {
            get { return (IPropertiesDescriptorProvider<IAddressInfo>)GetProvider(ReferenceTypes.Address); }
        }

        public IPropertiesDescriptorProvider<INewAddress> NewAddressProvider
        {
            get { return (IPropertiesDescriptorProvider<INewAddress>)GetProvider(ReferenceTypes.NewAddress); }
        }

        public IPropertiesDescriptorProvider<Guid> AudioLibraryProvider
        {
            get { return (IPropertiesDescriptorProvider<Guid>)GetProvider(ReferenceTypes.AudioLib); }
        }

        public IPropertiesDescriptorProvider<Guid> DataSampleProvider
        {
            get { return (IPropertiesDescriptorProvider<Guid>)GetProvider(ReferenceTypes.DataSample); }
        }

        public IPropertiesDescriptorProvider<Guid> MacroProvider
        {
            get { return (IPropertiesDescriptorProvider<Guid>)GetProvider(ReferenceTypes.MacroLib); }
        }

        public IPropertiesDescriptorProvider<Guid> TextLibraryProvider
        {
            get { return (IPropertiesDescriptorProvider<Guid>)GetProvider(ReferenceTypes.TextLib); }
        }

        public IPropertiesDescriptorProvider<Guid> GraphLibraryProvider
        {
            get { return (IPropertiesDescriptorProvider<Guid>)GetProvider(ReferenceTypes.GraphicsLib); }
        }
    }
}
