/*
 * Converts a lamp graphic model into a LedCtrl record, or returns null when the model is not used
 * as a lamp; flag bits, the control variable resolved through the build context's services, the
 * flash time and the pen colour all come from the model.
 */
using System;
using BuildContexts;
using DeviceHosting;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using VariableFactories;

namespace LampControls {
    internal static class LampControlConverter {
        public static LedCtrl ToLedControl(this LampForUnClosedGraphModel cmd, BuildContext context) {

            if (!cmd.UseAsLamp) {
                return null;
            }

            // Fetched up front because its colour bit depth drives the colour conversion below.
            ILocalDevice localDevice = ((IReadonlyDeviceService)context.Services.GetHmiProjectBuilder()).GetLocalDevice();

            LedCtrl dev = new LedCtrl();

            // Flicker sets bit 1 and colour change bit 2, so enabling both gives a flag of 3.
            if (cmd.IsFlicker) {
                dev._flag |= 1;
            }

            if (cmd.IsChangeColor) {
                dev._flag |= 2;
            }

            StudioServiceContainer services = context.Services;
            dev._ctl = (Var)RegisterAddressBuilder.Create(cmd.ControlAddress,
                services.GetTempStore(),
                services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(),
                services.GetVariableService(),
                services.GetTagLibraryUpdater());

            // Frequency is ignored unless flickering; Convert.ToUInt32 throws on negative or
            // out-of-range values.
            dev._flshTm = cmd.IsFlicker ? Convert.ToUInt32(cmd.Frequency) : 0u;

            if (cmd.IsChangeColor) {
                dev._pen = new TPen() {
                    _c = ColorHelper.ToColor(cmd.Color, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                };
            } else {
                dev._pen = new TPen();
            }

            dev._brh = new TBrush();
            return dev;
        }


    }
}
