/*
 * Message payload with an optional data source id, a selected index and a line-mark flag.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel.Message
{
    public class ChannelSelectedIndexChangedMessage
    {
        public Guid? DataSourceId { get; set; }
        public int SelectedIndex { get; set; }
        public bool IsLineMarkDefault { get; set; }
    }
}
