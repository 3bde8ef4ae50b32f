/*
 * Message object that carries a channel item collection in its settable Channels property.
 */
using Torvoto.Obdetor.Commons.Collections;

namespace FenviDor.Components.Parts.DataBlockPart
{
    public class DataBlockChannelsChangedMessage
    {
        public DataBlockChannelItemInfoCollection Channels
        {
            get;
            set;
        }
    }
}
