/*
 * Turns a keyboard model into the SerialSettings a device build uses, or into null when the
 * keyboard is off or its port type is left at the default. BuildSerialSettings is an extension on
 * object, and each getter casts that object to KeyboardModel and reads one property. Any other
 * type therefore throws an InvalidCastException on the first read, which is IsKeyboardUsed. The
 * communication flags come from the work mode, passed through EncodeWorkMode.
 */
using System;
using System.Resources;
using FenviDor;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using Caliburn.Micro;
namespace Hmi.Keyboard.Settings
{
    internal static class KeyboardSettingsMapper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SerialSettings BuildSerialSettings(this object a,[NotNullAttribute]BuildContext buildContext)
        {
            // The null check on buildContext runs before the model is touched, so a missing
            // context fails even when the keyboard is unused.
            if(buildContext==null)
                throw new ArgumentNullException("buildContext");
            // An unused keyboard returns null before the port type or any serial value is read.
            if(IsKeyboardUsed(a)==false)
                return null;
            // A port type left at its default value also yields null. PortIndex is the trailing
            // digits of ComPort as a zero-based number: "COM3" gives "3", then 3 - 1 = 2. All
            // trailing digits are read, so "COM12" gives 11.
            if(GetPortType(a) != default(KeyboardPortType))
                return new SerialSettings
                                {
                                    BaudRate = (uint) GetBaudRate(a),
                                    StopBits = (byte) GetStopBits(a),
                                    CommFlags = GetCommFlags(a),
                                    DataBits = (byte) GetDataBits(a),
                                    Parity = (byte) GetParity(a),
                                    Enabled = 1,
                                    KeyboardId = (ushort) GetKeyboardId(a),
                                    PortIndex = (ushort) (ParseInt(KeyboardComSettings.KeyboardComMapper.TrailingDigits((string)GetComPort(a))) - 1)
                                };
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ushort EncodeWorkMode(object a) 
        {
            // commType starts at zero, so each |= below acts as a plain assignment. The byte is
            // widened to ushort on return.
            byte commType = 0x00;
            // SEND gives 0x00, SENDANDRECEIVE gives 0x01 and RECEIVE gives 0x02. Any other value
            // falls back to 0x00, the same as SEND. For example, a RECEIVE keyboard ends up with
            // CommFlags 2 in BuildSerialSettings.
            switch (GetWorkMode(a))
            {
                case CommunicationType.SEND:
                    commType |= 0x00;
                    break;
                case CommunicationType.SENDANDRECEIVE:
                    commType |= 0x01;
                    break;
                case CommunicationType.RECEIVE:
                    commType |= 0x02;
                    break;
                default:
                    commType = 0x00;
                    break;
            }
            return commType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsKeyboardUsed(object a)
        {
            // Throws if a is null or not a KeyboardModel. The other getters in this class cast the
            // same way.
            return ((KeyboardModel) a).IsUseKeyBoard;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static KeyboardPortType GetPortType(object a)
        {
            return ((KeyboardModel) a).PortType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort GetCommFlags(object a)
        {
            // CommFlags carries only the work-mode code, since no other bit is OR-ed in here.
            return EncodeWorkMode(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetDataBits(object a)
        {
            return ((KeyboardModel) a).DataBits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ParityType GetParity(object a)
        {
            return ((KeyboardModel) a).Parity;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBaudRate(object a)
        {
            return ((KeyboardModel) a).Baud;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStopBits(object a)
        {
            return ((KeyboardModel) a).StopBits;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetKeyboardId(object a)
        {
            return ((KeyboardModel) a).KeyboardID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetComPort(object a)
        {
            // Returned as object, so BuildSerialSettings casts it to string before taking its
            // trailing digits and parsing them.
            return ((KeyboardModel) a).ComPort;
        }

        /// <summary>
        /// Throws FormatException when the text is not a number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseInt(object a)
        {
            // The cast requires a string. A null string makes int.Parse throw
            // ArgumentNullException, and a number outside the int range throws OverflowException.
            return int.Parse((string) a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static CommunicationType GetWorkMode(object a)
        {
            return ((KeyboardModel) a).WorkMode;
        }
    }
}
