/*
 * Builds a PlcAddressInfo for an Ethernet PLC model using the four stores passed in by the caller.
 * The model's HMIAddressSource selects what is mapped: for AddressRegister the flags start at 0
 * and the IP address and port are resolved, for Store they start at 1 and the FlexLINK value is
 * read as a string, and any other source maps nothing and sets no starting flags here. The
 * AdvanceSetting, read as a PortModel, then adds byte-order bits: word order 1 adds 16, dword
 * order 1–3 adds 256, 512 or 768, and float order 1–3 adds 4096, 8192 or 12288. For a register
 * source with word 1, dword 2 and float 3 the flags become 0 | 16 | 512 | 12288 = 12816.
 */
namespace EthernetPlcMapping
{
    using nkuEMVhtNp19mApdrH5;
    using pkMuyixn2D8kDtaRiPt;
    using UVQ3OkJESQHNcgSX9HD;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Device;
    using x9eABDYsSE8lTMagi18;
    
    
    internal static class EthernetPlcAddressMapper
    {
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static PlcAddressInfo BuildPlcConnectionInfo(
                    this object model, 
                    object screenStore, 
            object tagStore, 
			object labelService,
			object reportStore)
        {
            PlcAddressInfo info = new PlcAddressInfo();
            HMIAddressSources addressSource = GetAddressSource(model);

            // The two branches set different address fields, so an info built from a Store source
            // carries no IP address or port, and one built from a register source carries no
            // FlexLINK value.
            if (addressSource == HMIAddressSources.AddressRegister)
            {
                SetFlags(info, 0u);
                ApplyAddressInfo(
                    info,
                    ResolveIpAddress(GetIpAddressInputInfo(model), screenStore, tagStore, labelService, reportStore));
                ApplyPortInfo(
                    info,
                    ReadPlcValue(GetIpPort(model), default(DataType), screenStore, tagStore, labelService, reportStore));
            }
            else if (addressSource == HMIAddressSources.Store)
            {
                SetFlags(info, 1u);
                ApplyFlexLinkInfo(
                    info,
                    ReadPlcValue(GetFlexLinkInfo(model), DataType.String, screenStore, tagStore, labelService, reportStore));
            }

            // Only word order 1 sets a bit; any other value leaves flags unchanged.
            if (GetWordOrder(GetAdvanceSetting(model)) == 1)
            {
                // Each order bit is ORed into the current flags from GetFlags before being stored,
                // so the source bit and earlier order bits are kept.
                SetFlags(info, GetFlags(info) | 16u);
            }

            // Dword order uses bits 8 and 9: value 3 sets both (768 = 256 | 512); values outside
            // 1–3 add nothing. Example: Store source with dword order 3 gives 1 | 768 = 769.
            switch (GetDWordOrder(GetAdvanceSetting(model)))
            {
                case 1:
                    SetFlags(info, GetFlags(info) | 256u);
                    break;
                case 2:
                    SetFlags(info, GetFlags(info) | 512u);
                    break;
                case 3:
                    SetFlags(info, GetFlags(info) | 768u);
                    break;
            }

            // Float order uses bits 12 and 13 in the same way: 3 gives 12288 = 4096 | 8192, and
            // values outside 1–3 add nothing.
            switch (GetFloatOrder(GetAdvanceSetting(model)))
            {
                case 1:
                    SetFlags(info, GetFlags(info) | 4096u);
                    break;
                case 2:
                    SetFlags(info, GetFlags(info) | 8192u);
                    break;
                case 3:
                    SetFlags(info, GetFlags(info) | 12288u);
                    break;
            }

            return info;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static HMIAddressSources GetAddressSource(object model)
        {
            return ((EthernetPLCModel)model).HMIAddressSource;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetFlags(object info, uint flags)
        {
            ((PlcAddressInfo)info).SetFlags(flags);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetIpAddressInputInfo(object model)
        {
            return ((EthernetPLCModel)model).IPAddressInputInfo;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveIpAddress(object inputInfo, object screenStore, object tagStore, object labelService, object reportStore)
        {
            // The result is cast to AddressRegister in ApplyAddressInfo, so the resolver must
            // return that type or null.
            return AddressResolver.Resolve(inputInfo, screenStore, tagStore, labelService, reportStore);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyAddressInfo(object info, object address)
        {
            ((PlcAddressInfo)info).SetIpAddress((AddressRegister)address);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetIpPort(object model)
        {
            return ((EthernetPLCModel)model).IPPort;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadPlcValue(object value, DataType dataType, object screenStore, object tagStore, object labelService, object reportStore)
        {
            // Used for both the port and the FlexLINK value; only the DataType argument differs
            // between the two calls.
            return PlcValueReader.Read(value, dataType, screenStore, tagStore, labelService, reportStore);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyPortInfo(object info, object port)
        {
            ((PlcAddressInfo)info).SetPort((AddressRegister)port);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFlexLinkInfo(object model)
        {
            return ((EthernetPLCModel)model).FlexLINKInfo;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyFlexLinkInfo(object info, object flexLink)
        {
            ((PlcAddressInfo)info).SetFlexLink((AddressRegister)flexLink);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAdvanceSetting(object model)
        {
            // This value is passed to the order helpers below, which cast it to PortModel.
            return ((EthernetPLCModel)model).AdvanceSetting;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetWordOrder(object port)
        {
            return ((PortModel)port).WordOrder;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint GetFlags(object info)
        {
            return ((PlcAddressInfo)info).GetFlags();
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDWordOrder(object port)
        {
            return ((PortModel)port).DWordOrder;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetFloatOrder(object port)
        {
            return ((PortModel)port).FloatOrder;
        }
    }
}
