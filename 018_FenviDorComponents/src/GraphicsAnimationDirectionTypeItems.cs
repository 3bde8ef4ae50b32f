/*
 * Read-only lookup list that pairs each animation direction value with a localized display string,
 * for use as a choice list.
 */
using Torvoto.Annotations;
using FenviDor.Services.Fs;
using Csla;

namespace FenviDor.Components
{
    public class GraphicsAnimationDirectionTypeItems : NameValueListBase<Hmi.Components.GraphicsAnimationDirectionType, string>
    {
        public static GraphicsAnimationDirectionTypeItems Fetch()
        {
            // Each call goes through the data portal, which runs DataPortal_Fetch and builds a new
            // list.
            return DataPortal.Fetch<GraphicsAnimationDirectionTypeItems>();
        }

        [UsedImplicitly]
        private void DataPortal_Fetch()
        {
            // Four entries in fixed order, starting with left to right. Their display text comes
            // from resource keys resolved by StringParser.Parse when the list is fetched.
            Items.Add(new NameValuePair(Hmi.Components.GraphicsAnimationDirectionType.LeftToRight, StringParser.Parse("${res:FenviDor.Components.GraphicsAnimationDirectionTypeItems.LeftToRight}")));
            Items.Add(new NameValuePair(Hmi.Components.GraphicsAnimationDirectionType.RightToLeft, StringParser.Parse("${res:FenviDor.Components.GraphicsAnimationDirectionTypeItems.RightToLeft}")));
            Items.Add(new NameValuePair(Hmi.Components.GraphicsAnimationDirectionType.TopToBottom, StringParser.Parse("${res:FenviDor.Components.GraphicsAnimationDirectionTypeItems.TopToBottom}")));
            Items.Add(new NameValuePair(Hmi.Components.GraphicsAnimationDirectionType.BottomToTop, StringParser.Parse("${res:FenviDor.Components.GraphicsAnimationDirectionTypeItems.BottomToTop}")));
        }
    }
}
