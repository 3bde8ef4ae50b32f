/*
 * Casts untyped lamp models and address-value-color items to read their colors and addresses.
 * Colors and values are forwarded to the library converters that BuildLedCtrl and
 * BuildWordLedItems use.
 */
using Torvoto.Encoding.Conversion;
using Torvoto.Presentation;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;

using MPI = System.Runtime.CompilerServices;

namespace LampDrawing
{
	internal static partial class LampDrawingHelper
	{
		/// <summary>
		/// The color must be a string; colorBits is the local device's color depth, and flag is the
		/// UseBgrForCurrentModel result.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static uint ToColor(object color, int colorBits, bool flag)
		=> ColorHelper.ToColor((string) color, colorBits, flag);

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetValueColor(object item) => ((LampAddressValueColorItemModel) item).ValueColor;

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetControlWordAddress(object model)
		=> ((LampForClosedGraphModel) model).ControlWordAddress;

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetAddressValue(object item)
		=> ((LampAddressValueColorItemModel) item).AddressValue;

		/// <summary>
		/// The caller casts the result to Var.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object ConvertDataType(DataType dataType, object value)
		=> VarFactory.ObjectToVar(dataType, value);
	}
}
