/*
 * Turns a QR code model into a ComponentDescriptor placed by the given offset, building its
 * layout, display cell, flag bits, trigger style and address bindings from the model and the build
 * context's services. Flag bits follow the bit table above the method, and trigger settings go
 * into the style's N9lFYApBHq. Any failure while building is rethrown as a BuildFailure carrying
 * the model's location.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.Parts.QRCodePart;

namespace QRCodeComponents
{
    internal static class QRCodeComponentFactory
    {
        //bits
        //2    UseByteExchange
        //3    UseUnicode
        //4    UseGbByteExchanged
        //8-11 CodeType
        //31   DynamicGraph
        [NotNull]
        public static ComponentDescriptor CreateComponent([NotNull] this QRCodeModel obj, [NotNull] ServiceHost buildContext, Vector offset)
        {
            // These checks sit outside the try block, so their exceptions reach the caller as they
            // are rather than as a BuildFailure.
            if (obj == null) throw new ArgumentNullException("obj");
            if (buildContext == null) throw new ArgumentNullException("buildContext");

            try
            {
                var graphSetup = new ArcGraphSetup
                {
                    MB7hOyWquQ = LayoutHelper.iixpu4rlhr(obj.DisplaySettings.Position, offset),
                    jpZhfQ2Qmu = CellFactory.lJn6fbKF7G(obj.DisplaySettings.Settings, buildContext.Services.YunUSBT4L6,
                        buildContext.Services.Aw6UFXn5rc, buildContext.Services.d9fUihVc9o, buildContext.Services.rGZqbnLGYi),
                };

                var result = new ComponentDescriptor
                {
                    O4rvEbDXft = new ComponentLayout
                    {
                        lKcETwQ1cE = graphSetup,
                    }
                };

                // Unicode takes priority: when it is on, bit 3 is set and the byte exchange flags
                // (bits 2 and 4) are skipped even if the model enables them.
                if (obj.NormalInfo.UseUnicode)
                {
                    BitHelper.SetBitOn(ref result.agEvhIVu2T, 3);
                }
                else
                {
                    if (obj.NormalInfo.UseByteExchange) BitHelper.SetBitOn(ref result.agEvhIVu2T, 2);
                    if (obj.NormalInfo.UseGbByteExchanged) BitHelper.SetBitOn(ref result.agEvhIVu2T, 4);
                }

                if (obj.DynamicGraphInfo.UseDynamicGraph) BitHelper.SetBitOn(ref result.agEvhIVu2T, 31);

                // Only bar codes write the CodeType field at bits 8-11; other code types leave it
                // untouched.
                if (obj.NormalInfo.CodeType == CodeType.BarCode)
                {
                    BitHelper.SetBits(ref result.agEvhIVu2T, 8, 4, 1);
                }

                var style = new ComponentStyle();
                result.bbNvvBJeLr = style;

                // Each mode ORs its own value (16, 32 or 48) into the style flags; auto-reset adds
                // bit 7 only for the pulse modes, so OnChange ignores IsAutoReset.
                switch (obj.NormalInfo.TriggerMode)
                {
                    case TriggerMode.PulseON:
                        style.N9lFYApBHq |= 16u;
                        if (obj.NormalInfo.IsAutoReset) BitHelper.SetBitOn(ref style.N9lFYApBHq, 7);
                        break;
                    case TriggerMode.PulseOFF:
                        style.N9lFYApBHq |= 32u;
                        if (obj.NormalInfo.IsAutoReset) BitHelper.SetBitOn(ref style.N9lFYApBHq, 7);
                        break;
                    case TriggerMode.OnChange:
                        style.N9lFYApBHq |= 48u;
                        break;
                    default:
                        // The catch below turns this into a BuildFailure.
                        throw new InvalidEnumArgumentException();
                }

                style.NL4FStC1OF = BindingFactory.PMelgM4bNH(obj.NormalInfo.TriggerAddress,
                    buildContext.Services.YunUSBT4L6, buildContext.Services.Aw6UFXn5rc,
                    buildContext.Services.d9fUihVc9o, buildContext.Services.rGZqbnLGYi);

                result.rSvvAOcgJQ = BindingFactory.PMelgM4bNH(obj.NormalInfo.Address,
                    buildContext.Services.YunUSBT4L6, buildContext.Services.Aw6UFXn5rc,
                    buildContext.Services.d9fUihVc9o, buildContext.Services.rGZqbnLGYi);
                // The cast expects the main address binding to be an AddressValueItem; any other
                // type throws here and ends in a BuildFailure.
                BitHelper.SetBits(ref ((AddressValueItem)result.rSvvAOcgJQ).XZHGxJj3SM, 12, 4, 0);

                // Uses the same condition as bit 31, so the flag and the graph data are always set
                // together.
                if (obj.DynamicGraphInfo.UseDynamicGraph)
                {
                    graphSetup.ClmhdUGJy1 = DynamicGraphFactory.CUd624wl8E(obj.DynamicGraphInfo,
                        buildContext.Services.YunUSBT4L6, buildContext.Services.Aw6UFXn5rc,
                        buildContext.Services.d9fUihVc9o, buildContext.Services.rGZqbnLGYi);
                }

                return result;
            }
            catch (Exception)
            {
                // Every exception from the try block is replaced by this failure, which records
                // the model's location frame and the NormalInfo entry.
                var err = new BuildFailure();
                err.Laem3IT0ib(obj.GetLocationFrame());
                err.gwxmM4jIwG(QRCodeLocationTable.NormalInfo);
                throw err;
            }

        }
    }

}
