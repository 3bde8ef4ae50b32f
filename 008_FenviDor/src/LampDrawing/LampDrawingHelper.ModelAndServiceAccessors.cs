/*
 * Casts untyped lamp models, build contexts and service objects to their types and reads one
 * property or service each, so the lamp builders can chain them. The chain from the build context
 * to Services, then to HmiProjectService, then to GetLocalDevice yields the device whose color
 * bits drive color conversion. Five services from the same container feed address compilation.
 */
using System;

using AddressCompiler;

using BuildContexts;

using BuildServices;

using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;

using MPI = System.Runtime.CompilerServices;

namespace LampDrawing
{
	internal static partial class LampDrawingHelper
	{
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static bool IsUseAsLamp(object model)
		=> ((LampForClosedGraphModel) model).UseAsLamp;

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetServices(object buildContext) => ((IBuildContext) buildContext).Services;

		/// <summary>
		/// The returned project service is later cast to IReadonlyDeviceService by
		/// GetLocalDevice16, and it is also passed to CreateVariable as its host argument.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetDeviceHost(object services)
		=> ((HmiServiceContainer) services).HmiProjectService();

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetLocalDevice16(object deviceService) => ((IReadonlyDeviceService) deviceService).GetLocalDevice();

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static bool IsFlicker(object model)
		=> ((LampForClosedGraphModel) model).IsFlicker;

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static bool IsChangeColor(object model)
		=> ((LampForClosedGraphModel) model).IsChangeColor;

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetFill(object model)
		=> ((LampForClosedGraphModel) model).Fill;

		/// <summary>
		/// Takes the fill object from GetFill, which must be a GraphicsFillModel.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static bool UseFill(object fill)
		=> ((GraphicsFillModel) fill).UseFill;

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetControlAddress(object model) => ((LampForClosedGraphModel) model).ControlAddress;

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetSourceAddress(object services)
		=> ((HmiServiceContainer) services).RegisterTableService();

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetDataAddress(object services)
		=> ((HmiServiceContainer) services).AddressLabelService();

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetSecondaryAddress(object services)
		=> ((HmiServiceContainer) services).DeviceTagLibraryService();

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetTertiaryAddress(object services)
		=> ((HmiServiceContainer) services).SessionCache();

		/// <summary>
		/// The arguments go to BuildAddressValue in this order: the address, then the register
		/// table, project, address label, tag library and session cache services.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object CreateVariable(object address, object source, object host, object data, object secondary, object tertiary)
		=> RegisterCompiler.BuildAddressValue(address, source, host, data, secondary, tertiary);

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static int GetFrequency(object model)
		=> ((LampForClosedGraphModel) model).Frequency;

		/// <summary>
		/// Convert.ToUInt32 throws OverflowException for a negative value, so a negative Frequency
		/// fails the build of a flickering lamp.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static uint ToUInt32(int value) => Convert.ToUInt32(value);

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetColor(object model) => ((LampForClosedGraphModel) model).Color;

		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static int GetColorBits(object localDevice) => ((ILocalDevice) localDevice).ColorBits;

		/// <summary>
		/// Every call returns the shared BuildService.Instance, so the BGR setting is read again on
		/// each color conversion.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static object GetBuildService() => BuildService.Instance;

		/// <summary>
		/// Returns UseBgrForCurrentModel; the value becomes the flag argument of ToColor and
		/// CreateBuildBrush.
		/// </summary>
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		internal static bool IsBuildServiceReady(object buildService) => ((BuildService) buildService).UseBgrForCurrentModel();
	}
}
