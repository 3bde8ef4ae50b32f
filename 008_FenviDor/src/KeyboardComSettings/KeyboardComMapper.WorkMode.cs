using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;

using MPI = System.Runtime.CompilerServices;

namespace KeyboardComSettings
{
	internal static partial class KeyboardComMapper
	{
		/// <summary>
		/// Two-wire RS485 sets bit 0 (value 1) and four-wire RS485 (RS422) sets bit 1 (value 2); any other type leaves the
		/// mode at 0.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		private static ushort ResolveWorkMode(object keyboard)
		{
			byte workMode = 0;
			switch ( GetCommunicationType(keyboard) )
			{
				case CommunicationType.RS485_2:
				{
					workMode |= 1;
					break;
				}
				case CommunicationType.RS485_4:
				{
					workMode |= 2;
					break;
				}
			}
			return workMode;
		}
	}
}
