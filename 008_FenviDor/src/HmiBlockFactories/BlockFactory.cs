/*
 * Builds ActionItem command blocks for HMI actions. Each public Create method validates its
 * inputs, sets a numeric Code, resolves an address record through AddressResolver or
 * AddressFactory, and fills slots of the Parameters array with values boxed by ValueBoxer. The
 * four resolver operands come either straight from the caller or from the Services of a
 * BuildContext, read one at a time through the GetOperand helpers. The internal helpers at the end
 * cast object arguments to their concrete model, interface or context type and read one member, so
 * a wrong argument type fails inside the helper. No state is shared between calls, and each method
 * returns a newly built ActionItem.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart.TransmissionSet;
using DataInfoBaseModel = FenviDor.Hmi.Models.Data.DataInfoBaseModel;

using HmiWindows;

namespace HmiBlockFactories
{
	/// <summary>
	/// Has only static members. NoInlining on every method keeps each one as its own frame in stack
	/// traces.
	/// </summary>
	internal sealed class BlockFactory
	{
		/// <summary>
		/// Code is combined with OR rather than assigned, so any bits the ActionItem constructor
		/// already set are kept alongside 1025. Parameters must already be an object[] with at
		/// least one slot, as the cast and index assume.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateGuidBlock(Guid windowBuildId)
		{
			var sendInfoString = new ActionItem();
			sendInfoString.Code |= 1025;
			((object[])sendInfoString.Parameters)[0] = GuidToObject(windowBuildId);
			return sendInfoString;
		}

		/// <summary>
		/// Requires info and registerLibService. sourceStateAddress, sourceBitAddress and
		/// hmiThemeService are not checked and go straight to AddressResolver.Resolve as operands.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateSwitchBlock(object info, SwitchType switchType, object registerLibService, object sourceStateAddress, object sourceBitAddress, object hmiThemeService)
		{
			if (info == null)
				throw new ArgumentNullException("info");
			if (registerLibService == null)
				throw new ArgumentNullException("registerLibService");

			var result = new ActionItem
			{
				Address = BuildRecord(info, registerLibService, sourceStateAddress, sourceBitAddress, hmiThemeService)
			};
			// SwitchType.Address gives Code 1 and ContinuousStateAddress gives 2. Any other
			// SwitchType leaves Code at the value ActionItem starts with and throws nothing.
			if (switchType == SwitchType.Address)
				result.Code = 0x0001;
			else if (switchType == SwitchType.ContinuousStateAddress)
				result.Code = 0x0002;
			result.Address = BuildRecord(info, registerLibService, sourceStateAddress, sourceBitAddress, hmiThemeService);
			return result;
		}

		/// <summary>
		/// Same shape as CreateSwitchBlock, but the mode is a bool and the resolver operands are
		/// ordered sourceBitAddress, registerLibService, sourceOperationAddress, hmiThemeService.
		/// Only info and sourceBitAddress are null-checked.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateToggleBlock(object info, bool isContinuousAddress, object sourceBitAddress, object registerLibService, object sourceOperationAddress, object hmiThemeService)
		{
			if (info == null)
				throw new ArgumentNullException("info");
			if (sourceBitAddress == null)
				throw new ArgumentNullException("registerLibService");
			ActionItem result = new ActionItem
			{
				Address = BuildRecord(info, sourceBitAddress, registerLibService, sourceOperationAddress, hmiThemeService)
			};
			// true yields Code 1, false yields Code 2.
			result.Code = isContinuousAddress ? (uint)1 : (uint)2;
			result.Address = BuildRecord(info, sourceBitAddress, registerLibService, sourceOperationAddress, hmiThemeService);
			return result;
		}

		/// <summary>
		/// Resolves the address through AddressResolver.Resolve and then picks Code from the action
		/// type. Only the two Off variants write a time limit into Parameters[0]; the On variants
		/// leave Parameters untouched.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateBitNotifyBlock(object info, BitNotifyActionType bitNotifyActionType, object sourceBitAddress, double maxTime, object launchBitAddress, object registerLibService, object hmiThemeService)
		{
			if (info == null)
				throw new ArgumentNullException("info");
			if (sourceBitAddress == null)
				throw new ArgumentNullException("registerLibService");
			var result = new ActionItem
			{
				Address = BuildRecord(info, sourceBitAddress, launchBitAddress, registerLibService, hmiThemeService)
			};
			result.Address = BuildRecord(info, sourceBitAddress, launchBitAddress, registerLibService, hmiThemeService);
			switch (bitNotifyActionType)
			{
				case BitNotifyActionType.BitOn:
					result.Code = 1;
					break;
				case BitNotifyActionType.ContinuousBitOn:
					result.Code = 2;
					break;
				case BitNotifyActionType.BitOff:
					// maxTime is scaled by ten and the uint cast truncates toward zero, so 1.5
					// becomes 15 and 0.25 becomes 2. The stored number therefore counts tenths of
					// whatever unit maxTime is given in.
					result.Code = 5;
					((object[])result.Parameters)[0] = UIntToObject((uint)(maxTime * 10));
					break;
				case BitNotifyActionType.ContinuousBitOff:
					result.Code = 6;
					((object[])result.Parameters)[0] = UIntToObject((uint)(maxTime * 10));
					break;
				// A value outside the four named cases, such as one cast from an integer, throws
				// InvalidEnumArgumentException with the value's name or number as its message.
				default:
					throw new InvalidEnumArgumentException(bitNotifyActionType.ToString());
			}
			return result;
		}

		/// <summary>
		/// Uses the same codes and time scaling as CreateBitNotifyBlock. The only difference is
		/// that the address comes from AddressResolver.ResolveAlternate instead of Resolve.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateBitNotifyWriteBlock(object info, BitNotifyActionType bitNotifyActionType, object sourceBitAddress, double maxTime, object launchBitAddress, object registerLibService, object hmiThemeService)
		{
			if (info == null)
				throw new ArgumentNullException("info");
			if (sourceBitAddress == null)
				throw new ArgumentNullException("registerLibService");
			ActionItem result = new ActionItem
			{
				Address = BuildAlternateRecord(info, sourceBitAddress, launchBitAddress, registerLibService, hmiThemeService)
			};
			result.Address = BuildAlternateRecord(info, sourceBitAddress, launchBitAddress, registerLibService, hmiThemeService);
			switch (bitNotifyActionType)
			{
				case BitNotifyActionType.BitOn:
					result.Code = 1;
					break;
				case BitNotifyActionType.ContinuousBitOn:
					result.Code = 2;
					break;
				case BitNotifyActionType.BitOff:
					// Same tenths scaling as the non-write variant: maxTime 2.0 is stored as 20.
					result.Code = 5;
					((object[])result.Parameters)[0] = UIntToObject((uint)(maxTime * 10));
					break;
				case BitNotifyActionType.ContinuousBitOff:
					result.Code = 6;
					((object[])result.Parameters)[0] = UIntToObject((uint)(maxTime * 10));
					break;
				default:
					throw new InvalidEnumArgumentException(bitNotifyActionType.ToString());
			}
			return result;
		}

		/// <summary>
		/// Writes a typed constant. It sets Code 0x101, resolves the address with BuildRecord, and
		/// puts value into Parameters[0] converted to the DataType that info reports through
		/// IWritableAddress. info must implement that interface, or the cast in GetWritableDataType
		/// throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateDataTypeBlock(object info, object value, object condition, object registerLibService, object sourceOperationAddress, object hmiThemeService)
		{
			if (info == null)
				throw new ArgumentNullException("info");
			if (condition == null)
				throw new ArgumentNullException("registerLibService");
			if (value == null)
				throw new ArgumentNullException("value");
			var result = new ActionItem
			{
				Code = 0x101,
				Address = BuildRecord(info, condition, registerLibService, sourceOperationAddress, hmiThemeService)
			};
			// The conversions use System.Convert. A value out of range for the target throws
			// OverflowException, for example 70000 as UInt16. Fractions round to nearest with ties
			// to even, so 2.5 as Int16 gives 2 and 3.5 gives 4.
			switch (GetWritableDataType(info))
			{
				// BCD16 and BCD32 use the plain unsigned conversions, so 1234 is stored as the
				// ushort 1234.
				case DataType.UInt16:
				case DataType.BCD16:
					((object[])result.Parameters)[0] = UShortToObject(ConvertToUShort(value));
					break;
				case DataType.Int16:
					((object[])result.Parameters)[0] = ShortToObject(ConvertToShort(value));
					break;
				case DataType.UInt32:
				case DataType.BCD32:
					((object[])result.Parameters)[0] = UIntToObject(ConvertToUInt(value));
					break;
				case DataType.Int32:
					((object[])result.Parameters)[0] = IntToObject(ConvertToInt(value));
					break;
				case DataType.Float:
					((object[])result.Parameters)[0] = FloatToObject(ConvertToFloat(value));
					break;
				case DataType.Double:
					((object[])result.Parameters)[0] = DoubleToObject(ConvertToDouble(value));
					break;
			}
			// A DataType with no case above still returns the item with Code and Address set, but
			// Parameters[0] stays as ActionItem created it.
			return result;
		}

		/// <summary>
		/// Like CreateDataTypeBlock, but it reads a nullable DataType from INewAddress and resolves
		/// the address with ResolveAlternate.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateNullableDataTypeBlock(object info, object value, object condition, object registerLibService, object sourceOperationAddress, object hmiThemeService)
		{
			if (info == null)
				throw new ArgumentNullException("info");
			if (condition == null)
				throw new ArgumentNullException("registerLibService");
			if (value == null)
				throw new ArgumentNullException("value");
			var result = new ActionItem
			{
				Code = 0x101,
				Address = BuildAlternateRecord(info, condition, registerLibService, sourceOperationAddress, hmiThemeService)
			};
			// info must implement INewAddress. When it reports no DataType, the item returns early
			// with Code 0x101 and Address but no parameter.
			DataType? dataType = ((INewAddress)info).DataType;
			if (!dataType.HasValue)
				return result;
			// The conversion rules match CreateDataTypeBlock: Convert range checks, ties-to-even
			// rounding, and BCD stored as plain unsigned values.
			switch (dataType.Value)
			{
				case DataType.UInt16:
				case DataType.BCD16:
					((object[])result.Parameters)[0] = UShortToObject(ConvertToUShort(value));
					break;
				case DataType.Int16:
					((object[])result.Parameters)[0] = ShortToObject(ConvertToShort(value));
					break;
				case DataType.UInt32:
				case DataType.BCD32:
					((object[])result.Parameters)[0] = UIntToObject(ConvertToUInt(value));
					break;
				case DataType.Int32:
					((object[])result.Parameters)[0] = IntToObject(ConvertToInt(value));
					break;
				case DataType.Float:
					((object[])result.Parameters)[0] = FloatToObject(ConvertToFloat(value));
					break;
				case DataType.Double:
					((object[])result.Parameters)[0] = DoubleToObject(ConvertToDouble(value));
					break;
			}
			return result;
		}

		/// <summary>
		/// The NumberType of the DataInfoBaseModel picks the source. A Variable yields a 0x101 item
		/// whose Parameters[0] is a second resolved address record. A Constant is handed to
		/// CreateDataTypeBlock. Any other type throws InvalidOperationException, with the type's
		/// name appended to a fixed message.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateNumberBlock(object info, object dataInfo, object context)
		{
			if (info == null)
				throw new ArgumentNullException("info");
			if (dataInfo == null)
				throw new ArgumentNullException("dataInfo");
			NumberType numberType = GetNumberType(dataInfo);
			if (numberType == NumberType.Variable)
			{
				// The target address and the variable are resolved with the same four operands.
				// GetServices is called anew for each operand, eight times in this branch.
				var result = new ActionItem
				{
					Code = 0x101,
					Address = BuildRecord(info, GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)))
				};
				((object[])result.Parameters)[0] = BuildRecord(GetVariable(dataInfo), GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)));
				return result;
			}
			// The context operands fill the condition, registerLibService, sourceOperationAddress
			// and hmiThemeService positions of CreateDataTypeBlock. A null OperandA therefore
			// fails its condition check, and a null Constant fails its value check, both with
			// ArgumentNullException.
			if (numberType == NumberType.Constant)
				return (ActionItem)CreateDataTypeBlockProxy(info, GetConstant(dataInfo), GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)));
			// GetNumberType is read a second time only to build the message.
			throw new InvalidOperationException((string)ConcatStrings("数据类型异常", GetNumberType(dataInfo).ToString()));
		}

		/// <summary>
		/// Branches the same way as CreateNumberBlock. Here the four resolver operands come from
		/// the caller instead of a BuildContext, and they are also used to resolve the variable for
		/// Parameters[0].
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateNumberValueBlock(object info, object dataInfo, object condition, object registerLibService, object sourceOperationAddress, object hmiThemeService)
		{
			if (info == null)
				throw new ArgumentNullException("info");
			if (dataInfo == null)
				throw new ArgumentNullException("dataInfo");
			NumberType numberType = GetNumberType(dataInfo);
			if (numberType == NumberType.Variable)
			{
				var result = new ActionItem
				{
					Code = 0x101,
					Address = BuildRecord(info, condition, registerLibService, sourceOperationAddress, hmiThemeService)
				};
				((object[])result.Parameters)[0] = BuildRecord(GetVariable(dataInfo), condition, registerLibService, sourceOperationAddress, hmiThemeService);
				return result;
			}
			// CreateDataTypeBlockProxy calls CreateDataTypeBlock with the same arguments, so that
			// method's null checks and conversions apply.
			if (numberType == NumberType.Constant)
				return (ActionItem)CreateDataTypeBlockProxy(info, GetConstant(dataInfo), condition, registerLibService, sourceOperationAddress, hmiThemeService);
			throw new InvalidOperationException((string)ConcatStrings("数据类型异常", GetNumberType(dataInfo).ToString()));
		}

		/// <summary>
		/// Packs three booleans into Code above the base 0x103. It fills three Parameters slots
		/// with addresses built by AddressFactory, all using the DataType read from info as an
		/// AddressModel. Slot 0 holds address, slot 1 sourceAddress and slot 2 targetAddress, which
		/// is not the parameter order.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateFlaggedAddressBlock(object info, bool isWrite, bool isWordToBit, bool isTransportDataType, object address, object targetAddress, object sourceAddress, object context)
		{
			var sendInfoString = new ActionItem
			{
				Code = 0x103,
				Address = BuildRecord(info, GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)))
			};
			// isWrite puts 1 or 2 into the field starting at bit 16, isWordToBit sets bit 21 and
			// isTransportDataType sets bit 22. With write true, word-to-bit true and transport
			// false, Code is 0x103 | 0x10000 | 0x200000 = 0x210103. Write false gives 0x20000 in
			// place of 0x10000.
			sendInfoString.Code |= (uint)((isWrite ? 1 : 2) << 16);
			sendInfoString.Code |= (uint)((isWordToBit ? 1 : 0) << 21);
			sendInfoString.Code |= (uint)((isTransportDataType ? 1 : 0) << 22);
			((object[])sendInfoString.Parameters)[0] = BuildTypedAddress(address, GetAddressDataType(info), GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)));
			((object[])sendInfoString.Parameters)[1] = BuildTypedAddress(sourceAddress, GetAddressDataType(info), GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)));
			((object[])sendInfoString.Parameters)[2] = BuildTypedAddress(targetAddress, GetAddressDataType(info), GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)));
			return sendInfoString;
		}

		/// <summary>
		/// An item with Code 0x601 and no address or parameters written.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateEmptyBlock()
		{
			return new ActionItem
			{
				Code = 0x601
			};
		}

		/// <summary>
		/// Builds a 0x701 block from a DataTransmissionSetModel in three steps. Parameters[0] gets
		/// the register count, Parameters[1] and [2] get the source and target address records
		/// resolved with context, and the direction may then set a flag in Code.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateDataTransmissionBlock(object transmissionSet, object context)
		{
			var sendInfoString = new ActionItem
			{
				Code = 0x701
			};

			// A VariableSetAddress count is resolved to an address record with the context
			// operands. A Constant count goes through Convert.ToUInt32(int), so 8 becomes 8u and a
			// negative NumberConstant such as -1 throws OverflowException.
			switch (GetRegisterNumberType(transmissionSet))
			{
				case DataTransmissionRegisterNumberType.VariableSetAddress:
					((object[])sendInfoString.Parameters)[0] = BuildRecord(GetNumberVariableAddress(transmissionSet), GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)));
					break;
				case DataTransmissionRegisterNumberType.Constant:
					((object[])sendInfoString.Parameters)[0] = UIntToObject(ConvertToUIntConstant(GetNumberConstant(transmissionSet)));
					break;
				default:
					throw new InvalidOperationException((string)ConcatStrings("DataTransmissionRegisterNumberType 数据异常", GetRegisterNumberType(transmissionSet).ToString()));
			}

			// Word transfers adjust the records' Flags in place after resolution. Bit transfers
			// keep the flags that AddressResolver.ResolveAddress produced.
			switch (GetTransmissionDataType(transmissionSet))
			{
				case DataTransmissionDataType.Word:
					((object[])sendInfoString.Parameters)[1] = BuildAddressRecord(GetSourceWordAddress(transmissionSet), context);
					((object[])sendInfoString.Parameters)[2] = BuildAddressRecord(GetTargetWordAddress(transmissionSet), context);
					if (UsesTransportDataType(transmissionSet))
					{
						switch (GetTransferDataType(transmissionSet))
						{
							case TransferDataType.Word:
								// The ref reaches through a cast to AddressRecord, which the
								// language allows only for a reference type. SetBits therefore
								// edits the record objects stored in Parameters, not copies. Word
								// and DoubleWord both write 1 with arguments 12 and 4. They differ
								// only in the value written with arguments 16 and 6: 16 versus 32.
								Torvoto.BitHelper.SetBits(ref ((AddressRecord)((object[])sendInfoString.Parameters)[1]).Flags, 12, 4, 1);
								Torvoto.BitHelper.SetBits(ref ((AddressRecord)((object[])sendInfoString.Parameters)[2]).Flags, 12, 4, 1);
								Torvoto.BitHelper.SetBits(ref ((AddressRecord)((object[])sendInfoString.Parameters)[1]).Flags, 16, 6, 16);
								Torvoto.BitHelper.SetBits(ref ((AddressRecord)((object[])sendInfoString.Parameters)[2]).Flags, 16, 6, 16);
								break;
							case TransferDataType.DoubleWord:
								Torvoto.BitHelper.SetBits(ref ((AddressRecord)((object[])sendInfoString.Parameters)[1]).Flags, 12, 4, 1);
								Torvoto.BitHelper.SetBits(ref ((AddressRecord)((object[])sendInfoString.Parameters)[2]).Flags, 12, 4, 1);
								Torvoto.BitHelper.SetBits(ref ((AddressRecord)((object[])sendInfoString.Parameters)[1]).Flags, 16, 6, 32);
								Torvoto.BitHelper.SetBits(ref ((AddressRecord)((object[])sendInfoString.Parameters)[2]).Flags, 16, 6, 32);
								break;
							// Float writes 3 with arguments 12 and 4 on both records and leaves
							// the 16/6 field as resolved. Any other TransferDataType falls out of
							// the switch with no flag change.
							case TransferDataType.Float:
								Torvoto.BitHelper.SetBits(ref ((AddressRecord)((object[])sendInfoString.Parameters)[1]).Flags, 12, 4, 3);
								Torvoto.BitHelper.SetBits(ref ((AddressRecord)((object[])sendInfoString.Parameters)[2]).Flags, 12, 4, 3);
								break;
						}
					}
					else
					{
						// Without a transport data type, both records get 0 written with arguments
						// 12 and 4.
						Torvoto.BitHelper.SetBits(ref ((AddressRecord)((object[])sendInfoString.Parameters)[1]).Flags, 12, 4, 0);
						Torvoto.BitHelper.SetBits(ref ((AddressRecord)((object[])sendInfoString.Parameters)[2]).Flags, 12, 4, 0);
					}
					break;
				case DataTransmissionDataType.Bit:
					((object[])sendInfoString.Parameters)[1] = BuildAddressRecord(GetSourceBitAddress(transmissionSet), context);
					((object[])sendInfoString.Parameters)[2] = BuildAddressRecord(GetTargetBitAddress(transmissionSet), context);
					break;
				default:
					throw new InvalidOperationException((string)ConcatStrings("DataTransmissionDataType 数据异常", GetTransmissionDataType(transmissionSet).ToString()));
			}

			// This check runs only after both switches accepted the set. BitToWord turns on the
			// flag selected by 24 in Code; other directions leave Code at 0x701.
			if (GetDirectionType(transmissionSet) == DataTransmissionDirectionType.BitToWord)
				Torvoto.BitHelper.SetBitOn(ref sendInfoString.Code, 24);
			return sendInfoString;
		}

		/// <summary>
		/// Code 0x502, with both arguments wrapped by ValueBoxer.FromTyped as DataType.UInt32
		/// whatever their own type. Slot 0 holds leftAddress and slot 1 holds rightAddress.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateTwoOperandBlock(object leftAddress, object rightAddress)
		{
			var result = new ActionItem
			{
				Code = 0x502
			};
			((object[])result.Parameters)[0] = BuildTypedValue(DataType.UInt32, leftAddress);
			((object[])result.Parameters)[1] = BuildTypedValue(DataType.UInt32, rightAddress);
			return result;
		}

		/// <summary>
		/// The four single-address blocks that follow share one shape and differ only in Code: 1
		/// here, 2 for write, 3 for set, 4 for reset. Each resolves info with the context operands
		/// and writes no parameters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateReadAddressBlock(object info, object context)
		{
			if (info == null)
				throw new ArgumentNullException("address");
			return new ActionItem
			{
				Code = 0x0001,
				Address = BuildRecord(info, GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)))
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateWriteAddressBlock(object info, object context)
		{
			if (info == null)
				throw new ArgumentNullException("address");
			return new ActionItem
			{
				Code = 0x0002,
				Address = BuildRecord(info, GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)))
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateSetAddressBlock(object info, object context)
		{
			if (info == null)
				throw new ArgumentNullException("address");
			return new ActionItem
			{
				Code = 0x3,
				Address = BuildRecord(info, GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)))
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateResetAddressBlock(object info, object context)
		{
			if (info == null)
				throw new ArgumentNullException("address");
			return new ActionItem
			{
				Code = 0x4,
				Address = BuildRecord(info, GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)))
			};
		}

		/// <summary>
		/// Code 5 plus a time in tenths in Parameters[0], so maxTime 0.5 is stored as 5. These
		/// codes match the ones CreateBitNotifyBlock uses for BitOff and, below, 6 for
		/// ContinuousBitOff.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateTimedAddressBlock(object info, double maxTime, object context)
		{
			if (info == null)
				throw new ArgumentNullException("address");
			var result = new ActionItem
			{
				Code = 0x5,
				Address = BuildRecord(info, GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)))
			};
			((object[])result.Parameters)[0] = UIntToObject((uint)(maxTime * 10));
			return result;
		}

		/// <summary>
		/// Same as the timed block except for Code 6. The scaling truncates, so 12.34 is stored as
		/// 123.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreatePulseAddressBlock(object info, double maxTime, object context)
		{
			if (info == null)
				throw new ArgumentNullException("address");
			var result = new ActionItem
			{
				Code = 0x6,
				Address = BuildRecord(info, GetOperandA(GetServices(context)), GetOperandB(GetServices(context)), GetOperandC(GetServices(context)), GetOperandD(GetServices(context)))
			};
			((object[])result.Parameters)[0] = UIntToObject((uint)(maxTime * 10));
			return result;
		}

		/// <summary>
		/// Code 0x201 with maxTime in Parameters[0]. ConvertToUIntValue returns a uint unchanged,
		/// so 30 stays 30.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateGuidValueBlock(Guid recoverWindowBuildId, uint maxTime)
		{
			var result = new ActionItem
			{
				Code = 0x201
			};
			((object[])result.Parameters)[0] = UIntToObject(ConvertToUIntValue(maxTime));
			return result;
		}

		/// <summary>
		/// Same Code 0x201 as CreateGuidValueBlock, but Parameters[0] holds the numeric build id
		/// that IWindowService maps the Guid to.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateGuidFlagBlock(Guid recoverWindowBuildId, bool notRecord, object windowService)
		{
			var show = new ActionItem
			{
				Code = 0x201
			};

			// notRecord turns on the flag selected by 28 in Code; false leaves Code at its base
			// value. The toggle and open-window blocks use the same flag.
			if (notRecord)
				Torvoto.BitHelper.SetBitOn(ref show.Code, 28);

			((object[])show.Parameters)[0] = UIntToObject(ConvertToUIntValue(GetWindowBuildId2(windowService, recoverWindowBuildId)));
			return show;
		}

		/// <summary>
		/// Code 0x204 with the optional notRecord flag; no parameter is written.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateGuidToggleBlock(Guid recoverWindowBuildId, bool notRecord)
		{
			var show = new ActionItem
			{
				Code = 0x204
			};

			if (notRecord)
				Torvoto.BitHelper.SetBitOn(ref show.Code, 28);

			return show;
		}

		/// <summary>
		/// Code 0x202 with no address or parameters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateCloseDialogBlock()
		{
			return new ActionItem
			{
				Code = 0x202
			};
		}

		/// <summary>
		/// Code 0x205 with no address or parameters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateStopBlock()
		{
			return new ActionItem
			{
				Code = 0x205
			};
		}

		/// <summary>
		/// Requires windowService, writes the Guid's numeric build id into Parameters[0] and sets
		/// Code 0x203. notRecord defaults to false. The flag and the parameter touch separate
		/// members, so their order does not matter.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateOpenWindowBlock(Guid recoverWindowBuildId, object windowService, bool notRecord = false)
		{
			if (windowService == null)
				throw new ArgumentNullException("windowService");

			var show = new ActionItem
			{
				Code = 0x203
			};
			((object[])show.Parameters)[0] = UIntToObject(ConvertToUIntValue(GetWindowBuildId2(windowService, recoverWindowBuildId)));

			if (notRecord)
				Torvoto.BitHelper.SetBitOn(ref show.Code, 28);

			return show;
		}

		/// <summary>
		/// Like CreateOpenWindowBlock, with Code 0x206 and no notRecord flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionItem CreateWindowCloseBlock(Guid recoverWindowBuildId, object windowService)
		{
			if (windowService == null)
				throw new ArgumentNullException("windowService");

			var result = new ActionItem
			{
				Code = 0x206
			};
			((object[])result.Parameters)[0] = UIntToObject(ConvertToUIntValue(GetWindowBuildId2(windowService, recoverWindowBuildId)));
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GuidToObject(Guid value)
		{
			return ValueBoxer.FromGuid(value);
		}

		/// <summary>
		/// The resolution most Create methods use. The four operands pass in order to
		/// AddressResolver.Resolve.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object BuildRecord(object address, object operandA, object operandB, object operandC, object operandD)
		{
			return AddressResolver.Resolve(address, operandA, operandB, operandC, operandD);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object UIntToObject(uint value)
		{
			return ValueBoxer.FromUInt32(value);
		}

		/// <summary>
		/// Same argument order as BuildRecord but calls ResolveAlternate. CreateBitNotifyWriteBlock
		/// and CreateNullableDataTypeBlock use it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object BuildAlternateRecord(object address, object operandA, object operandB, object operandC, object operandD)
		{
			return AddressResolver.ResolveAlternate(address, operandA, operandB, operandC, operandD);
		}

		/// <summary>
		/// A null address gives NullReferenceException, and an object not implementing
		/// IWritableAddress gives InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DataType GetWritableDataType(object address)
		{
			return ((IWritableAddress)address).DataType;
		}

		/// <summary>
		/// Convert.ToInt16 throws OverflowException outside -32768 to 32767 and rounds ties to
		/// even, so 1.5 becomes 2 and 0.5 becomes 0. A null value becomes 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static short ConvertToShort(object value)
		{
			return Convert.ToInt16(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ShortToObject(short value)
		{
			return ValueBoxer.FromInt16(value);
		}

		/// <summary>
		/// A string value is parsed with the current culture, so "12" becomes 12 and "abc" throws
		/// FormatException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ConvertToInt(object value)
		{
			return Convert.ToInt32(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object IntToObject(int value)
		{
			return ValueBoxer.FromInt32(value);
		}

		/// <summary>
		/// Negative input such as -1 throws OverflowException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ushort ConvertToUShort(object value)
		{
			return Convert.ToUInt16(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object UShortToObject(ushort value)
		{
			return ValueBoxer.FromUInt16(value);
		}

		/// <summary>
		/// Accepts 0 to 4294967295; anything outside throws OverflowException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ConvertToUInt(object value)
		{
			return Convert.ToUInt32(value);
		}

		/// <summary>
		/// Narrowing to float can lose precision; double 0.1 becomes the nearest float.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float ConvertToFloat(object value)
		{
			return Convert.ToSingle(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object FloatToObject(float value)
		{
			return ValueBoxer.FromSingle(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double ConvertToDouble(object value)
		{
			return Convert.ToDouble(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object DoubleToObject(double value)
		{
			return ValueBoxer.FromDouble(value);
		}

		/// <summary>
		/// Casts to DataInfoBaseModel. Both CreateNumber methods null-check dataInfo before calling
		/// this.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static NumberType GetNumberType(object dataInfo)
		{
			return ((DataInfoBaseModel)dataInfo).Type;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetConstant(object dataInfo)
		{
			return ((DataInfoBaseModel)dataInfo).Constant;
		}

		/// <summary>
		/// Every GetOperand call in the Create methods goes through this cast. A context of another
		/// type fails at the first operand read.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetServices(object context)
		{
			return ((Options.BuildContext)context).Services;
		}

		/// <summary>
		/// Each of the four operand getters casts to BuildServices and reads one property. A
		/// through D follow the resolver's parameter order.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOperandA(object services)
		{
			return ((BuildServices)services).OperandA;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOperandB(object services)
		{
			return ((BuildServices)services).OperandB;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOperandC(object services)
		{
			return ((BuildServices)services).OperandC;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetOperandD(object services)
		{
			return ((BuildServices)services).OperandD;
		}

		/// <summary>
		/// Returns object, so callers cast the result back to ActionItem.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateDataTypeBlockProxy(object info, object value, object condition, object registerLibService, object sourceOperationAddress, object hmiThemeService)
		{
			return CreateDataTypeBlock(info, value, condition, registerLibService, sourceOperationAddress, hmiThemeService);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetVariable(object dataInfo)
		{
			return ((DataInfoBaseModel)dataInfo).Variable;
		}

		/// <summary>
		/// Both arguments are cast to string. string.Concat treats a null as empty, so a null
		/// second part yields only the first.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object first, object second)
		{
			return string.Concat((string)first, (string)second);
		}

		/// <summary>
		/// Casts to AddressModel rather than the interfaces used by the data-type blocks, so
		/// CreateFlaggedAddressBlock needs info of this model type.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DataType GetAddressDataType(object address)
		{
			return ((AddressModel)address).DataType;
		}

		/// <summary>
		/// Unlike BuildRecord, the DataType comes from the caller and is passed to
		/// AddressFactory.Create with the operands.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object BuildTypedAddress(object address, DataType dataType, object operandA, object operandB, object operandC, object operandD)
		{
			return AddressFactory.Create(address, dataType, operandA, operandB, operandC, operandD);
		}

		/// <summary>
		/// Each transmission helper casts to DataTransmissionSetModel and reads one property.
		/// Repeated reads in CreateDataTransmissionBlock cast again each time.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DataTransmissionRegisterNumberType GetRegisterNumberType(object transmissionSet)
		{
			return ((DataTransmissionSetModel)transmissionSet).RegisterNumberType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetNumberConstant(object transmissionSet)
		{
			return ((DataTransmissionSetModel)transmissionSet).NumberConstant;
		}

		/// <summary>
		/// Negative input throws OverflowException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ConvertToUIntConstant(int value)
		{
			return Convert.ToUInt32(value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetNumberVariableAddress(object transmissionSet)
		{
			return ((DataTransmissionSetModel)transmissionSet).NumberVariableAddress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DataTransmissionDataType GetTransmissionDataType(object transmissionSet)
		{
			return ((DataTransmissionSetModel)transmissionSet).DataType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSourceBitAddress(object transmissionSet)
		{
			return ((DataTransmissionSetModel)transmissionSet).SourceBitAddress;
		}

		/// <summary>
		/// Resolves with the whole context object instead of four separate operands.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object BuildAddressRecord(object address, object context)
		{
			return AddressResolver.ResolveAddress(address, context);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTargetBitAddress(object transmissionSet)
		{
			return ((DataTransmissionSetModel)transmissionSet).TargetBitAddress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetSourceWordAddress(object transmissionSet)
		{
			return ((DataTransmissionSetModel)transmissionSet).SourceWordAddress;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTargetWordAddress(object transmissionSet)
		{
			return ((DataTransmissionSetModel)transmissionSet).TargetWordAddress;
		}

		/// <summary>
		/// Decides whether the word branch applies the transfer-type flags or writes 0 with
		/// arguments 12 and 4.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool UsesTransportDataType(object transmissionSet)
		{
			return ((DataTransmissionSetModel)transmissionSet).IsUseTransportDatatype;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static TransferDataType GetTransferDataType(object transmissionSet)
		{
			return ((DataTransmissionSetModel)transmissionSet).TransferDataType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DataTransmissionDirectionType GetDirectionType(object transmissionSet)
		{
			return ((DataTransmissionSetModel)transmissionSet).DirectionType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object BuildTypedValue(DataType dataType, object value)
		{
			return ValueBoxer.FromTyped(dataType, value);
		}

		/// <summary>
		/// Passes a uint through Convert.ToUInt32, which returns it unchanged and never throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ConvertToUIntValue(uint value)
		{
			return Convert.ToUInt32(value);
		}

		/// <summary>
		/// Maps the Guid to a uint through IWindowService.GetWindowBuildId. A null windowService
		/// gives NullReferenceException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint GetWindowBuildId2(object windowService, Guid windowBuildId)
		{
			return ((IWindowService)windowService).GetWindowBuildId(windowBuildId);
		}
	}
}
