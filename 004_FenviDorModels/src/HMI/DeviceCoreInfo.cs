/*
 * Device identity record: Guid Id, Name, int DeviceId, DeviceType and an optional DeviceAlias,
 * held as plain auto-properties rather than CSLA-managed properties. Objects are built by copying
 * from another IDeviceCoreInfo or from explicit values, and Save writes the identity fields into a
 * DeviceCoreInfoDto.
 */
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Model;
using System;

namespace FenviDor.Models.HMI
{
	/// <summary>
	/// 设备信息类
	/// </summary>
	[Serializable]
	public class DeviceCoreInfo : XmlModelBase<DeviceCoreInfo>, IDeviceCoreInfo
	{
		/// <summary>
		/// 设备Id
		/// </summary>
		public Guid Id { get; set; }

		/// <summary>
		/// 设备名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 设备RtuId
		/// </summary>
		public int DeviceId { get; set; }

		/// <summary>
		/// 设备类型
		/// </summary>
		public DeviceType DeviceType { get; set; }

		/// <summary>
		/// 设备别名
		/// </summary>
		public string DeviceAlias { get; set; }

		/// <summary>
		/// Copies four fields; DeviceAlias is not part of IDeviceCoreInfo's copy here, so it stays
		/// null.
		/// </summary>
		public DeviceCoreInfo(IDeviceCoreInfo deviceCoreInfo)
		{
			this.Id = deviceCoreInfo.Id;
			this.Name = deviceCoreInfo.Name;
			this.DeviceId = deviceCoreInfo.DeviceId;
			this.DeviceType = deviceCoreInfo.DeviceType;
		}

		/// <summary>
		/// Chains to the four-argument constructor, then adds the alias.
		/// </summary>
		public DeviceCoreInfo(Guid id, string name, int deviceId, DeviceType deviceType, string deviceAlias):this(id, name, deviceId, deviceType)
		{
			this.DeviceAlias = deviceAlias;
		}

		public DeviceCoreInfo(Guid id, string name, int deviceId, DeviceType deviceType)
		{
			this.Id = id;
			this.Name = name;
			this.DeviceId = deviceId;
			this.DeviceType = deviceType;
		}

		/// <summary>
		/// Only Id, Name, DeviceId and DeviceType are written, with DeviceType converted by ToDto;
		/// DeviceAlias is not saved.
		/// </summary>
		public void Save(DeviceCoreInfoDto deviceCoreInfoDto)
		{
			if (deviceCoreInfoDto == null)
			{
				throw new System.ArgumentNullException("deviceCoreInfoDto");
			}

			deviceCoreInfoDto.Id = this.Id;
			deviceCoreInfoDto.Name = this.Name;
			deviceCoreInfoDto.DeviceId = this.DeviceId;
			deviceCoreInfoDto.DeviceType = this.DeviceType.ToDto();
		}
	}
}
