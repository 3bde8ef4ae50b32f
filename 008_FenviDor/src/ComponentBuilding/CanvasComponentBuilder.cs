/*
 * Converts a canvas component model into render data by filling in its position and binding
 * settings, colors, refresh or trigger configuration, image address and an optional dynamic-graph
 * condition. Color depth and color reversal come from the local device, which is obtained through
 * the build context's tag store. All bindings and addresses are resolved through the same set of
 * build-context services. Errors raised during conversion are rethrown as a location exception
 * that points back to this component.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using DeviceRegisterMapping;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.CanvasComponentPart;
using FenviDor.Locating;

namespace ComponentBuilding
{
    internal static class CanvasComponentBuilder
    {
        /// <summary>
        /// The argument checks and the device lookup run before the try block, so their exceptions
        /// reach the caller unchanged rather than as a location exception. The offset a is applied
        /// to the model's position through DisplayLayoutBuilder.WithOffset.
        /// </summary>
        [MethodImpl (MethodImplOptions.NoInlining)]
        [NotNull]
        public static ComponentRenderData BuildComponent (
            [NotNull] this CanvasComponentModel obj, [NotNull] BuildContext buildContext,
            Vector a)
        {
            if(obj == null) throw new ArgumentNullException ("obj");

            if(buildContext == null) throw new ArgumentNullException ("buildContext");
            // The tag store must implement IReadonlyDeviceService and the returned device must
            // implement ILocalDevice; otherwise the cast throws here, outside the try.
            var device = (ILocalDevice)((IReadonlyDeviceService)buildContext.Services.TagStore).GetLocalDevice();

            try {
                var ret = new ComponentRenderData
                {
                    CanvasSet = new ComponentPayload
                    {
                        CanvasPositionSize = new BindingSet
                        {
                            Position = DisplayLayoutBuilder.WithOffset(obj.DisplaySettings.Position, a),
                            Settings = BindingFactory.Create(obj.DisplaySettings.Settings, buildContext.Services.ScreenStore, buildContext.Services.TagStore, buildContext.Services.AddressLabelService, buildContext.Services.ReportStore)
                        }
                    },
                };

                // Background and pen colors are set only in single-color mode. ColorMode 0 marks
                // single color and 1 marks the other case, and bit 31 may be added later for
                // dynamic graphs.
                if(obj.NormalInfo.IsSingleColor) {
                    ret.CanvasSet.CanvasColor.BC=ColorHelper.ToColor(obj.NormalInfo.CanvasColor, device.ColorBits, device.ReverseColor);
                    ret.CanvasSet.CanvasColor.PC=ColorHelper.ToColor(obj.NormalInfo.PenColor, device.ColorBits, device.ReverseColor);
                    ret.ColorMode = 0u;
                } else {
                    ret.ColorMode = 1u;
                }

                // With timed refresh no trigger is built and TriggerSet is null. DelayTime is
                // written only when IsDelay is set, so otherwise it keeps its default value.
                if(obj.NormalInfo.IsTimingRefresh) {
                    ret.CycleC = (uint) obj.NormalInfo.RefreshCycle;

                    if(obj.NormalInfo.IsDelay) {
                        ret.DelayTime = obj.NormalInfo.DelayCycle;
                    }

                    ret.TriggerSet = null;
                } else {
                    ret.TriggerSet = new ComponentFlags();

                    // Up ORs 16 (bit 4) into nParam1, Down ORs 32 (bit 5), and Level ORs 48, which
                    // is both bits. Auto reset adds bit 7 for Up and Down only; for example, Up
                    // with auto reset gives 16 + 128 = 144. An unknown mode throws, and the catch
                    // below turns that into a location exception.
                    switch(obj.NormalInfo.TriggerMode) {
                        case global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.Level:
                            ret.TriggerSet.nParam1 |= 48u;
                            break;
                        case global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.Up:
                            ret.TriggerSet.nParam1 |= 16u;
                            if(obj.NormalInfo.IsAutoReset) {
                                BitHelper.SetBitOn(ref ret.TriggerSet.nParam1, 7);
                            }
                            break;
                        case global::FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode.Down:
                            ret.TriggerSet.nParam1 |= 32u;
                            if(obj.NormalInfo.IsAutoReset) {
                                BitHelper.SetBitOn(ref ret.TriggerSet.nParam1, 7);
                            }
                            break;
                        default:
                            throw new InvalidEnumArgumentException();
                    }

                    ret.TriggerSet.BitAddress = AddressMapper.Fix(obj.NormalInfo.TriggerAddress, buildContext.Services.ScreenStore, buildContext.Services.TagStore, buildContext.Services.AddressLabelService, buildContext.Services.ReportStore);
                }

                ret.ImageAddress = AddressMapper.Fix(obj.NormalInfo.Address, buildContext.Services.ScreenStore, buildContext.Services.TagStore, buildContext.Services.AddressLabelService, buildContext.Services.ReportStore);
                // The cast requires the resolved image address to be an AddressRegister; any other
                // type throws inside the try.
                BitHelper.SetBits(ref ((AddressRegister)ret.ImageAddress).Flags, 12, 4, 0);

                // Bit 31 is ORed onto ColorMode, so single color with a dynamic graph gives
                // 0x80000000 and the non-single-color case gives 0x80000001.
                if(obj.DynamicGraphInfo.UseDynamicGraph) {
                    BitHelper.SetBitOn(ref ret.ColorMode, 31);
                    ret.CanvasSet.CanvasPositionSize.Condition = ConditionBindingFactory.Create(obj.DynamicGraphInfo, buildContext.Services.ScreenStore, buildContext.Services.TagStore, buildContext.Services.AddressLabelService, buildContext.Services.ReportStore);
                }

                return ret;
            } catch(Exception ex) {
                var error = new LocationException();

                error.SetLocation(obj.GetLocationFrame());
                error.SetTabItemLocation(CanvasComponentLocationTable.NormalInfo);

                throw error;
            }
        }

    }
}
