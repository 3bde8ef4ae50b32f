/*
 * Message payload holding an optional data source id and a list of integers.
 */
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel.Message
{
    public class ChannelIsUseChangedMessage
    {
        public Guid? DataSourceId { get; set; }

        public List<int> IsUseCollection { get; set; }
    }
}
