/*
 * Reads the serial settings of a keyboard passed as an untyped object, one value per accessor, for
 * BuildComParam to copy into ComPrm. Each accessor casts its argument to KeyboardModel, so any
 * other type throws InvalidCastException and null throws NullReferenceException on the property
 * read.
 */
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;

using MPI = System.Runtime.CompilerServices;

namespace KeyboardComSettings
{
	internal static partial class KeyboardComMapper
	{
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static bool IsKeyboardUsed(object keyboard) => ((KeyboardModel) keyboard).IsUseKeyBoard;

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static KeyboardPortType GetPortType(object keyboard) => ((KeyboardModel) keyboard).PortType;

		/// <summary>
		/// Unlike GetCommunicationType, this returns the bit value that ResolveWorkMode derives
		/// from the communication type, widened from byte.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static ushort GetWorkMode(object keyboard) => ResolveWorkMode(keyboard);

		/// <summary>
		/// BuildComParam narrows this, like the stop bits, to a byte.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static int GetDataBits(object keyboard) => ((KeyboardModel) keyboard).DataBits;

		/// <summary>
		/// Stored in ComPrm as the enum's numeric value cast to byte.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static ParityType GetParity(object keyboard) => ((KeyboardModel) keyboard).Parity;

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static int GetBaud(object keyboard) => ((KeyboardModel) keyboard).Baud;

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static int GetStopBits(object keyboard) => ((KeyboardModel) keyboard).StopBits;

		/// <summary>
		/// Becomes _plcDrvNo after narrowing to ushort.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static int GetKeyboardId(object keyboard) => ((KeyboardModel) keyboard).KeyboardID;

		/// <summary>
		/// The port is returned as object and later cast to string; a null port makes
		/// TrailingDigits throw NullReferenceException.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetComPort(object keyboard) => ((KeyboardModel) keyboard).ComPort;

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static int ParseInt(object text) => int.Parse((string) text);

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static CommunicationType GetCommunicationType(object keyboard) => ((KeyboardModel) keyboard).WorkMode;
	}
}
