/*
 * Converts a PDF component model into a runtime PdfPart by copying its options into flag bits, a
 * position, border colors and resolved addresses. The one extension method takes the model, a
 * build context whose services supply the local device, data type, model wrapper, address label
 * service and address type, plus a vector offset. Every address-bearing option goes through the
 * same resolver with the same four service objects, and the optional dynamic graph is built by a
 * separate builder. Exceptions raised inside the build are rethrown as a location error that
 * points at the component.
 */
namespace PdfPartFactory {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;

    using Torvoto.Annotations;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Components.Parts.PDF;
    using FenviDor.Locating;

using VZcIDjx15Gfhyk52Xjw;

using KdTOp0ktqoJBOeTGBTf;
using FkJ0SnjPI0CugnSfAP;
using LuEqZmTJuCAQf8k1fnn;
using JEYFgNxWVoJVhf150AP;
using yK84r6trdkv2UhIDFxM;
using C41XwCuLJA76uRjKJaL;
using eRGxJRtATmmfj1AXYBX;
using iuq96vdvkn6l6EDQBtn;
using KtyUkamwBYCdD969tEn;
using XII6wPvEjGwFk5TtV0r;
using DynamicGraphBuilding;

    



    internal static class PdfPartBuilder {
        /// <summary>
        /// Returns a new part on success; a null model or context fails fast, and any other build
        /// failure surfaces as a ComponentLocationError.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [NotNull]
        public static PdfPart CreatePdfPart([NotNull] this PDFModel obj, [NotNull] Options.BuildContext buildContext, Vector offset) {
            // These checks sit outside the try block, so null arguments reach the caller as
            // ArgumentNullException rather than being turned into a location error.
            if ((object)obj == null)
                throw new ArgumentNullException("obj");
            if ((object)buildContext == null)
                throw new ArgumentNullException("buildContext");

            var part = new PdfPart();

            try {
                // The same services member, kMe2rQavWU, is cast both to IReadonlyDeviceService for
                // the local device and to ModelWrapper, so it must support both types or the cast
                // throws.
                BuildServices services = (BuildServices)buildContext.Services;
                ILocalDevice localDevice = (ILocalDevice)((IReadonlyDeviceService)services.kMe2rQavWU).GetLocalDevice();
                DataType2 dataType = (DataType2)services.Vf62tl3mVZ;
                ModelWrapper modelWrapper = (ModelWrapper)services.kMe2rQavWU;
                IReadonlyAddressLabelService addressLabelService = (IReadonlyAddressLabelService)services.kYj2sWSZXH;
                AddressType2 addressType = (AddressType2)services.XRE20Y47gP;

                // Only the 图元矢量库文件 document type writes the SetBits field at bit 0; other types
                // leave those bits at the part's initial value.
                if (((PDFModel)obj).NormalInfo.DocumentType == FenviDor.Hmi.Components.Parts.PDF.DocumentType.图元矢量库文件) {
                    Torvoto.BitHelper.SetBits(ref part.LPIPYu3J4b, 0, 3, 1);
                }

                // Scroll bar and sliding screen are independent flags, bits 4 and 5 of the same
                // word.
                if (((PDFModel)obj).NormalInfo.UseScrollBar) {
                    Torvoto.BitHelper.SetBitOn(ref part.LPIPYu3J4b, 4);
                }
                if (((PDFModel)obj).NormalInfo.UseSlidingScreen) {
                    Torvoto.BitHelper.SetBitOn(ref part.LPIPYu3J4b, 5);
                }

                part.AQgP7mBLCR = ArcPositionService.HreXknoqH3(((DisplaySettingsWithConditionModel)((PDFModel)obj).DisplaySettings).Position, offset);

                // Both color fields come from the one BackgroundColor string, converted using the
                // device's color bit depth and reverse-color setting.
                part.pYPPMxJv86 = new BorderColors() {
                    fY7CO7bM5v = 1u,
                    llbCaHq7ZL = Torvoto.Presentation.ColorHelper.ToColor((string)((PDFModel)obj).NormalInfo.BackgroundColor, localDevice.ColorBits, localDevice.ReverseColor),
                    I4tCgiKwcC = Torvoto.Presentation.ColorHelper.ToColor((string)((PDFModel)obj).NormalInfo.BackgroundColor, localDevice.ColorBits, localDevice.ReverseColor),
                };

                // When page control is off, both page address fields keep their default values.
                if (((PDFModel)obj).NormalInfo.UsePageControl) {
                    part.euVPlpciJo = AddressResolver.LfE6xn7xnZ(((PDFModel)obj).NormalInfo.CurrentPageAddress, dataType, modelWrapper, addressLabelService, addressType);
                    part.qxgPHQtbAx = AddressResolver.LfE6xn7xnZ(((PDFModel)obj).NormalInfo.TotalPageAddress, dataType, modelWrapper, addressLabelService, addressType);
                }
                if (((PDFModel)obj).NormalInfo.UseAdapterControl) {
                    part.uYYPAbQJph = AddressResolver.LfE6xn7xnZ(((PDFModel)obj).NormalInfo.AdapterControlAddress, dataType, modelWrapper, addressLabelService, addressType);
                }
                if (((PDFModel)obj).NormalInfo.UseTouchControl) {
                    // Touch and zoom use a separate flag word in the extras object: bit 0 for
                    // touch, bit 1 for zoom.
                    Torvoto.BitHelper.SetBitOn(ref ((PartExtras)part.C7rPIUn0RY).tgqTLQmIu3, 0);
                }
                if (((PDFModel)obj).NormalInfo.UseZoom) {
                    // The zoom bit and the zoom control address are always set together.
                    Torvoto.BitHelper.SetBitOn(ref ((PartExtras)part.C7rPIUn0RY).tgqTLQmIu3, 1);
                    ((PartExtras)part.C7rPIUn0RY).JYqTtCZPnq = AddressResolver.LfE6xn7xnZ(((PDFModel)obj).NormalInfo.ZoomControlAddress, dataType, modelWrapper, addressLabelService, addressType);
                }

                part.WSmPF2g85R = ImageResolver.OHQKxkYfZw(((DisplaySettingsWithConditionModel)((PDFModel)obj).DisplaySettings).Settings, dataType, modelWrapper, addressLabelService, addressType);

                if (((DynamicGraphModel)((PDFModel)obj).DynamicGraphInfo).UseDynamicGraph) {
                    // Bit 31 of the main flag word marks that the graph field below is filled in.
                    Torvoto.BitHelper.SetBitOn(ref part.LPIPYu3J4b, 31);
                    part.omuPoSPrif = DynamicGraphBuilder.BuildDynamicGraph(((PDFModel)obj).DynamicGraphInfo, dataType, modelWrapper, addressLabelService, addressType);
                }

                return part;
            } catch (Exception) {
                // The error carries the component's location frame and the PDF NormalInfo tab
                // frame so the failure can be traced to the component and its settings tab.
                var error = new ComponentLocationError();
                error.FnrDhQkygh((ComponentLocationFrame)((ComponentBaseModel)obj).GetLocationFrame());
                error.gDODEDOSRJ((TabItemLocationFrame)FenviDor.Hmi.Models.Components.Parts.PDF.PDFLocationTable.NormalInfo);
                throw error;
            }
        }
    }
}
