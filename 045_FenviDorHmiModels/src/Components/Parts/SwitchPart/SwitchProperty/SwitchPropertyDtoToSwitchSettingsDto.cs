/*
 * Converts an old switch property description into the new switch settings model. The enabled flag
 * is copied first. A missing or empty action list forces the switch off. When the switch is
 * enabled, each old action item is checked by its runtime type and sent to a private converter,
 * which appends one new action to the shared result list, so list order is kept. Word actions also
 * use helper methods for limits, logic, ASCII and value conversion. These helpers throw
 * InvalidEnumArgumentException on a value kind they do not handle, and that exception ends the
 * whole conversion.
 */
using System;
using System.Collections.Generic;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Encoding;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Models.HMI;
using ActionListItemBaseDto = FenviDor.Components.Parts.SwitchPart.SwitchActionListItemBaseDto;
using SwitchActionBaseDto = FenviDor.Components.Parts.SwitchNew.SwitchActionBaseDto;
using SwitchSettingsDto = FenviDor.Components.Parts.SwitchNew.SwitchSettingsDto;
using WordSwitchActionUsageDto = FenviDor.Components.Parts.SwitchNew.WordSwitchActionUsageDto;
using System.ComponentModel;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty
{
	public class SwitchPropertyDtoToSwitchSettingsDto
	{
		/// <summary>
		/// Builds a new settings object from switchProperty. UseSwitch is true only when the switch
		/// is enabled and has at least one action.
		/// </summary>
		public static SwitchSettingsDto ToNewSwitchSettings(SwitchPropertyInfoDto switchProperty)
		{
			var switchSettingDto = new SwitchSettingsDto
			{
				UseSwitch = switchProperty.SwitchFunctionIsEnabled,
				ActionList = new List<SwitchActionBaseDto>()
			};

			// A null or empty list returns at once with UseSwitch false, even when
			// SwitchFunctionIsEnabled is true.
			if (switchProperty.ActionList == null || switchProperty.ActionList.Count == 0)
			{
				switchSettingDto.UseSwitch = false;
				return switchSettingDto;
			}
		    // When the switch is disabled, a non-empty old list is dropped: the result keeps
		    // UseSwitch false and an empty ActionList.
		    if (switchProperty.SwitchFunctionIsEnabled)
		    {
		        foreach (var actionItem in switchProperty.ActionList)
		        {
		            // An item that matches none of these six types is skipped without error and
		            // adds nothing to the result.
		            if (actionItem is SwitchBitFuncInfoDto)
		            {
		                ToBitSwitchActionDto(actionItem, switchSettingDto);
		            }
		            else if (actionItem is SwitchWordFuncInfoDto)
		            {
		                ToWordSwitchActionDto(actionItem, switchSettingDto);
		            }
		            else if (actionItem is SwitchWindowFuncInfoDto)
		            {
		                ToWindowOperSwitchActionDto(actionItem, switchSettingDto);
		            }
		            else if (actionItem is SwitchFKeyFuncInfoDto)
		            {
		                ToFunctionKeySwitchActionDto(actionItem, switchSettingDto);
		            }
		            else if (actionItem is SwitchDataTransferInfoDto)
		            {
		                ToDataTransferSwitchActionDto(actionItem, switchSettingDto);
		            }
		            else if (actionItem is SwitchFormulaTransferInfoDto)
		            {
		                ToRecipeTransferSwitchActionDto(actionItem, switchSettingDto);
		            }
		        }
		    }

			return switchSettingDto;
		}

		#region private methods
		/// <summary>
		/// The transfer direction picks the PLC-side address and the recipe id. FormulaToPLC uses
		/// PLCAddress and FormulaSourceAddress. Any other direction uses PLCSourceAddress and
		/// FormulaAddress.
		/// </summary>
		private static void ToRecipeTransferSwitchActionDto(ActionListItemBaseDto actionItem, SwitchSettingsDto result)
		{
			var oldSetting = (SwitchFormulaTransferInfoDto)actionItem;
			result.ActionList.Add(new RecipeTransferSwitchActionDto
			{
				Action = oldSetting.Action,
				Function = SwitchFunctionTypeDto.FormulaTransfer,
				FormulaTransfer = oldSetting.FormulaTransfer,
				Address = oldSetting.FormulaTransfer == SwitchFormulaTransferTypeDto.FormulaToPLC ? oldSetting.PLCAddress.ToNewAddress() : oldSetting.PLCSourceAddress.ToNewAddress(),
				IsNotifyAddress = oldSetting.IsNoticeAddress,
				NotifyAddress = oldSetting.NoticeAddress.ToNewAddress(),
				RecipeId = oldSetting.FormulaTransfer == SwitchFormulaTransferTypeDto.FormulaToPLC ? oldSetting.FormulaSourceAddress : oldSetting.FormulaAddress
			});
		}

		/// <summary>
		/// A Bit data type takes the bit source and target addresses. Every other data type takes
		/// the word pair. The register count becomes a constant or a variable address.
		/// </summary>
		private static void ToDataTransferSwitchActionDto(ActionListItemBaseDto actionItem, SwitchSettingsDto result)
		{
			SwitchDataTransferInfoDto oldSetting = (SwitchDataTransferInfoDto)actionItem;
			var newSetting = new DataTransferSwitchActionDto
			{
				Action = oldSetting.Action,
				Function = SwitchFunctionTypeDto.DataTransfer,
				IsTransferByTwoWay = oldSetting.IsTransferByTwoWay,
				IsUseTransportDatatype = oldSetting.IsUseTransportDatatype,
				SourceAddress = oldSetting.SwitchDataTransferDataType == SwitchDataTransferDataTypeDto.Bit
					? oldSetting.SourceAddressBit.ToNewAddress() : oldSetting.SourceAddressWord.ToNewAddress(),
				TargetAddress = oldSetting.SwitchDataTransferDataType == SwitchDataTransferDataTypeDto.Bit
					? oldSetting.AimAddressBit.ToNewAddress() : oldSetting.AimAddressWord.ToNewAddress(),
				TransportDataType = oldSetting.TransportDataType,
				TransferDataType = oldSetting.SwitchDataTransferDataType,
				TransferCapacity = new VariableDto()
			};
			// A Const count type maps to Constant. Any other count type maps to Variable, and the
			// switch below fills the matching member.
			newSetting.TransferCapacity = new VariableDto
			{
				VariableType =
					(oldSetting.SwitchDataTransferRegisterCountType ==
					 SwitchDataTransferRegisterCountTypeDto.Const)
						? VariableTypeDto.Constant
						: VariableTypeDto.Variable
			};
			switch (newSetting.TransferCapacity.VariableType)
			{
				case VariableTypeDto.Constant:
					newSetting.TransferCapacity.Constant = oldSetting.RegisterCountConstant;
					break;
				case VariableTypeDto.Variable:
					newSetting.TransferCapacity.Variable = oldSetting.RegisterCountVariableWord.ToNewAddress();
					break;
			}
			result.ActionList.Add(newSetting);
		}

		/// <summary>
		/// Function is copied from the old item instead of being fixed. The switch fills at most
		/// one sub-setting, and the action is added even when none is filled.
		/// </summary>
		private static void ToFunctionKeySwitchActionDto(ActionListItemBaseDto actionItem, SwitchSettingsDto result)
		{
			SwitchFKeyFuncInfoDto oldSetting = (SwitchFKeyFuncInfoDto)actionItem;
			var newSetting = new FunctionKeySwitchActionDto
			{
				Action = oldSetting.Action,
				Function = oldSetting.Function
			};
			switch (oldSetting.Function)
			{
				// Old keyboard keys carry Function=Keyboard, the kind whose KeyboardFunc the new model reads.
				case SwitchFunctionTypeDto.Keyboard:
				// SystemKey items share the keyboard mapping, so both kinds get a KeyboardFunc
				// built from the same old fields.
				case SwitchFunctionTypeDto.SystemKey:
					newSetting.KeyboardFunc = new KeyboardFuncActionDto
					{
						CursorDirection = oldSetting.CursorDirection,
						Key = oldSetting.Key,
						KeyboardFuncType = oldSetting.KeyboardFuncType,
						MapKeyboardFunction = oldSetting.MapKeyboardFunction,
						TextManipulationType = oldSetting.TextManipulationType,
						TextSelectionType = oldSetting.TextSelectionType
					};
					break;
				case SwitchFunctionTypeDto.Macro:
					newSetting.MacroFunc = new MacroFunActionDto
					{
						Macro = oldSetting.MacroSetting
					};
					break;
				// The old ExtendedMemoryType and SpecifiedFileType values go into the path
				// properties of the new system action.
				case SwitchFunctionTypeDto.System:
					newSetting.SystemFunc = new SystemFuncActionDto
					{
						ExtendedMemoryPath = oldSetting.ExtendedMemoryType,
						GroupEnd = oldSetting.DisplayGroupEnd,
						GroupBegin = oldSetting.DisplayGroupBegin,
						ImportExportType = oldSetting.ImportExportType,
						SwitchFKeySystemType = oldSetting.SwitchFKeySystemType,
						SpecifiedFilePath = oldSetting.SpecifiedFileType,
						SpecifiedFileName = oldSetting.SpecifiedFileName
					};
					break;
				case SwitchFunctionTypeDto.Print:
					newSetting.Print = new PrintFuncActionDto
					{
						PrintOrientation = oldSetting.PrintOrientation
					};
					break;
			}
			result.ActionList.Add(newSetting);
		}

		/// <summary>
		/// A window action is a direct copy of its fields, with Function fixed to Window.
		/// </summary>
		private static void ToWindowOperSwitchActionDto(ActionListItemBaseDto actionItem, SwitchSettingsDto result)
		{
			SwitchWindowFuncInfoDto oldSetting = (SwitchWindowFuncInfoDto)actionItem;
			var newSetting = new WindowOperSwitchActionDto
			{
				Action = oldSetting.Action,
				Function = SwitchFunctionTypeDto.Window,
				FuncType = oldSetting.FuncType,
				IsAutoPopupPasswordWindow = oldSetting.IsAutoPopupPasswordWindow,
				Window = oldSetting.Window
			};
			result.ActionList.Add(newSetting);
		}

		/// <summary>
		/// Usage always carries FuncType. The switch fills exactly one of ManualCaculate,
		/// AutoCaculate, ConstSet, BitCaculate or LogicCaculate. Any other FuncType leaves only
		/// FuncType set.
		/// </summary>
		private static void ToWordSwitchActionDto(ActionListItemBaseDto actionItem, SwitchSettingsDto result)
		{
			SwitchWordFuncInfoDto oldSetting = (SwitchWordFuncInfoDto)actionItem;
			var newSetting = new WordSwitchActionDto
			{
				Action = oldSetting.Action,
				Function = SwitchFunctionTypeDto.Word,
				Address = oldSetting.Address.ToNewAddress(),
				Usage = new WordSwitchActionUsageDto
				{
					FuncType = oldSetting.FuncType
				}
			};
			switch (oldSetting.FuncType)
			{
				// As the new model (WordSwitchActionUsageData) and the builder read them: Increase and Decrease
				// are the manual kinds, Add and Subtract the automatic ones.
				case SwitchWordFuncTypeDto.Increase:
					newSetting.Usage.ManualCaculate = ToAddOrIncreaseManualCaculateDto(oldSetting);
					break;
				case SwitchWordFuncTypeDto.Decrease:
					newSetting.Usage.ManualCaculate = ToSubtractOrDecreaseManualCaculateDto(oldSetting);
					break;
				case SwitchWordFuncTypeDto.Add:
					// Times are scaled by 10 and truncated, e.g. 1.25 becomes 12; auto add
					// reuses the manual increase limits.
					newSetting.Usage.AutoCaculate = new AutoCaculateOperationDto
					{

						ImmediatelyAfterAction = oldSetting.ImmediatelyAfterAction,
						ExecutionTime = (int)(oldSetting.ExecutionTime * 10),
						LagTime = (int)(oldSetting.LagTime * 10),
						ManualCaculate = ToAddOrIncreaseManualCaculateDto(oldSetting)
					};
					break;
				// This case mirrors Add, using the same scaling by 10, but the limits come from
				// the decrease helper.
				case SwitchWordFuncTypeDto.Subtract:
					newSetting.Usage.AutoCaculate = new AutoCaculateOperationDto
					{

						ImmediatelyAfterAction = oldSetting.ImmediatelyAfterAction,
						ExecutionTime = (int)(oldSetting.ExecutionTime * 10),
						LagTime = (int)(oldSetting.LagTime * 10),
						ManualCaculate = ToSubtractOrDecreaseManualCaculateDto(oldSetting)
					};
					break;
				// Constant goes through DataInfoDtoToVariableDto, so an unknown number type in
				// ConstantValue throws here.
				case SwitchWordFuncTypeDto.Constant:
					newSetting.Usage.ConstSet = new ConstSetOperationDto
					{
						ConstSet = DataInfoDtoToVariableDto(oldSetting.ConstantValue)
					};
					break;
				case SwitchWordFuncTypeDto.ASCII:
					newSetting.Usage.ConstSet = ToAsciiConstSetDto(oldSetting);
					break;
				case SwitchWordFuncTypeDto.Bitwise:
					newSetting.Usage.BitCaculate = ToBitCaculateOperationDto(oldSetting);
					break;
				case SwitchWordFuncTypeDto.Logic:
					newSetting.Usage.LogicCaculate = ToLogicCaculateOperationDto(oldSetting);
					break;
			}
			result.ActionList.Add(newSetting);
		}

		/// <summary>
		/// The lower limit is always copied. The upper limit is copied only when looping is on.
		/// LoopIsEnabled is checked first, so if both flags are set the result is ForwardLoop.
		/// </summary>
		private static ManualCaculateOperationDto ToSubtractOrDecreaseManualCaculateDto(SwitchWordFuncInfoDto action)
		{
			var manualCaculateOperationDto = new ManualCaculateOperationDto
			{
				PluseWith = DataInfoDtoToVariableDto(action.AddSubtract),
				LowerLimit = DataInfoDtoToVariableDto(action.LowerLimit)
			};
			if (action.LoopIsEnabled)
			{
				manualCaculateOperationDto.UpperLimit = DataInfoDtoToVariableDto(action.UpperLimit);
				manualCaculateOperationDto.LoopDirection = LoopDirectionTypeDto.ForwardLoop;
			}
			else if (action.ReverseIsEnabled)
			{
				manualCaculateOperationDto.UpperLimit = DataInfoDtoToVariableDto(action.UpperLimit);
				manualCaculateOperationDto.LoopDirection = LoopDirectionTypeDto.ReverseLoop;
			}
			else
			{
				manualCaculateOperationDto.LoopDirection = LoopDirectionTypeDto.None;
			}
			return manualCaculateOperationDto;
		}

		/// <summary>
		/// This mirrors the decrease helper with the limits swapped. The upper limit is always
		/// copied, and the lower limit only when looping is on. For example, LoopIsEnabled false
		/// and ReverseIsEnabled true gives ReverseLoop with both limits set.
		/// </summary>
		private static ManualCaculateOperationDto ToAddOrIncreaseManualCaculateDto(SwitchWordFuncInfoDto action)
		{
			var manualCaculateOperationDto = new ManualCaculateOperationDto
			{
				PluseWith = DataInfoDtoToVariableDto(action.AddSubtract),
				UpperLimit = DataInfoDtoToVariableDto(action.UpperLimit)
			};
			if (action.LoopIsEnabled)
			{
				manualCaculateOperationDto.LowerLimit = DataInfoDtoToVariableDto(action.LowerLimit);
				manualCaculateOperationDto.LoopDirection = LoopDirectionTypeDto.ForwardLoop;
			}
			else if (action.ReverseIsEnabled)
			{
				manualCaculateOperationDto.LowerLimit = DataInfoDtoToVariableDto(action.LowerLimit);
				manualCaculateOperationDto.LoopDirection = LoopDirectionTypeDto.ReverseLoop;
			}
			else
			{
				manualCaculateOperationDto.LoopDirection = LoopDirectionTypeDto.None;
			}
			return manualCaculateOperationDto;
		}

		private static BitCaculateOperationDto ToBitCaculateOperationDto(SwitchWordFuncInfoDto action)
		{
			return new BitCaculateOperationDto
			{
				BitwiseDigit = (uint)action.BitwiseDigit,
				BitwiseMode = action.BitwiseMode
			};
		}

		/// <summary>
		/// LogicValueType picks either a constant operand or a variable address operand. Any other
		/// value type throws.
		/// </summary>
		private static LogicCaculateOperationDto ToLogicCaculateOperationDto(SwitchWordFuncInfoDto action)
		{
			SwitchFuncValueTypeDto type = action.LogicValueType;
			switch (type)
			{
				case SwitchFuncValueTypeDto.Constant:
					return new LogicCaculateOperationDto
					{
						LogicMode = action.LogicMode,
						LogicData = new VariableDto
						{
							VariableType = VariableTypeDto.Constant,
							Constant = action.LogicConstant
						}
					};
				case SwitchFuncValueTypeDto.Variable:
					return new LogicCaculateOperationDto
					{
						LogicMode = action.LogicMode,
						LogicData = new VariableDto
						{
							VariableType = VariableTypeDto.Variable,
							Variable = action.LogicVariable.ToNewAddress()
						}
					};
				default:
					throw new InvalidEnumArgumentException("Invalid enum" + action.LogicValueType);
			}
		}

		/// <summary>
		/// The encoding always starts out as a new EncodingDto. A constant value marks it
		/// ASCII-only and copies the Unicode and byte-swap flags only when they are true. A
		/// variable value copies only the Unicode flag. Any other value type leaves ConstSet unset.
		/// </summary>
		private static ConstSetOperationDto ToAsciiConstSetDto(SwitchWordFuncInfoDto action)
		{
			var constSetOperationDto = new ConstSetOperationDto
			{
				Encoding = new EncodingDto()
			};
			switch (action.ASCIIValueType)
			{
				case SwitchFuncValueTypeDto.Constant:
					constSetOperationDto.ConstSet = new VariableDto
					{
						VariableType = VariableTypeDto.Constant,
						Constant = action.ASCIIConstant
					};
					constSetOperationDto.Encoding.IsOnlyAscii = true;
					if (action.IsUincode)
					{
						constSetOperationDto.Encoding.IsUnicode = action.IsUincode;
					}
					if (action.IsExChangeHLByte)
					{
						constSetOperationDto.Encoding.IsExchangedHighAndLowBit = action.IsExChangeHLByte;
					}
					break;
				case SwitchFuncValueTypeDto.Variable:
					constSetOperationDto.ConstSet = new VariableDto
					{
						VariableType = VariableTypeDto.Variable,
						Variable = action.ASCIIVariable.ToNewAddress()
					};
					if (action.IsUincode)
					{
						constSetOperationDto.Encoding.IsUnicode = action.IsUincode;
					}
					break;
			}
			return constSetOperationDto;
		}

		/// <summary>
		/// Turns an old number description into a VariableDto. Variable maps to a converted address
		/// and Constant to a double. Any other type throws. Several word helpers call this for
		/// every limit, step and constant they convert.
		/// </summary>
		private static VariableDto DataInfoDtoToVariableDto(DataInfoDto dto)
		{
			var value = dto.Type;
			switch (value)
			{
				case NumberTypeDto.Variable:
					return new VariableDto
					{
						VariableType = VariableTypeDto.Variable,
						Variable = dto.Variable.ToNewAddress()
					};
				case NumberTypeDto.Constant:
					return new VariableDto
					{
						VariableType = VariableTypeDto.Constant,
						Constant = Convert.ToDouble(dto.Constant)
					};
				default:
					throw new InvalidEnumArgumentException("Invalid enum" + dto.Type);
			}

		}

		/// <summary>
		/// A bit action copies FuncType and address. PulseWidth is scaled by 10 and truncated
		/// toward zero, so 0.35 becomes 3.
		/// </summary>
		private static void ToBitSwitchActionDto(ActionListItemBaseDto actionItem, SwitchSettingsDto result)
		{
			SwitchBitFuncInfoDto oldSetting = (SwitchBitFuncInfoDto)actionItem;
			var newSetting = new BitSwitchActionDto
			{
				Action = oldSetting.Action,
				FuncType = oldSetting.FuncType,
				Function = SwitchFunctionTypeDto.Bit,
				Address = oldSetting.Address.ToNewAddress(),
				PulseWidth = (int)(oldSetting.PulseWidth * 10)
			};
			result.ActionList.Add(newSetting);
		}
		#endregion
	}
}
