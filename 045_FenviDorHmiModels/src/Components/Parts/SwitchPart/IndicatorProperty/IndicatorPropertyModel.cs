/*
 * Maps indicator settings between the serializable model and IndicatorPropertyInfoDto. Load
 * creates a model, and LoadCore copies each DTO field, converting enums with FromDto and nested
 * states and addresses through StateModel.Load and AddressModel.Load. For a DTO below version 1,
 * LoadCore first copies the register address's data type into the range bounds of the word or
 * multi-bit states. Save reverses the mapping but writes only the state list and address that
 * match the current RegisterControlType, then stamps version 1. The explicit interface members
 * expose the same addresses and lists through interface types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.State;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.State;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.IndicatorProperty
{
	[Serializable]
	public class IndicatorPropertyModel : ModelBaseModel, IIndicatorPropertyModel
	{
		public bool UseIndicator { get; set; }
		
		public IndicatorDisplayType DisplayType { get; set; }
		
		public RegisterControlType RegisterControlType { get; set; }

		public int StateCount { get; set;}

		public List<StateModel> BitStateCollection { get; set; }

		public List<StateModel> WordStateCollection { get; set; }

		public List<StateModel> MultiStateCollection { get; set; }

		public List<StateModel> AutoLoopCollection { get; set; }

		public AddressModel BitAddress { get; set; }
		
		public AddressModel WordAddress { get; set; }

		public AddressModel MultiCombineAddress { get; set; }
		
		public bool IsSameAsSwitchAddress { get; set; }
		
		public int AutoLoopRate { get; set; }
		
		public int MaxBitOnWordRegisterMode { get; set; }

		public InvalidInputActions InvalidInputAction { get; set; }
		
		public bool NotifyInvalidInput { get; set; }
		
		public AddressModel InvalidInputNotificationAddress { get; set; }
		
		/// <summary>
		/// The explicit interface properties return the same AddressModel instances typed as
		/// IWritableAddress. They return null when that address was absent from the loaded DTO.
		/// </summary>
		IWritableAddress IIndicatorPropertyModel.BitAddress
		{
			get
			{
				return BitAddress;
			}
		}

		IWritableAddress IIndicatorPropertyModel.WordAddress
		{
			get
			{
				return WordAddress;
			}
		}

		IWritableAddress IIndicatorPropertyModel.MultiCombineAddress
		{
			get
			{
				return MultiCombineAddress;
			}
		}

		IWritableAddress IIndicatorPropertyModel.InvalidInputNotificationAddress
		{
			get
			{
                return InvalidInputNotificationAddress;
            }
		}
		
		/// <summary>
		/// Return the concrete lists themselves as IEnumerable&lt;IStateModel&gt;.
		/// AutoLoopCollection is not exposed this way in this class.
		/// </summary>
		IEnumerable<IStateModel> IIndicatorPropertyModel.BitStateCollection
		{
			get
			{
				return BitStateCollection;
			}
		}

		IEnumerable<IStateModel> IIndicatorPropertyModel.WordStateCollection
		{
			get
			{
				return WordStateCollection;
			}
		}

		IEnumerable<IStateModel> IIndicatorPropertyModel.MultiStateCollection
		{
			get
			{
				return MultiStateCollection;
			}
		}
		

		[NotNull]
		public static IndicatorPropertyModel Load([NotNull] IndicatorPropertyInfoDto indicatorPropertyInfoDto)
		{
            if (indicatorPropertyInfoDto == null)
            {
                throw new ArgumentNullException("indicatorPropertyInfoDto");
            }

			var indicatorPropertyModel = new IndicatorPropertyModel();
			indicatorPropertyModel.LoadCore(indicatorPropertyInfoDto);
			return indicatorPropertyModel;
		}

		private void LoadCore([NotNull] IndicatorPropertyInfoDto indicatorPropertyInfoDto)
		{
            if (indicatorPropertyInfoDto == null)
            {
                throw new ArgumentNullException("indicatorPropertyInfoDto");
            }

            // For a DTO below version 1 with a word or multi-bit register, each state's range
            // bounds take the data type of that register's address before the states are loaded,
            // so StateModel.Load sees the synced types. This requires the matching address and
            // state collection to be non-null, or a NullReferenceException is thrown. A
            // BitRegister DTO is left as it is.
            if (indicatorPropertyInfoDto.Version < 1)
            {
                if (indicatorPropertyInfoDto.RegisterControlType != RegisterControlTypeDto.BitRegister)
                {
                    if (indicatorPropertyInfoDto.RegisterControlType == RegisterControlTypeDto.WordRegister)
                    {
                        SyncAddressType(indicatorPropertyInfoDto.WordStateCollection, indicatorPropertyInfoDto.WordAddress.DataType);
                    }
                    else if (indicatorPropertyInfoDto.RegisterControlType == RegisterControlTypeDto.MultiBitCombine)
                    {
                        SyncAddressType(indicatorPropertyInfoDto.MultiStateCollection, indicatorPropertyInfoDto.MultiCombineAddress.DataType);
                    }
                }
            }

			// Enum values are mapped from their DTO counterparts with FromDto.
			UseIndicator = indicatorPropertyInfoDto.UseIndicator;
			DisplayType = indicatorPropertyInfoDto.DisplayType.FromDto();
			RegisterControlType = indicatorPropertyInfoDto.RegisterControlType.FromDto();
			StateCount = indicatorPropertyInfoDto.StateCount;

			// Each state list or address that is null in the DTO stays null on the model rather
			// than becoming empty or default.
			if (indicatorPropertyInfoDto.BitStateCollection != null)
			{
                BitStateCollection = indicatorPropertyInfoDto.BitStateCollection.Select(StateModel.Load).ToList();
			}

            if (indicatorPropertyInfoDto.WordStateCollection != null)
			{
				WordStateCollection = indicatorPropertyInfoDto.WordStateCollection.Select(StateModel.Load).ToList();
			}

            if (indicatorPropertyInfoDto.MultiStateCollection != null)
			{
				MultiStateCollection = indicatorPropertyInfoDto.MultiStateCollection.Select(StateModel.Load).ToList();
            }

            if (indicatorPropertyInfoDto.AutoLoopCollection != null)
			{
				AutoLoopCollection = indicatorPropertyInfoDto.AutoLoopCollection.Select(StateModel.Load).ToList();
            }			
						
            if (indicatorPropertyInfoDto.BitAddress != null)
            {
            	BitAddress = AddressModel.Load(indicatorPropertyInfoDto.BitAddress);			    
			}

            if (indicatorPropertyInfoDto.WordAddress != null)
            {
            	WordAddress = AddressModel.Load(indicatorPropertyInfoDto.WordAddress);			    
			}

            if (indicatorPropertyInfoDto.MultiCombineAddress != null)
            {
            	MultiCombineAddress = AddressModel.Load(indicatorPropertyInfoDto.MultiCombineAddress);			    
			}

			IsSameAsSwitchAddress = indicatorPropertyInfoDto.IsSameAsSwitchAddress;
			AutoLoopRate = indicatorPropertyInfoDto.AutoLoopRate;
			MaxBitOnWordRegisterMode = indicatorPropertyInfoDto.MaxBitOnWordRegisterMode;

			InvalidInputAction = indicatorPropertyInfoDto.InvalidInputAction.FromDto();
			NotifyInvalidInput = indicatorPropertyInfoDto.NotifyInvalidInput;

            if (indicatorPropertyInfoDto.InvalidInputNotificationAddress != null)
            {
            	InvalidInputNotificationAddress = AddressModel.Load(indicatorPropertyInfoDto.InvalidInputNotificationAddress);			    
			}						
		}

		/// <summary>
		/// Sets Variable.DataType on both the A and B bounds of every state's range condition,
		/// mutating the DTO states in place. Each state must have RangeConditionInfo with both
		/// values and their variables set.
		/// </summary>
		private void SyncAddressType(IEnumerable<StateInfoDto> stateInfoDtos, DataTypeDto dataType)
		{
			foreach (var stateInfoDto in stateInfoDtos)
			{
				stateInfoDto.RangeConditionInfo.AValue.Variable.DataType = dataType;
				stateInfoDto.RangeConditionInfo.BValue.Variable.DataType = dataType;
            }
        }

		/// <summary>
		/// Only the fields that Save chooses to write are overwritten; every skipped field keeps
		/// what the passed DTO already held.
		/// </summary>
		public void Save(IndicatorPropertyInfoDto indicatorPropertyInfoDto)
		{
			if (indicatorPropertyInfoDto == null)
            {
                throw new ArgumentNullException("indicatorPropertyInfoDto");
            }

			indicatorPropertyInfoDto.UseIndicator = UseIndicator;
			indicatorPropertyInfoDto.DisplayType = DisplayType.ToDto();
			indicatorPropertyInfoDto.RegisterControlType = RegisterControlType.ToDto();
			indicatorPropertyInfoDto.StateCount = StateCount;

			// Each state list is written only when it is non-null and matches the register type.
			// For example, with WordRegister only WordStateCollection is written, and the DTO's
			// bit and multi-bit lists keep their previous contents.
			if (BitStateCollection != null && RegisterControlType.ToDto() == RegisterControlTypeDto.BitRegister)
			{
				indicatorPropertyInfoDto.BitStateCollection = BitStateCollection.Select(t =>
				{
					var dto = new StateInfoDto();
					t.Save(dto);
					return dto;
				}).ToList();
			}

			if (WordStateCollection != null && RegisterControlType.ToDto() == RegisterControlTypeDto.WordRegister)
			{
				indicatorPropertyInfoDto.WordStateCollection = WordStateCollection.Select(t =>
				{
					var dto = new StateInfoDto();
					t.Save(dto);
					return dto;
				}).ToList();
			}

			if (MultiStateCollection != null && RegisterControlType.ToDto() == RegisterControlTypeDto.MultiBitCombine)
			{
				indicatorPropertyInfoDto.MultiStateCollection = MultiStateCollection.Select(t =>
				{
					var dto = new StateInfoDto();
					t.Save(dto);
					return dto;
				}).ToList();
			}

			// The auto-loop list is written whenever it is set, whatever the register type is.
			if (AutoLoopCollection != null)
			{
				indicatorPropertyInfoDto.AutoLoopCollection = AutoLoopCollection.Select(t =>
				{
					var dto = new StateInfoDto();
					t.Save(dto);
					return dto;
				}).ToList();
			}

			// Addresses use the same register-type filter. An existing DTO address object is
			// reused and overwritten; otherwise a new AddressInfoDto is created for
			// AddressModel.Save to fill.
			if (BitAddress != null && RegisterControlType.ToDto() == RegisterControlTypeDto.BitRegister)
			{
				if (indicatorPropertyInfoDto.BitAddress == null)
				{
					indicatorPropertyInfoDto.BitAddress = new AddressInfoDto();
				}
                BitAddress.Save(indicatorPropertyInfoDto.BitAddress);
			}
			
			if (WordAddress != null && RegisterControlType.ToDto() == RegisterControlTypeDto.WordRegister)
			{
				if (indicatorPropertyInfoDto.WordAddress == null)
				{
					indicatorPropertyInfoDto.WordAddress = new AddressInfoDto();
				}
                WordAddress.Save(indicatorPropertyInfoDto.WordAddress);
			}
			
			if (MultiCombineAddress != null && RegisterControlType.ToDto() == RegisterControlTypeDto.MultiBitCombine)
			{
				if (indicatorPropertyInfoDto.MultiCombineAddress == null)
				{
					indicatorPropertyInfoDto.MultiCombineAddress = new AddressInfoDto();
				}
                MultiCombineAddress.Save(indicatorPropertyInfoDto.MultiCombineAddress);
			}
			
			indicatorPropertyInfoDto.IsSameAsSwitchAddress = IsSameAsSwitchAddress;
			
			indicatorPropertyInfoDto.AutoLoopRate = AutoLoopRate;
			indicatorPropertyInfoDto.MaxBitOnWordRegisterMode = MaxBitOnWordRegisterMode;

			indicatorPropertyInfoDto.InvalidInputAction = InvalidInputAction.ToDto();
			indicatorPropertyInfoDto.NotifyInvalidInput = NotifyInvalidInput;

			// The notification address is saved whenever it is set, independent of the register
			// type and of NotifyInvalidInput.
			if (InvalidInputNotificationAddress != null)
			{
				if (indicatorPropertyInfoDto.InvalidInputNotificationAddress == null)
				{
					indicatorPropertyInfoDto.InvalidInputNotificationAddress = new AddressInfoDto();
				}
                InvalidInputNotificationAddress.Save(indicatorPropertyInfoDto.InvalidInputNotificationAddress);
			}
			
			// Stamps version 1, so loading this DTO later skips the data-type sync step.
			indicatorPropertyInfoDto.Version = 1;
		}		
	}
}
