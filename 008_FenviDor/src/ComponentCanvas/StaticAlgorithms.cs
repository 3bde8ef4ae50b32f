/*
 * Turns a canvas component model into a ChunkRecord. The header shape takes its bounds from the
 * display position shifted by the vector, and its colors come from the local device's color
 * settings. The record holds either a timed refresh cycle or a PLC trigger condition, plus a data
 * address footer and an optional dynamic-graph binding. Any failure inside the build is rethrown
 * as a ComponentBuildException.
 */
namespace ComponentCanvas
{
	using System.Windows;
	using AddressRanges;
	using App.Chunks;
	using Torvoto;
	using Torvoto.Annotations;
	using Torvoto.Presentation;
	using FenviDor.Hmi.Components.Parts.TimerPart;
	using FenviDor.Hmi.Device;
	using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart;
	using GraphicsPositionGeometry;
	using ServiceHosting;

	internal static class StaticAlgorithms
	{
		[NotNull]
		public static ChunkRecord BuildComponent([NotNull] this CanvasComponentModel obj, [NotNull] ServiceHost buildContext, Vector a)
		{
			if (obj is null)
			{
				throw new System.ArgumentNullException(nameof(obj));
			}

			if (buildContext == null)
			{
				throw new System.ArgumentNullException(nameof(buildContext));
			}

			// The local device is fetched before the try block, so a failed lookup or cast here
			// escapes without being wrapped.
			var localDevice = (ILocalDevice)buildContext.Services.DeviceService!.GetLocalDevice();
			try
			{
				var result = new ChunkRecord
				{
					Header = new PartBindingSet
					{
						Shape = new EllipseSpec
						{
							Bounds = PositionGeometryExtensions.GetBoundsWithOffset(obj.DisplaySettings!.Position!, a),
							Condition = ConditionFactory.CreateCondition(obj.DisplaySettings.Settings!, buildContext.Services.NameTable!, buildContext.Services.DeviceService!, buildContext.Services.ColorType!, buildContext.Services.Info!)
						}
					}
				};


				// Length records the color mode: 0 when fixed fill and pen colors are stored, 1
				// otherwise.
				if (obj.NormalInfo!.IsSingleColor)
				{
					result.Header.Fill.FillColor = ColorHelper.ToColor(obj.NormalInfo.CanvasColor, localDevice.ColorBits, localDevice.ReverseColor);
					result.Header.Fill.PenColor = ColorHelper.ToColor(obj.NormalInfo.PenColor, localDevice.ColorBits, localDevice.ReverseColor);
					result.Length = 0;
				}
				else
				{
					result.Length = 1;
				}

				// Timed refresh stores the cycle in Checksum and leaves Body null. Count is set
				// only when a delay is enabled.
				if (obj.NormalInfo.IsTimingRefresh)
				{
					result.Checksum = (uint)obj.NormalInfo.RefreshCycle;

					if (obj.NormalInfo.IsDelay)
					{
						result.Count = obj.NormalInfo.DelayCycle;
					}

					result.Body = null;
				}
				else
				{
					result.Body = new PlcTriggerCondition();

					// The mode goes into bits 4–5 of ControlBits: 16 is 01, 32 is 10 and 48 is 11.
					// Auto reset sets bit 7, but only in the NONE and bit-trigger modes.
					switch (obj.NormalInfo.TriggerMode)
					{
						case TriggerMode.NONE:
							result.Body.ControlBits |= 16u;
							if (obj.NormalInfo.IsAutoReset)
							{
								BitHelper.SetBitOn(ref result.Body.ControlBits, 7);
							}
							break;
						case TriggerMode.TRIGGER_BY_BIT:
							result.Body.ControlBits |= 32u;
							if (obj.NormalInfo.IsAutoReset)
							{
								BitHelper.SetBitOn(ref result.Body.ControlBits, 7);
							}
							break;
						case TriggerMode.TRIGGER_BY_WORD:
							result.Body.ControlBits |= 48u;
							break;
						default:
							throw new System.ComponentModel.InvalidEnumArgumentException();
					}

					result.Body.TriggerAddress = ValueFactory.CreateDataAddress(obj.NormalInfo.TriggerAddress, buildContext.Services.NameTable!, buildContext.Services.DeviceService!, buildContext.Services.ColorType!, buildContext.Services.Info!);
				}

				result.Footer = ValueFactory.CreateDataAddress(obj.NormalInfo.Address, buildContext.Services.NameTable!, buildContext.Services.DeviceService!, buildContext.Services.ColorType!, buildContext.Services.Info!);
				BitHelper.SetBits(ref result.Footer.Bits, 12, 4, 0);

				if (obj.DynamicGraphInfo.UseDynamicGraph)
				{
					// Bit 31 is set alongside the color flag, so a multi-color component with a
					// dynamic graph gets Length 0x80000001.
					BitHelper.SetBitOn(ref result.Length, 31);

					result.Header.Shape.RefreshBinding = BindingFactory.CreateRefreshValue(obj.DynamicGraphInfo, buildContext.Services.NameTable!, buildContext.Services.DeviceService!, buildContext.Services.ColorType!, buildContext.Services.Info!);
				}

				return result;
			}
			catch (System.Exception)
			{

				//把本次绘图任务的异常和信息提取出来
				var except = new ComponentBuildException();
				// Every exception in the try block, including an unknown trigger mode, is replaced
				// by one tagged with the component's location frame and the NormalInfo tab.
				except.AddLocationFrame(obj.GetLocationFrame());
				except.AddTabItemFrame(CanvasComponentLocationTable.NormalInfo);
				throw except;
			}
		}
	}
}
