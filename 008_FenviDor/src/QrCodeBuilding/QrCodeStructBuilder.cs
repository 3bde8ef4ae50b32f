/*
 * Turns a QR code component model into the TCmpQr build structure, with the bounds shifted by the
 * given offset. The one extension method gets its services from the build context and fills the
 * display bounds and the effective display condition. It packs the encoding options, the code type
 * and whether a dynamic graph is used into _qrFlg. It then builds the trigger condition and the
 * read address, and attaches dynamic graph data only when it is enabled. Any exception raised
 * while building is rethrown as a LocationFrames exception that points at the component and its
 * NormalInfo tab.
 */
namespace QrCodeBuilding
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    using AddressCompiler;
    using BuildContexts;
    using ConditionControls;
    using DynaGraphs;
    using GraphicsLayout;
    using LocationState;

    using Torvoto.Annotations;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models.Components.Parts.QRCodePart;

    using CodeType = FenviDor.Hmi.Components.Parts.QRCodePart.CodeType;
    using TriggerMode = FenviDor.Hmi.Components.Parts.TimerPart.TriggerMode;

    internal static class QrCodeStructBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public static TCmpQr ToBuildStruct(
                [NotNull] this QRCodeModel obj, [NotNull] IBuildContext buildContext, System.Windows.Vector offset)
        {
            // These checks sit outside the try, so a null argument reaches the caller as
            // ArgumentNullException rather than as LocationFrames.
            if (obj == null) throw new ArgumentNullException("obj");
            if (buildContext == null) throw new ArgumentNullException("buildContext");

            try
            {
                // The same five services are passed to every condition, address and dynamic graph
                // builder below.
                var services = buildContext.Services;
                var dataPool = services.RegisterTableService();
                var project = services.HmiProjectService();
                var addressLabels = services.AddressLabelService();
                var tagLibrary = services.DeviceTagLibraryService();
                var sessionCache = services.SessionCache();

                var tmp = new TCmpQr
                {
                    _graph =
                        new TCloseGraph
                        {
                            _graph =
                                new TCmpGraph
                                {
                                    _rt = PositionExtensions.GetBoundsOffset(obj.DisplaySettings.Position, offset),
                                    _dsp = ConditionControlExtensions.BuildEffectiveCondition(obj.DisplaySettings.Settings, dataPool, project, addressLabels, tagLibrary, sessionCache)
                                }
                        }
                };

                var normalInfo = obj.NormalInfo;

                // Unicode takes precedence: when it is on, only bit 3 is set and both
                // byte-exchange options (bits 2 and 4) are ignored even if they are set in the
                // model.
                if (normalInfo.UseUnicode)
                {
                    Torvoto.BitHelper.SetBitOn(ref tmp._qrFlg, 3);
                }
                else
                {
                    if (normalInfo.UseByteExchange)
                    {
                        Torvoto.BitHelper.SetBitOn(ref tmp._qrFlg, 2);
                    }

                    if (normalInfo.UseGbByteExchanged)
                    {
                        Torvoto.BitHelper.SetBitOn(ref tmp._qrFlg, 4);
                    }
                }

                // Bit 31 and the _dyna assignment further down depend on the same UseDynamicGraph
                // flag, so the flag bit is set exactly when dynamic graph data is attached.
                if (obj.DynamicGraphInfo.UseDynamicGraph)
                {
                    Torvoto.BitHelper.SetBitOn(ref tmp._qrFlg, 31);
                }

                // Only BarCode writes the code-type field (4 bits from bit 8, value 1); any other
                // code type leaves it at 0.
                if (normalInfo.CodeType == CodeType.BarCode)
                {
                    Torvoto.BitHelper.SetBits(ref tmp._qrFlg, 8, 4, 1);
                }

                // The switch below ORs the edge-mode bits into this new trigger's flag, so the
                // trigger has to exist first.
                tmp._trig = new CondTrig();

                // The edge mode goes in bits 4-5 of the trigger flag: 16 is OffToOn (1), 32 OnToOff
                // (2), 48 OnOff (3). Auto reset (bit 7) is only honoured for OffToOn and OnToOff;
                // OnOff never sets it.
                switch (normalInfo.TriggerMode)
                {
                    case TriggerMode.OffToOn:
                        tmp._trig._flag |= 16u;
                        if (normalInfo.IsAutoReset)
                        {
                            Torvoto.BitHelper.SetBitOn(ref tmp._trig._flag, 7);
                        }
                        break;

                    case TriggerMode.OnToOff:
                        tmp._trig._flag |= 32u;
                        if (normalInfo.IsAutoReset)
                        {
                            Torvoto.BitHelper.SetBitOn(ref tmp._trig._flag, 7);
                        }
                        break;

                    case TriggerMode.OnOff:
                        tmp._trig._flag |= 48u;
                        break;

                    // A TriggerMode value outside the three handled cases throws here, and the
                    // catch below turns it into LocationFrames like any other failure.
                    default:
                        throw new InvalidEnumArgumentException();
                }

                // The trigger address is compiled with the same services as the read address and
                // stored in the trigger's _x field.
                tmp._trig._x = RegisterCompiler.BuildAddressValue(normalInfo.TriggerAddress, dataPool, project, addressLabels, tagLibrary, sessionCache);

                tmp._read = RegisterCompiler.BuildAddressValue(normalInfo.Address, dataPool, project, addressLabels, tagLibrary, sessionCache);
                // This clears the 4-bit field at bits 12 to 15 of the compiled read flag, whatever
                // BuildAddressValue wrote there. For example, a flag of 0x3456 becomes 0x0456,
                // with the lower bits kept.
                Torvoto.BitHelper.SetBits(ref tmp._read._flag, 12, 4, 0);

                if (obj.DynamicGraphInfo.UseDynamicGraph)
                {
                    // Without a dynamic graph, _dyna is left as the TCmpGraph initializer produced
                    // it.
                    tmp._graph._graph._dyna = DynaGraphBuilder.BuildDynaGraph(obj.DynamicGraphInfo, dataPool, project, addressLabels, tagLibrary, sessionCache);
                }

                return tmp;
            }
            catch (Exception)
            {
                // Every failure inside the try is reported through the component's location frame,
                // with the NormalInfo tab as the tab to point at.
                throw new LocationFrames
                {
                    ComponentLocationFrame = obj.GetLocationFrame(),
                    TabItemLocationFrame = QRCodeLocationTable.NormalInfo
                };
            }
        }
    }
}
