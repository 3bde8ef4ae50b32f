/*
 * Fills fields and flag bits of a SegmentTypes.ConfigurationModel from the partial class's shared
 * fields dataSource, description, extendedProperty and contextObject. Each Apply method handles
 * one area (global screen settings, byte order, ports, touch, clock, sound and display) and mostly
 * ORs bits into Flags, DataFormatFlags or ExtendedFlags, so bits already set are kept. Services
 * are reached through contextObject with GetServices and then narrowed by the static accessors at
 * the end of the file. Those accessors take and return object and cast to the concrete type, so a
 * wrong argument type throws InvalidCastException.
 */
namespace Configuration.Sync
{
    using System;
    using App.Serialization.Nested;
    using Torvoto;
    using FenviDor.Hmi.Configurations;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
    using FenviDor.Hmi.Models.Configurations.GlobalConfig;

    internal partial class ConfigSyncer
    {
        /// <summary>
        /// Casts dataSource to GlobalConfigModel, so a different model type throws here. Flag bits
        /// used are bit 0 (conservation), bit 1 (conservation option), bit 2 (screensaver), bit 3
        /// (screensaver image) and bit 4 (screensaver option), plus index 20 through BitHelper.
        /// </summary>
        private void ApplyGlobalConfig(SegmentTypes.ConfigurationModel configuration)
        {
            var model = (GlobalConfigModel)dataSource;
            if (GetIsBacklitTurnDown(dataSource))
            {
                BitHelper.SetBitOn(ref configuration.Flags, 20);
                // The byte cast keeps only the low eight bits, so a level of 300 is stored as 44.
                configuration.BacklitLevel = (byte)GetBacklitTurnDownLevel(dataSource);
                int? backlitTurnDownTime = model.BacklitTurnDownTime;
                // With no value, BacklitTurnDownTime keeps whatever the configuration already
                // held.
                if (backlitTurnDownTime.HasValue)
                {
                    configuration.BacklitTurnDownTime = (byte)backlitTurnDownTime.Value;
                }
            }

            if (GetIsBacklitConservation(dataSource))
            {
                configuration.BacklitConservationTime = ToTimeValue(model.BacklitConservationTime);
                configuration.Flags |= 1u;
                // The option bit is only considered when conservation is on, so it can never be
                // set alone.
                if (GetIsBacklitOption(dataSource))
                {
                    configuration.Flags |= 2u;
                }
            }

            // Returning early skips the window, image and option bits below, so none of bits 2 to
            // 4 is set when the screensaver is off.
            if (!GetIsScreensaverEnabled(dataSource))
            {
                return;
            }

            configuration.ScreensaverTime = ToTimeValue(model.ScreensaverTime);
            configuration.ScreensaverWindowId = ResolveWindowId(GetLayoutSetting(GetServices(contextObject)), GetScreensaverWindow(dataSource));
            configuration.Flags |= 4u;
            if (GetHasScreensaverImage(dataSource))
            {
                configuration.ScreensaverImageId = ToImageId(GetScreensaverImage(dataSource));
                configuration.Flags |= 8u;
            }

            if (GetIsScreensaverOption(dataSource))
            {
                configuration.Flags |= 16u;
            }
        }

        private void ApplyByteOrder(SegmentTypes.ConfigurationModel configuration)
        {
            ByteOrderType byteOrder = GetByteOrder(dataSource);
            // Bit 21 is written explicitly in both cases rather than ORed, so a stale value is
            // overwritten; any other ByteOrderType throws before the word orders are applied.
            if (byteOrder == ByteOrderType.BigEndian)
            {
                BitHelper.SetBit(ref configuration.Flags, 21, 0u);
            }
            else if (byteOrder == ByteOrderType.LittleEndian)
            {
                BitHelper.SetBit(ref configuration.Flags, 21, 1u);
            }
            else
            {
                throw new InvalidOperationException((string)ConcatText("未知的ByteOrder类型:", byteOrder));
            }

            // Word order 0 sets bit 0 of DataFormatFlags; other values leave it as it was.
            if (GetWordOrder(dataSource) == 0)
            {
                configuration.DataFormatFlags |= 1;
            }

            // Double-word order is a two-bit field in bits 4 and 5: 0 gives 48 (both bits), 1
            // gives 32 (bit 5), 2 gives 16 (bit 4), and other values add nothing. Because it ORs,
            // an already set bit 5 plus case 2 yields 48.
            switch (GetDoubleWordOrder(dataSource))
            {
                case 0:
                    configuration.DataFormatFlags |= 48;
                    break;
                case 1:
                    configuration.DataFormatFlags |= 32;
                    break;
                case 2:
                    configuration.DataFormatFlags |= 16;
                    break;
            }

            // Float order uses the same pattern in bits 8 and 9: 0 gives 768, 1 gives 512, 2 gives
            // 256, and other values add nothing.
            switch (GetFloatOrder(dataSource))
            {
                case 0:
                    configuration.DataFormatFlags |= 768;
                    break;
                case 1:
                    configuration.DataFormatFlags |= 512;
                    break;
                case 2:
                    configuration.DataFormatFlags |= 256;
                    break;
            }

            // Index 15 is set on every call that gets past the byte-order check.
            BitHelper.SetBitOn(ref configuration.DataFormatFlags, 15);
        }

