/*
 * Builds the list of device items for an HMI project. Build takes the project model from the build
 * context's services. It then adds one item for each used local port, one for each Internet PLC
 * connection and one for each Ethernet service, and a keyboard item only when the keyboard is in
 * use on a USB port. The Internet PLC and Ethernet service items get a port id that the model
 * holder looks up from each entry's DeviceId. The static helpers each cast an object argument and
 * read one property or forward to a factory, so an argument of the wrong runtime type fails with
 * InvalidCastException. Items go into the result in a fixed order: ports, Internet PLCs, Ethernet
 * services, keyboard.
 */
using System;
using System.Collections.Generic;

namespace Builders.DeviceItems
{
	internal partial class DeviceItemBuilder
	{
		#line hidden
		
[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
[Torvoto.Annotations.NotNull]
public BuildResult Build(
    [Torvoto.Annotations.NotNull] BuildContext buildContext
    )
{
    // Rejects a null context before any lookup, so no partial result is ever built.
    if (buildContext == null)
    {
        throw new System.ArgumentNullException("buildContext");
    }

    BuildResult result = new BuildResult();
    // Follows the path context.Services, then ServiceContainer.ModelHolder. The holder is kept
    // because the PLC and service loops later use it again to look up port ids.
    ModelHolder modelHolder = (ModelHolder)GetServiceContainer(
        GetServices(buildContext));
    FenviDor.Hmi.Models.Device.HMIProjectModel project =
        (FenviDor.Hmi.Models.Device.HMIProjectModel)GetModel(modelHolder);

    // The enumerator is taken by hand rather than with foreach, so the finally block below
    // disposes it even when resolving a port throws.
    System.Collections.Generic.IEnumerator<FenviDor.Hmi.Models.Device.PortModel> ports =
        ((FenviDor.Hmi.Models.Device.LocalConnectionModel)GetLocalConnectionInfo(
            project)).UsedPorts.GetEnumerator();
    try
    {
        while (MoveNextItem(ports))
        {
            // Each used port is resolved through ModelLookup.Resolve with the same build context
            // and cast to BuildItem. An item of another type throws here and ends the loop.
            BuildItem portItem = (BuildItem)ResolveItem(
                ports.Current
                ,
                buildContext);
            result.GetItems().Add(portItem);
        }
    }
    finally
    {
        // IEnumerator<T> derives from IDisposable, so the cast inside DisposeEnumerator always
        // succeeds for a non-null enumerator.
        if (ports != null)
        {
            DisposeEnumerator(ports);
        }
    }

    // For each Internet PLC, the model holder maps its DeviceId to a ushort port id.
    // PortItemFactory then builds the item from the PLC model, that port id and the context.
    foreach (FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC.InternetPLCModel internetPlc in
        ((FenviDor.Hmi.Models.Device.EthernetConnect.EthernetConnectionModel)
            GetEthernetConnectionInfo(project)).InternetPLCInfos)
    {
        result.GetItems().Add(
            (BuildItem)CreateInternetPlcItem(
                internetPlc
                ,
                GetPortId2(
                    modelHolder
                    ,
                    GetInternetPLCDeviceId(
                        internetPlc))
                ,
                buildContext));
    }

    // Same pattern as the PLC loop, but the item comes from ServiceItemFactory.
    foreach (FenviDor.Hmi.Models.Device.EthernetService.EthernetServiceModel ethernetService in
        ((FenviDor.Hmi.Models.Device.Service.ServiceModel)
            GetServiceInfo(project)).EthernetServiceInfos)
    {
        result.GetItems().Add(
            (BuildItem)CreateEthernetServiceItem(
                ethernetService,
                GetPortId2(
                    modelHolder,
                    GetEthernetServiceDeviceId(
                        ethernetService)),
                buildContext));
    }

    // Both tests must pass: a keyboard that is not in use, or one on any other port type, adds
    // nothing. KeyboardInfo is read afresh on each call to GetKeyboardInfo.
    if (IsKeyboardInUse(GetKeyboardInfo(project))
        && GetKeyboardPortType(GetKeyboardInfo(project)) == FenviDor.Hmi.Device.KeyboardPortType.Usb)
    {
        result.GetItems().Add(
            KeyboardItemFactory.Create(
                (FenviDor.Hmi.Models.Device.KeyboardModel)GetKeyboardInfo(project)
                , buildContext));
    }

    // The result may be empty when the project has no used ports, PLCs or services and no USB
    // keyboard.
    return result;
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public DeviceItemBuilder()
{
    InitializeInstance(
        this);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetServices(object context)
{
    return ((BuildContext)context).Services;
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetServiceContainer(object services)
{
    // Despite the name, this returns the ModelHolder property of a ServiceContainer, not a
    // container.
    return ((ServiceContainer)services).ModelHolder;
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetModel(object modelHolder)
{
    return ((ModelHolder)modelHolder).Model;
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetLocalConnectionInfo(object project)
{
    return ((FenviDor.Hmi.Models.Device.HMIProjectModel)project).LocalConnectionInfo;
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ResolveItem(
    object port
    ,
    object context)
{
    return ModelLookup.Resolve(
        port
        ,
        context);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool MoveNextItem(object enumerator)
{
    // Goes through the non-generic IEnumerator, which every IEnumerator<T> also implements.
    return ((System.Collections.IEnumerator)enumerator).MoveNext();
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void DisposeEnumerator(object enumerator)
{
    ((System.IDisposable)enumerator).Dispose();
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetEthernetConnectionInfo(object project)
{
    return ((FenviDor.Hmi.Models.Device.HMIProjectModel)project).EthernetConnectionInfo;
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Guid GetInternetPLCDeviceId(object internetPlc)
{
    return ((FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC.InternetPLCModel)internetPlc).DeviceId;
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static ushort GetPortId2(
    object modelHolder
    ,
    System.Guid deviceId)
{
    // The port id is a ushort, so it lies between 0 and 65535.
    return ((ModelHolder)modelHolder).GetPortId(deviceId);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object CreateInternetPlcItem(
    object internetPlc
    ,
    ushort portId
    ,
    object context)
{
    return PortItemFactory.Create(
        internetPlc
        ,
        portId
        ,
        context);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetServiceInfo(object project)
{
    return ((FenviDor.Hmi.Models.Device.HMIProjectModel)project).ServiceInfo;
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Guid GetEthernetServiceDeviceId(object ethernetService)
{
    return ((FenviDor.Hmi.Models.Device.EthernetService.EthernetServiceModel)ethernetService).DeviceId;
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object CreateEthernetServiceItem(
    object ethernetService
    ,
    ushort portId
    ,
    object context)
{
    return ServiceItemFactory.Create(
        ethernetService
        ,
        portId
        ,
        context);
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetKeyboardInfo(object project)
{
    return ((FenviDor.Hmi.Models.Device.HMIProjectModel)project).KeyboardInfo;
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsKeyboardInUse(object keyboard)
{
    // Only this flag decides whether the keyboard counts as in use. The port type is checked
    // separately in Build.
    return ((FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).IsUseKeyBoard;
}

[System.Runtime.CompilerServices.MethodImpl(
    System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static FenviDor.Hmi.Device.KeyboardPortType GetKeyboardPortType(object keyboard)
{
    return ((FenviDor.Hmi.Models.Device.KeyboardModel)keyboard).PortType;
}

        #line default
	}
}
