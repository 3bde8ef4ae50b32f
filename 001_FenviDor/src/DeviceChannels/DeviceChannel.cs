/*
 * Holds a channel's id, name, offset and scan time, which are set only by the constructor through
 * private setters and read back through public getters and the Name property.
 */
using dZn5rsNZOEshZrPAFc9;

namespace DeviceChannels
{
    internal class DeviceChannel : ChannelBase
	{
		private int _id;
		private string _name;
		private int _offset;
		private int _scanTime;

		public int GetSequence()
		{
			return this._id;
		}

		private void SetSequence(int value)
		{
			this._id = value;
		}

		public string Name {
			get { return this._name; }
			private set { this._name = value; }
		}

		public int GetRetryLimit()
		{
			return this._offset;
		}

		private void SetRetryLimit(int value)
		{
			this._offset = value;
		}

		public int GetBufferSize()
		{
			return this._scanTime;
		}

		private void SetBufferSize(int value)
		{
			this._scanTime = value;
		}

		/// <summary>
		/// Stores each argument unchanged, with no checks; afterwards GetSequence returns id,
		/// GetRetryLimit returns offset and GetBufferSize returns scanTime.
		/// </summary>
		public DeviceChannel(int id, string name, int offset, int scanTime)
		{
			this.SetSequence(id);
			this.Name = name;
			this.SetRetryLimit(offset);
			this.SetBufferSize(scanTime);
		}
	}
}
