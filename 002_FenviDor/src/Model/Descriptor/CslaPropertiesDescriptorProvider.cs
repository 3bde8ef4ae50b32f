/*
 * Stores one non-null ReferenceType and, for each object given to GetDescriptor, returns a new
 * CslaPropertiesDescriptor bound to that object and type. A null data argument makes that
 * constructor throw ArgumentNullException.
 */
using System;
using FenviDor.Hmi.Descriptor;
using FenviDor.Hmi.Reference;

namespace FenviDor.Model.Descriptor
{
    public class CslaPropertiesDescriptorProvider<T> : IPropertiesDescriptorProvider<T>
    {
        private readonly ReferenceType _referenceType;

        public CslaPropertiesDescriptorProvider(ReferenceType referenceType)
        {
            if (referenceType == null) throw new ArgumentNullException("referenceType");

            _referenceType = referenceType;
        }

        public IPropertiesDescriptor<T> GetDescriptor(object data)
        {
            return new CslaPropertiesDescriptor<T>(data, _referenceType);
        }
    }
}
