/*
 * Pairs a referencing object with the name of the property that holds the reference; neither value
 * is checked for null.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Reference;

namespace FenviDor.Reference
{
    public class ReferenceInfo
    {
        public ReferenceInfo(object reference, string propertyName)
        {
            PropertyName = propertyName;
            Reference = reference;
        }

        public object Reference { get; private set; }

        public string PropertyName { get; private set; }
    }
}
