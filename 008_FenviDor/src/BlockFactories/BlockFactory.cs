/*
 * Turns HMI configuration objects into ActionResult blocks. Each public builder creates a new
 * ActionResult, puts a numeric code in yKeZhJ798K (sometimes widened with extra bits by OR or
 * through BitHelper), may attach a record in bEHZrHRlPI built from an address and four service
 * parts, and fills slots of the object array TcPZvnJxlV with operands. The internal helpers below
 * cast the untyped object parameters to concrete model types, convert raw values with
 * System.Convert, and pass boxing and record creation to SubDirectoryResolver, BindingFactory and
 * AddressFactory. Builders that take a host read the four parts from its BuildServices on every
 * use; the others receive them as parameters. The class has no fields, so calls share no state and
 * need no particular order.
 */
namespace BlockFactories
{
	internal sealed class BlockFactory
	{
		/// <summary>
		/// ORs 1025 into yKeZhJ798K instead of assigning it, so any bits the constructor already
		/// set survive; 1025 is 0x401, which is bits 0 and 10. Slot 0 receives the GUID as
		/// converted by SubDirectoryResolver. Like every builder here, it indexes TcPZvnJxlV
		/// without allocating it, so it depends on the ActionResult constructor providing that
		/// array; the three-operand builders further down use indexes up to 2.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult CreateGuidBlock(System.Guid windowId)
		{
			ActionResult result = new ActionResult();
			result.yKeZhJ798K = (result.yKeZhJ798K | 1025u);
			((object[])result.TcPZvnJxlV)[0] = ConvertGuidToObject(windowId);
			return result;
		}

		/// <summary>
		/// Both info and registerLibService are required, while secondary, tertiary and quaternary
		/// go to CreateRecordValue unchecked. SetOn gives code 1 and SetOff gives code 2, the same
		/// pair that BuildBoolBlock and the bit-notify builders use. Any other SwitchType leaves
		/// yKeZhJ798K as the constructor set it and raises no exception. No operand slot is
		/// written, so the block carries only the code and the record.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildSwitchBlock(object info, FenviDor.Hmi.Configurations.SwitchType switchType, object registerLibService, object secondary, object tertiary, object quaternary)
		{
			if (info == null)
			{
				throw new System.ArgumentNullException("info");
			}
			if (registerLibService == null)
			{
				throw new System.ArgumentNullException("registerLibService");
			}
			ActionResult result = new ActionResult
			{
				bEHZrHRlPI = CreateRecordValue(info, registerLibService, secondary, tertiary, quaternary)
			};
			if (switchType == FenviDor.Hmi.Configurations.SwitchType.SetOn)
			{
				result.yKeZhJ798K = 1u;
			}
			else if (switchType == FenviDor.Hmi.Configurations.SwitchType.SetOff)
			{
				result.yKeZhJ798K = 2u;
			}
			result.bEHZrHRlPI = CreateRecordValue(info, registerLibService, secondary, tertiary, quaternary);
			return result;
		}

		/// <summary>
		/// Maps the bool straight onto the same on/off pair: true gives code 1 and false gives code
		/// 2. The record in bEHZrHRlPI is built from info and the four parts exactly as in
		/// BuildSwitchBlock, and no operand slot is used.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildBoolBlock(object info, bool value, object registerLibService, object secondary, object tertiary, object quaternary)
		{
			if (info == null)
			{
				throw new System.ArgumentNullException("info");
			}
			if (registerLibService == null)
			{
				throw new System.ArgumentNullException("registerLibService");
			}
			ActionResult result = new ActionResult
			{
				bEHZrHRlPI = CreateRecordValue(info, registerLibService, secondary, tertiary, quaternary)
			};
			result.yKeZhJ798K = (value ? 1u : 2u);
			result.bEHZrHRlPI = CreateRecordValue(info, registerLibService, secondary, tertiary, quaternary);
			return result;
		}

		/// <summary>
		/// Set actions give codes 1 and 2 with no operand. Pulse actions give codes 5 and 6 and put
		/// the duration in slot 0, multiplied by ten and truncated to uint: 1.5 gives 15, and 0.25
		/// gives 2 because 2.5 is truncated. An enum value outside the four cases throws
		/// InvalidEnumArgumentException whose message is only actionType.ToString(), for example
		/// "7" for an unnamed value.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildBitNotifyBlock(object info, FenviDor.Hmi.Components.Parts.BitNotifyActionType actionType, object registerLibService, double duration, object secondary, object tertiary, object quaternary)
		{
			if (info == null)
			{
				throw new System.ArgumentNullException("info");
			}
			if (registerLibService == null)
			{
				throw new System.ArgumentNullException("registerLibService");
			}
			ActionResult result = new ActionResult
			{
				bEHZrHRlPI = CreateRecordValue(info, registerLibService, secondary, tertiary, quaternary)
			};
			result.bEHZrHRlPI = CreateRecordValue(info, registerLibService, secondary, tertiary, quaternary);
			switch (actionType)
			{
			case FenviDor.Hmi.Components.Parts.BitNotifyActionType.SetOn:
				result.yKeZhJ798K = 1u;
				break;
			case FenviDor.Hmi.Components.Parts.BitNotifyActionType.SetOff:
				result.yKeZhJ798K = 2u;
				break;
			case FenviDor.Hmi.Components.Parts.BitNotifyActionType.PulseOn:
				result.yKeZhJ798K = 5u;
				((object[])result.TcPZvnJxlV)[0] = BoxUInt32((uint)(duration * 10.0));
				break;
			case FenviDor.Hmi.Components.Parts.BitNotifyActionType.PulseOff:
				result.yKeZhJ798K = 6u;
				((object[])result.TcPZvnJxlV)[0] = BoxUInt32((uint)(duration * 10.0));
				break;
			default:
				throw new System.ComponentModel.InvalidEnumArgumentException(actionType.ToString());
			}
			return result;
		}

