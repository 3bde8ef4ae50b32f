/*
 * Converts a lamp graphic model into a LedCtrl node, or returns null when the model is not used as
 * a lamp.
 */
using AddressCompiler;
using BuildContexts;
using BuildServices;
using Torvoto.Presentation;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Graphicses.Lamp;
using System;

namespace LampControlMapping
{
    internal static class LampControlBuilder
    {
        /// <summary>
        /// Both arguments are cast without checks, so passing the wrong type for either throws
        /// InvalidCastException.
        /// </summary>
        public static LedCtrl BuildLampControl(this Object m, Object s)
        {
            LedCtrl node = null;
            LampForUnClosedGraphModel model = (LampForUnClosedGraphModel)m;
            if (!model.UseAsLamp)
                return node;

            HmiServiceContainer services = ((IBuildContext)s).Services;
            FenviDor.Hmi.Device.ILocalDevice localDevice = services.HmiProjectService().GetLocalDevice();

            node = new LedCtrl();
            // The bits combine, so a lamp that both flickers and changes colour gets flag 0x03.
            if (model.IsFlicker)
                node._flag |= 0x01;
            if (model.IsChangeColor)
                node._flag |= 0x02;

            node._ctl = RegisterCompiler.BuildAddressValue(model.ControlAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            // Non-flickering lamps get 0, and Convert.ToUInt32 throws if Frequency is negative or
            // too large.
            node._flshTm = model.IsFlicker ? Convert.ToUInt32(model.Frequency) : 0;
            // The colour is converted using the local device's colour bits and the BGR setting;
            // otherwise the pen keeps its defaults.
            if (model.IsChangeColor)
            {
                node._pen = new TPen()
                {
                    _c = ColorHelper.ToColor(model.Color,
                                             localDevice.ColorBits,
                                             FenviDor.Build.BuildService.Instance.UseBgrForCurrentModel())
                };
            }
            else
            {
                node._pen = new TPen();
            }
            node._brh = new TBrush();
            return node;
        }
    }
}