        private void ApplyPortSettings(SegmentTypes.ConfigurationModel configuration)
        {
            // Replaces PortSetting outright; the extra port is appended afterwards only when
            // enabled.
            configuration.PortSetting = CreatePortSetting(dataSource, GetPortConfig(dataSource), contextObject);
            if (GetHasExtraPort(dataSource))
            {
                AddPortSetting(configuration, ResolvePort(GetPortRegistry(GetServices(contextObject)), GetExtraPort(dataSource)));
            }
        }

        private void ApplyTpSettings(SegmentTypes.ConfigurationModel configuration)
        {
            // Looks the device up by the name held in description; the touch type decides whether
            // the touch setting is used.
            var device = FindDevice(GetDevices(GetDeviceCatalog(GetServices(contextObject))), GetDeviceName(description));
            // Both conditions must hold; a resistive panel with touch enabled still falls through
            // to the clearing branch.
            if (GetTpType(device) == TPType.Capacitive && GetIsTouchFeatureEnabled(dataSource))
            {
                BitHelper.SetBit(ref configuration.Flags, 31, 1u);
                configuration.TouchSetting = GetTouchSetting(GetLayoutSetting(GetServices(contextObject)));
                return;
            }

            // Bit 31 and TouchSetting are cleared explicitly, so a configuration reused from a
            // capacitive device does not keep its touch data.
            BitHelper.SetBit(ref configuration.Flags, 31, 0u);
            configuration.TouchSetting = 0u;
        }

        private void ApplyClockSource(SegmentTypes.ConfigurationModel configuration)
        {
            ClockSourceType clockSource = GetClockSource(dataSource);
            // Only the PLC source sets bit 8 and a clock address; any other source leaves both
            // untouched.
            if (clockSource == ClockSourceType.Plc)
            {
                configuration.Flags |= 256u;
                configuration.ClockAddress = ResolveAddress(
                    GetClockRegAddress(dataSource),
                    GetBacklitSetting(GetServices(contextObject)),
                    GetDisplayModel(GetServices(contextObject)),
                    GetCommandSetting(GetServices(contextObject)),
                    GetOptionSetting(GetServices(contextObject)));
            }
        }

        /// <summary>
        /// Sets bit 6 for the buzzer, bit 7 for sound and bit 5 for buzz grade, each checked on its
        /// own.
        /// </summary>
        private void ApplyFlags(SegmentTypes.ConfigurationModel configuration)
        {
            if (GetIsBuzzerEnabled(dataSource))
            {
                configuration.BuzzerTime = ConvertToUInt16(GetBuzzerTime(dataSource));
                // The register address is optional; bit 6 is still set when the buzzer is enabled
                // without it.
                if (GetIsBuzzerReg(dataSource))
                {
                    configuration.BuzzerAddress = ResolveAddress(
                        GetBuzzerRegAddress(dataSource),
                        GetBacklitSetting(GetServices(contextObject)),
                        GetDisplayModel(GetServices(contextObject)),
                        GetCommandSetting(GetServices(contextObject)),
                        GetOptionSetting(GetServices(contextObject)));
                }

                configuration.Flags |= 64u;
            }

            if (GetSoundIsEnabled(dataSource))
            {
                if (GetIsSoundReg(dataSource))
                {
                    configuration.SoundAddress = ResolveAddress(
                        GetSoundRegAddress(dataSource),
                        GetBacklitSetting(GetServices(contextObject)),
                        GetDisplayModel(GetServices(contextObject)),
                        GetCommandSetting(GetServices(contextObject)),
                        GetOptionSetting(GetServices(contextObject)));
                }

                configuration.Flags |= 128u;
            }

            if (GetIsBuzzGrade(dataSource))
            {
                configuration.Flags |= 32u;
            }
        }