		/// <summary>
		/// Has the same switch as BuildBitNotifyBlock. Only the record in bEHZrHRlPI differs: it is
		/// built by CreateAddressRecord rather than CreateRecordValue. Any change to the codes or
		/// to the duration scaling has to be repeated in both methods to keep them in step.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildBitNotifyBlockWithAddress(object info, FenviDor.Hmi.Components.Parts.BitNotifyActionType actionType, object registerLibService, double duration, object secondary, object tertiary, object quaternary)
		{
			if (info == null)
			{
				throw new System.ArgumentNullException("info");
			}
			if (registerLibService == null)
			{
				throw new System.ArgumentNullException("registerLibService");
			}
			ActionResult result = new ActionResult
			{
				bEHZrHRlPI = CreateAddressRecord(info, registerLibService, secondary, tertiary, quaternary)
			};
			result.bEHZrHRlPI = CreateAddressRecord(info, registerLibService, secondary, tertiary, quaternary);
			switch (actionType)
			{
			case FenviDor.Hmi.Components.Parts.BitNotifyActionType.SetOn:
				result.yKeZhJ798K = 1u;
				break;
			case FenviDor.Hmi.Components.Parts.BitNotifyActionType.SetOff:
				result.yKeZhJ798K = 2u;
				break;
			case FenviDor.Hmi.Components.Parts.BitNotifyActionType.PulseOn:
				result.yKeZhJ798K = 5u;
				((object[])result.TcPZvnJxlV)[0] = BoxUInt32((uint)(duration * 10.0));
				break;
			case FenviDor.Hmi.Components.Parts.BitNotifyActionType.PulseOff:
				result.yKeZhJ798K = 6u;
				((object[])result.TcPZvnJxlV)[0] = BoxUInt32((uint)(duration * 10.0));
				break;
			default:
				throw new System.ComponentModel.InvalidEnumArgumentException(actionType.ToString());
			}
			return result;
		}

		/// <summary>
		/// Writes a typed value to the address described by info: code 257 (0x101) plus slot 0
		/// holding value converted to that address's own data type. info must implement
		/// IWritableAddress or GetWritableDataType throws InvalidCastException. Conversion goes
		/// through System.Convert, so out-of-range input throws OverflowException (70000 for
		/// UInt16), and fractional input rounds half to even (2.5 to Int16 gives 2, 3.5 gives 4).
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildDataTypeBlock(object info, object value, object registerLibService, object secondary, object tertiary, object quaternary)
		{
			if (info == null)
			{
				throw new System.ArgumentNullException("info");
			}
			if (registerLibService == null)
			{
				throw new System.ArgumentNullException("registerLibService");
			}
			if (value == null)
			{
				throw new System.ArgumentNullException("value");
			}
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 257u,
				bEHZrHRlPI = CreateRecordValue(info, registerLibService, secondary, tertiary, quaternary)
			};
			// Bcd16 and Bcd32 share the plain unsigned branches, so this method applies no BCD
			// encoding of its own; the number goes to BoxUInt16 or BoxUInt32 exactly as for UInt16
			// and UInt32. A data type not listed in the switch leaves slot 0 unwritten and raises
			// no exception.
			FenviDor.Hmi.DataType dataType = GetWritableDataType(info);
			switch (dataType)
			{
			case FenviDor.Hmi.DataType.UInt16:
			case FenviDor.Hmi.DataType.Bcd16:
				((object[])result.TcPZvnJxlV)[0] = BoxUInt16(ToUInt16(value));
				break;
			case FenviDor.Hmi.DataType.Int16:
				((object[])result.TcPZvnJxlV)[0] = BoxInt16(ToInt16(value));
				break;
			case FenviDor.Hmi.DataType.UInt32:
			case FenviDor.Hmi.DataType.Bcd32:
				((object[])result.TcPZvnJxlV)[0] = BoxUInt32(ToUInt32(value));
				break;
			case FenviDor.Hmi.DataType.Int32:
				((object[])result.TcPZvnJxlV)[0] = BoxInt32(ToInt32(value));
				break;
			case FenviDor.Hmi.DataType.Float:
				((object[])result.TcPZvnJxlV)[0] = BoxSingle(ToSingle(value));
				break;
			case FenviDor.Hmi.DataType.Double:
				((object[])result.TcPZvnJxlV)[0] = BoxDouble(ToDouble(value));
				break;
			}
			return result;
		}

