/*
 * Converts a word-switch action, passed as a plain object, into an ActionMessage whose code,
 * operands, timing and target depend on the action's function type. Translate casts the action to
 * WordSwitchActionData, reads Usage.FuncType and hands off to one builder per type. Each builder
 * gets the ServiceContainer from the host through GetServices and passes its memory area, address
 * offset, bit index and data length to AddressBuilder.Build for operands and to
 * ValueFactory.Create for the target. Codes start from 257, 258 or 259, and mode bits are ORed in
 * above them. The add and subtract builders share WriteAddOperands and WriteSubtractOperands to
 * fill the step and limit slots.
 */
using System;
using AddressBuilding;
using AddressRanges;
using Boxing;
using ChannelSourceModels;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using ServiceHosting;
using DataType = FenviDor.Hmi.DataType;

namespace SwitchActionTranslation
{
	/// <summary>
	/// 字开关动作到动作消息的转换
	/// </summary>
	internal static class SwitchActionTranslator
	{
		/// <summary>
		/// Any FuncType without a case throws InvalidOperationException with the value appended to
		/// the message. An action that is not WordSwitchActionData fails at the cast with
		/// InvalidCastException before any builder runs.
		/// </summary>
		public static ActionMessage Translate(this object action, object serviceHost)
		{
			var funcType = ((WordSwitchActionData)action).Usage.FuncType;
			switch (funcType)
			{
				case SwitchWordFuncType.Copy:
					return action.BuildCopyMessage(serviceHost);
				case SwitchWordFuncType.ManualAdd:
					return action.BuildManualAddMessage(serviceHost);
				case SwitchWordFuncType.SetBit:
					return action.BuildSetBitMessage(serviceHost);
				case SwitchWordFuncType.Const:
					return action.BuildConstantMessage(serviceHost);
				case SwitchWordFuncType.AutoSubtract:
					return action.BuildAutoSubtractMessage(serviceHost);
				case SwitchWordFuncType.AutoAdd:
					return action.BuildAutoAddMessage(serviceHost);
				case SwitchWordFuncType.Jia_Jian:
					return action.BuildJia_JianMessage(serviceHost);
				case SwitchWordFuncType.ManualSubtract:
					return action.BuildManualSubtractMessage(serviceHost);
				default:
					throw new InvalidOperationException("SwitchWordFuncType数据异常" + ((WordSwitchActionData)action).Usage.FuncType.ToString());
			}
		}

		/// <summary>
		/// Operand 0 is the constant-set text built as DataType.String, using the action's own
		/// Unicode and swapped-byte encoding flags. The code stays 257 with no mode bits, the same
		/// code the constant builder uses.
		/// </summary>
		private static ActionMessage BuildCopyMessage(this object action, object serviceHost)
		{
			var data = (WordSwitchActionData)action;
			var services = GetServices(serviceHost);
			var message = new ActionMessage { Code = 257u };
			message.Operands[0] = AddressBuilder.Build(data.Usage.ConstSet.ConstSet, DataType.String,
				services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength,
				data.Usage.ConstSet.Encoding.IsUnicode, data.Usage.ConstSet.Encoding.IsExchangedHighAndLowBit);
			message.Target = ValueFactory.Create(data.Address, services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength);
			return message;
		}

		/// <summary>
		/// The code becomes 259 | 0x10000 = 0x10103 before WriteAddOperands can OR in loop bits. If
		/// the target address has no DataType, no operands are written and the message carries only
		/// the code and the target.
		/// </summary>
		private static ActionMessage BuildManualAddMessage(this object action, object serviceHost)
		{
			var data = (WordSwitchActionData)action;
			var services = GetServices(serviceHost);
			var message = new ActionMessage { Code = 259u };
			message.Code |= 0x10000u;
			var dataType = ((AddressData)data.Address).DataType;
			if (dataType.HasValue)
			{
				WriteAddOperands((ManualCaculateOperationData)data.Usage.ManualCaculate, message, dataType.Value, services);
			}
			message.Target = ValueFactory.Create(data.Address, services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength);
			return message;
		}

		/// <summary>
		/// This mirrors manual add with 0x20000, giving 0x20103. It uses WriteSubtractOperands, so
		/// the upper limit is the slot that depends on the loop direction.
		/// </summary>
		private static ActionMessage BuildManualSubtractMessage(this object action, object serviceHost)
		{
			var data = (WordSwitchActionData)action;
			var services = GetServices(serviceHost);
			var message = new ActionMessage { Code = 259u };
			message.Code |= 0x20000u;
			var dataType = ((AddressData)data.Address).DataType;
			if (dataType.HasValue)
			{
				WriteSubtractOperands((ManualCaculateOperationData)data.Usage.ManualCaculate, message, dataType.Value, services);
			}
			message.Target = ValueFactory.Create(data.Address, services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength);
			return message;
		}

