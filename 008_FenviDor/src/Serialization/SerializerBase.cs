/*
 * Adds no members to ListSerializer; PageSerializer and TemplateSerializer derive from it.
 */
using ListSerializers;

namespace Serialization
{
    internal abstract class SerializerBase<T> : ListSerializer<T>
        where T : RecordBase
    {
    }
}
