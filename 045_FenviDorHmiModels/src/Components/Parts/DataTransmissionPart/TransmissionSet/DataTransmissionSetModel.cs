/*
 * Holds the settings of one data transmission and converts them to and from
 * DataTransmissionSetInfoDto. Load builds a new model from a DTO, first upgrading any DTO whose
 * Version is below 1. Save writes the fields back into a DTO and stamps Version 1, so a saved DTO
 * is never upgraded again. The explicit interface members expose the AddressModel properties as
 * IWritableAddress to code that works through IDataTransmissionSetModel.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torvoto.Annotations;
using FenviDor.Components.Parts.DataTransmissionPart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet
{
	[Serializable]
	public class DataTransmissionSetModel : ModelBaseModel, IDataTransmissionSetModel
	{

		public DataTransmissionDirectionType DirectionType { get; set; }

		public DataTransmissionTwoWayType TransmissionTwoWayType { get; set; }
		public DataTransmissionDataConflictDecisionWayType ConflictDecisionWayType { get; set; }
		/// <summary>
		///     双向传输控制地址
		/// </summary>
		public AddressModel DirectionControlAddress { get; set; }

		public DataTransmissionDataType DataType { get; set; }
		public DataTransmissionRegisterNumberType RegisterNumberType { get; set; }
		/// <summary>
		///     变址中数量的地址
		/// </summary>
		public AddressModel NumberVariableAddress { get; set; }

		/// <summary>
		/// Loaded and saved regardless of RegisterNumberType, so both it and NumberVariableAddress
		/// survive a round trip.
		/// </summary>
		public int NumberConstant { get; set; }
		/// <summary>
		/// Each address property stays null when the loaded DTO had no matching address.
		/// </summary>
		public AddressModel SourceBitAddress { get; set; }

		public AddressModel SourceWordAddress { get; set; }

		public AddressModel TargetBitAddress { get; set; }

		public AddressModel TargetWordAddress { get; set; }

		/// <summary>
		/// Forced to false when a DTO with Version below 1 is loaded.
		/// </summary>
		public bool IsUseTransportDatatype { get; set; }

		public TransferDataType TransferDataType { get; set; }

		#region Implementation of IDataTransmissionSetModel

		/// <summary>
		/// These return the same AddressModel instances as the public properties, including null
		/// when an address was never loaded.
		/// </summary>
		IWritableAddress IDataTransmissionSetModel.SourceBitAddress => SourceBitAddress;

		IWritableAddress IDataTransmissionSetModel.SourceWordAddress => SourceWordAddress;

		IWritableAddress IDataTransmissionSetModel.TargetBitAddress => TargetBitAddress;

		IWritableAddress IDataTransmissionSetModel.TargetWordAddress => TargetWordAddress;

		IWritableAddress IDataTransmissionSetModel.NumberVariableAddress => NumberVariableAddress;

		#endregion

		/// <summary>
		/// Never returns null. It throws ArgumentNullException for a null DTO, and otherwise fills
		/// a fresh model through LoadCore.
		/// </summary>
		[NotNull]
		public static DataTransmissionSetModel Load([NotNull] DataTransmissionSetInfoDto dataTransmissionSetInfoDto)
		{
			if (dataTransmissionSetInfoDto == null) throw new ArgumentNullException(nameof(dataTransmissionSetInfoDto));

			var model = new DataTransmissionSetModel();
			model.LoadCore(dataTransmissionSetInfoDto);

			return model;
		}

		/// <summary>
		/// The version upgrade writes into the caller's DTO rather than a copy. Example: a Version
		/// 0 DTO with IsUseTransportDatatype true comes out with false and TransportDataType
		/// String, both in the model and in the DTO object itself.
		/// </summary>
		private void LoadCore([NotNull] DataTransmissionSetInfoDto dataTransmissionSetInfoDto)
		{
			if (dataTransmissionSetInfoDto.Version < 1)
			{
				dataTransmissionSetInfoDto.TransportDataType = TransferDataTypeDto.String;
				dataTransmissionSetInfoDto.IsUseTransportDatatype = false;
			}

			DirectionType = dataTransmissionSetInfoDto.DirectionType.FromDto();
			TransmissionTwoWayType = dataTransmissionSetInfoDto.TransmissionTwoWayType.FromDto();
			ConflictDecisionWayType = dataTransmissionSetInfoDto.ConflictDecisionWayType.FromDto();

			// A missing DTO address leaves the property at its default of null on the new model.
			if (dataTransmissionSetInfoDto.DirectionControlAddress != null)
			{
				DirectionControlAddress = AddressModel.Load(dataTransmissionSetInfoDto.DirectionControlAddress);
			}

			DataType = dataTransmissionSetInfoDto.DataType.FromDto();
			RegisterNumberType = dataTransmissionSetInfoDto.RegisterNumberType.FromDto();

			if (dataTransmissionSetInfoDto.NumberVariableAddress != null)
			{
				NumberVariableAddress = AddressModel.Load(dataTransmissionSetInfoDto.NumberVariableAddress);
			}
			NumberConstant = dataTransmissionSetInfoDto.NumberConstant;

			if (dataTransmissionSetInfoDto.SourceBitAddress != null)
			{
				SourceBitAddress = AddressModel.Load(dataTransmissionSetInfoDto.SourceBitAddress);
			}

			if (dataTransmissionSetInfoDto.SourceWordAddress != null)
			{
				SourceWordAddress = AddressModel.Load(dataTransmissionSetInfoDto.SourceWordAddress);
			}

			if (dataTransmissionSetInfoDto.TargetBitAddress != null)
			{
				TargetBitAddress = AddressModel.Load(dataTransmissionSetInfoDto.TargetBitAddress);
			}

			if (dataTransmissionSetInfoDto.TargetWordAddress != null)
			{
				TargetWordAddress = AddressModel.Load(dataTransmissionSetInfoDto.TargetWordAddress);
			}

			IsUseTransportDatatype = dataTransmissionSetInfoDto.IsUseTransportDatatype;
			TransferDataType = dataTransmissionSetInfoDto.TransportDataType.FromDto();
		}

		/// <summary>
		/// Every enum, the constant count and both transfer-type fields are always written. A null
		/// model address leaves the DTO's existing address untouched, so it is never cleared. A
		/// non-null address is written into the DTO's existing AddressInfoDto, and a new one is
		/// created only when the DTO has none.
		/// </summary>
		public void Save([NotNull] DataTransmissionSetInfoDto dataTransmissionSetInfoDto)
		{
			if (dataTransmissionSetInfoDto == null) throw new ArgumentNullException(nameof(dataTransmissionSetInfoDto));

			dataTransmissionSetInfoDto.DirectionType = DirectionType.ToDto();
			dataTransmissionSetInfoDto.TransmissionTwoWayType = TransmissionTwoWayType.ToDto();
			dataTransmissionSetInfoDto.ConflictDecisionWayType = ConflictDecisionWayType.ToDto();

			if (DirectionControlAddress != null)
			{
				if (dataTransmissionSetInfoDto.DirectionControlAddress == null)
				{
					dataTransmissionSetInfoDto.DirectionControlAddress = new AddressInfoDto();
				}
				DirectionControlAddress.Save(dataTransmissionSetInfoDto.DirectionControlAddress);
			}

			dataTransmissionSetInfoDto.DataType = DataType.ToDto();
			dataTransmissionSetInfoDto.RegisterNumberType = RegisterNumberType.ToDto();

			if (NumberVariableAddress != null)
			{
				if (dataTransmissionSetInfoDto.NumberVariableAddress == null)
				{
					dataTransmissionSetInfoDto.NumberVariableAddress = new AddressInfoDto();
				}
				NumberVariableAddress.Save(dataTransmissionSetInfoDto.NumberVariableAddress);
			}
			dataTransmissionSetInfoDto.NumberConstant = NumberConstant;

			if (SourceBitAddress != null)
			{
				if (dataTransmissionSetInfoDto.SourceBitAddress == null)
				{
					dataTransmissionSetInfoDto.SourceBitAddress = new AddressInfoDto();
				}
				SourceBitAddress.Save(dataTransmissionSetInfoDto.SourceBitAddress);
			}

			if (SourceWordAddress != null)
			{
				if (dataTransmissionSetInfoDto.SourceWordAddress == null)
				{
					dataTransmissionSetInfoDto.SourceWordAddress = new AddressInfoDto();
				}
				SourceWordAddress.Save(dataTransmissionSetInfoDto.SourceWordAddress);
			}

			if (TargetBitAddress != null)
			{
				if (dataTransmissionSetInfoDto.TargetBitAddress == null)
				{
					dataTransmissionSetInfoDto.TargetBitAddress = new AddressInfoDto();
				}
				TargetBitAddress.Save(dataTransmissionSetInfoDto.TargetBitAddress);
			}

			if (TargetWordAddress != null)
			{
				if (dataTransmissionSetInfoDto.TargetWordAddress == null)
				{
					dataTransmissionSetInfoDto.TargetWordAddress = new AddressInfoDto();
				}
				TargetWordAddress.Save(dataTransmissionSetInfoDto.TargetWordAddress);
			}

			dataTransmissionSetInfoDto.TransportDataType = TransferDataType.ToDto();
			dataTransmissionSetInfoDto.IsUseTransportDatatype = IsUseTransportDatatype;

			// Stamped after all fields are written; on reload, Version 1 skips the upgrade in
			// LoadCore, so the saved transfer type is kept.
			dataTransmissionSetInfoDto.Version = 1;
		}
	}
}
