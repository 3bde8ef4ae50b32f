/*
 * Turns a serial port's configuration model into a PortRecord of fixed-width numeric fields,
 * reading each value through small accessors that cast the untyped port to PortModel.
 * BuildPortRecord fills the record in two stages. It first sets line parameters, the mode code,
 * broadcast and station fields, then calls ApplyPortRecord, which hands the same record to
 * FillPortRecord for byte-order flags, timeouts, packet limits and retry settings. Slave ports
 * take their station either from the port or from an address resolved against four catalog objects
 * in the build context's services, while other ports need a serial PLC configuration looked up by
 * PLC id. Both stages OR bits into JWRxzx6orJ, so the broadcast bit set first survives the retry
 * bit added later.
 */
using System;
using System.Runtime.CompilerServices;

#pragma warning disable 1591

namespace PlcPortConfig
{
   internal static class PortRecordBuilder
   {
      /// <summary>
      /// Returns null for an unused port and otherwise a fully filled record; throws if
      /// buildContext is null or if a non-slave port has no serial PLC configuration for its PLC
      /// id.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static PortRecord BuildPortRecord(this object port, object buildContext)
      {
         // The context is checked before the port-used test, so a null context throws even for an
         // unused port.
         if (buildContext == null)
            throw new ArgumentNullException("buildContext");

         // Unused ports yield no record, so callers must handle null; nothing else is read from
         // such a port.
         if (!IsPortUsed(port))
            return null;

         // In the default unchecked context the (byte) and (ushort) casts keep only the low bits,
         // so 264 cast to byte gives 8, whereas ToByte further down throws for out-of-range
         // values.
         var record = new PortRecord
         {
            tu9S2DV1rA = (ushort)GetPortId(port),
            WRKSkOO9lh = GetCommunicationFlags(port),
            rQQSR49H2C = (byte)GetDataBits(port),
            XEuSj0B4rQ = (byte)GetParityType(port),
            OwJSV99xqu = (uint)GetBaudRate(port),
            HN3SQCJUKi = (byte)GetStopBits(port),
            qMJSUp3fS7 = GetModeCode(port),
            mqrSNVtAHQ = (ushort)GetPlcId(port)
         };

         if (IsBroadcastEnabled(port))
         {
            // Bit 16 (value 65536) marks broadcast; it is ORed so that the bit 17 FillPortRecord
            // may add later sits alongside it.
            record.JWRxzx6orJ |= 65536u;
            record.nZlSWq2T1T = (byte)GetBroadcastStationNo(port);
         }

         // Only Slave takes this branch; Master and any other mode take the serial-config branch
         // below.
         if (GetMode(port) == FenviDor.Hmi.Device.ModeType.Slave)
         {
            // With the address-station option the station is an address resolved from the four
            // catalog objects; otherwise it is ServiceStation truncated to ushort and boxed by
            // ValueBoxer.FZEGgEYYo1.
            record.nI8S5qwaWH = UsesServiceAddressStation(port)
               ? ResolveAddress(GetServiceAddressStation(port),
                                GetCatalogPrimary(GetServices(buildContext)),
                                GetCatalogSecondary(GetServices(buildContext)),
                                GetCatalogTertiary(GetServices(buildContext)),
                                GetCatalogQuaternary(GetServices(buildContext)))
               : ToStationObject((ushort)GetServiceStation(port));

            if (UsesServiceAddressStation(port))
            {
               // The numeric station comes from ValueReader.Eyb8URckyI on the same address and
               // catalogs, each cast to the type that call expects, so a catalog of another type
               // throws InvalidCastException.
               record.xG8SKIJuJH = (ushort)ValueReader.Eyb8URckyI((DataType2)GetCatalogPrimary(GetServices(buildContext)),
                                                                  (FenviDor.Hmi.Models.Address.AddressModel)GetServiceAddressStation(port),
                                                                  (FenviDor.Hmi.Device.IReadonlyDeviceService)GetCatalogSecondary(GetServices(buildContext)),
                                                                  (FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService)GetCatalogTertiary(GetServices(buildContext)),
                                                                  GetCatalogQuaternary(GetServices(buildContext)));
            }
            else
            {
               // Without the address option this is the same ServiceStation value used for
               // nI8S5qwaWH above.
               record.xG8SKIJuJH = (ushort)GetServiceStation(port);
            }
         }
         else
         {
            // The direct cast means a configuration object of another type throws
            // InvalidCastException before the null check is reached.
            var config = (FenviDor.HMIWizard.Configurations.SerialPLCConfig)LoadSerialPlcConfig(GetPlcId(port));
            // A missing configuration stops the build with an InvalidOperationException whose
            // message ends with the PLC id.
            if (config == null)
               throw new InvalidOperationException((string)ConcatStrings("找不到指定的串口plc信息:", GetPlcId(port).ToString()));

            // ListRead or MaxList outside 0 to 255 throws OverflowException here instead of
            // wrapping.
            record.yXwSdyTDif = ToByte(GetListRead(config));
            record.G7pSwOyxvJ = ToByte(GetMaxList(config));
            // In this branch the station comes from MasterStationNo, not ServiceStation.
            record.xG8SKIJuJH = (ushort)GetMasterStationNo(port);
         }

         // The second stage runs last, on this record; it ORs into the flag fields rather than
         // replacing them.
         ApplyPortRecord(port, record);
         return record;
      }

