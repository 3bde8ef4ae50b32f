/*
 * Builds the binary display records for a closed-graph lamp from its LampForClosedGraphModel.
 * BuildLedCtrl produces one LedCtrl holding flag bits, a control variable, a flash time, a pen and
 * a fill brush. BuildWordLedItems produces one WordLedItm per address-value-colour entry, each
 * comparing a control word against a constant. Both convert colours using the local device's
 * colour depth and the current model's BGR setting. They create variables through
 * RegisterAddressBuilder with services taken from the build context.
 */
using System;

using Torvoto;
using FenviDor.Hmi.Device;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using BuildContexts;
using DeviceHosting;
using VariableFactories;
using VarConversion;
using BrushFactories;

using DataType = FenviDor.Hmi.DataType;
using TorvotoPresentationColorHelper = Torvoto.Presentation.ColorHelper;

namespace FenviDor.Build
{
    internal static class LedBuilder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static LedCtrl BuildLedCtrl(this object     originalThis,
                                           object buildContext)
        {
            var self = (LampForClosedGraphModel)originalThis;
            var buildService = BuildService.Instance;

            // This returns before the build context is read, so a null or wrong-typed context only
            // fails for components used as lamps.
            if (!self.UseAsLamp)
            {
                return null;
            }

            var services = (StudioServiceContainer)((BuildContext)buildContext).Services;
            ILocalDevice localDevice = (ILocalDevice)((IReadonlyDeviceService)services.GetHmiProjectBuilder()).GetLocalDevice();
            int colorBits = localDevice.ColorBits;

            var @this = new LedCtrl(); // 显示的控制结构

            // The flag bits are independent: flicker sets 1, colour change sets 2 and fill sets 4,
            // so a flickering filled lamp ends with flag 5.
            if (self.IsFlicker)
            {
                @this._flag |= 1U;
            }
            if (self.IsChangeColor)
            {
                @this._flag |= 2U;
            }
            if (self.Fill.UseFill)
            {
                @this._flag |= 4U;
            }

            @this._ctl = (Var)RegisterAddressBuilder.CreateVar(self.ControlAddress,
                    services.GetTempStore(),
                    services.GetHmiProjectBuilder(),
                    services.GetAddressLabelService(),
                    services.GetAddressResolver(),
                    services.GetTagLibraryUpdater());

            // Frequency is converted only when flickering; otherwise the flash time is 0.
            // Convert.ToUInt32 throws when the value cannot be represented as a uint.
            @this._flshTm = self.IsFlicker ? Convert.ToUInt32(self.Frequency) : 0U;
            // Without colour change the pen stays default-constructed rather than taking the
            // configured colour.
            @this._pen = self.IsChangeColor
                ? new TPen { _c = TorvotoPresentationColorHelper.ToColor((string)self.Color, colorBits, buildService.UseBgrForCurrentModel()) }
                : new TPen();
            @this._brh = BrushFactory.CreateFillBrush(self.Fill, colorBits, buildService.UseBgrForCurrentModel(), null);

            return @this;
        }

        /// <summary>
        /// dataType decides how each AddressValue is converted into the comparison constant, and it
        /// defaults to DataType.Cmp.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TCmpWordLedItemOffsTab BuildWordLedItems(this object originalThis,
                                              object buildContext,
                                              DataType dataType = DataType.Cmp)
        {
            var self = (LampForClosedGraphModel)originalThis;
            var services = (StudioServiceContainer)((BuildContext)buildContext).Services;

            ILocalDevice localDevice = (ILocalDevice)((IReadonlyDeviceService)services.GetHmiProjectBuilder()).GetLocalDevice();

            TCmpWordLedItemOffsTab @this = new TCmpWordLedItemOffsTab();

            // Items are added in list order, and an empty list gives an empty table. Every item
            // reads the same ControlWordAddress, and a fresh Var is built for it on each pass.
            foreach (LampAddressValueColorItemModel lampItem in self.AddressValueColors)
            {
                WordLedItm cmpWordLedItem; //定义一个WL
                // The pen, the brush background and the brush pattern all take the item's single
                // ValueColor, converted three times with the same settings.
                cmpWordLedItem = new WordLedItm
                {
                    _pen = new TPen
                    {
                        _c = TorvotoPresentationColorHelper.ToColor((string)lampItem.ValueColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                    },
                    _brh = new TBrush
                    {
                        _bk = TorvotoPresentationColorHelper.ToColor((string)lampItem.ValueColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                        _pat = TorvotoPresentationColorHelper.ToColor((string)lampItem.ValueColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                    },
                    _logic = new CondLogic
                    {
                        _x = (Var)RegisterAddressBuilder.CreateVar(self.ControlWordAddress,
                            services.GetTempStore(),
                            services.GetHmiProjectBuilder(),
                            services.GetAddressLabelService(),
                            services.GetAddressResolver(),
                            services.GetTagLibraryUpdater()),
                        _a = (Var)ValueConverter2.ConvertToVar(dataType, lampItem.AddressValue)
                    }
                };
                // The same constant bit fields are set on every item's logic, brush and item
                // flags, and none of them depend on the lamp item.
                BitHelper.SetBits(ref cmpWordLedItem._logic._flag, 8, 4, 5);
                BitHelper.SetBits(ref cmpWordLedItem._brh._flag, 0, 4, 1);
                BitHelper.SetBitOn(ref cmpWordLedItem._flag, 2);

                ((ReferenceList<WordLedItm>)@this).References.Add(cmpWordLedItem);
            }

            return @this;
        }
    }
}
