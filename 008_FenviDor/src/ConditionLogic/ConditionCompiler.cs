/*
 * Compiles condition settings into CondLogic objects. BuildGraphicsCondition works from a
 * GraphicsConditionSettingModel, and BuildLogicCondition works from a LogicConditionItemData. Each
 * creates a new CondLogic and ORs 8 or 4 into its _flag. Then, depending on the address or
 * condition kind, it fills _x with a variable built through RegisterAddressBuilder, and either
 * sets _a itself or hands the remaining work to WordConditionMapper. Every parameter is typed
 * object and is cast inside one-line accessor helpers, so a model of the wrong type fails there
 * with InvalidCastException. The state, controlId, dataPool, builder and extra arguments are never
 * read here, only passed on to the builder and mapper calls.
 */
using VarConversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using System;
using System.Runtime.CompilerServices;
using VariableFactories;
using WordConditionMapping;

namespace ConditionLogic
{
    /// <summary>
    /// Holds no fields, so each call works only on the CondLogic it creates or is handed.
    /// </summary>
    static class ConditionCompiler
    {
		/// <summary>
		/// Extension method on the setting object. For an address type of Wafer, the bit path fills
		/// _x and _a. For ExternalAddress, _x is built from WordAddressInfo and ConditionValue is
		/// handed to ConvertWordValue with that address's DataType. For any other address type the
		/// result carries only the flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static CondLogic BuildGraphicsCondition(this object setting, object state, object controlId, object dataPool, object builder, object extra)
		{
			CondLogic condLogic = new CondLogic();
			LogicType? logicType = ((GraphicsConditionSettingModel)setting).LogicType;
			// A null LogicType compares unequal to Bit, so it takes the branch that ORs in 4.
			if (logicType == LogicType.Bit)
			{
				condLogic._flag |= 8;
			}
			else
			{
				condLogic._flag |= 4;
			}
			AddressType addressType = GetConditionAddressType(setting);
			if (addressType == AddressType.Wafer)
			{
				ApplyConditionValue(state, setting, condLogic, controlId, dataPool, builder, extra);
			}
			else if (addressType == AddressType.ExternalAddress)
			{
				// WordAddressInfo is read twice from the same property, once to build the variable
				// and once for its DataType.
				condLogic._x = (Var)CreateVariable(GetWordAddressInfo(setting), state, controlId, dataPool, builder, extra);
				ConvertWordValue(GetConditionValue(setting), condLogic, GetDataType(GetWordAddressInfo(setting)), state, controlId, dataPool, builder, extra);
			}
			return condLogic;
		}
		
		/// <summary>
		/// Fills the bit path of a graphics condition. It ORs 1280 into the flag on top of the 4 or
		/// 8 already set, builds _x from BitAddressInfo, and sets _a to 1 when IsConditionOn is
		/// true and 0 otherwise, typed to the bit address's DataType. For example, a Dword address
		/// with IsConditionOn true gives ToUInt(1) = 1u, wrapped through
		/// ValueConverter2.ToVarFromUInt32.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ApplyConditionValueCore(object state, object setting, object condLogic, object controlId, object dataPool, object builder, object extra)
		{
			CondLogic logic = (CondLogic)condLogic;
			logic._flag |= 1280;
			ContainsText(GetAbbreviation(GetBitAddressInfo(setting)), "M");
			logic._x = (Var)CreateVariable(GetBitAddressInfo(setting), state, controlId, dataPool, builder, extra);
            // Word and Bcd share the ushort form, Int and Boolean share short, and Dword and DBcd
            // share uint. A DataType with no case here leaves _a unassigned.
            switch (GetDataType(GetBitAddressInfo(setting)))
            {
                case DataType.Word:
                case DataType.Bcd:
                    logic._a = (Var)WrapUShortValue(ToUShort(IsConditionEnabled(setting) ? 1 : 0));
                    break;
                case DataType.Int:
                case DataType.Boolean:
                    logic._a = (Var)WrapShortValue(ToShort(IsConditionEnabled(setting) ? 1 : 0));
                    break;
                case DataType.Dword:
                case DataType.DBcd:
                    logic._a = (Var)WrapUIntValue(ToUInt(IsConditionEnabled(setting) ? 1 : 0));
                    break;
                case DataType.Dint:
                    logic._a = (Var)WrapIntValue(ToInt(IsConditionEnabled(setting) ? 1 : 0));
                    break;
                case DataType.Float:
                    logic._a = (Var)WrapFloatValue(ToFloat(IsConditionEnabled(setting) ? 1 : 0));
                    break;
                case DataType.Double:
                    logic._a = (Var)WrapDoubleValue(ToDouble(IsConditionEnabled(setting) ? 1 : 0));
                    break;
            }
        }
		
