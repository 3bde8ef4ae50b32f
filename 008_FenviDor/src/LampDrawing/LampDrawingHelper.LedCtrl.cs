/*
 * Builds the lamp control record for a closed-graph lamp, or returns null when UseAsLamp is off.
 * The flag bits, the compiled control variable, the flash time, the pen and the brush come from
 * the model, with colors converted for the local device's color depth.
 */
using BuildContexts;

using BuildServices;

using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;

using GraphicsFillBrushes;

using MPI = System.Runtime.CompilerServices;

namespace LampDrawing
{
	internal static partial class LampDrawingHelper
	{
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		public static LedCtrl BuildLedCtrl(this object model, object buildContext)
		{
			LedCtrl ledCtrl = null;
			if ( !IsUseAsLamp(model) )
			{
				return ledCtrl;
			}
			var localDevice = (ILocalDevice) GetLocalDevice16(GetDeviceHost(GetServices(buildContext)));
			ledCtrl = new LedCtrl();
			if ( IsFlicker(model) )
			{
				// The flags add up, so a flickering lamp with a fill gets 1 | 4 = 5.
				ledCtrl._flag |= 1u;
			}
			if ( IsChangeColor(model) )
			{
				ledCtrl._flag |= 2u;
			}
			if ( UseFill(GetFill(model)) )
			{
				ledCtrl._flag |= 4u;
			}
			ledCtrl._ctl = (Var) CreateVariable
					(
					 GetControlAddress(model),
					 GetSourceAddress(GetServices(buildContext)),
					 GetDeviceHost(GetServices(buildContext)),
					 GetDataAddress(GetServices(buildContext)),
					 GetSecondaryAddress(GetServices(buildContext)),
					 GetTertiaryAddress(GetServices(buildContext))
					);
			// The flash time is 0 whenever flicker is off, whatever Frequency holds.
			ledCtrl._flshTm = IsFlicker(model) ? ToUInt32(GetFrequency(model)) : 0u;
			// Without color change, the pen keeps its default color.
			ledCtrl._pen = IsChangeColor(model)
						? new TPen
						{
						 _c = ToColor
								(GetColor(model), GetColorBits(localDevice), IsBuildServiceReady(GetBuildService()))
						}
						: new TPen();
			ledCtrl._brh = BrushConverter.CreateBuildBrush
					(GetFill(model), GetColorBits(localDevice), IsBuildServiceReady(GetBuildService()), null);
			return ledCtrl;
		}
	}
}
