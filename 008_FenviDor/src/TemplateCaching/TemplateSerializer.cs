/*
 * Concrete list serializer for TemplateEntry items; its constructor passes itself to
 * InitializeInstance.
 */
using Serialization;

namespace TemplateCaching
{
    internal partial class TemplateSerializer : SerializerBase<TemplateEntry>
    {
        public TemplateSerializer()
        {
            InitializeInstance(this);
        }
    }
}