		/// <summary>
		/// Extension method on a LogicConditionItemData. An Or relation ORs 8 into the flag, and
		/// every other relation ORs 4. A Bit condition goes to ApplyBitCondition. A Word condition
		/// builds _x from the word logic's address and maps its WordCondition through
		/// ApplyWordCondition. Any other condition type returns with the flag alone.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static CondLogic BuildLogicCondition(this object logicItem, object state, object controlId, object dataPool, object builder, object extra)
		{
			CondLogic condLogic = new CondLogic();
			RelationshipType relation = GetLogicRelation(logicItem);
			if (relation == RelationshipType.Or)
			{
				condLogic._flag |= 8;
			}
			else
			{
				condLogic._flag |= 4;
			}
			LogicConditionType conditionType = GetLogicCondition(logicItem);
			if (conditionType == LogicConditionType.Bit)
			{
				ApplyBitCondition(state, logicItem, condLogic, controlId, dataPool, builder, extra);
			}
			else if (conditionType == LogicConditionType.Word)
			{
				object wordLogic = GetWordLogic(logicItem);
				Var x;
				// With no WordLogic, _x is set to null explicitly and the mapper is skipped, so
				// the result has a flag but no operands.
				if (wordLogic == null)
				{
					x = null;
				}
				else
				{
					// The trailing false is passed to RegisterAddressBuilder.TQXmrQZSqM as given,
					// and the bit path passes the same value.
					x = RegisterAddressBuilder.TQXmrQZSqM(GetWordLogicAddress(wordLogic), state, controlId, dataPool, builder, extra, false);
				}
				condLogic._x = x;
				if (wordLogic != null)
				{
					object wordCondition = GetWordCondition(wordLogic);
					DataType? dataType = ((AddressData)GetWordLogicAddress(wordLogic)).DataType;
					// A word address with no DataType falls back to Dint before the mapper sees
					// it.
					ApplyWordCondition(wordCondition, condLogic, dataType.HasValue ? dataType.GetValueOrDefault() : DataType.Dint, state, controlId, dataPool, builder, extra);
				}
			}
			return condLogic;
		}
		
		/// <summary>
		/// Bit path for a logic item. It ORs 1280 into the flag before checking for BitLogic, so a
		/// null BitLogic still returns with that flag set but with _x and _a untouched. Otherwise
		/// _a is 1 when BitStatus is Is and 0 for any other status, typed to the address's
		/// DataType.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void ApplyBitConditionCore(object state, object logicItem, object condLogic, object controlId, object dataPool, object builder, object extra)
		{
            CondLogic logic = (CondLogic)condLogic;
            logic._flag |= 1280;
            object bitLogic = GetBitLogic(logicItem);
            if (bitLogic == null)
            {
                return;
            }
            logic._x = RegisterAddressBuilder.TQXmrQZSqM(GetBitLogicAddress(bitLogic), state, controlId, dataPool, builder, extra, false);
            DataType? dataType = ((AddressData)GetBitLogicAddress(bitLogic)).DataType;
            // The switch is on a nullable DataType, so null, Int, Boolean and any unlisted type
            // all reach default and become a short. For example, Float with BitStatus Is gives
            // BoolToFloat(true) = 1.0f.
            switch (dataType)
            {
                case DataType.Word:
                case DataType.Bcd:
                    logic._a = (Var)WrapUShortValue(BoolToUShort(GetBitStatus(bitLogic) == BitStatusType.Is));
                    break;
                case DataType.Dword:
                case DataType.DBcd:
                    logic._a = (Var)WrapUIntValue(BoolToUInt(GetBitStatus(bitLogic) == BitStatusType.Is));
                    break;
                case DataType.Dint:
                    logic._a = (Var)WrapIntValue(BoolToInt(GetBitStatus(bitLogic) == BitStatusType.Is));
                    break;
                case DataType.Float:
                    logic._a = (Var)WrapFloatValue(BoolToFloat(GetBitStatus(bitLogic) == BitStatusType.Is));
                    break;
                case DataType.Double:
                    logic._a = (Var)WrapDoubleValue(BoolToDouble(GetBitStatus(bitLogic) == BitStatusType.Is));
                    break;
                default:
                    logic._a = (Var)WrapShortValue(BoolToShort(GetBitStatus(bitLogic) == BitStatusType.Is));
                    break;
            }
        }

		/// <summary>
		/// Returns ConditionModel, which BuildGraphicsCondition compares against Wafer and
		/// ExternalAddress.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static AddressType GetConditionAddressType(object a)
		{
			return ((GraphicsConditionSettingModel)a).ConditionModel;
		}

