/*
 * Converts a configured disk-curve component into the render structure used at build time. To
 * checks its arguments, reads the NormalInfo settings and fills time-length, start-position and
 * navigation-register fields. It hands the scale, display, sampling and Y-axis parts to the
 * private Create* helpers, which each start from a new object and fill only the parts whose
 * options are on. Every register address goes through the same AddressRegisterBuilder call with
 * the four fields taken from the build context's service host. Any exception inside To's try block
 * is rethrown as a location error that points at the component.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using FenviDor.Locating;

namespace DiskCurveBuilding
{
    internal static class DiskCurveViewBuilder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FOFI3wvLdgVDlv5tnmt.DiskCurveRenderData To([Torvoto.Annotations.NotNullAttribute] this FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveModel obj, [Torvoto.Annotations.NotNullAttribute] ServiceHost.BuildContext buildContext, System.Windows.Vector offset)
        {
            // The two null checks sit outside the try block, so an ArgumentNullException reaches
            // the caller as it is and is not turned into the location error below.
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            try
            {
                // The casts of NormalInfo and of the build context's Services are inside the try,
                // so a model or service host of another type ends up in the catch.
                DiskCurveNormalModel normal = (DiskCurveNormalModel)obj.NormalInfo;
                AddressBook.ServiceHost services = GetServices(buildContext);
                FOFI3wvLdgVDlv5tnmt.DiskCurveRenderData data = new FOFI3wvLdgVDlv5tnmt.DiskCurveRenderData
                {
                    ojejqFue9F = CreateDataRender(obj, buildContext, offset),
                    iUbjLIGtqD = normal.Scale
                };
                // The time length is either a register address or a constant. With IsTimeVar
                // false, Convert.ToUInt32 throws for a negative or too-large TimeLength, and the
                // catch turns that into the location error.
                if (normal.IsTimeVar)
                {
                    data.W4HjZwN8Hh = RegisterAddressing.AddressRegisterBuilder.K4TXjJEU0a(normal.TimeLengthAddress, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);
                }
                else
                {
                    data.W4HjZwN8Hh = ArrayHelpers.ArrayUtility.M00AQjkTP8(Convert.ToUInt32(normal.TimeLength));
                }

                // There is no constant branch here and no flag bit. When the start position is
                // fixed, it is carried by the start flags that CreateDataRender works out.
                if (normal.IsStartPositionVar)
                {
                    data.oL9j1C88nY = RegisterAddressing.AddressRegisterBuilder.K4TXjJEU0a(normal.StarPositionAddress, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);
                }

                // Bits 8, 9 and 10 of hT7j8Xw0Ao each go with one address field: browser, previous
                // and next. A field is filled only when its bit is set, so a reader can check the
                // bit before using the address.
                if (normal.UseBrowserReg)
                {
                    Torvoto.BitHelper.SetBitOn(ref data.hT7j8Xw0Ao, 8);
                    data.yvwj9nMQ5g = RegisterAddressing.AddressRegisterBuilder.K4TXjJEU0a(normal.BrowserAddress, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);
                }

                if (normal.UsePreReg)
                {
                    Torvoto.BitHelper.SetBitOn(ref data.hT7j8Xw0Ao, 9);
                    data.qICjrn81ST = RegisterAddressing.AddressRegisterBuilder.K4TXjJEU0a(normal.PreAddress, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);
                }

                if (normal.UseNexReg)
                {
                    Torvoto.BitHelper.SetBitOn(ref data.hT7j8Xw0Ao, 10);
                    data.m5YjKTtRJs = RegisterAddressing.AddressRegisterBuilder.K4TXjJEU0a(normal.NexAddress, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);
                }
                return data;
            }
            catch (System.Exception)
            {
                // Every failure in the try block is reported the same way. The new error carries
                // the model's location frame and the NormalInfo tab entry, so it points at this
                // component's normal settings page even when the cause was in the scale or
                // sampling data.
                LocationState.PMmsCmoGLZeGIPdf4G8 error = new LocationState.PMmsCmoGLZeGIPdf4G8();
                error.SetComponentFrame(obj.GetLocationFrame());
                error.SetTabItemFrame(FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveLocationTable.NormalInfo);
                throw error;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static WT3H5GeLVuYcukoEttL.DiskCurveScaleRender CreateDataRender(DiskCurveModel model, ServiceHost.BuildContext buildContext, System.Windows.Vector offset)
        {
            // A sampling channel without a SampleId gives back this empty render. All of its
            // display, flag, scale and font parts are then left as the constructor made them.
            WT3H5GeLVuYcukoEttL.DiskCurveScaleRender render = new WT3H5GeLVuYcukoEttL.DiskCurveScaleRender();
            SamplingChannelData channel = (SamplingChannelData)model.SamplingChannel;
            System.Nullable<System.Guid> channelId = channel.SampleId;
            if (!channelId.HasValue)
            {
                return render;
            }
            System.Guid guid = channelId.Value;
            DiskCurveNormalModel normal = (DiskCurveNormalModel)model.NormalInfo;
            AddressBook.ServiceHost services = GetServices(buildContext);

            SetStartPositionFlags(ref render.zh5x4s6YZQ, normal);
            render.IbBx61tpvh = CreateDisplaySettings(model, buildContext, offset);
            // The start flags come from StartPositionType alone, so this assignment replaces the
            // whole word. For example, CurentTime gives 3 | 12 = 15, MidTime2 gives 5, CurentTime2
            // gives 10 and MidTime gives 0. Bits 5 and 6 are set further down, after this line;
            // setting them earlier would lose them.
            render.zh5x4s6YZQ = GetStartFlags(normal);
            // The build id and the channel scale are both looked up with the same channel Guid.
            // The service field is cast to BuildIdProvider, so another service type throws inside
            // To's try.
            render.bAbxIPFYKE = ((Xs1E5a2fr4xgL4jCHgD.BuildIdProvider)services.YnWVbyPZlB).GetBuildId(guid);
            render.am3xFa1ldr = VkhXEkKyUxh82whPmil.ScaleRenderer.iQK88swDiQ(channel, buildContext, guid, true);

            // The same DiskCurveScaleInfo model feeds the sampling part and the Y-scale part. The
            // Y scale also gets the start position type, which chooses its alignment flags.
            DiskCurveScaleModel scaleModel = (DiskCurveScaleModel)model.DiskCurveScaleInfo;
            render.jtCxUg2b3p = CreateSamplingPart(normal, scaleModel, buildContext);
            render.p8fxYwvj6t = CreateYScalePart(scaleModel, buildContext, normal.StartPositionType);

            // Live mode sets bit 5 and fills the live font settings. These combine the font
            // attributes, the time/date display options with their formats and separator, and a
            // default position flags value.
            if (scaleModel.IsLive)
            {
                Torvoto.BitHelper.SetBitOn(ref render.zh5x4s6YZQ, 5);
                render.cx0x3ftZFa = new dfdZkbEIW20nGPO0kO0.LiveFontSettings
                {
                    XEuwAdksR8 = FontRecords.rF8mamyinXpuIseVqfU.BuildFontAttributes(scaleModel.LiveFontInfo, buildContext),
                    VOpwgSlhY0 = POPMlN3Ob5QKx6gEPkU.QvERuR3B6tPncAE330l.fp31hqQgo6(scaleModel.LiveShowTime, scaleModel.LiveTimeFormat, scaleModel.LiveShowDate, scaleModel.LiveDateFormat, scaleModel.LiveDateSeparator),
                    QNJwNGm8Es = KR87dRxh0hZS62LajqI.PositionFlags.V06ep9Pswm()
                };
            }

            // A time origin register sets bit 6 and the G98x2NPhj1 address together. Without
            // UseTimeOrigin the address stays at its default.
            if (normal.UseTimeOrigin)
            {
                Torvoto.BitHelper.SetBitOn(ref render.zh5x4s6YZQ, 6);
                render.G98x2NPhj1 = RegisterAddressing.AddressRegisterBuilder.K4TXjJEU0a(normal.TimeOriginAddress, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);
            }
            return render;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static uint GetStartFlags(DiskCurveNormalModel normal)
        {
            // Each case ORs a low pair and a high pair into the word. CurentTime sets both low
            // bits and both high bits (3 | 12 = 15). MidTime2 sets 1 | 4 = 5, CurentTime2 sets 2 |
            // 8 = 10, and MidTime and any unlisted value leave 0.
            uint flags = 0u;
            switch (normal.StartPositionType)
            {
                case DiskCurveStartPositionType.MidTime:
                    flags |= 0u;
                    break;
                case DiskCurveStartPositionType.CurentTime:
                    flags |= 3u;
                    flags |= 12u;
                    break;
                case DiskCurveStartPositionType.MidTime2:
                    flags |= 1u;
                    flags |= 4u;
                    break;
                case DiskCurveStartPositionType.CurentTime2:
                    flags |= 2u;
                    flags |= 8u;
                    break;
            }
            return flags;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static i7Ujnox17qU3EiJugwb.SamplingPartData CreateSamplingPart(DiskCurveNormalModel normal, DiskCurveScaleModel scaleModel, ServiceHost.BuildContext buildContext)
        {
            i7Ujnox17qU3EiJugwb.SamplingPartData part = new i7Ujnox17qU3EiJugwb.SamplingPartData();
            // With the time scale off, the part keeps its defaults: no flag bit 1, no label record
            // and no date/time style.
            if (!scaleModel.UseTimeScale)
            {
                return part;
            }
            // Bit 1 of CZqeWRZZR5 marks that the label record and the date/time style below are
            // filled.
            part.CZqeWRZZR5 |= 1u;
            part.X5beXeuvK7 = CreateScaleLabelsPart(normal, scaleModel, buildContext);
            part.igDeTGjCGk = CreateTimeLabelInfo(scaleModel);
            return part;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Bm8kHaxyPIDjQddGswR.DateTimeStyle CreateTimeLabelInfo(DiskCurveScaleModel scaleModel)
        {
            // The time format and the date format are ORed into one ntPeyum0Tn word, and the
            // separator goes in its own field. UseFormats false returns the default style with
            // neither set.
            Bm8kHaxyPIDjQddGswR.DateTimeStyle style = new Bm8kHaxyPIDjQddGswR.DateTimeStyle();
            if (!scaleModel.UseFormats)
            {
                return style;
            }
            // The time format values fill the upper bits: MinuteSecond 48, MinuteSecond24Hour 16,
            // HourSecond 32. A format not listed adds nothing.
            if (scaleModel.UseTimeFormat)
            {
                switch (scaleModel.TimeFormat)
                {
                    case FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat.MinuteSecond:
                        style.ntPeyum0Tn |= 48u;
                        break;
                    case FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat.MinuteSecond24Hour:
                        style.ntPeyum0Tn |= 16u;
                        break;
                    case FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat.HourSecond:
                        style.ntPeyum0Tn |= 32u;
                        break;
                }
            }
            // With no date format the method returns here, so the separator and the bits 12 and 13
            // below are never set, even if a time format was applied.
            if (!scaleModel.UseDateFormat)
            {
                return style;
            }
            char separator = '\0';
            // Date formats take values 1 to 7 in the low bits. For example, MinuteSecond (48) with
            // DayMonthYear (3) gives 48 | 3 = 51 before bits 12 and 13 are added.
            switch (scaleModel.DateFormatType)
            {
                case FenviDor.Hmi.Configurations.DateFormatType.YearMonth:
                    style.ntPeyum0Tn |= 5u;
                    break;
                case FenviDor.Hmi.Configurations.DateFormatType.MonthDay:
                    style.ntPeyum0Tn |= 4u;
                    break;
                case FenviDor.Hmi.Configurations.DateFormatType.Day:
                    style.ntPeyum0Tn |= 6u;
                    break;
                case FenviDor.Hmi.Configurations.DateFormatType.YearMonthDay简写:
                    style.ntPeyum0Tn |= 1u;
                    break;
                case FenviDor.Hmi.Configurations.DateFormatType.MonthDayYear:
                    style.ntPeyum0Tn |= 2u;
                    break;
                case FenviDor.Hmi.Configurations.DateFormatType.DayMonthYear:
                    style.ntPeyum0Tn |= 3u;
                    break;
                case FenviDor.Hmi.Configurations.DateFormatType.YearMonthDay:
                    style.ntPeyum0Tn |= 7u;
                    break;
            }
            // Bits 12 and 13 are set only when both a date and a time format are in use, marking
            // the combined label.
            if (scaleModel.UseTimeFormat)
            {
                Torvoto.BitHelper.SetBitOn(ref style.ntPeyum0Tn, 12);
                Torvoto.BitHelper.SetBitOn(ref style.ntPeyum0Tn, 13);
            }
            // A separator type other than Slash, Dash or Dot leaves the '\0' from above in
            // HBle0rDbUm.
            switch (scaleModel.DateSeparator)
            {
                case FenviDor.Hmi.Configurations.DateSeparatorType.Slash:
                    separator = '/';
                    break;
                case FenviDor.Hmi.Configurations.DateSeparatorType.Dash:
                    separator = '-';
                    break;
                case FenviDor.Hmi.Configurations.DateSeparatorType.Dot:
                    separator = '.';
                    break;
            }
            style.HBle0rDbUm = separator;
            return style;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetStartPositionFlags(ref uint flags, DiskCurveNormalModel normal)
        {
            // A register-driven start position returns before touching the flags, so the caller's
            // word is left unchanged. Otherwise the case values match the high pair that
            // GetStartFlags uses, without the low pair.
            if (normal.IsStartPositionVar)
            {
                return;
            }
            switch (normal.StartPositionType)
            {
                case DiskCurveStartPositionType.MidTime:
                    flags |= 0u;
                    break;
                case DiskCurveStartPositionType.CurentTime:
                    flags |= 12u;
                    break;
                case DiskCurveStartPositionType.MidTime2:
                    flags |= 4u;
                    break;
                case DiskCurveStartPositionType.CurentTime2:
                    flags |= 8u;
                    break;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static ControlModels.ControlStateData CreateDisplaySettings(DiskCurveModel model, ServiceHost.BuildContext buildContext, System.Windows.Vector offset)
        {
            ControlModels.ControlStateData state = new ControlModels.ControlStateData();
            DiskCurveNormalModel normal = (DiskCurveNormalModel)model.NormalInfo;
            AddressBook.ServiceHost services = GetServices(buildContext);
            FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel displaySettings = (FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)model.DisplaySettings;

            // The bit 262144 is set on every control state built here, whatever the model's
            // options.
            state.sCccxokpH6 |= 262144u;
            // The configured position is combined with the offset passed down from To, so the same
            // model can be placed at different positions.
            state.UJ8cbvTDFN = PositionHelpers.PositionHelper.AjRoh8J47Q(displaySettings.Position, offset);
            state.BLTc7r9HQH = CreateColorPart((DiskCurveScaleModel)model.DiskCurveScaleInfo, buildContext);
            state.QBfc5gKfRA = CreateCursorPart(normal, buildContext);
            state.pHjcsK6QDW = CreateFlagsPart(normal, buildContext);
            // The same Settings object is passed to the condition builder here and is cast to
            // DisplaySettingsWithoutPositionData below. It must be that type, or the cast throws
            // inside To's try.
            state.cXcctm8KCm = ConditionControls.SFedcnyD7OvfALWElou.BuildIfEffective(displaySettings.Settings, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);
            // The pause address is built every time, with no enabling flag, unlike the other
            // register fields of this state.
            state.zlWcMEqqhg = RegisterAddressing.AddressRegisterBuilder.K4TXjJEU0a(normal.PauseAddress, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);

            SamplingChannelData channel = (SamplingChannelData)model.SamplingChannel;
            // The hidden-channel register is built with xFxXprIeSp rather than K4TXjJEU0a. Its
            // address in GVCc6XDH4w is matched by the 1048576 bit.
            if (channel.UseHiddenReg)
            {
                state.sCccxokpH6 |= 1048576u;
                state.GVCc6XDH4w = RegisterAddressing.AddressRegisterBuilder.xFxXprIeSp(channel.ChannelHiddenAddress, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);
            }

            // The CSV export settings sit two casts deep, under the history query model. Export
            // adds SetBitOn index 19 to the same flag word.
            FenviDor.Hmi.Models.Components.Parts.ExportCSV.ExportCSVModel exportCsv = (FenviDor.Hmi.Models.Components.Parts.ExportCSV.ExportCSVModel)((FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery.HistoryDataQueryModel)model.HistoryDataQueryInfo).ExportCSVInfo;
            if (exportCsv.IsExportCSV)
            {
                Torvoto.BitHelper.SetBitOn(ref state.sCccxokpH6, 19);
                state.opOc4eLqJZ = PITmxZyOqjinaV7lXDH.IQXduUyBfZ7pMjY7KUP.PLih7O6S1L(exportCsv, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);
            }

            FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData settings = (FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)displaySettings.Settings;
            // Output data is built only when the settings allow output, the output object is not
            // null and its UseOutput is on. Any of these missing leaves index 30 unset and
            // lgAcUpe00q at its default.
            if (settings.CanOutputSettings && settings.OutputSettings != null)
            {
                FenviDor.Hmi.Models.Components.Common.OutputSettings.OutputSettingsData outputSettings = (FenviDor.Hmi.Models.Components.Common.OutputSettings.OutputSettingsData)settings.OutputSettings;
                if (outputSettings.UseOutput)
                {
                    Torvoto.BitHelper.SetBitOn(ref state.sCccxokpH6, 30);
                    state.lgAcUpe00q = OutputHelpers.OutputSettingsMapper.c3Vqc6b6Ug(outputSettings, buildContext);
                }
            }
            return state;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static uZDmhGWJk2CAAoEKqjG.FlagsData CreateFlagsPart(DiskCurveNormalModel normal, ServiceHost.BuildContext buildContext)
        {
            uZDmhGWJk2CAAoEKqjG.FlagsData flags = new uZDmhGWJk2CAAoEKqjG.FlagsData();
            // The two zoom options are separate bits that can be combined: touch zoom 1, register
            // zoom 2, both 3. The register address is filled only when bit 2 is set.
            if (normal.IsTwoTouchZoom)
            {
                flags.KbDlc9oo8H |= 1u;
            }
            if (normal.IsRegisterControlZoom)
            {
                AddressBook.ServiceHost services = GetServices(buildContext);
                flags.KbDlc9oo8H |= 2u;
                flags.feEljSt70Z = RegisterAddressing.AddressRegisterBuilder.K4TXjJEU0a(normal.RegisterControlZoom, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);
            }
            return flags;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static PairNodes.PairNodeWriter CreateColorPart(DiskCurveScaleModel scaleModel, ServiceHost.BuildContext buildContext)
        {
            // Version bit 1 marks the background pair and bit 2 the scale-area pair, so both
            // colors give 3. Each pair holds the same converted color twice, using the local
            // device's color depth and reverse-color setting.
            PairNodes.PairNodeWriter colors = new PairNodes.PairNodeWriter();
            FenviDor.Hmi.Device.ILocalDevice localDevice = GetLocalDevice(buildContext);
            if (scaleModel.IsBackgroundColor)
            {
                colors.Version |= 1u;
                colors.FirstChild = new BO4KWHv4wYnp9PFXu3p.ColorPair
                {
                    L2AC4inOfC = 1u,
                    jPyCFGVjh0 = Torvoto.Presentation.ColorHelper.ToColor((string)scaleModel.BackgroundColor, localDevice.ColorBits, localDevice.ReverseColor),
                    kjOCIDpe1D = Torvoto.Presentation.ColorHelper.ToColor((string)scaleModel.BackgroundColor, localDevice.ColorBits, localDevice.ReverseColor)
                };
            }
            if (scaleModel.IsScaleAeraColor)
            {
                colors.Version |= 2u;
                colors.SecondChild = new BO4KWHv4wYnp9PFXu3p.ColorPair
                {
                    L2AC4inOfC = 1u,
                    jPyCFGVjh0 = Torvoto.Presentation.ColorHelper.ToColor((string)scaleModel.ScaleAeraColor, localDevice.ColorBits, localDevice.ReverseColor),
                    kjOCIDpe1D = Torvoto.Presentation.ColorHelper.ToColor((string)scaleModel.ScaleAeraColor, localDevice.ColorBits, localDevice.ReverseColor)
                };
            }
            return colors;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Q1rJYMxGat2UkefrVho.CursorData CreateCursorPart(DiskCurveNormalModel normal, ServiceHost.BuildContext buildContext)
        {
            Q1rJYMxGat2UkefrVho.CursorData cursor = new Q1rJYMxGat2UkefrVho.CursorData();
            // The local device is read before the IsUseCursor check, so a failing device lookup
            // throws even when the cursor is off.
            FenviDor.Hmi.Device.ILocalDevice localDevice = GetLocalDevice(buildContext);
            if (!normal.IsUseCursor)
            {
                return cursor;
            }
            AddressBook.ServiceHost services = GetServices(buildContext);
            // With the cursor on, the visibility and data-area registers are always built. The
            // cursor style fixes both width values to 1 and uses the configured color.
            cursor.duJlyjwNFO = RegisterAddressing.AddressRegisterBuilder.K4TXjJEU0a(normal.CursorVisibility, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);
            cursor.ySal0Aki2J = RegisterAddressing.AddressRegisterBuilder.K4TXjJEU0a(normal.CursorDataArea, services.tJmVfJSUj3, services.QRMVL2VQX4, services.BCDVkhEevj, services.ACgV6aZrKC);
            cursor.nHIlJdoFgg = new B80P1ExcrQ9iLEq8igU.AlarmStyle
            {
                hACe1FXH7L = Torvoto.Presentation.ColorHelper.ToColor((string)normal.CursorColor, localDevice.ColorBits, localDevice.ReverseColor),
                Nh1eL0feM3 = 1,
                b0beZjIGm4 = 1
            };
            return cursor;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static nUdm8LcZSdi7rCB02DP.YScaleData CreateYScalePart(DiskCurveScaleModel scaleModel, ServiceHost.BuildContext buildContext, DiskCurveStartPositionType startPositionType)
        {
            nUdm8LcZSdi7rCB02DP.YScaleData yScale = new nUdm8LcZSdi7rCB02DP.YScaleData();
            // Without IsScaleY the Y scale stays empty. With it, Auto value type sets Dt7RuJrUH9
            // to 2; other value types leave it at its default, and the scale options are built
            // either way.
            if (scaleModel.IsScaleY)
            {
                if (scaleModel.YScaleValueType == FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartYScaleValueType.Auto)
                {
                    yScale.Dt7RuJrUH9 = 2u;
                }
                yScale.G15RVYMkGx = CreateScaleOptions(scaleModel, buildContext, startPositionType);
            }
            return yScale;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static iwGSYldIadPMfq9adit.ValueRecord CreateScaleLabelsPart(DiskCurveNormalModel normal, DiskCurveScaleModel scaleModel, ServiceHost.BuildContext buildContext)
        {
            iwGSYldIadPMfq9adit.ValueRecord record = new iwGSYldIadPMfq9adit.ValueRecord();
            FenviDor.Hmi.Device.ILocalDevice localDevice = GetLocalDevice(buildContext);
            // The header always has bit 0 and SetBitOn index 5, plus the 768 and 2048 masks.
            // IsUseFlagX adds only index 3.
            Torvoto.BitHelper.SetBitOn(ref record.HeaderFlags, 0);
            if (scaleModel.IsUseFlagX)
            {
                Torvoto.BitHelper.SetBitOn(ref record.HeaderFlags, 3);
            }
            Torvoto.BitHelper.SetBitOn(ref record.HeaderFlags, 5);
            record.HeaderFlags |= 768u;
            record.HeaderFlags |= 2048u;
            record.RootValue = new B80P1ExcrQ9iLEq8igU.AlarmStyle();
            // The sub-scale count is used only for a fixed time length above 24. A register-driven
            // or shorter time length leaves NameLength as the new record holds it.
            if (!normal.IsTimeVar && normal.TimeLength > 24)
            {
                record.NameLength = (uint)scaleModel.SubScaleBitsectionX;
            }
            record.ExtraOffset = (uint)scaleModel.TimeMainScale;
            record.BlockSize = 1u;
            // StartOffset is the width of the widest time or date label from GetTimeLabelWidth.
            // That call can throw for an unknown format, and To's catch reports the error.
            record.StartOffset = GetTimeLabelWidth(scaleModel);
            record.LeftValue = FontRecords.rF8mamyinXpuIseVqfU.BuildFontAttributes(scaleModel.FontInfoTime, buildContext);

            B80P1ExcrQ9iLEq8igU.AlarmStyle timeStyle = new B80P1ExcrQ9iLEq8igU.AlarmStyle();
            // This method is called only from CreateSamplingPart after UseTimeScale has been
            // checked, so on that path the time color is always applied. The second child style
            // stays at its default.
            if (scaleModel.UseTimeScale)
            {
                timeStyle.hACe1FXH7L = Torvoto.Presentation.ColorHelper.ToColor((string)scaleModel.ScaleTimeColor, localDevice.ColorBits, localDevice.ReverseColor);
                timeStyle.Nh1eL0feM3 = 1;
                timeStyle.b0beZjIGm4 = 1;
            }
            record.ChildValues[0] = timeStyle;
            record.ChildValues[1] = new B80P1ExcrQ9iLEq8igU.AlarmStyle();
            return record;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static uint GetTimeLabelWidth(DiskCurveScaleModel scaleModel)
        {
            // The two widths start at 0 so that a disabled time or date format adds nothing to the
            // maximum taken at the end.
            uint timeWidth = 0u;
            uint dateWidth = 0u;
            if (!scaleModel.UseFormats)
            {
                return 0u;
            }
            if (scaleModel.UseTimeFormat)
            {
                // Unlike CreateTimeLabelInfo, which skips unknown formats, this switch throws
                // InvalidOperationException with the enum value in the message for any format not
                // listed.
                switch (scaleModel.TimeFormat)
                {
                    case FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat.MinuteSecond:
                        timeWidth = 12u;
                        break;
                    case FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat.MinuteSecond24Hour:
                        timeWidth = 8u;
                        break;
                    case FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat.HourSecond:
                        timeWidth = 5u;
                        break;
                    default:
                        throw new System.InvalidOperationException("未知时间类型" + scaleModel.TimeFormat.ToString());
                }
            }
            if (scaleModel.UseDateFormat)
            {
                // Formats with the same width share a case: YearMonth and MonthDay 5, Day 2, the
                // three eight-wide forms 8, YearMonthDay 10.
                switch (scaleModel.DateFormatType)
                {
                    case FenviDor.Hmi.Configurations.DateFormatType.YearMonth:
                    case FenviDor.Hmi.Configurations.DateFormatType.MonthDay:
                        dateWidth = 5u;
                        break;
                    case FenviDor.Hmi.Configurations.DateFormatType.Day:
                        dateWidth = 2u;
                        break;
                    case FenviDor.Hmi.Configurations.DateFormatType.YearMonthDay简写:
                    case FenviDor.Hmi.Configurations.DateFormatType.MonthDayYear:
                    case FenviDor.Hmi.Configurations.DateFormatType.DayMonthYear:
                        dateWidth = 8u;
                        break;
                    case FenviDor.Hmi.Configurations.DateFormatType.YearMonthDay:
                        dateWidth = 10u;
                        break;
                    default:
                        throw new System.InvalidOperationException("未知时间类型" + scaleModel.DateFormatType.ToString());
                }
            }
            // The larger of the two widths wins. MinuteSecond (12) with YearMonthDay (10) gives
            // 12, HourSecond (5) with Day (2) gives 5, and UseFormats false returned 0 earlier.
            if (timeWidth > dateWidth)
            {
                return timeWidth;
            }
            return dateWidth;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static iwGSYldIadPMfq9adit.ValueRecord CreateScaleOptions(DiskCurveScaleModel scaleModel, ServiceHost.BuildContext buildContext, DiskCurveStartPositionType startPositionType)
        {
            iwGSYldIadPMfq9adit.ValueRecord record = new iwGSYldIadPMfq9adit.ValueRecord();
            FenviDor.Hmi.Device.ILocalDevice localDevice = GetLocalDevice(buildContext);
            // Bits 0 and 1 are always on; sub-scale adds 4 and flags add 8. A grid adds both 32
            // and 16384, and its color is also used by the two child styles below.
            Torvoto.BitHelper.SetBitOn(ref record.HeaderFlags, 0);
            Torvoto.BitHelper.SetBitOn(ref record.HeaderFlags, 1);
            if (scaleModel.IsUseSubScaleY)
            {
                record.HeaderFlags |= 4u;
            }
            if (scaleModel.IsUseFlagY)
            {
                record.HeaderFlags |= 8u;
            }
            if (scaleModel.IsYShowGrid)
            {
                record.HeaderFlags |= 32u;
                record.HeaderFlags |= 16384u;
            }
            // The start position type sets the scale's alignment: MidTime forms add 2048,
            // CurentTime forms add 256. Any other value adds neither.
            switch (startPositionType)
            {
                case DiskCurveStartPositionType.MidTime:
                case DiskCurveStartPositionType.MidTime2:
                    record.HeaderFlags |= 2048u;
                    break;
                case DiskCurveStartPositionType.CurentTime:
                case DiskCurveStartPositionType.CurentTime2:
                    record.HeaderFlags |= 256u;
                    break;
            }
            record.RootValue = new B80P1ExcrQ9iLEq8igU.AlarmStyle
            {
                Nh1eL0feM3 = 1,
                b0beZjIGm4 = 1
            };
            record.NameLength = (uint)scaleModel.MainScaleBisectionY;
            // Sub-scale count and the integer/decimal digit counts are written only when their
            // options are on. Otherwise they are 0, so a reader sees explicit zeros and not stale
            // model values.
            record.BlockSize = (uint)(scaleModel.IsUseSubScaleY ? scaleModel.SubScaleBitsectionY : 0);
            record.StartOffset = (uint)(scaleModel.IsUseFlagY ? scaleModel.Interge : 0);
            record.EndOffset = (uint)(scaleModel.IsUseFlagY ? scaleModel.Decimal : 0);
            // Without Y labels the font slot gets an empty ComponentItem rather than attributes
            // built from FontInfoY.
            if (scaleModel.IsUseFlagY)
            {
                record.LeftValue = FontRecords.rF8mamyinXpuIseVqfU.BuildFontAttributes(scaleModel.FontInfoY, buildContext);
            }
            else
            {
                record.LeftValue = new kXn7GPxZJFP1EEBkmG6.ComponentItem();
            }

            B80P1ExcrQ9iLEq8igU.AlarmStyle gridStyle = new B80P1ExcrQ9iLEq8igU.AlarmStyle();
            if (scaleModel.IsYShowGrid)
            {
                gridStyle.hACe1FXH7L = Torvoto.Presentation.ColorHelper.ToColor((string)scaleModel.YGridColor, localDevice.ColorBits, localDevice.ReverseColor);
                gridStyle.Nh1eL0feM3 = 1;
                gridStyle.b0beZjIGm4 = 1;
            }
            record.ChildValues[0] = gridStyle;

            // Both grid styles use YGridColor and differ only in Nh1eL0feM3 (1 for the first, 3
            // for this one). Without a grid, both stay default objects.
            B80P1ExcrQ9iLEq8igU.AlarmStyle gridLineStyle = new B80P1ExcrQ9iLEq8igU.AlarmStyle();
            if (scaleModel.IsYShowGrid)
            {
                gridLineStyle.hACe1FXH7L = Torvoto.Presentation.ColorHelper.ToColor((string)scaleModel.YGridColor, localDevice.ColorBits, localDevice.ReverseColor);
                gridLineStyle.Nh1eL0feM3 = 3;
                gridLineStyle.b0beZjIGm4 = 1;
            }
            record.ChildValues[1] = gridLineStyle;
            return record;
        }

        private static AddressBook.ServiceHost GetServices(ServiceHost.BuildContext buildContext)
        {
            // Every helper calls this cast again rather than sharing one result. A Services object
            // of another type throws InvalidCastException.
            return (AddressBook.ServiceHost)buildContext.Services;
        }

        private static FenviDor.Hmi.Device.ILocalDevice GetLocalDevice(ServiceHost.BuildContext buildContext)
        {
            // The device comes from the service host's QRMVL2VQX4 field, cast to
            // IReadonlyDeviceService. Its ColorBits and ReverseColor control every color
            // conversion in this class.
            return (FenviDor.Hmi.Device.ILocalDevice)((FenviDor.Hmi.Device.IReadonlyDeviceService)GetServices(buildContext).QRMVL2VQX4).GetLocalDevice();
        }
    }
}
