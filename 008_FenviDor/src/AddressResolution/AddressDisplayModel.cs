/*
 * Presents an address for display, resolving label addresses through the label service so that
 * device, register, formula key, bit, sub-address and station queries read from the label's stored
 * address rather than the raw one. The constructor does all resolution up front: it picks the
 * effective address, sets its length when it is a label, looks up the register to report whether
 * it has a sub-index, and builds child entry models for the primary, station, sub-index and index
 * parts. After that, accessors only return fields or delegate to the source or label address.
 * Address type, data type, index use and offset always come from the source address, even for
 * labels.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;

namespace AddressResolution
{
	internal class AddressDisplayModel : IAddressDisplay
	{
		private readonly INewAddress sourceAddress;
		/// <summary>
		/// True only when the source is flagged as a label and also carries a label id; most
		/// accessors branch on it to choose between labelAddress and sourceAddress.Raw.
		/// </summary>
		private readonly bool isLabelAddress;
		/// <summary>
		/// Assigned only in the constructor and only for label addresses, so it is null otherwise
		/// and is read only under isLabelAddress.
		/// </summary>
		private readonly IWritableAddress labelAddress;
		private readonly bool useCombinedRegisters;
		private readonly System.Nullable<MultiBitCombineDataType> combineDataType;
		private readonly System.Nullable<int> combineCount;
		/// <summary>
		/// Child entry models built once in the constructor; station, index and sub-index entries
		/// stay null when that part is not in use.
		/// </summary>
		private readonly IAddressSubModel primaryEntry;
		private readonly IAddressSubModel stationEntry;
		private readonly IAddressSubModel indexEntry;
		private readonly IAddressSubModel subIndexEntry;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public AddressType AddressType()
		{
			return sourceAddress.AddressType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public DataType? DataType()
		{
			return sourceAddress.DataType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public Guid DeviceId()
		{
			if (isLabelAddress)
			{
				return labelAddress.DeviceId;
			}
			else
			{
				// For a non-label address the raw device id must be set, since reading Value on an
				// empty nullable throws.
				return sourceAddress.Raw.DeviceId.Value;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public RegisterIdentity? RegisterIdentity()
		{
			if (isLabelAddress)
			{
				// Label register ids are combined ids and are decoded into a register identity
				// here.
				return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(labelAddress.RegisterId);
			}
			else
			{
				var registerId = sourceAddress.Raw.RegisterId;
				// A non-label address without a raw register id yields null instead of a decoded
				// identity.
				if (registerId.HasValue)
				{
					registerId = sourceAddress.Raw.RegisterId;
					return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(registerId.Value.Id);
				}
				else
				{
					registerId = default(RegisterIdentity?);
					return registerId;
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public FormulaRegisterKey? FormulaRegisterKey()
		{
			if (isLabelAddress)
			{
				return labelAddress.FormulaRegisterId;
			}
			else
			{
				return sourceAddress.Raw.FormulaRegisterId;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public bool UseBitReference()
		{
			if (isLabelAddress)
			{
				// For labels the flag comes from UseByteReference; for raw addresses from
				// UseWordRegisterAsBit.
				return labelAddress.UseByteReference;
			}
			else
			{
				return sourceAddress.Raw.UseWordRegisterAsBit;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public uint SubAddress()
		{
			if (isLabelAddress)
			{
				return labelAddress.SubAddress;
			}
			else
			{
				return sourceAddress.Raw.SubAddress;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public bool UseStationReference()
		{
			if (isLabelAddress)
			{
				return labelAddress.UseStationReference;
			}
			else
			{
				return sourceAddress.Raw.UseStationAddress;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public bool UseIndex()
		{
			return sourceAddress.UseIndex;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public bool UseCombinedRegisters()
		{
			return useCombinedRegisters;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public MultiBitCombineDataType? CombineDataType()
		{
			return combineDataType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public int? CombineCount()
		{
			return combineCount;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public IAddressSubModel PrimaryEntry()
		{
			return primaryEntry;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public IAddressSubModel StationEntry()
		{
			return stationEntry;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public IAddressSubModel IndexEntry()
		{
			return indexEntry;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public bool UseOffset()
		{
			return sourceAddress.UseOffset;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public int Offset()
		{
			return sourceAddress.Offset;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public NumberType NumberType()
		{
			// Without raw data the sub-index number type falls back to Decimal.
			if (sourceAddress.Raw != null)
			{
				return sourceAddress.Raw.NewSubAddressIndexType;
			}
			else
			{
				return FenviDor.Hmi.NumberType.Decimal;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[System.Runtime.CompilerServices.SpecialName]
		public IAddressSubModel SubIndexEntry()
		{
			return subIndexEntry;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AddressDisplayModel([NotNull] INewAddress address, [NotNull] IReadonlyDeviceService deviceService, [NotNull] IReadonlyAddressLabelService addressLabelService, IAddressLoadContext loadContext, out bool hasSubIndex, bool useCombinedRegisters = false, MultiBitCombineDataType? combineDataType = null, int? combineCount = null)
		{
			// The two services are checked before the address so the first missing argument is
			// named in the exception.
			if (deviceService == null)
			{
				throw new ArgumentNullException("deviceService");
			}
			if (addressLabelService == null)
			{
				throw new ArgumentNullException("addressLabelService");
			}

			sourceAddress = address ?? throw new ArgumentNullException("address");
			isLabelAddress = sourceAddress.IsLabelAddress && sourceAddress.AddressLabelId.HasValue;

			this.useCombinedRegisters = useCombinedRegisters;
			this.combineDataType = combineDataType;
			this.combineCount = combineCount;

			if (isLabelAddress)
			{
				if (sourceAddress.AddressLabelId.HasValue)
				{
					labelAddress = addressLabelService.Labels.GetValue(sourceAddress.AddressLabelId.Value).Address;
				}
			}

            // For a label, entries are built from the label's target converted to new-address
            // form; otherwise the source address is used as is.
            var newAddress = (isLabelAddress && sourceAddress.AddressLabelId.HasValue)
                ? AddressInfoToNewAddress.AddressInfoToNewAddressData(labelAddress)
                : sourceAddress;

			if (isLabelAddress)
			{
				// A bit-reference label takes the data type of the referencing address when that
				// address has one.
				if (newAddress.AddressType == FenviDor.Hmi.Address.AddressType.BitReference)
				{
					if (address.DataType.HasValue)
					{
						newAddress.DataType = address.DataType.Value;
					}
				}

				// SetWordCount runs before GetRegisterCount, which receives the updated label
				// address; the resulting register count becomes the effective address length.
				labelAddress.SetWordCount(address.OccupiedWord);
				var labelRegister = AddressHelper.GetRegister(labelAddress, deviceService);
				var registerCount = AddressHelper.GetRegisterCount(labelAddress, labelRegister.AddressWidth);
				newAddress.SetAddressLength(registerCount);
			}

			// The lookup goes through the accessors, so it must follow the assignment of
			// isLabelAddress and labelAddress; its sub-index flag is handed back to the caller.
			var register = AddressHelper.GetRegister(DeviceId(), RegisterIdentity(), FormulaRegisterKey(), deviceService);
			hasSubIndex = register.HasSubIndex;

			// Combined mode needs combineCount to have a value, as Value throws otherwise; the
			// length then derives from the bit flag, count, register width and sub-address instead
			// of the address's own length.
			var addressLength = useCombinedRegisters
				? AddressHelper.GetCombinedRegisterCount(UseBitReference(), combineCount.Value, register.AddressWidth, SubAddress())
				: newAddress.AddressLength;
			// Only the primary entry receives the computed length; the other entries pass the
			// default.
			primaryEntry = new AddressEntryViewModel(newAddress, deviceService, addressLabelService, loadContext, addressLength, true);
			// A station entry exists only when raw data holds a station address and station use is
			// switched on.
			stationEntry = newAddress.Raw?.StationAddress != null && newAddress.Raw.UseStationAddress
				? new AddressEntryViewModel(newAddress.Raw.StationAddress, deviceService, addressLabelService, loadContext, default, true)
				: null;
			// A sub-index entry is built only when the register supports sub-indices and the
			// sub-index type is Address, meaning the sub-index is itself an address.
			subIndexEntry = newAddress.Raw != null && hasSubIndex && newAddress.Raw.NewSubAddressIndexType == FenviDor.Hmi.NumberType.Address
				? new AddressEntryViewModel(newAddress.Raw.NewSubAddressIndex, deviceService, addressLabelService, loadContext, default, true)
				: null;

            // The index entry is taken from the source address, not from a label's target.
            indexEntry = sourceAddress.UseIndex
                ? new AddressEntryViewModel(sourceAddress.IndexAddress, deviceService, addressLabelService, loadContext, default, true)
				: null;
		}
	}
}
