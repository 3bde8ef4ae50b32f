/*
 * Holds an address-label library, meaning a list of address labels plus a list of device core
 * records, and moves it to and from a file. The path constructor reads an
 * AddressLabelLibraryInfoDto through DataContractSerializerHelper and turns each DTO entry into a
 * model object. SaveToFile goes through Save and SaveTo, which build a new DTO from the current
 * lists and write it out.
 */
namespace FenviDor.Models.HMI
{
	using System;
	using System.Collections.Generic;
	using FenviDor.Utility;
	using FenviDor.Hmi.Device.Configuration;

	/// <summary>
	/// 地址标签库模型类
	/// </summary>
	[Serializable]
	public class AddressLabelLibraryInfo
	{
		/// <summary>
		/// 地址标签
		/// </summary>
		public List<AddressLabelInfo> AddressLabels { get; set; }

		/// <summary>
		/// Devices stored alongside the labels; only Id, Name, DeviceId and DeviceType travel to
		/// and from the file, so DeviceAlias does not.
		/// </summary>
		public List<DeviceCoreInfo> DeviceCoreInfos { get; set; }

		/// <summary>
		/// 创建<see cref="FenviDor.Models.HMI.AddressLabelLibraryInfo"/>的新实例
		/// </summary>
		public AddressLabelLibraryInfo()
		{
			AddressLabels = new List<AddressLabelInfo>();

			DeviceCoreInfos = new List<DeviceCoreInfo>();
		}

		/// <summary>
		/// 通过指定数据传输对象来初始化模型对象
		/// </summary>
		/// <param name="filePath">要传输的文件的路径</param>
		public AddressLabelLibraryInfo(string filePath)
		{
			AddressLabels = new List<AddressLabelInfo>();
			DeviceCoreInfos = new List<DeviceCoreInfo>();
			// Both lists in the loaded DTO must be non-null, because each is enumerated directly.
			var dto = DataContractSerializerHelper.LoadDto<AddressLabelLibraryInfoDto>(filePath);

			foreach (var addressLabelDto in dto.AddressLabels)
			{
				AddressLabels.Add(AddressLabelInfo.FetchAsChild(addressLabelDto));
			}
			foreach (var deviceCoreInfosDto in dto.DeviceCoreInfos)
			{
				DeviceCoreInfos.Add(new DeviceCoreInfo(deviceCoreInfosDto.Id, deviceCoreInfosDto.Name, deviceCoreInfosDto.DeviceId, deviceCoreInfosDto.DeviceType.FromDto()));
			}
		}

		/// <summary>
		/// Protected so that callers go through SaveToFile, while a subclass can still reach it.
		/// </summary>
		protected void Save(string fileName)
		{
			DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
		}

		/// <summary>
		/// 将当前模型类中的内容逐一赋值给数据传输对象类中的相关成员。
		/// </summary>
		AddressLabelLibraryInfoDto SaveTo()
		{
			// The DTO is always new, so nothing from an earlier save carries over; its lists are
			// created here if its constructor left them null.
			var dto = new AddressLabelLibraryInfoDto();

			// If a model list is null, the matching DTO list is left as the DTO's constructor made
			// it.
			if (AddressLabels != null)
			{
				if (dto.AddressLabels == null)
				{
					dto.AddressLabels = new List<AddressLabelInfoDto>();
				}
				foreach (var child in AddressLabels)
				{
					dto.AddressLabels.Add(child.Save(new AddressLabelInfoDto()));
				}
			}

			if (DeviceCoreInfos != null)
			{
				if (dto.DeviceCoreInfos == null)
				{
					dto.DeviceCoreInfos = new List<DeviceCoreInfoDto>();
				}
				foreach (var child in DeviceCoreInfos)
				{
					dto.DeviceCoreInfos.Add(new DeviceCoreInfoDto { Id = child.Id, Name = child.Name, DeviceId = child.DeviceId, DeviceType = child.DeviceType.ToDto() });
				}
			}

			return dto;
		}

		/// <summary>
		/// 保存地址标签库
		/// </summary>
		/// <param name="fileName">要保存的路径</param>
		public void SaveToFile(string fileName)
		{
			Save(fileName);
		}
	}
}
