using System;

using BuildContexts;

using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;

using MPI = System.Runtime.CompilerServices;

namespace KeyboardComSettings
{
    internal static partial class KeyboardComMapper
    {
        /// <summary>
        /// Builds the serial settings for an external keyboard, or null when the keyboard is off or
        /// on USB. The trailing digits of the port name become a zero-based number, so "COM3" gives
        /// 2; a name whose last character is not a digit makes int.Parse throw.
        /// </summary>
        [MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
        public static ComPrm BuildComParam(this object keyboard, [NotNull] IBuildContext buildContext)
        {
            // The context is checked before anything else, so a null context throws even when no
            // keyboard is used.
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");
            if (!IsKeyboardUsed(keyboard))
                return null;
            // Only non-USB ports get serial settings; a USB keyboard falls through to the null
            // return.
            if (GetPortType(keyboard) != KeyboardPortType.USB)
                return
                    new ComPrm
                    {
                            _workMode = GetWorkMode(keyboard),
                            _datBits = (byte) GetDataBits(keyboard),
                            _checkBits = (byte) GetParity(keyboard),
                            _baud = (uint) GetBaud(keyboard),
                            _stopBits = (byte) GetStopBits(keyboard),
                            _masterSlaveMode = 1,
                            _plcDrvNo = (ushort) GetKeyboardId(keyboard),
                            _no =
                                    (ushort)
                                    (ParseInt(TrailingDigits((string)GetComPort(keyboard))) - 1)
                    };
            return null;
        }

        /// <summary>
        /// The digits a serial port name ends with ("12" for "COM12"), empty when it ends in no digit.
        /// </summary>
        internal static string TrailingDigits(string port)
        {
            int start = port.Length;
            while (start > 0 && port[start - 1] >= '0' && port[start - 1] <= '9')
                start--;
            return port.Substring(start);
        }
    }
}
