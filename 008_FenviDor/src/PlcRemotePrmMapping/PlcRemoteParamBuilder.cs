/*
 * Builds a RemotePrm for an Ethernet PLC model. It first chooses IP and port or FlexLink as the
 * HMI builder does, then packs the byte-order choices from the model's AdvanceSetting into further
 * Flag bits. Flag is read back through GetPlcFlag and rewritten through SetPlcFlag, so each later
 * step ORs onto what earlier steps set. The address-source step must run first because it
 * overwrites Flag outright. AdvanceSetting is fetched anew for each of the three order reads and
 * cast to PortModel.
 */
namespace PlcRemotePrmMapping
{
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Device;
    using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
    using System.Runtime.CompilerServices;
    
    internal static class PlcRemoteParamBuilder
    {
        /// <summary>
        /// Resulting Flag layout: bit 0 is the address source, bit 4 the word order, bits 8 and 9
        /// the DWord order, and bits 12 and 13 the float order. Example: FlexLink with WordOrder 1,
        /// DWordOrder 2 and FloatOrder 3 gives 1, 16, 512 and 12288 ORed together, which is 12817.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RemotePrm CreatePlcRemotePrm(this object model, object arg1, object arg2, object arg3, object arg4, object arg5)
        {
            RemotePrm prm = new RemotePrm();
            HMIAddressSources addressSource = GetPlcHmiAddressSource(model);
            if (addressSource == HMIAddressSources.IP)
            {
                SetPlcFlag(prm, 0u);
                SetPlcIp(prm, ResolvePlcIpAddress(GetPlcIpAddressInputInfo(model), arg1, arg2, arg3, arg4, arg5));
                // Unlike the HMI builder, both the port here and the link value below go through
                // ConvertConstantToVar.
                SetPlcPort(prm, ResolvePlcIpPort(GetPlcIpPort(model), DataType.Word, arg1, arg2, arg3, arg4, arg5));
            }
            else if (addressSource == HMIAddressSources.FlexLink)
            {
                SetPlcFlag(prm, 1u);
                SetPlcLnk(prm, ResolvePlcIpPort(GetPlcFlexLinkInfo(model), DataType.DWord, arg1, arg2, arg3, arg4, arg5));
            }

            // Only WordOrder 1 sets bit 4; 0 or any other value leaves Flag as it is.
            if (GetPlcWordOrder(GetPlcAdvanceSetting(model)) == 1)
            {
                SetPlcFlag(prm, GetPlcFlag(prm) | 16u);
            }

            // Cases 1 to 3 store the order value shifted left by 8 (1 gives 256, 2 gives 512, 3
            // gives 768); any other value adds no bits.
            switch (GetPlcDWordOrder(GetPlcAdvanceSetting(model)))
            {
                case 1:
                    SetPlcFlag(prm, GetPlcFlag(prm) | 256u);
                    break;
                case 2:
                    SetPlcFlag(prm, GetPlcFlag(prm) | 512u);
                    break;
                case 3:
                    SetPlcFlag(prm, GetPlcFlag(prm) | 768u);
                    break;
            }

            // This uses the same scheme shifted left by 12: 1 gives 4096, 2 gives 8192 and 3 gives
            // 12288, while values outside 1 to 3 add nothing.
            switch (GetPlcFloatOrder(GetPlcAdvanceSetting(model)))
            {
                case 1:
                    SetPlcFlag(prm, GetPlcFlag(prm) | 4096u);
                    break;
                case 2:
                    SetPlcFlag(prm, GetPlcFlag(prm) | 8192u);
                    break;
                case 3:
                    SetPlcFlag(prm, GetPlcFlag(prm) | 12288u);
                    break;
            }
            return prm;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static HMIAddressSources GetPlcHmiAddressSource(object model) 
        {
            return ((EthernetPLCModel)(model)).HMIAddressSource;
        }
        /// <summary>
        /// Overwrites the whole Flag; callers that need to OR in bits read it first with
        /// GetPlcFlag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPlcFlag(object prm, uint flag) 
        {
            ((RemotePrm)(prm)).@Flag = (uint)(flag);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPlcIpAddressInputInfo(object model) 
        {
            return (object)((EthernetPLCModel)(model)).IPAddressInputInfo;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolvePlcIpAddress(object inputInfo, object arg1, object arg2, object arg3, object arg4, object arg5) 
        {
            return IpInputVariables.IpInputVarBuilder.BuildVar(inputInfo, arg1, arg2, arg3, arg4, arg5);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPlcIp(object prm, object value) 
        {
            ((RemotePrm)(prm)).@Ip = (Var)(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPlcIpPort(object model) 
        {
            return (object)((EthernetPLCModel)(model)).IPPort;
        }
        /// <summary>
        /// Converts a constant value into a Var of the given DataType; it is used both for the Word
        /// port and for the DWord link value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolvePlcIpPort(object value, DataType dataType, object arg1, object arg2, object arg3, object arg4, object arg5) 
        {
            return DataValueConversion.DataValueConverter.ConvertConstantToVar(value, dataType, arg1, arg2, arg3, arg4, arg5);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPlcPort(object prm, object value) 
        {
            ((RemotePrm)(prm)).@Port = (Var)(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPlcFlexLinkInfo(object model) 
        {
            return (object)((EthernetPLCModel)(model)).FlexLINKInfo;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetPlcLnk(object prm, object value) 
        {
            ((RemotePrm)(prm)).@Lnk = (Var)(value);
        }
        /// <summary>
        /// Returns the model's AdvanceSetting as object; the order getters below cast it to
        /// PortModel and read a property, so it must be a PortModel and not null or they throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPlcAdvanceSetting(object model) 
        {
            return (object)((EthernetPLCModel)(model)).AdvanceSetting;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPlcWordOrder(object portModel) 
        {
            return ((PortModel)(portModel)).WordOrder;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetPlcFlag(object prm) 
        {
            return ((RemotePrm)(prm)).@Flag;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPlcDWordOrder(object portModel) 
        {
            return ((PortModel)(portModel)).DWordOrder;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetPlcFloatOrder(object portModel) 
        {
            return ((PortModel)(portModel)).FloatOrder;
        }
    }
}
