/*
 * Turns a keyboard's serial settings into a ComPrm communication record for the build, or returns
 * null when there is nothing to emit. ToComPrm casts the incoming object to KeyboardModel and
 * copies its line settings and ID into the record. It calls ToPlcWorkMode to encode the
 * communication type as a small number.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device;
using FenviDor.Build.Common.Structs;
using BuildContexts;

namespace App.Build.Comms
{
    internal static class ComPrmBuilder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static ComPrm ToComPrm(this object     originalThis,
                                      [NotNull] BuildContext buildContext)
        {
           // The context is checked before the keyboard flags, so a null context throws even for a
           // keyboard that would have produced null.
           if (buildContext == null)
           {
               throw new ArgumentNullException("buildContext");
           }

           // The cast throws InvalidCastException if the caller passes anything other than a
           // KeyboardModel.
           KeyboardModel self = (KeyboardModel)originalThis;

           if (self.IsUseKeyBoard == false)
           {
               return null;
           }
           // A PortType left at its default value produces no record, the same as a disabled
           // keyboard.
           if (self.PortType != default(KeyboardPortType))
           {
               // Port index is the trailing digits of ComPort less one: "COM3" gives 2, "COM12"
               // gives 11. A non-digit last character makes int.Parse throw.
               return new ComPrm
               {
                   _workMode       = self.ToPlcWorkMode(),
                   _datBits        = (byte)self.DataBits,
                   _checkBits      = (byte)self.Parity,
                   _baud           = (uint)self.Baud,
                   _stopBits       = (byte)self.StopBits,
                   _masterSlaveMode= 1,
                   _plcDrvNo       = (ushort)self.KeyboardID,
                   _no             = (ushort)(int.Parse(KeyboardComSettings.KeyboardComMapper.TrailingDigits((string)self.ComPort)) - 1)
               };
           }

            return null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static ushort ToPlcWorkMode(this object     originalThis)
        {
            var self = (KeyboardModel)originalThis;

            byte tmp = (byte)0;
            CommunicationType workMode = self.WorkMode;
            // Serial gives 0, EthernetClient 1 and EthernetServer 2. Any other value matches no
            // case and also yields 0.
            switch (workMode)
            {
                case CommunicationType.Serial:
                    tmp |= (byte)0;
                    break;

                case CommunicationType.EthernetClient:
                    tmp |= (byte)1;
                    break;

                case CommunicationType.EthernetServer:
                    tmp |= (byte)2;
                    break;
            }

            return tmp;
        }
    }
}