        private void ApplyDisplayType(SegmentTypes.ConfigurationModel configuration)
        {
            // Rotation is a two-bit field in bits 12 and 13: Rotate90 gives 01, Rotate180 gives 10
            // and Rotate270 gives 11 (12288 = 4096 + 8192). Normal leaves both bits clear.
            switch (GetDisplayType(GetDeviceInfo(description)))
            {
                case DisplayType.Normal:
                    break;
                case DisplayType.Rotate90:
                    configuration.Flags |= 4096u;
                    break;
                case DisplayType.Rotate180:
                    configuration.Flags |= 8192u;
                    break;
                case DisplayType.Rotate270:
                    configuration.Flags |= 12288u;
                    break;
                default:
                    // Throws for an unknown display type, before any later display flag is
                    // touched.
                    throw new InvalidOperationException((string)ConcatText("未知的数据类型：", GetDisplayType(GetDeviceInfo(description))));
            }

            ExtendedPropertyPublicWindowPositionType position = GetPublicWindowPosition(extendedProperty);
            // Automatic sets bit 15, Manual sets nothing, and any other value throws after the
            // rotation bits are already written.
            if (position == ExtendedPropertyPublicWindowPositionType.Automatic)
            {
                configuration.Flags |= 32768u;
            }
            else if (position != ExtendedPropertyPublicWindowPositionType.Manual)
            {
                throw new InvalidOperationException((string)ConcatText("未知的数据类型：", GetPublicWindowPosition(extendedProperty)));
            }

            if (GetIsLineUsed(GetLineStyle(extendedProperty)))
            {
                // Index 6 of ExtendedFlags marks line style use; the style setting is built from
                // the local device's colour bits and high-colour flag.
                BitHelper.SetBitOn(ref configuration.ExtendedFlags, 6);
                // The cast throws if the display model's local device does not implement
                // ILocalDevice.
                var localDevice = (ILocalDevice)GetLocalDevice(GetDisplayModel(GetServices(contextObject)));
                configuration.LineStyleSetting = ForwardCall(GetLineStyle(extendedProperty), GetColorBits(localDevice), GetIsHighColor(localDevice));
            }

            // Vector font, vector graphic and trial map to bits 16, 17 and 18 of Flags
            // respectively.
            if (GetIsVectorFont(extendedProperty))
            {
                configuration.Flags |= 65536u;
            }

            if (GetIsVectorGraphic(extendedProperty))
            {
                configuration.Flags |= 131072u;
            }

            if (IsTrial(extendedProperty))
            {
                configuration.Flags |= 262144u;
            }
        }

        /// <summary>
        /// Entry point for every service lookup above; context must be a BuildContext.
        /// </summary>
        internal static object GetServices(object context)
        {
            return ((BuildContext)context).Services;
        }

        internal static object GetTimeSetting(object services)
        {
            return ((ServiceContainer)services).TimeSetting;
        }

        internal static object GetPortSetting(object holder)
        {
            return ((ConfigHolder)holder).PortSetting;
        }

        internal static object GetPortName(object holder)
        {
            return ((ConfigHolder)holder).PortName;
        }

        internal static object GetDisplayModel(object services)
        {
            return ((ServiceContainer)services).DisplayModel;
        }

        internal static object GetModel(object holder)
        {
            return ((ModelHolder)holder).Model;
        }

        /// <summary>
        /// Parser must implement IStringParser and text must be a string or null.
        /// </summary>
        internal static object ParseValue(object parser, object text)
        {
            return ((Torvoto.Services.IStringParser)parser).Parse((string)text);
        }

        /// <summary>
        /// The format string uses {0} for its single argument.
        /// </summary>
        internal static object FormatText(object format, object argument)
        {
            return string.Format((string)format, argument);
        }

        internal static void LogMessage(object context, object message)
        {
            ((BuildContext)context).Log((string)message);
        }

        internal static object GetLayoutSetting(object services)
        {
            return ((ServiceContainer)services).LayoutSetting;
        }

        /// <summary>
        /// Forwards to the SplashHost method and returns its value unchanged.
        /// </summary>
        internal static uint GetPublicWindowBuildId(object host)
        {
            return ((SplashHost)host).GetPulicWindowBuildId();
        }

        internal static object ParseText(object text)
        {
            // Runs the text through ICSharpCode.Core's StringParser.
            return ICSharpCode.Core.StringParser.Parse((string)text);
        }

        internal static bool IsTrial(object property)
        {
            return ((ExtendedPropertyModel)property).IsTrialFun;
        }

        internal static object GetBacklitSetting(object services)
        {
            return ((ServiceContainer)services).BacklitSetting;
        }

        internal static object GetCommandSetting(object services)
        {
            return ((ServiceContainer)services).CommandSetting;
        }

        internal static object GetOptionSetting(object services)
        {
            return ((ServiceContainer)services).OptionSetting;
        }

        /// <summary>
        /// Passes all six arguments, in order, to CallDispatcher.Default.Invoke and returns its
        /// result.
        /// </summary>
        internal static object InvokeSixArgs(object first, object second, object third, object fourth, object fifth, object sixth)
        {
            return CallDispatcher.Default.Invoke(first, second, third, fourth, fifth, sixth);
        }

        /// <summary>
        /// Adds the record to the configuration through AddRecord; record must be a NestedRecord.
        /// </summary>
        internal static void RegisterListener(object configuration, object record)
        {
            ((SegmentTypes.ConfigurationModel)configuration).AddRecord((NestedRecord)record);
        }
    }
}
