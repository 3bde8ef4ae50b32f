/*
 * Turns an Ethernet HMI model into a RemotePrm that describes how to reach the remote HMI.
 * CreateHmiRemotePrm reads the model's address source and then fills either the IP and port pair
 * or the FlexLink value. Each of these is converted to a Var by an external builder or converter
 * that receives the same five pass-through arguments. Every helper takes object and casts it, so
 * passing anything other than an EthernetHMIModel, or a RemotePrm to the setters, throws
 * InvalidCastException at the first cast.
 */
namespace HmiRemoteParams
{
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
    using System.Runtime.CompilerServices;

    internal static class HmiRemoteParamBuilder
    {
        /// <summary>
        /// Flag records which branch ran: 0 for IP and 1 for FlexLink. For any other address source
        /// neither branch runs, so Flag, Ip, Port and Lnk keep whatever the new RemotePrm was
        /// constructed with.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RemotePrm CreateHmiRemotePrm(this object model, object arg1, object arg2, object arg3, object arg4, object arg5)
        {
            RemotePrm prm = new RemotePrm();
            HMIAddressSources addressSource = GetHmiAddressSource(model);
            if (addressSource == HMIAddressSources.IP)
            {
                SetHmiFlag(prm, 0u);
                SetHmiIp(prm, ResolveHmiIpAddress(GetHmiIpAddressInputInfo(model), arg1, arg2, arg3, arg4, arg5));
                // The IP goes through IpInputVarBuilder.BuildVar, the port is converted as a Word
                // by ConvertNumberValue, and the FlexLink value below as a DWord by
                // ConvertConstantToVar; arg1 to arg5 are forwarded unchanged to every resolver.
                SetHmiPort(prm, ResolveHmiIpPort(GetHmiIpPort(model), DataType.Word, arg1, arg2, arg3, arg4, arg5));
            }
            else if (addressSource == HMIAddressSources.FlexLink)
            {
                SetHmiFlag(prm, 1u);
                SetHmiLnk(prm, ResolveHmiFlexLink(GetHmiFlexLinkInfo(model), DataType.DWord, arg1, arg2, arg3, arg4, arg5));
            }
            return prm;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static HMIAddressSources GetHmiAddressSource(object model)
        {
            return ((EthernetHMIModel)model).HMIAddressSource;
        }

        /// <summary>
        /// C# only allows an assignment through this cast when RemotePrm is a reference type, so
        /// the write lands on the instance the caller created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHmiFlag(object prm, uint flag)
        {
            ((RemotePrm)prm).Flag = flag;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHmiIpAddressInputInfo(object model)
        {
            return ((EthernetHMIModel)model).IPAddressInputInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveHmiIpAddress(object inputInfo, object arg1, object arg2, object arg3, object arg4, object arg5)
        {
            return IpInputVariables.IpInputVarBuilder.BuildVar(inputInfo, arg1, arg2, arg3, arg4, arg5);
        }

        /// <summary>
        /// The resolver result must be a Var, or this cast throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHmiIp(object prm, object value)
        {
            ((RemotePrm)prm).Ip = (Var)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHmiIpPort(object model)
        {
            return ((EthernetHMIModel)model).IPPort;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveHmiIpPort(object value, DataType dataType, object arg1, object arg2, object arg3, object arg4, object arg5)
        {
            return VariableValueConversion.VariableConverter.ConvertNumberValue(value, dataType, arg1, arg2, arg3, arg4, arg5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHmiPort(object prm, object value)
        {
            ((RemotePrm)prm).Port = (Var)value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHmiFlexLinkInfo(object model)
        {
            return ((EthernetHMIModel)model).FlexLINKInfo;
        }

        /// <summary>
        /// This is the same converter the PLC builder uses for both its port and its link value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ResolveHmiFlexLink(object value, DataType dataType, object arg1, object arg2, object arg3, object arg4, object arg5)
        {
            return DataValueConversion.DataValueConverter.ConvertConstantToVar(value, dataType, arg1, arg2, arg3, arg4, arg5);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetHmiLnk(object prm, object value)
        {
            ((RemotePrm)prm).Lnk = (Var)value;
        }
    }
}