		/// <summary>
		/// Off adds 0x10000, Open adds 0x20000, and any other mode leaves the code at 258. The bit
		/// digit goes into operand 0 as a packed uint. Convert.ToUInt32 throws rather than wraps
		/// when the digit is out of uint range.
		/// </summary>
		private static ActionMessage BuildSetBitMessage(this object action, object serviceHost)
		{
			var data = (WordSwitchActionData)action;
			var services = GetServices(serviceHost);
			var message = new ActionMessage { Code = 258u };
			var bitwiseMode = data.Usage.BitCaculate.BitwiseMode;
			if (bitwiseMode == SwitchBitwiseMode.Off)
			{
				message.Code |= 0x10000u;
			}
			else if (bitwiseMode == SwitchBitwiseMode.Open)
			{
				message.Code |= 0x20000u;
			}
			message.Operands[0] = ValueSerializer.PackUInt32(Convert.ToUInt32(data.Usage.BitCaculate.BitwiseDigit));
			message.Target = ValueFactory.Create(data.Address, services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength);
			return message;
		}

		/// <summary>
		/// Unlike the copy builder, the constant is built with the target address's own DataType,
		/// and both encoding flags are false. The target is set in the initializer, so a missing
		/// DataType still yields a message that has a target but no operand 0.
		/// </summary>
		public static ActionMessage BuildConstantMessage(this object action, object serviceHost)
		{
			var data = (WordSwitchActionData)action;
			var services = GetServices(serviceHost);
			var message = new ActionMessage
			{
				Code = 257u,
				Target = ValueFactory.Create(data.Address, services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength)
			};
			var dataType = ((AddressData)data.Address).DataType;
			if (dataType.HasValue)
			{
				message.Operands[0] = AddressBuilder.Build(data.Usage.ConstSet.ConstSet, dataType.Value,
					services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength, false, false);
			}
			return message;
		}

		/// <summary>
		/// With ImmediatelyAfterAction the code gets 0x100000 on top of 0x20000. For example, a
		/// non-loop subtract becomes 0x120103. The operands come from the nested ManualCaculate
		/// data and use the same layout as manual subtract.
		/// </summary>
		private static ActionMessage BuildAutoSubtractMessage(this object action, object serviceHost)
		{
			var data = (WordSwitchActionData)action;
			var services = GetServices(serviceHost);
			var autoCaculateOperationData = (AutoCaculateOperationData)data.Usage.AutoCaculate;
			var message = new ActionMessage { Code = 259u };
			message.Code |= 0x20000u;
			if (autoCaculateOperationData.ImmediatelyAfterAction)
			{
				message.Code |= 0x100000u;
			}
			var dataType = ((AddressData)data.Address).DataType;
			if (dataType.HasValue)
			{
				WriteSubtractOperands((ManualCaculateOperationData)autoCaculateOperationData.ManualCaculate, message, dataType.Value, services);
			}
			// An immediate action always sends a lag of 0, whatever LagTime holds. Otherwise
			// LagTime is converted and throws if it does not fit in a uint. ExecutionTime is
			// converted in both cases.
			message.LagTime = autoCaculateOperationData.ImmediatelyAfterAction ? 0u : Convert.ToUInt32(autoCaculateOperationData.LagTime);
			message.ExecutionTime = Convert.ToUInt32(autoCaculateOperationData.ExecutionTime);
			message.Target = ValueFactory.Create(data.Address, services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength);
			return message;
		}

		/// <summary>
		/// This mirrors auto subtract with 0x10000 and WriteAddOperands. An immediate non-loop add
		/// yields 0x110103.
		/// </summary>
		private static ActionMessage BuildAutoAddMessage(this object action, object serviceHost)
		{
			var data = (WordSwitchActionData)action;
			var services = GetServices(serviceHost);
			var autoCaculateOperationData = (AutoCaculateOperationData)data.Usage.AutoCaculate;
			var message = new ActionMessage { Code = 259u };
			message.Code |= 0x10000u;
			if (autoCaculateOperationData.ImmediatelyAfterAction)
			{
				message.Code |= 0x100000u;
			}
			var dataType = ((AddressData)data.Address).DataType;
			if (dataType.HasValue)
			{
				WriteAddOperands((ManualCaculateOperationData)autoCaculateOperationData.ManualCaculate, message, dataType.Value, services);
			}
			message.LagTime = autoCaculateOperationData.ImmediatelyAfterAction ? 0u : Convert.ToUInt32(autoCaculateOperationData.LagTime);
			message.ExecutionTime = Convert.ToUInt32(autoCaculateOperationData.ExecutionTime);
			message.Target = ValueFactory.Create(data.Address, services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength);
			return message;
		}

