/*
 * Plain message payload carrying a data sample id, a channel number and a channel address string,
 * with no behavior of its own.
 */
using System;

namespace FenviDor.Models.HMI
{
	public class DataSampleChannelAddressChangedMessage
	{
		public Guid DataSampleId { get; set; }

		public int ChannelId { get; set; }

		public string ChannelAddress { get; set; }
	}
}
