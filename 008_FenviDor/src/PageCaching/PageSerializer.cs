/*
 * Concrete list serializer for PageEntry items; its constructor passes itself to
 * InitializeInstance.
 */
using Serialization;

namespace PageCaching
{
    internal partial class PageSerializer : SerializerBase<PageEntry>
    {
        public PageSerializer()
        {
            InitializeInstance(this);
        }
    }
}