		private static ActionMessage BuildJia_JianMessage(this object action, object serviceHost)
		{
			var data = (WordSwitchActionData)action;
			var services = GetServices(serviceHost);
			var logicCaculateOperationData = (LogicCaculateOperationData)data.Usage.LogicCaculate;
			var message = new ActionMessage { Code = 259u };
			// Add, Subtract, SelfAdd and SelfSubtract map to 0x30000 through 0x60000. Any other
			// LogicMode leaves the code at 259.
			switch (logicCaculateOperationData.LogicMode)
			{
				case SwitchLogicMode.Add:
					message.Code |= 0x30000u;
					break;
				case SwitchLogicMode.Subtract:
					message.Code |= 0x40000u;
					break;
				case SwitchLogicMode.SelfAdd:
					message.Code |= 0x50000u;
					break;
				case SwitchLogicMode.SelfSubtract:
					message.Code |= 0x60000u;
					break;
			}
			// Only SelfSubtract gets no operand. SelfAdd still gets LogicData in operand 0 when
			// the target address has a DataType.
			if (logicCaculateOperationData.LogicMode != SwitchLogicMode.SelfSubtract)
			{
				var dataType = ((AddressData)data.Address).DataType;
				if (dataType.HasValue)
				{
					message.Operands[0] = AddressBuilder.Build(logicCaculateOperationData.LogicData, dataType.Value,
						services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength, false, false);
				}
			}
			message.Target = ValueFactory.Create(data.Address, services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength);
			return message;
		}

		/// <summary>
		/// The call must come after the base code is set, because the loop bits are ORed into it.
		/// Loop adds 0x200000 and Reverse adds 0x400000, and both put the lower limit in slot 1.
		/// For example, a looping manual add becomes 0x210103. With any other direction, slot 1 is
		/// left unset, while slot 0 (step) and slot 2 (upper limit) are always written.
		/// </summary>
		private static void WriteAddOperands(ManualCaculateOperationData manual, ActionMessage message, DataType dataType, ServiceContainer services)
		{
			if (manual.LoopDirection == LoopDirectionType.Loop)
			{
				message.Code |= 0x200000u;
				message.Operands[1] = AddressBuilder.Build(manual.LowerLimit, dataType,
					services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength, false, false);
			}
			else if (manual.LoopDirection == LoopDirectionType.Reverse)
			{
				message.Code |= 0x400000u;
				message.Operands[1] = AddressBuilder.Build(manual.LowerLimit, dataType,
					services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength, false, false);
			}
			message.Operands[0] = AddressBuilder.Build(manual.PluseWith, dataType,
				services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength, false, false);
			message.Operands[2] = AddressBuilder.Build(manual.UpperLimit, dataType,
				services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength, false, false);
		}

		/// <summary>
		/// This is the reverse of the add layout. Loop or Reverse sets the same bits but writes the
		/// upper limit into slot 2. Slot 0 (step) and slot 1 (lower limit) are always written, so
		/// slot 2 stays unset for any other direction.
		/// </summary>
		private static void WriteSubtractOperands(ManualCaculateOperationData manual, ActionMessage message, DataType dataType, ServiceContainer services)
		{
			if (manual.LoopDirection == LoopDirectionType.Loop)
			{
				message.Code |= 0x200000u;
				message.Operands[2] = AddressBuilder.Build(manual.UpperLimit, dataType,
					services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength, false, false);
			}
			else if (manual.LoopDirection == LoopDirectionType.Reverse)
			{
				message.Code |= 0x400000u;
				message.Operands[2] = AddressBuilder.Build(manual.UpperLimit, dataType,
					services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength, false, false);
			}
			message.Operands[0] = AddressBuilder.Build(manual.PluseWith, dataType,
				services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength, false, false);
			message.Operands[1] = AddressBuilder.Build(manual.LowerLimit, dataType,
				services.MemoryArea, services.AddressOffset, services.BitIndex, services.DataLength, false, false);
		}

		/// <summary>
		/// Every builder reaches its address settings through this. It throws InvalidCastException
		/// if the host is not a ServiceHost or its Services is not a ServiceContainer.
		/// </summary>
		internal static ServiceContainer GetServices(object serviceHost)
		{
			return (ServiceContainer)((ServiceHost)serviceHost).Services;
		}
	}
}
