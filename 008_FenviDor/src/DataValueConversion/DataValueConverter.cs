/*
 * Turns a data-info model into a Var. Variable models are resolved through the register address
 * compiler, with five caller arguments passed through unchanged. Constant models have their text
 * parsed according to the requested DataType and wrapped by the matching VarFactory method. The
 * small helpers read the model's Type, Constant and Variable by casting to DataInfoBaseModel, so a
 * model of any other type fails with an InvalidCastException.
 */
using System;
using System.Runtime.CompilerServices;

using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Data;

namespace DataValueConversion
{
	static partial class DataValueConverter
	{
		/// <summary>
		/// The model must be a DataInfoBaseModel, and arg1 to arg5 are used only on the Variable
		/// path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Var ToVariable(this object model, DataType dataType, object arg1, object arg2, object arg3, object arg4, object arg5)
		{
			// Variable goes to tag resolution through the address compiler, Constant goes to parsing
			// the constant text, and any other kind throws.
			NumberType numberType = GetNumberType(model);
			if (numberType == NumberType.Variable)
			{
				return (Var)ResolveValue(GetVariable(model), arg1, arg2, arg3, arg4, arg5);
			}
			if (numberType != NumberType.Constant)
			{
				throw new InvalidOperationException((string)JoinText("NumberType数据异常", GetNumberType(model).ToString()));
			}

			// Every TryParse result is ignored, so empty, null, non-numeric or out-of-range text
			// yields zero rather than an error; for example, Word with "40000" exceeds
			// short.MaxValue and returns 0.
			switch (dataType)
			{
			// Bit, Bool and Byte all become an unsigned 16-bit value, so "1" gives 1 while "true"
			// fails to parse and gives 0.
			case DataType.Bit:
			case DataType.Bool:
			case DataType.Byte:
			{
				ushort value;
				ushort.TryParse((string)GetConstant(model), out value);
				return (Var)BoxUShort(value);
			}
			case DataType.Word:
			{
				short value;
				short.TryParse((string)GetConstant(model), out value);
				return (Var)BoxShort(value);
			}
			// UInt32 and UInt share the same unsigned 32-bit parse.
			case DataType.UInt32:
			case DataType.UInt:
			{
				uint value;
				uint.TryParse((string)GetConstant(model), out value);
				return (Var)BoxUInt(value);
			}
			case DataType.Int:
			{
				int value;
				int.TryParse((string)GetConstant(model), out value);
				return (Var)BoxInt(value);
			}
			// Float and Real parse with the current culture, so the decimal separator that is
			// accepted depends on the thread's culture settings.
			case DataType.Float:
			{
				float value;
				float.TryParse((string)GetConstant(model), out value);
				return (Var)BoxFloat(value);
			}
			case DataType.Real:
			{
				double value;
				double.TryParse((string)GetConstant(model), out value);
				return (Var)BoxDouble(value);
			}
			case DataType.LWord:
			{
				ulong value;
				ulong.TryParse((string)GetConstant(model), out value);
				return (Var)BoxULong(value);
			}
			case DataType.Int32:
			{
				// Int32 is parsed as a signed 64-bit value here.
				long value;
				long.TryParse((string)GetConstant(model), out value);
				return (Var)BoxLong(value);
			}
			// The exception message is a fixed prefix joined with the unhandled DataType's name.
			default:
				throw new InvalidOperationException((string)JoinText("DataType数据异常", dataType.ToString()));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal FenviDor.Hmi.NumberType GetNumberType(object a)
		{
			return ((FenviDor.Hmi.Models.Data.DataInfoBaseModel)a).Type;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal object GetConstant(object a)
		{
			return ((FenviDor.Hmi.Models.Data.DataInfoBaseModel)a).Constant;
		}

		/// <summary>
		/// Each Box helper wraps one numeric type through the VarFactory conversion of the same
		/// width and sign.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal object BoxShort(short a)
		{
			return Torvoto.Encoding.Conversion.VarFactory.ShortToVar(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal object BoxInt(int a)
		{
			return Torvoto.Encoding.Conversion.VarFactory.IntToVar(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal object BoxUShort(ushort a)
		{
			return Torvoto.Encoding.Conversion.VarFactory.UShortToVar(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal object BoxUInt(uint a)
		{
			return Torvoto.Encoding.Conversion.VarFactory.UIntToVar(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal object BoxFloat(float a)
		{
			return Torvoto.Encoding.Conversion.VarFactory.FloatToVar(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal object BoxDouble(double a)
		{
			return Torvoto.Encoding.Conversion.VarFactory.DoubleToVar(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal object BoxLong(long a)
		{
			return Torvoto.Encoding.Conversion.VarFactory.LongToVar(a);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal object BoxULong(ulong a)
		{
			return Torvoto.Encoding.Conversion.VarFactory.ULongToVar(a);
		}

		/// <summary>
		/// Both arguments are cast to string, so a non-string argument throws InvalidCastException,
		/// while a null string concatenates as empty.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal object JoinText(object a, object b)
		{
			return((string)a) + ((string)b);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal object GetVariable(object a)
		{
			return((FenviDor.Hmi.Models.Data.DataInfoBaseModel)a).Variable;
		}

		/// <summary>
		/// Forwards the variable and all five arguments in order to
		/// RegisterCompiler.BuildAddressValue; ToVariable casts the result to Var.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static internal object ResolveValue(object a, object b, object c, object f, object g, object i)
		{
			return AddressCompiler.RegisterCompiler.BuildAddressValue(a, b, c, f, g, i);
		}
	}
}
