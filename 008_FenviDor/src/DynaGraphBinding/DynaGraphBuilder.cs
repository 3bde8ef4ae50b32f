/*
 * Turns dynamic-graph settings into a DynaGraphCtrl. When the graph is enabled, it sets one flag
 * bit for each controlled aspect: position, size and rotation. It then passes the control address
 * to RegisterAddressBuilder, along with five services taken from the build context. While that
 * call runs, the address length is multiplied by the number of values those aspects need. The
 * small accessor methods cast their untyped arguments to DynamicGraphData, AddressData,
 * BuildContext and StudioServiceContainer, so an object of any other type throws
 * InvalidCastException.
 */
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew;
using FenviDor.Hmi.Models.Address;
using FenviDor.Build.Common.Structs;
using BuildContexts;
using DeviceHosting;
using VariableFactories;

namespace DynaGraphBinding
{
    internal static class DynaGraphBuilder
    {
        /// <summary>
        /// DynamicGraphから変換
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DynaGraphCtrl BuildDynaGraphCtrl(this object a, object b)
        {
            // -1 marks that the address length has not been changed, which tells the finally block
            // whether a restore is needed.
            int originalLength = -1;
            DynaGraphCtrl dynagraph = null;
            // A null input or a graph with UseDynamicGraph off skips all the work, and the method
            // returns null.
            if (a != null && ReadUseDynamicGraph(a))
            {
                dynagraph = new DynaGraphCtrl();
                // Counts the address slots the enabled aspects need: position and size add 2 each,
                // and rotation adds 1.
                int num = 0;
                if (ReadIsControlPosition(a))
                {
                    // Each aspect has its own bit (1, 2 or 4), so any combination can be set; all
                    // three enabled gives 7.
                    dynagraph._flag |= 1u;
                    num += 2;
                }
                if (ReadIsControlSize(a))
                {
                    dynagraph._flag |= 2u;
                    num += 2;
                }
                if (ReadIsControlRotate(a))
                {
                    dynagraph._flag |= 4u;
                    num++;
                }
                if (num > 0)
                {
                    // The length is saved before it is changed, so the same address data can be
                    // put back after the builder call.
                    originalLength = GetAddressLength(GetControlAddress(a));
                    object address = GetControlAddress(a);
                    // Example: with a length of 1 and position and rotation enabled, num is 3, so
                    // the builder sees a length of 3.
                    SetAddressLength(address, GetAddressLength(address) * num);
                }
                try
                {
                    // The services container is read from the build context again for each service
                    // argument, and the last argument is passed as false.
                    dynagraph._ctl = RegisterAddressBuilder.TQXmrQZSqM(GetControlAddress(a), GetTempStore(GetServices(b)), GetHmiProjectBuilder(GetServices(b)), GetAddressLabelService(GetServices(b)), GetServiceItem(GetServices(b)), GetTagLibraryUpdater(GetServices(b)), false);
                }
                finally
                {
                    // Because this runs in a finally block, the original length is restored even
                    // when the builder call throws. If no aspect was enabled, the length was never
                    // changed and nothing is restored.
                    if (originalLength != -1)
                    {
                        SetAddressLength(GetControlAddress(a), originalLength);
                    }
                }
            }
            // The result is null when the graph is not in use; otherwise it is a control with its
            // flags set and _ctl filled in.
            return dynagraph;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadUseDynamicGraph(object a)
        {
            return ((DynamicGraphData)a).UseDynamicGraph;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsControlPosition(object a)
        {
            return ((DynamicGraphData)a).IsControlPostion;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsControlSize(object a)
        {
            return ((DynamicGraphData)a).IsControlSize;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReadIsControlRotate(object a)
        {
            return ((DynamicGraphData)a).IsControlRotate;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControlAddress(object a)
        {
            return ((DynamicGraphData)a).ControlAddress;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetAddressLength(object a)
        {
            return ((AddressData)a).AddressLength;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAddressLength(object a, int b)
        {
            ((AddressData)a).AddressLength = b;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            // The b argument of BuildDynaGraphCtrl must be a BuildContext whose Services is a
            // StudioServiceContainer, because every service getter below casts it that way.
            return ((BuildContext)a).Services;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTempStore(object a)
        {
            return ((StudioServiceContainer)a).GetTempStore();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiProjectBuilder(object a)
        {
            return ((StudioServiceContainer)a).GetHmiProjectBuilder();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAddressLabelService(object a)
        {
            return ((StudioServiceContainer)a).GetAddressLabelService();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceItem(object a)
        {
            return ((StudioServiceContainer)a).PPgnCCAGGI();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTagLibraryUpdater(object a)
        {
            return ((StudioServiceContainer)a).GetTagLibraryUpdater();
        }
    }
}
