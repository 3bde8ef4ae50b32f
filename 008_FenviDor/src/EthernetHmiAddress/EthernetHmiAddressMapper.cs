/*
 * Builds a serialization node for an Ethernet HMI model, choosing its contents by the model's
 * address source. With a DIP-switch source, the node gets status 0, a resolved IP address as its
 * left child and an Ethernet-typed port as its right child. With a static source, it gets status 1
 * and a FLEXLINK-typed address as its extra child. The context, owner, scope and settings
 * arguments are passed through untouched to the resolvers.
 */
namespace EthernetHmiAddress
{
    using System.Runtime.CompilerServices;
    
    
    internal static class EthernetHmiAddressMapper
    {
        /// <summary>
        /// Extension method on object, but the model must be an EthernetHMIModel. For any source
        /// other than DIPSwitch or Static, the new node is returned with no status set and no
        /// children.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Serialization.Nodes.NodeRecord CreateAddressNode(
                    this object model, 
                    object context, 
                    object owner, 
                    object scope, 
                    object settings)
        {
            Serialization.Nodes.NodeRecord node = new Serialization.Nodes.NodeRecord();
            // The source is read once, so both branch tests compare the same value.
            FenviDor.Hmi.Device.HMIAddressSources source = ReadHmiAddressSource(model);
            
            if ((source == FenviDor.Hmi.Device.HMIAddressSources.DIPSwitch))
            {
                // Status 0 marks the DIP-switch layout, where the left and right children are
                // filled.
                SetResultStatus(node, 0u);
                AddResultItem(node, ResolveIpAddressItem(ReadIpAddressInputInfo(model), context, owner, scope, settings));
                // The port is resolved with DataType.Ethernet and stored in the right slot, beside
                // the IP address in the left.
                AddPortItem(node, ResolvePortValue(ReadIpPort(model), FenviDor.Hmi.DataType.Ethernet, context, owner, scope, settings));
            }
            else if ((source == FenviDor.Hmi.Device.HMIAddressSources.Static))
            {
                // Status 1 marks the static layout. Only the extra child is set, and the left and
                // right slots stay empty.
                SetResultStatus(node, 1u);
                AddFlexLinkItem(node, ResolveFlexLinkValue(ReadFlexLinkInfo(model), FenviDor.Hmi.DataType.FLEXLINK, context, owner, scope, settings));
            }
            
            // The node is always a new instance, even when neither branch runs.
            return node;
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.HMIAddressSources ReadHmiAddressSource(
                    object model)
        {
            return ((FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI.EthernetHMIModel)(model)).HMIAddressSource;
        }
        
        /// <summary>
        /// Writes the status by calling SetNodeId on the node.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetResultStatus(
                    object node, 
                    uint status)
        {
            ((Serialization.Nodes.NodeRecord)(node)).SetNodeId(status);
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadIpAddressInputInfo(object model)
        {
            return ((FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI.EthernetHMIModel)(model)).IPAddressInputInfo;
        }
        
        /// <summary>
        /// Passes all arguments straight to IpAddressResolver.Resolve. AddResultItem requires its
        /// result to be an AddressValueItem.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveIpAddressItem(
                    object info, 
                    object context, 
                    object owner, 
                    object scope, 
                    object settings)
        {
            return IpAddressResolver.Resolve(info, context, owner, scope, settings);
        }
        
        /// <summary>
        /// Stores the IP address item in the left child slot. A resolver result of another type
        /// throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddResultItem(
                    object node, 
                    object item)
        {
            ((Serialization.Nodes.NodeRecord)(node)).SetLeftChild(((AddressValueItem)(item)));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadIpPort(object model)
        {
            return ((FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI.EthernetHMIModel)(model)).IPPort;
        }
        
        /// <summary>
        /// The data type is chosen by the caller; CreateAddressNode always passes Ethernet here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolvePortValue(
                    object port, 
                    FenviDor.Hmi.DataType dataType, 
                    object context, 
                    object owner, 
                    object scope, 
                    object settings)
        {
            return PortValueResolver.Resolve(port, dataType, context, owner, scope, settings);
        }
        
        /// <summary>
        /// Stores the port item in the right child slot. Like the left slot, it requires an
        /// AddressValueItem.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddPortItem(
                    object node, 
                    object item)
        {
            ((Serialization.Nodes.NodeRecord)(node)).SetRightChild(((AddressValueItem)(item)));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadFlexLinkInfo(object model)
        {
            return ((FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI.EthernetHMIModel)(model)).FlexLINKInfo;
        }
        
        /// <summary>
        /// Builds the FLEXLINK address through AddressFactory.Create rather than a resolver.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveFlexLinkValue(
                    object info, 
                    FenviDor.Hmi.DataType dataType, 
                    object context, 
                    object owner, 
                    object scope, 
                    object settings)
        {
            return AddressFactory.Create(info, dataType, context, owner, scope, settings);
        }
        
        /// <summary>
        /// Stores the FLEXLINK item in the extra child slot, which only the static branch uses.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddFlexLinkItem(
                    object node, 
                    object item)
        {
            ((Serialization.Nodes.NodeRecord)(node)).SetExtraChild(((AddressValueItem)(item)));
        }
    }
}