      /// <summary>
      /// Casts both arguments, so anything but a PortModel and a PortRecord throws
      /// InvalidCastException; mFMSGGfGqU and JWRxzx6orJ are only ORed, the other fields it sets
      /// are overwritten.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public static void FillPortRecord(this object port, object record)
      {
         var target = (PortRecord)record;
         var portModel = (FenviDor.Hmi.Models.Device.PortModel)port;

         // Byte-order settings are packed into mFMSGGfGqU: word order in bit 0, double-word order
         // in bits 4–5, float order in bits 8–9; WordOrder 1, DWordOrder 2 and FloatOrder 3 give 1
         // | 32 | 768 = 801.
         if (GetWordOrder(port) == 1)
            target.mFMSGGfGqU |= 1;

         // Only values 1 to 3 set bits; 0 or any other value leaves bits 4–5 untouched.
         switch (GetDWordOrder(port))
         {
         case 1:
            target.mFMSGGfGqU |= 16;
            break;
         case 2:
            target.mFMSGGfGqU |= 32;
            break;
         case 3:
            target.mFMSGGfGqU |= 48;
            break;
         }

         // Same scheme in bits 8–9: 1, 2 and 3 add 256, 512 and 768, anything else adds nothing.
         switch (GetFloatOrder(port))
         {
         case 1:
            target.mFMSGGfGqU |= 256;
            break;
         case 2:
            target.mFMSGGfGqU |= 512;
            break;
         case 3:
            target.mFMSGGfGqU |= 768;
            break;
         }

         target.NU6SuAUWc3 = (uint)GetPlcResponseTimeout(port);
         target.SuoS6MIowT = (uint)GetProtocolTimeout1(port);

         // jCvSJ1HWTR has three sources in priority order: LTSPA and RTSPA together, then CPU
         // settings, then ProtocolTimeout2; having only one of LTSPA or RTSPA counts as having
         // neither.
         if (portModel.RTSPA.HasValue && portModel.LTSPA.HasValue)
         {
            // LTSPA fills the upper 16 bits and RTSPA the lower; LTSPA 2 and RTSPA 5 give (2 <<
            // 16) | 5 = 131077.
            target.jCvSJ1HWTR = (uint)(portModel.LTSPA.Value << 16 | portModel.RTSPA.Value);
         }
         else if (IsCpuSettingEnabled(port))
         {
            // Packs the connection type plus one from bit 8, the base from bit 5 and the slot in
            // the low bits; a connection type with underlying value 0, base 2 and slot 3 give (1
            // << 8) | (2 << 5) | 3 = 323.
            target.jCvSJ1HWTR = ((uint)GetCpuConnectionType(port) + 1u) << 8 | (uint)(GetCpuBase(port) << 5) | (uint)GetCpuSlot(port);
         }
         else
         {
            target.jCvSJ1HWTR = (uint)GetProtocolTimeout2(port);
         }

         // Packet limits, intervals, display time and retry count are narrowed by cast, keeping
         // only their low 16 or 8 bits.
         target.jXeSXYSC7V = (ushort)GetPacketMaxWord(port);
         target.XirSmx7kAo = (ushort)GetPacketMaxBit(port);
         target.zw2SfsCv1h = (byte)GetWordsBrokeInterval(port);
         target.NBcSc3bpqm = (byte)GetBitsBrokeInterval(port);
         target.gqsSqLJnMW = (byte)GetCommunicationInterval(port);
         target.YtDSbvRcpl = (byte)GetErrorMessageDisplayTime(port);
         target.Bi1S9EygbU = (byte)GetRetryTimes(port);

         // Bit 17 (value 131072) is set only for the Always retry type; other types leave the
         // field as it was.
         if (GetRetryType(port) == FenviDor.Hmi.Device.RetryType.Always)
            target.JWRxzx6orJ |= 131072u;
      }

      /// <summary>
      /// Maps Slave to 1 and every other mode, Master included, to 0.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      private static byte ComputeModeCode(object port)
      {
         var mode = GetMode(port);
         if (mode == FenviDor.Hmi.Device.ModeType.Master)
            return 0;
         if (mode == FenviDor.Hmi.Device.ModeType.Slave)
            return 1;
         return 0;
      }