		/// <summary>
		/// Forwards its arguments unchanged, in the order state, setting, condLogic, controlId,
		/// dataPool, builder, extra.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyConditionValue(object a, object b, object c, object f, object g, object i, object o)
		{
			ApplyConditionValueCore(a, b, c, f, g, i, o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWordAddressInfo(object a)
		{
			return ((GraphicsConditionSettingModel)a).WordAddressInfo;
		}

		/// <summary>
		/// Returns the result of RegisterAddressBuilder.lYUmE9O2fx as object, and callers cast it
		/// to Var.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateVariable(object a, object b, object c, object f, object g, object i)
		{
			return RegisterAddressBuilder.lYUmE9O2fx(a, b, c, f, g, i);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetConditionValue(object a)
		{
			return ((GraphicsConditionSettingModel)a).ConditionValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DataType GetDataType(object a)
		{
			return ((AddressModel)a).DataType;
		}

		/// <summary>
		/// Used by the graphics path and forwards to WordConditionMapper.qw8GOK0XOY, while
		/// ApplyWordCondition forwards logic items to NxSGS9Yv2V.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ConvertWordValue(object a, object b, DataType c, object f, object g, object i, object o, object p)
		{
			WordConditionMapper.qw8GOK0XOY(a, b, c, f, g, i, o, p);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBitAddressInfo(object a)
		{
			return ((GraphicsConditionSettingModel)a).BitAddressInfo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAbbreviation(object a)
		{
			return ((AddressModel)a).Abbreviation;
		}

		/// <summary>
		/// String.Contains compares ordinally and is case-sensitive, and a null first argument
		/// throws NullReferenceException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool ContainsText(object a, object b)
		{
			return ((String)a).Contains((String)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsConditionEnabled(object a)
		{
			return ((GraphicsConditionSettingModel)a).IsConditionOn;
		}

		/// <summary>
		/// Within this class the int-to-number helpers are called only with 0 or 1, so Convert
		/// stays in range; ToInt16 would throw OverflowException outside -32768 to 32767.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static short ToShort(int a)
		{
			return Convert.ToInt16(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object WrapShortValue(short a)
		{
			return ValueConverter2.ToVarFromInt16(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ToInt(int a)
		{
			return Convert.ToInt32(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object WrapIntValue(int a)
		{
			return ValueConverter2.ToVarFromInt32(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ushort ToUShort(int a)
		{
			return Convert.ToUInt16(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object WrapUShortValue(ushort a)
		{
			return ValueConverter2.ToVarFromUInt16(a);
		}

		/// <summary>
		/// Convert.ToUInt32 throws OverflowException for negative input, which the 0 or 1 passed in
		/// this class never is.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ToUInt(int a)
		{
			return Convert.ToUInt32(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object WrapUIntValue(uint a)
		{
			return ValueConverter2.ToVarFromUInt32(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float ToFloat(int a)
		{
			return Convert.ToSingle(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object WrapFloatValue(float a)
		{
			return ValueConverter2.ToVarFromSingle(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double ToDouble(int a)
		{
			return Convert.ToDouble(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object WrapDoubleValue(double a)
		{
			return ValueConverter2.ToVarFromDouble(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static RelationshipType GetLogicRelation(object a)
		{
			return ((LogicConditionItemData)a).LogicRelation;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static LogicConditionType GetLogicCondition(object a)
		{
			return ((LogicConditionItemData)a).LogicCondition;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyBitCondition(object a, object b, object c, object f, object g, object i, object o)
		{
			ApplyBitConditionCore(a, b, c, f, g, i, o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWordLogic(object a)
		{
			return ((LogicConditionItemData)a).WordLogic;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWordLogicAddress(object a)
		{
			return ((WordLogicConditionData)a).Address;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetWordCondition(object a)
		{
			return ((WordLogicConditionData)a).WordCondition;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ApplyWordCondition(object a, object b, DataType c, object f, object g, object i, object o, object p)
		{
			WordConditionMapper.NxSGS9Yv2V(a, b, c, f, g, i, o, p);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBitLogic(object a)
		{
			return ((LogicConditionItemData)a).BitLogic;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetBitLogicAddress(object a)
		{
			return ((BitLogicConditionData)a).Address;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static BitStatusType GetBitStatus(object a)
		{
			return ((BitLogicConditionData)a).BitStatus;
		}

		/// <summary>
		/// The bool helpers map true to 1 and false to 0 in each target type, which is how a
		/// BitStatus of Is becomes the operand 1.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int BoolToInt(bool a)
		{
			return Convert.ToInt32(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static ushort BoolToUShort(bool a)
		{
			return Convert.ToUInt16(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint BoolToUInt(bool a)
		{
			return Convert.ToUInt32(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static float BoolToFloat(bool a)
		{
			return Convert.ToSingle(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static double BoolToDouble(bool a)
		{
			return Convert.ToDouble(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static short BoolToShort(bool a)
		{
			return Convert.ToInt16(a);
		}
	}

}
