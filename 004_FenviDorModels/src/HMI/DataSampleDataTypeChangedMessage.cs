/*
 * Plain message payload with a data sample id, a channel number, a DataType and a channel address,
 * all with public get and set and no logic of its own.
 */
using FenviDor.Hmi;

namespace FenviDor.Models.HMI
{
	public class DataSampleDataTypeChangedMessage
	{
		public System.Guid DataSampleId
		{
			get; set;
		}

		public int ChannelId
		{
			get; set;
		}

		public DataType DataType
		{
			get; set;
		}

		public string ChannelAddress { get; set; }
	}
}
