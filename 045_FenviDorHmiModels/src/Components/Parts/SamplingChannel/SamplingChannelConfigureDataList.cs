/*
 * Holds the ordered list of channel configurations, filled from a sequence of DTOs and saved back
 * item by item in the same order. Each DTO becomes a SamplingChannelConfigureData. Every
 * collection change is announced through the event aggregator when the list sits under a sampling
 * channel that has a sample id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Models.Common;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel
{
    [Serializable]
    public class SamplingChannelConfigureDataList : ReversableBusinessListBase<SamplingChannelConfigureDataList, SamplingChannelConfigureData>
    {
        #region Constructor

        public SamplingChannelConfigureDataList()
        {
        }
        /// <summary>
        /// Throws ArgumentNullException on a null sequence; an empty sequence yields an empty list.
        /// </summary>
        public SamplingChannelConfigureDataList([NotNull]IEnumerable<SamplingChannelConfigureDto> configureDtos)
        {
            if (configureDtos == null) throw new ArgumentNullException("configureDtos");

            using (SuppressReverse)
            {
                foreach (var i in configureDtos)
                {
                    Add(new SamplingChannelConfigureData(i));
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        ///  Saves to.
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public List<SamplingChannelConfigureDto> SaveTo()
        {
            // Returns a new list with one DTO per item in list order; an empty list gives an empty
            // result.
            return Items.Select(item => item.SaveTo()).ToList();
        }

        /// <summary>
        /// After the base handling, publishes a ChannelConfigureCollectionChangedMessage carrying
        /// the parent's sample id; if the parent is not a SamplingChannelData or its SampleId has
        /// no value, nothing is published.
        /// </summary>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            var sampleData = Parent as SamplingChannelData;
            if (sampleData != null)
            {
                if (sampleData.SampleId.HasValue)
                {
                    var channelConfigureCollectionChangedMsg = new ChannelConfigureCollectionChangedMessage()
                                                               {
                                                                   DataSampleId = sampleData.SampleId.Value,
                                                               };
                    EventAggregator.Publish(channelConfigureCollectionChangedMsg);
                }
            }
        }
        #endregion
    }
}
