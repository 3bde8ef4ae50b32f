/*
 * Carries the Guid of a data sample as a message payload.
 */
using System;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
    public class ChannelConfigureCollectionChangedMessage
    {
        public Guid DataSampleId { get; set; }
    }
}
