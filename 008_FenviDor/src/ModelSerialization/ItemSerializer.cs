/*
 * Reuses the generic object serializer for ChannelBinding values and adds no members of its own.
 */
namespace ModelSerialization
{
    internal class ItemSerializer : ObjectSerializer<ChannelBindingModels.ChannelBinding>
    {
    }
}
