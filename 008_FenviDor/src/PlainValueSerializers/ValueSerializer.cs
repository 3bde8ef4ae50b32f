/*
 * Applies the generic value serializer base to the Value type and adds no members of its own.
 */
namespace PlainValueSerializers
{
    internal class ValueSerializer : ValueSerializerBase<Value>
    {
    }
}