		/// <summary>
		/// Counterpart of BuildDataTypeBlock for addresses that implement INewAddress. The record
		/// comes from CreateAddressRecord, and the data type is nullable. value must be non-null
		/// even when the data type later turns out to be absent and value is never used.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildNewAddressBlock(object info, object value, object registerLibService, object secondary, object tertiary, object quaternary)
		{
			if (info == null)
			{
				throw new System.ArgumentNullException("info");
			}
			if (registerLibService == null)
			{
				throw new System.ArgumentNullException("registerLibService");
			}
			if (value == null)
			{
				throw new System.ArgumentNullException("value");
			}
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 257u,
				bEHZrHRlPI = CreateAddressRecord(info, registerLibService, secondary, tertiary, quaternary)
			};
			System.Nullable<FenviDor.Hmi.DataType> dataType = ((FenviDor.Hmi.Address.INewAddress)info).DataType;
			// When DataType has no value, slot 0 is never written and the block carries only code
			// 257 and the record. A data type outside the listed cases falls through in the same
			// way.
			if (dataType.HasValue)
			{
				switch (dataType.GetValueOrDefault())
				{
				case FenviDor.Hmi.DataType.UInt16:
				case FenviDor.Hmi.DataType.Bcd16:
					((object[])result.TcPZvnJxlV)[0] = BoxUInt16(ToUInt16(value));
					break;
				case FenviDor.Hmi.DataType.Int16:
					((object[])result.TcPZvnJxlV)[0] = BoxInt16(ToInt16(value));
					break;
				case FenviDor.Hmi.DataType.UInt32:
				case FenviDor.Hmi.DataType.Bcd32:
					((object[])result.TcPZvnJxlV)[0] = BoxUInt32(ToUInt32(value));
					break;
				case FenviDor.Hmi.DataType.Int32:
					((object[])result.TcPZvnJxlV)[0] = BoxInt32(ToInt32(value));
					break;
				case FenviDor.Hmi.DataType.Float:
					((object[])result.TcPZvnJxlV)[0] = BoxSingle(ToSingle(value));
					break;
				case FenviDor.Hmi.DataType.Double:
					((object[])result.TcPZvnJxlV)[0] = BoxDouble(ToDouble(value));
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Resolves a DataInfoBaseModel operand against info. Variable gives code 257, the record
		/// of info in bEHZrHRlPI, and in slot 0 a second record built from the model's Variable
		/// with the same four parts. Constant passes the model's Constant through
		/// CreateDataInfoBlock to BuildDataTypeBlock, so it is converted to info's IWritableAddress
		/// data type, and a null Constant throws ArgumentNullException for "value". Any other
		/// NumberType throws InvalidOperationException with the type's name appended to the
		/// message.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildNumberBlock(object info, object dataInfo, object host)
		{
			if (info == null)
			{
				throw new System.ArgumentNullException("info");
			}
			if (dataInfo == null)
			{
				throw new System.ArgumentNullException("dataInfo");
			}
			// host is not checked for null. Every GetServices(host) call casts it to ServiceHost
			// and reads Services afresh, and each GetXxxPart call then casts that result to
			// BuildServices.
			FenviDor.Hmi.NumberType numberType = GetNumberType(dataInfo);
			if (numberType == FenviDor.Hmi.NumberType.Variable)
			{
				ActionResult result = new ActionResult
				{
					yKeZhJ798K = 257u,
					bEHZrHRlPI = CreateRecordValue(info, GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)))
				};
				((object[])result.TcPZvnJxlV)[0] = CreateRecordValue(GetVariableName(dataInfo), GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)));
				return result;
			}
			if (numberType == FenviDor.Hmi.NumberType.Constant)
			{
				return (ActionResult)CreateDataInfoBlock(info, GetConstantValue(dataInfo), GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)));
			}
			throw new System.InvalidOperationException((string)ConcatStrings("数据类型异常", GetNumberType(dataInfo).ToString()));
		}

		/// <summary>
		/// Applies the same three-way logic as BuildNumberBlock, but takes the four parts as
		/// parameters instead of reading them from a host. registerLibService is checked for null
		/// only on the Constant path, inside BuildDataTypeBlock; the Variable path passes it
		/// straight to CreateRecordValue.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildNumberBlockWithVariable(object info, object dataInfo, object registerLibService, object secondary, object tertiary, object quaternary)
		{
			if (info == null)
			{
				throw new System.ArgumentNullException("info");
			}
			if (dataInfo == null)
			{
				throw new System.ArgumentNullException("dataInfo");
			}
			FenviDor.Hmi.NumberType numberType = GetNumberType(dataInfo);
			if (numberType == FenviDor.Hmi.NumberType.Variable)
			{
				ActionResult result = new ActionResult
				{
					yKeZhJ798K = 257u,
					bEHZrHRlPI = CreateRecordValue(info, registerLibService, secondary, tertiary, quaternary)
				};
				((object[])result.TcPZvnJxlV)[0] = CreateRecordValue(GetVariableName(dataInfo), registerLibService, secondary, tertiary, quaternary);
				return result;
			}
			if (numberType == FenviDor.Hmi.NumberType.Constant)
			{
				return (ActionResult)CreateDataInfoBlock(info, GetConstantValue(dataInfo), registerLibService, secondary, tertiary, quaternary);
			}
			throw new System.InvalidOperationException((string)ConcatStrings("数据类型异常", GetNumberType(dataInfo).ToString()));
		}

		/// <summary>
		/// Builds a three-operand block for address, starting from code 259 and adding option bits.
		/// firstOption true ORs 0x10000 and false ORs 0x20000, secondOption adds bit 21, and
		/// thirdOption adds bit 22. For example, true, true, false gives 259 | 0x10000 | 0x200000 =
		/// 2162947. Slots 0, 1 and 2 receive firstValue, secondValue and thirdValue in that order,
		/// although the parameter list puts thirdValue before secondValue, so callers must match
		/// the arguments by position with care.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildDataInfoBlock(object address, bool firstOption, bool secondOption, bool thirdOption, object firstValue, object thirdValue, object secondValue, object host)
		{
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 259u,
				bEHZrHRlPI = CreateRecordValue(address, GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)))
			};
			// firstOption never contributes zero: exactly one of bits 16 and 17 is always on,
			// whereas the other two options contribute either their bit or nothing.
			result.yKeZhJ798K |= (uint)((firstOption ? 1 : 2) << 16);
			result.yKeZhJ798K |= (uint)((secondOption ? 1 : 0) << 21);
			result.yKeZhJ798K |= (uint)((thirdOption ? 1 : 0) << 22);
			((object[])result.TcPZvnJxlV)[0] = CreateAddressValue(firstValue, GetAddressDataType(address), GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)));
			((object[])result.TcPZvnJxlV)[1] = CreateAddressValue(secondValue, GetAddressDataType(address), GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)));
			((object[])result.TcPZvnJxlV)[2] = CreateAddressValue(thirdValue, GetAddressDataType(address), GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)));
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult CreateEmptyTypedBlock()
		{
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 1537u
			};
			return result;
		}

		/// <summary>
		/// Builds a data-transfer block with code 1793 (0x701); bEHZrHRlPI is never assigned here.
		/// Slot 0 holds the register count: a record of NumberVariableAddress for Variable, or
		/// NumberConstant as uint for Constant, where a negative constant such as -1 throws
		/// OverflowException. Slots 1 and 2 hold the source and target addresses, using the word or
		/// bit getters according to DataType. An unknown count type or data type throws
		/// InvalidOperationException after slot 0 may already be filled, which is harmless because
		/// the partial result is never returned.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildDataTransmissionBlock(object transmission, object host)
		{
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 1793u
			};
			FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberType registerNumberType = GetRegisterNumberType(transmission);
			if (registerNumberType == FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberType.Variable)
			{
				((object[])result.TcPZvnJxlV)[0] = CreateRecordValue(GetNumberVariableAddress(transmission), GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)));
			}
			else if (registerNumberType == FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberType.Constant)
			{
				((object[])result.TcPZvnJxlV)[0] = BoxUInt32(ToUInt32FromInt(GetNumberConstant(transmission)));
			}
			else
			{
				string text = "DataTransmissionRegisterNumberType 数据异常";
				FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberType currentRegisterNumberType = GetRegisterNumberType(transmission);
				throw new System.InvalidOperationException((string)ConcatStrings(text, currentRegisterNumberType.ToString()));
			}
			FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionDataType dataType = GetDataTransmissionType(transmission);
			// Word transfers also go through CreateBitAddressValue, the same BindingFactory call
			// the bit branch uses; only the source and target getters differ between the two
			// branches.
			if (dataType == FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionDataType.Word)
			{
				((object[])result.TcPZvnJxlV)[1] = CreateBitAddressValue(GetSourceWordAddress(transmission), host);
				((object[])result.TcPZvnJxlV)[2] = CreateBitAddressValue(GetTargetWordAddress(transmission), host);
				// With the transport type enabled, each item's XZHGxJj3SM gets SetBits with 12, 4
				// and then 1 for Int16 and Int32 or 3 for Float; Int16 and Int32 also get SetBits
				// with 16, 6 and then 16 or 32 respectively. Without it, only SetBits with 12, 4,
				// 0 is applied. A TransferDataType outside the three cases leaves both items as
				// built. Each slot must hold an AddressValueItem or the cast throws
				// InvalidCastException, and the writes land on the stored objects because taking
				// ref to a field reached through a cast only compiles for a class.
				if (IsUseTransportDataType(transmission))
				{
					switch (GetTransferDataType(transmission))
					{
					case FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType.Int16:
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[1]).XZHGxJj3SM, 12, 4, 1);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[2]).XZHGxJj3SM, 12, 4, 1);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[1]).XZHGxJj3SM, 16, 6, 16);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[2]).XZHGxJj3SM, 16, 6, 16);
						break;
					case FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType.Int32:
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[1]).XZHGxJj3SM, 12, 4, 1);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[2]).XZHGxJj3SM, 12, 4, 1);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[1]).XZHGxJj3SM, 16, 6, 32);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[2]).XZHGxJj3SM, 16, 6, 32);
						break;
					case FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType.Float:
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[1]).XZHGxJj3SM, 12, 4, 3);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[2]).XZHGxJj3SM, 12, 4, 3);
						break;
					}
				}
				else
				{
					Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[1]).XZHGxJj3SM, 12, 4, 0);
					Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[2]).XZHGxJj3SM, 12, 4, 0);
				}
			}
			else if (dataType == FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionDataType.Bit)
			{
				((object[])result.TcPZvnJxlV)[1] = CreateBitAddressValue(GetSourceBitAddress(transmission), host);
				((object[])result.TcPZvnJxlV)[2] = CreateBitAddressValue(GetTargetBitAddress(transmission), host);
			}
			else
			{
				throw new System.InvalidOperationException((string)ConcatStrings("DataTransmissionDataType 数据异常", GetDataTransmissionType(transmission).ToString()));
			}
			// Reverse direction asks BitHelper to turn on bit 24 on top of 1793. Any other
			// direction leaves the code unchanged.
			if (GetDirectionType(transmission) == FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionDirectionType.Reverse)
			{
				Torvoto.BitHelper.SetBitOn(ref result.yKeZhJ798K, 24);
			}
			return result;
		}

		/// <summary>
		/// Repeats BuildDataTransmissionBlock step for step and then handles the trigger, so any
		/// change to the transfer encoding has to be made in both methods. trigger must be a
		/// TimerTriggerAndBreakModel, otherwise the casts in IsStatusRegister throw.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildDataTransmissionReadBlock(object transmission, object trigger, object host)
		{
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 1793u
			};
			FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberType registerNumberType = GetRegisterNumberType(transmission);
			if (registerNumberType == FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberType.Variable)
			{
				((object[])result.TcPZvnJxlV)[0] = CreateRecordValue(GetNumberVariableAddress(transmission), GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)));
			}
			else if (registerNumberType == FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberType.Constant)
			{
				((object[])result.TcPZvnJxlV)[0] = BoxUInt32(ToUInt32FromInt(GetNumberConstant(transmission)));
			}
			else
			{
				string text = "DataTransmissionRegisterNumberType 数据异常";
				FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberType currentRegisterNumberType = GetRegisterNumberType(transmission);
				throw new System.InvalidOperationException((string)ConcatStrings(text, currentRegisterNumberType.ToString()));
			}
			FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionDataType dataType = GetDataTransmissionType(transmission);
			if (dataType == FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionDataType.Word)
			{
				((object[])result.TcPZvnJxlV)[1] = CreateBitAddressValue(GetSourceWordAddress(transmission), host);
				((object[])result.TcPZvnJxlV)[2] = CreateBitAddressValue(GetTargetWordAddress(transmission), host);
				if (IsUseTransportDataType(transmission))
				{
					switch (GetTransferDataType(transmission))
					{
					case FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType.Int16:
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[1]).XZHGxJj3SM, 12, 4, 1);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[2]).XZHGxJj3SM, 12, 4, 1);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[1]).XZHGxJj3SM, 16, 6, 16);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[2]).XZHGxJj3SM, 16, 6, 16);
						break;
					case FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType.Int32:
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[1]).XZHGxJj3SM, 12, 4, 1);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[2]).XZHGxJj3SM, 12, 4, 1);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[1]).XZHGxJj3SM, 16, 6, 32);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[2]).XZHGxJj3SM, 16, 6, 32);
						break;
					case FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType.Float:
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[1]).XZHGxJj3SM, 12, 4, 3);
						Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[2]).XZHGxJj3SM, 12, 4, 3);
						break;
					}
				}
				else
				{
					Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[1]).XZHGxJj3SM, 12, 4, 0);
					Torvoto.BitHelper.SetBits(ref ((AddressValueItem)((object[])result.TcPZvnJxlV)[2]).XZHGxJj3SM, 12, 4, 0);
				}
			}
			else if (dataType == FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionDataType.Bit)
			{
				((object[])result.TcPZvnJxlV)[1] = CreateBitAddressValue(GetSourceBitAddress(transmission), host);
				((object[])result.TcPZvnJxlV)[2] = CreateBitAddressValue(GetTargetBitAddress(transmission), host);
			}
			else
			{
				throw new System.InvalidOperationException((string)ConcatStrings("DataTransmissionDataType 数据异常", GetDataTransmissionType(transmission).ToString()));
			}
			if (GetDirectionType(transmission) == FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionDirectionType.Reverse)
			{
				Torvoto.BitHelper.SetBitOn(ref result.yKeZhJ798K, 24);
			}
			// The block gets a record in bEHZrHRlPI only when the trigger uses a status register;
			// that record is built from StatusRegisterAddress with the host's four parts.
			// Otherwise bEHZrHRlPI stays as the constructor left it.
			if (IsStatusRegister(trigger))
			{
				result.bEHZrHRlPI = CreateRecordValue(GetStatusRegisterAddress(trigger), GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)));
			}
			return result;
		}

		/// <summary>
		/// Builds a block of two UInt32 operands: code 1282 (0x502), with first in slot 0 and
		/// second in slot 1, each passed through SubDirectoryResolver.mqYMgijdfk with
		/// DataType.UInt32. No record is attached, and neither argument is checked for null here.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildPairBlock(object first, object second)
		{
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 1282u
			};
			((object[])result.TcPZvnJxlV)[0] = CreateDataTypeValue(FenviDor.Hmi.DataType.UInt32, first);
			((object[])result.TcPZvnJxlV)[1] = CreateDataTypeValue(FenviDor.Hmi.DataType.UInt32, second);
			return result;
		}

		/// <summary>
		/// This builder and the next three differ only in their code: 1 for BuildReadAddressBlock,
		/// 2 for BuildWriteAddressBlock, 3 for BuildSetAddressBlock and 4 for
		/// BuildResetAddressBlock. Codes 1 and 2 match the on/off codes of the switch, bool and
		/// bit-notify builders. address is checked for null, and the four parts come from host.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildReadAddressBlock(object address, object host)
		{
			if (address == null)
			{
				throw new System.ArgumentNullException("address");
			}
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 1u,
				bEHZrHRlPI = CreateRecordValue(address, GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)))
			};
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildWriteAddressBlock(object address, object host)
		{
			if (address == null)
			{
				throw new System.ArgumentNullException("address");
			}
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 2u,
				bEHZrHRlPI = CreateRecordValue(address, GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)))
			};
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildSetAddressBlock(object address, object host)
		{
			if (address == null)
			{
				throw new System.ArgumentNullException("address");
			}
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 3u,
				bEHZrHRlPI = CreateRecordValue(address, GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)))
			};
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildResetAddressBlock(object address, object host)
		{
			if (address == null)
			{
				throw new System.ArgumentNullException("address");
			}
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 4u,
				bEHZrHRlPI = CreateRecordValue(address, GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)))
			};
			return result;
		}

		/// <summary>
		/// Code 5, the same as PulseOn, with the duration in slot 0 multiplied by ten and
		/// truncated: 3.0 gives 30, while 0.05 gives 0 because the product is about 0.5.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildScaledReadBlock(object address, double duration, object host)
		{
			if (address == null)
			{
				throw new System.ArgumentNullException("address");
			}
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 5u,
				bEHZrHRlPI = CreateRecordValue(address, GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)))
			};
			((object[])result.TcPZvnJxlV)[0] = BoxUInt32((uint)(duration * 10.0));
			return result;
		}

		/// <summary>
		/// Code 6, matching PulseOff, with the same times-ten truncation of the duration into slot
		/// 0.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildScaledWriteBlock(object address, double duration, object host)
		{
			if (address == null)
			{
				throw new System.ArgumentNullException("address");
			}
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 6u,
				bEHZrHRlPI = CreateRecordValue(address, GetPrimaryPart(GetServices(host)), GetSecondaryPart(GetServices(host)), GetTertiaryPart(GetServices(host)), GetQuaternaryPart(GetServices(host)))
			};
			((object[])result.TcPZvnJxlV)[0] = BoxUInt32((uint)(duration * 10.0));
			return result;
		}

		/// <summary>
		/// Code 513 (0x201) with value as uint in slot 0. ToUInt32Identity returns its input
		/// unchanged, so slot 0 holds exactly value. No record is attached.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildUIntBlock(System.Guid windowId, uint value)
		{
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 513u
			};
			((object[])result.TcPZvnJxlV)[0] = BoxUInt32(ToUInt32Identity(value));
			return result;
		}

		/// <summary>
		/// Uses the same code 513 as BuildUIntBlock, but slot 0 holds the build id that
		/// windowService returns for windowId. flag asks BitHelper to set bit 28: with flag true
		/// the code becomes 513 | 0x10000000 = 268435969.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildWindowBlock(System.Guid windowId, bool flag, object windowService)
		{
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 513u
			};
			if (flag)
			{
				Torvoto.BitHelper.SetBitOn(ref result.yKeZhJ798K, 28);
			}
			((object[])result.TcPZvnJxlV)[0] = BoxUInt32(ToUInt32Identity(GetWindowBuildId2(windowService, windowId)));
			return result;
		}

		/// <summary>
		/// Code 516 (0x204) with optional bit 28. No operand slot is written and no record is
		/// attached.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildWindowFlagBlock(System.Guid windowId, bool flag)
		{
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 516u
			};
			if (flag)
			{
				Torvoto.BitHelper.SetBitOn(ref result.yKeZhJ798K, 28);
			}
			return result;
		}

		/// <summary>
		/// Bare block with code 514 (0x202): no operands, no record and no flag bit.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult CreateWindowCloseBlock()
		{
			return new ActionResult
			{
				yKeZhJ798K = 514u
			};
		}

		/// <summary>
		/// Bare block with code 517 (0x205), built the same way as CreateWindowCloseBlock.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult CreateWindowShowBlock()
		{
			return new ActionResult
			{
				yKeZhJ798K = 517u
			};
		}

		/// <summary>
		/// Code 515 (0x203) with the window's build id in slot 0 and bit 28 when flag is true; flag
		/// defaults to false. windowService is checked for null here and must implement
		/// IWindowBuildIdProvider, otherwise GetWindowBuildId2 throws InvalidCastException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildWindowServiceBlock(System.Guid windowId, object windowService, bool flag = false)
		{
			if (windowService == null)
			{
				throw new System.ArgumentNullException("windowService");
			}
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 515u
			};
			((object[])result.TcPZvnJxlV)[0] = BoxUInt32(ToUInt32Identity(GetWindowBuildId2(windowService, windowId)));
			if (flag)
			{
				Torvoto.BitHelper.SetBitOn(ref result.yKeZhJ798K, 28);
			}
			return result;
		}

		/// <summary>
		/// Code 518 (0x206) with the build id in slot 0. windowService is checked for null first,
		/// and no flag bit is ever added.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static ActionResult BuildWindowIdBlock(System.Guid windowId, object windowService)
		{
			if (windowService == null)
			{
				throw new System.ArgumentNullException("windowService");
			}
			ActionResult result = new ActionResult
			{
				yKeZhJ798K = 518u
			};
			((object[])result.TcPZvnJxlV)[0] = BoxUInt32(ToUInt32Identity(GetWindowBuildId2(windowService, windowId)));
			return result;
		}

		/// <summary>
		/// Each helper from here to the end is a single call or property read. Every cast of an
		/// object parameter throws InvalidCastException when the argument is not the expected model
		/// type.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConvertGuidToObject(System.Guid value)
		{
			return SubDirectoryResolver.E3yM8ERjHE(value);
		}

		/// <summary>
		/// Builds the record used both in bEHZrHRlPI and in slots that reference a variable,
		/// forwarding all five arguments unchanged to BindingFactory.PMelgM4bNH.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateRecordValue(object source, object primary, object secondary, object tertiary, object quaternary)
		{
			return BindingFactory.PMelgM4bNH(source, primary, secondary, tertiary, quaternary);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object BoxUInt32(uint value)
		{
			return SubDirectoryResolver.ntqMHAbXuJ(value);
		}

		/// <summary>
		/// Alternative record builder used by BuildBitNotifyBlockWithAddress and
		/// BuildNewAddressBlock in place of CreateRecordValue.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateAddressRecord(object source, object primary, object secondary, object tertiary, object quaternary)
		{
			return BindingFactory.arll2yPlD2(source, primary, secondary, tertiary, quaternary);
		}

		/// <summary>
		/// The address must implement IWritableAddress; its DataType chooses the conversion branch
		/// in BuildDataTypeBlock.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.DataType GetWritableDataType(object address)
		{
			return ((FenviDor.Hmi.Address.IWritableAddress)address).DataType;
		}

		/// <summary>
		/// Convert.ToInt16 rounds half to even and range-checks the result: 2.5 gives 2, and 40000
		/// throws OverflowException.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static short ToInt16(object value)
		{
			return System.Convert.ToInt16(value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object BoxInt16(short value)
		{
			return SubDirectoryResolver.sNYMG3DN53(value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int ToInt32(object value)
		{
			return System.Convert.ToInt32(value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object BoxInt32(int value)
		{
			return SubDirectoryResolver.wunMwewvRm(value);
		}

		/// <summary>
		/// Convert.ToUInt16 rejects negatives and anything above 65535 with OverflowException; for
		/// example, -1 throws.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static ushort ToUInt16(object value)
		{
			return System.Convert.ToUInt16(value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object BoxUInt16(ushort value)
		{
			return SubDirectoryResolver.cqPMDryoRT(value);
		}

		/// <summary>
		/// Convert.ToUInt32 throws OverflowException outside 0 to 4294967295, so 4294967296L
		/// throws.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static uint ToUInt32(object value)
		{
			return System.Convert.ToUInt32(value);
		}

		/// <summary>
		/// A double is narrowed to the nearest float, and a double beyond the float range becomes
		/// infinity instead of throwing.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static float ToSingle(object value)
		{
			return System.Convert.ToSingle(value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object BoxSingle(float value)
		{
			return SubDirectoryResolver.D0sMROWehA(value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static double ToDouble(object value)
		{
			return System.Convert.ToDouble(value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object BoxDouble(double value)
		{
			return SubDirectoryResolver.La0MJVpWpG(value);
		}

		/// <summary>
		/// dataInfo must be a DataInfoBaseModel; its Type selects the Variable or Constant path in
		/// both number builders.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.NumberType GetNumberType(object dataInfo)
		{
			return ((FenviDor.Hmi.Models.Data.DataInfoBaseModel)dataInfo).Type;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetConstantValue(object dataInfo)
		{
			return ((FenviDor.Hmi.Models.Data.DataInfoBaseModel)dataInfo).Constant;
		}

		/// <summary>
		/// host must be a ServiceHost; the returned Services object is then cast to BuildServices
		/// by the four part getters.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetServices(object host)
		{
			return ((ServiceHost)host).Services;
		}

		/// <summary>
		/// The four getters feed YunUSBT4L6, Aw6UFXn5rc, d9fUihVc9o and rGZqbnLGYi into the
		/// primary, secondary, tertiary and quaternary positions of CreateRecordValue and
		/// CreateAddressValue. Mixing up these positions would build records from the wrong parts.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetPrimaryPart(object services)
		{
			return ((BuildServices)services).YunUSBT4L6;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetSecondaryPart(object services)
		{
			return ((BuildServices)services).Aw6UFXn5rc;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetTertiaryPart(object services)
		{
			return ((BuildServices)services).d9fUihVc9o;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetQuaternaryPart(object services)
		{
			return ((BuildServices)services).rGZqbnLGYi;
		}

		/// <summary>
		/// Returns object, so callers cast the result back to ActionResult. It inherits all of
		/// BuildDataTypeBlock's null checks, including the one on value.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateDataInfoBlock(object info, object value, object registerLibService, object secondary, object tertiary, object quaternary)
		{
			return BuildDataTypeBlock(info, value, registerLibService, secondary, tertiary, quaternary);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetVariableName(object dataInfo)
		{
			return ((FenviDor.Hmi.Models.Data.DataInfoBaseModel)dataInfo).Variable;
		}

		/// <summary>
		/// string.Concat treats a null part as empty; an argument that is not a string throws
		/// InvalidCastException at the cast.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object first, object second)
		{
			return string.Concat((string)first, (string)second);
		}

		/// <summary>
		/// The address must be an AddressModel; its single DataType is applied to all three
		/// operands in BuildDataInfoBlock.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.DataType GetAddressDataType(object address)
		{
			return ((FenviDor.Hmi.Models.Address.AddressModel)address).DataType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateAddressValue(object value, FenviDor.Hmi.DataType dataType, object primary, object secondary, object tertiary, object quaternary)
		{
			return AddressFactory.hOM6Lb2eax(value, dataType, primary, secondary, tertiary, quaternary);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionRegisterNumberType GetRegisterNumberType(object transmission)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet.DataTransmissionSetModel)transmission).RegisterNumberType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetNumberConstant(object transmission)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet.DataTransmissionSetModel)transmission).NumberConstant;
		}

		/// <summary>
		/// Convert.ToUInt32 on an int passes zero and positive values unchanged and throws
		/// OverflowException for negatives such as -1.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static uint ToUInt32FromInt(int value)
		{
			return System.Convert.ToUInt32(value);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetNumberVariableAddress(object transmission)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet.DataTransmissionSetModel)transmission).NumberVariableAddress;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionDataType GetDataTransmissionType(object transmission)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet.DataTransmissionSetModel)transmission).DataType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetSourceBitAddress(object transmission)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet.DataTransmissionSetModel)transmission).SourceBitAddress;
		}

		/// <summary>
		/// Serves both the bit and the word addresses of the transmission builders; those builders
		/// later cast its result to AddressValueItem.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateBitAddressValue(object address, object host)
		{
			return BindingFactory.qR1l8dG5bM(address, host);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetTargetBitAddress(object transmission)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet.DataTransmissionSetModel)transmission).TargetBitAddress;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetSourceWordAddress(object transmission)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet.DataTransmissionSetModel)transmission).SourceWordAddress;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetTargetWordAddress(object transmission)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet.DataTransmissionSetModel)transmission).TargetWordAddress;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsUseTransportDataType(object transmission)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet.DataTransmissionSetModel)transmission).IsUseTransportDatatype;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType GetTransferDataType(object transmission)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet.DataTransmissionSetModel)transmission).TransferDataType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static FenviDor.Hmi.Components.Parts.DataTransmissionPart.DataTransmissionDirectionType GetDirectionType(object transmission)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet.DataTransmissionSetModel)transmission).DirectionType;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static bool IsStatusRegister(object trigger)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)trigger).IsStatusRegister;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object GetStatusRegisterAddress(object trigger)
		{
			return ((FenviDor.Hmi.Models.Components.Parts.TimerPart.TriggerAndBreak.TimerTriggerAndBreakModel)trigger).StatusRegisterAddress;
		}

		/// <summary>
		/// Used only by BuildPairBlock, which always passes DataType.UInt32.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static object CreateDataTypeValue(FenviDor.Hmi.DataType dataType, object value)
		{
			return SubDirectoryResolver.mqYMgijdfk(dataType, value);
		}

		/// <summary>
		/// Convert.ToUInt32 on a uint returns its input unchanged, so this call is an identity.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static uint ToUInt32Identity(uint value)
		{
			return System.Convert.ToUInt32(value);
		}

		/// <summary>
		/// windowService must implement IWindowBuildIdProvider; the id comes from its
		/// GetWindowBuildId for windowId.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static uint GetWindowBuildId2(object windowService, System.Guid windowId)
		{
			return ((IWindowBuildIdProvider)windowService).GetWindowBuildId(windowId);
		}
	}
}
