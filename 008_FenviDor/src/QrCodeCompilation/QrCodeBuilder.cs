/*
 * Converts a QR code part model into the compiled TCmpQr structure, using services from the build
 * context to resolve addresses, the display condition and dynamic-graph settings. CompileQrCode is
 * the entry point. The internal helpers below each cast an untyped argument to one model or
 * service type, then either read one property or forward to one builder. Options are packed as
 * bits into _qrFlg and the trigger's _flag. Any failure during assembly is rethrown as a
 * LocatedBuildException that points at the part and its NormalInfo tab.
 */
namespace QrCodeCompilation;
using BuildContexts;using RectHelpers;using System;using System.ComponentModel;using ConditionControlBuild;using BuildErrors;using DynamicGraphBuild;using DeviceHosting;using VariableFactories;using System.Windows;
static class QrCodeBuilder {
/// <summary>
/// Extension method that builds the whole TCmpQr; `a` shifts the part's stored position before it
/// becomes the rectangle. Services are looked up again for every builder call, always in the order
/// temp store, project builder, address label service, variable store, tag library updater.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
[Torvoto.Annotations.NotNullAttribute]
public static FenviDor.Build.Common.Structs.TCmpQr CompileQrCode([Torvoto.Annotations.NotNullAttribute] this FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeModel obj, [Torvoto.Annotations.NotNullAttribute] BuildContext buildContext, Vector a)
{
// These null checks sit outside the try, so callers get a plain ArgumentNullException rather than
// a located build error.
if (obj is null)
throw new ArgumentNullException(nameof(obj));
if (buildContext == null)
throw new ArgumentNullException(nameof(buildContext));

// Everything thrown from here on, including the enum failure below, is caught and replaced by a
// LocatedBuildException.
try
{
// The rectangle and display condition are nested two graph levels deep (_graph._graph). The
// dynamic-graph control is added to that same inner object later, only when enabled.
var temp = new FenviDor.Build.Common.Structs.TCmpQr()
{
_graph = new FenviDor.Build.Common.Structs.TCloseGraph()
{
_graph = new FenviDor.Build.Common.Structs.TCmpGraph()
{
_rt = (FenviDor.Build.Common.Structs.Rect)(ApplyOffset(GetPosition(GetDisplaySettings(obj)), a)),
_dsp = (FenviDor.Build.Common.Structs.CondCtrl)(CreateCondCtrl(GetConditionSettings(GetDisplaySettings(obj)), ResolveFirstSource(GetServices(buildContext)), ResolveSecondSource(GetServices(buildContext)), ResolveThirdSource(GetServices(buildContext)), ResolveFourthSource(GetServices(buildContext)), ResolveFifthSource(GetServices(buildContext))))
}
}
};
// Unicode excludes the two byte-exchange options: when UseUnicode is true, bits 2 and 4 stay clear
// whatever their settings say.
if (UsesUnicode(GetNormalInfo(obj)))
{
Torvoto.BitHelper.SetBitOn(ref temp._qrFlg, 3);
}
else
{
if (UsesByteExchange(GetNormalInfo(obj)))
{
Torvoto.BitHelper.SetBitOn(ref temp._qrFlg, 2);
}
if (UsesGbByteExchange(GetNormalInfo(obj)))
{
Torvoto.BitHelper.SetBitOn(ref temp._qrFlg, 4);
}
}
// Bit 31 mirrors UseDynamicGraph; the same check further down decides whether _dyna is filled in.
if (UsesDynamicGraph(GetDynamicGraphInfo(obj)))
{
Torvoto.BitHelper.SetBitOn(ref temp._qrFlg, 31);
}
// Only DataMatrix changes _qrFlg here; other code types leave that region untouched.
if (GetCodeType(GetNormalInfo(obj)) == FenviDor.Hmi.Components.Parts.QRCodePart.CodeType.DataMatrix)
{
Torvoto.BitHelper.SetBits(ref temp._qrFlg, 8, 4, 1);
}
temp._trig = new FenviDor.Build.Common.Structs.CondTrig();
{
temp._trig._flag |= 0u;
}
// Each mode ORs a distinct value into bits 4–5 of the trigger flag: 16 sets bit 4, 32 sets bit 5,
// 48 sets both.
var triggerMode = GetTriggerMode(GetNormalInfo(obj));
switch (triggerMode)
{
// For this mode and ManualReset, IsAutoReset additionally sets bit 7.
case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.AutoResetByTrigger:
{
temp._trig._flag |= 16u;
if (IsAutoReset(GetNormalInfo(obj)))
{
Torvoto.BitHelper.SetBitOn(ref temp._trig._flag, 7);
}
break;
}
case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.ManualReset:
{
temp._trig._flag |= 32u;
if (IsAutoReset(GetNormalInfo(obj)))
{
Torvoto.BitHelper.SetBitOn(ref temp._trig._flag, 7);
}
break;
}
// This mode ignores IsAutoReset, so bit 7 is never set for it.
case FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.AutoResetByManual:
{
temp._trig._flag |= 48u;
break;
}

// Any other TriggerMode value aborts compilation; the catch below turns this into a located build
// error.
default: throw new InvalidEnumArgumentException();
}
// The trigger address and the read address go through the same builder with the same five
// services.
temp._trig._x = (FenviDor.Build.Common.Structs.Var)(CreateVar(GetTriggerAddress(GetNormalInfo(obj)), ResolveFirstSource(GetServices(buildContext)), ResolveSecondSource(GetServices(buildContext)), ResolveThirdSource(GetServices(buildContext)), ResolveFourthSource(GetServices(buildContext)), ResolveFifthSource(GetServices(buildContext))));
temp._read = (FenviDor.Build.Common.Structs.Var)(CreateVar(GetAddress(GetNormalInfo(obj)), ResolveFirstSource(GetServices(buildContext)), ResolveSecondSource(GetServices(buildContext)), ResolveThirdSource(GetServices(buildContext)), ResolveFourthSource(GetServices(buildContext)), ResolveFifthSource(GetServices(buildContext))));
// Runs after CreateVar so that these bits of _read._flag are forced, overriding whatever the
// builder put there.
Torvoto.BitHelper.SetBits(ref temp._read._flag, 12, 4, 0);
if (UsesDynamicGraph(GetDynamicGraphInfo(obj)))
{
temp._graph._graph._dyna = (FenviDor.Build.Common.Structs.DynaGraphCtrl)(CreateDynaGraphCtrl(GetDynamicGraphInfo(obj), ResolveFirstSource(GetServices(buildContext)), ResolveSecondSource(GetServices(buildContext)), ResolveThirdSource(GetServices(buildContext)), ResolveFourthSource(GetServices(buildContext)), ResolveFifthSource(GetServices(buildContext))));
}

return temp;
}
catch (Exception)
{
// Locates the failure at this component and at the QR code NormalInfo tab. The caught exception
// itself is not passed into the new one.
var pos = GetLocationFrame21(obj);
var result = new LocatedBuildException();
SetLocationFrame(result, pos);
var locTable = GetLocationTable();
SetTabItemFrame(result, locTable);
throw result;
}
}
internal static object GetDisplaySettings(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeModel)a).DisplaySettings;
}
internal static object GetPosition(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Position;
}
/// <summary>
/// Produces the final bounds by combining the model position with the caller's offset through
/// LayoutExtensions.
/// </summary>
internal static object ApplyOffset(object a, Vector b)
{
return LayoutExtensions.GetBoundsWithOffset(a, b);
}
internal static object GetConditionSettings(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Settings;
}
internal static object GetServices(object a)
{
return ((BuildContext)a).Services;
}
/// <summary>
/// The five Resolve helpers each fetch a single service from the StudioServiceContainer taken from
/// BuildContext.Services.
/// </summary>
internal static object ResolveFirstSource(object a)
{
return ((StudioServiceContainer)a).GetTempStore();
}
internal static object ResolveSecondSource(object a)
{
return ((StudioServiceContainer)a).GetHmiProjectBuilder();
}
internal static object ResolveThirdSource(object a)
{
return ((StudioServiceContainer)a).GetAddressLabelService();
}
internal static object ResolveFourthSource(object a)
{
return ((StudioServiceContainer)a).GetVariableStore();
}
internal static object ResolveFifthSource(object a)
{
return ((StudioServiceContainer)a).GetTagLibraryUpdater();
}
/// <summary>
/// Thin forwarder; arguments pass straight through in the service order used throughout
/// CompileQrCode.
/// </summary>
internal static object CreateCondCtrl(object a, object b, object c, object f, object g, object i)
{
return ConditionControlBuilder.BuildEffectiveCondition(a, b, c, f, g, i);
}
internal static object GetNormalInfo(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeModel)a).NormalInfo;
}
internal static bool UsesUnicode(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeNormalModel)a).UseUnicode;
}
internal static bool UsesByteExchange(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeNormalModel)a).UseByteExchange;
}
internal static bool UsesGbByteExchange(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeNormalModel)a).UseGbByteExchanged;
}
internal static object GetDynamicGraphInfo(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeModel)a).DynamicGraphInfo;
}
internal static bool UsesDynamicGraph(object a)
{
return ((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)a).UseDynamicGraph;
}
internal static FenviDor.Hmi.Components.Parts.QRCodePart.CodeType GetCodeType(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeNormalModel)a).CodeType;
}
internal static FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode GetTriggerMode(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeNormalModel)a).TriggerMode;
}
internal static bool IsAutoReset(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeNormalModel)a).IsAutoReset;
}
internal static object GetTriggerAddress(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeNormalModel)a).TriggerAddress;
}
/// <summary>
/// Used for both the trigger and the read address, so both share the same address resolution.
/// </summary>
internal static object CreateVar(object a, object b, object c, object f, object g, object i)
{
return RegisterAddressBuilder.BuildVar(a, b, c, f, g, i);
}
internal static object GetAddress(object a)
{
return ((FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeNormalModel)a).Address;
}
internal static object CreateDynaGraphCtrl(object a, object b, object c, object f, object g, object i)
{
return DynamicGraphBuilder.BuildDynamicGraph(a, b, c, f, g, i);
}
/// <summary>
/// Casts to ComponentBaseModel, so it works for the QR code model as a component base.
/// </summary>
internal static object GetLocationFrame21(object a)
{
return ((FenviDor.Hmi.Models.Components.ComponentBaseModel)a).GetLocationFrame();
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetLocationFrame(object a, object b)
{
((LocatedBuildException)a).SetComponentLocation((FenviDor.Hmi.Models.Components.ComponentLocationFrame)b);
}
/// <summary>
/// Always returns the NormalInfo entry, whatever stage failed.
/// </summary>
internal static object GetLocationTable()
{
return FenviDor.Hmi.Models.Components.Parts.QRCodePart.QRCodeLocationTable.NormalInfo;
}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void SetTabItemFrame(object a, object b)
{
((LocatedBuildException)a).SetTabItemLocation((FenviDor.Locating.TabItemLocationFrame)b);
}

}