      /// <summary>
      /// Gives 1 for RS422, 2 for RS485 and 0 for any other work mode; the byte is widened to
      /// ushort on return.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      private static ushort ComputeCommunicationFlags(object port)
      {
         byte flags = 0;
         switch (GetWorkMode(port))
         {
         case FenviDor.Hmi.Device.CommunicationType.RS422:
            flags |= 1;
            break;
         case FenviDor.Hmi.Device.CommunicationType.RS485:
            flags |= 2;
            break;
         }
         return flags;
      }

      /// <summary>
      /// Each accessor below casts its untyped argument and reads one member, so a wrong argument
      /// type fails with InvalidCastException at the first accessor that touches it.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool IsPortUsed(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).IsUsed; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetPortId(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).PortID; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static ushort GetCommunicationFlags(object port) { return ComputeCommunicationFlags(port); }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetDataBits(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).DataBits; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static FenviDor.HMIWizard.ParityTypeDto GetParityType(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).ParityType; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetBaudRate(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).Baud; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetStopBits(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).StopBits; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static byte GetModeCode(object port) { return ComputeModeCode(port); }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetPlcId(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).PLCID; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool IsBroadcastEnabled(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).UseBroadCast; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetBroadcastStationNo(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).BoradCastNO; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static FenviDor.Hmi.Device.ModeType GetMode(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).Mode; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool UsesServiceAddressStation(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).UseServiceAddressStation; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetServiceStation(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).ServiceStation; }

      /// <summary>
      /// Returns object so it can stand opposite ResolveAddress, which also returns object, in the
      /// slave station conditional.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ToStationObject(ushort value) { return ValueBoxer.FZEGgEYYo1(value); }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetServiceAddressStation(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).ServiceAddressStation; }

      /// <summary>
      /// The four catalog accessors below read from these services; BuildPortRecord calls
      /// GetServices afresh for each one.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetServices(object buildContext) { return ((Options.BuildContext)buildContext).Services; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetCatalogPrimary(object services) { return ((BuildServices)services).Vf62tl3mVZ; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetCatalogSecondary(object services) { return ((BuildServices)services).kMe2rQavWU; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetCatalogTertiary(object services) { return ((BuildServices)services).kYj2sWSZXH; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object GetCatalogQuaternary(object services) { return ((BuildServices)services).XRE20Y47gP; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ResolveAddress(object address, object primary, object secondary, object tertiary, object quaternary) { return AddressResolver.LfE6xn7xnZ(address, primary, secondary, tertiary, quaternary); }

      /// <summary>
      /// BuildPortRecord treats a null result as a missing configuration for this PLC id.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object LoadSerialPlcConfig(int plcId) { return FenviDor.HMIWizard.Configurations.PLCConfigManager.GetSerialPLCConfig(plcId); }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static object ConcatStrings(object first, object second) { return string.Concat((string)first, (string)second); }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetListRead(object config) { return ((FenviDor.HMIWizard.Configurations.PLCConfig)config).ListRead; }

      /// <summary>
      /// Convert.ToByte throws OverflowException for negative values or values above 255.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static byte ToByte(int value) { return Convert.ToByte(value); }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetMaxList(object config) { return ((FenviDor.HMIWizard.Configurations.PLCConfig)config).MaxList; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetMasterStationNo(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).MasterStationNo; }

      /// <summary>
      /// Runs the second filling stage on the record BuildPortRecord has just built.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static void ApplyPortRecord(object port, object record) { FillPortRecord(port, record); }

      /// <summary>
      /// Only 1 matters for word order; the double-word and float readers below matter only for 1
      /// to 3.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetWordOrder(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).WordOrder; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetDWordOrder(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).DWordOrder; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetFloatOrder(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).FloatOrder; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetPlcResponseTimeout(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).PLCResponceTimeout; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetProtocolTimeout1(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).ProtocolTimeout1; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static bool IsCpuSettingEnabled(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).CpuSettingEnabled; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static FenviDor.Hmi.Device.CpuConnectionType GetCpuConnectionType(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).CpuConnectionType; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetCpuBase(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).CpuBase; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetCpuSlot(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).CpuSlot; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetProtocolTimeout2(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).ProtocolTimeout2; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetPacketMaxWord(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).PacketMaxWord; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetPacketMaxBit(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).PacketMaxBit; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetWordsBrokeInterval(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).WordsBrokeInterval; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetBitsBrokeInterval(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).BitsBrokeInterval; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetCommunicationInterval(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).CommunicationInterval; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetErrorMessageDisplayTime(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).ErrorMessgeDisplayTime; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static int GetRetryTimes(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).RetryTimes; }

      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static FenviDor.Hmi.Device.RetryType GetRetryType(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).RetryType; }

      /// <summary>
      /// Feeds ComputeCommunicationFlags, where only RS422 and RS485 change the result.
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      internal static FenviDor.Hmi.Device.CommunicationType GetWorkMode(object port) { return ((FenviDor.Hmi.Models.Device.PortModel)port).WorkMode; }
   }
}

#pragma warning restore 1591
