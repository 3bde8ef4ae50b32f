/*
 * Turns an extended-property action model into an operation group of instructions. It first
 * rejects a null registerLibService or windowService, then casts the untyped model and appends one
 * instruction for each enabled action flag to the group's offset table. Instructions are added in
 * a fixed order: macro, bit switch, word value, then popup window. Only the window instruction
 * uses windowService; the bit and word instructions share registerLibService and the resolver
 * objects.
 */
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using InstructionBuilders;
using System;
using WindowLib;

namespace OperGroups
{
	internal static class OperGroupBuilder
	{
		/// <exception cref="T:System.ArgumentNullException"><paramref name="registerLibService" /> 为 null。</exception>
		/// <exception cref="T:System.ArgumentNullException"><paramref name="windowService" /> 为 null。</exception>
		public static OperGrps BuildOperGroups(this object newModel, object registerLibService, [NotNull] WindowBuildRegistry windowService,
			object macroService, object getAdr, object getInfo, object getStr)
		{
			if (registerLibService == null)
			{
				throw new ArgumentNullException("registerLibService");
			}

			if (windowService == null)
			{
				throw new ArgumentNullException("windowService");
			}

			// The cast throws InvalidCastException if newModel is not an
			// ExtendedPropertyActionModel.
			ExtendedPropertyActionModel model = (ExtendedPropertyActionModel)newModel;
			OperGrps result = new OperGrps
			{
				_ops = new OperOffsTab()
			};
			// The flags are independent, so one model can yield up to four instructions, or none.
			if (model.IsMacro)
			{
				Oper item = InstructionFactory.CreateGuidInstruction(model.MacroID);
				result._ops.References.Add(item);
			}

			if (model.IsBitAddr)
			{
				Oper item2 = InstructionFactory.CreateSwitchInstruction(model.BitAddress, model.BitValue, registerLibService, macroService, getAdr, getInfo, getStr);
				result._ops.References.Add(item2);
			}

			if (model.IsWordAddr)
			{
				Oper item3 = InstructionFactory.CreateDataTypeInstruction(model.WordAddress, model.WordValue, registerLibService, macroService, getAdr, getInfo, getStr);
				result._ops.References.Add(item3);
			}

			if (model.IsPopupWindow)
			{
				Oper item4 = InstructionFactory.CreateWindowInstruction(model.WindowId, windowService, false);
				result._ops.References.Add(item4);
			}

			// If no flag is set, the group is returned with an empty reference list rather than
			// null.
			return result;
		}
	}
}
