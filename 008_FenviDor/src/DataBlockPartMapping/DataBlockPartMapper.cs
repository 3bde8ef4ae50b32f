/*
 * Turns a data block component model into a DataBlockPartState. CreateBlockPartState fills each
 * field from small internal helpers. These cast the untyped model, its normal, channel and scale
 * sections, the display settings and the context to their concrete types, then pass the work to
 * resolver and calculator classes. BuildPartSettings packs boolean options into bit flags, narrows
 * the position by the scroll bar width and adds output settings only when output is enabled. Any
 * failure while the state is being built is rethrown as a DataBlockPartException tagged with
 * location frames.
 */
using System;
using System.Windows;
using Torvoto;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Locating;

namespace DataBlockPartMapping {
    /// <summary>
    /// Every helper takes object and casts inside, so passing the wrong type shows up only at run
    /// time, as an InvalidCastException at the first cast.
    /// </summary>
    internal static class DataBlockPartMapper {
        /// <summary>
        /// As an extension on object this can be called on any value. The model must be a
        /// DataBlockModel, and on the error path also a ComponentBaseModel. The context must be a
        /// ServiceContext.
        /// </summary>
        public static DataBlockPartState CreateBlockPartState(this object model, object context, Vector bias) {
            try {
                // The initializer runs in the order written, so Settings is built first and a
                // failure there stops the remaining fields. The normal info is fetched again for
                // each field that needs it, and the direction is read twice for the two scaled
                // values.
                return new DataBlockPartState() {
                    Settings = BuildPartSettingsObject(model, context, bias),
                    DirectionFlags = GetDirectionFlags(model),
                    ModeBoxFlags = GetModeBoxFlags(GetModeBoxInfo(GetDataBlockNormalInfo(model))),
                    ModeBoxValue = ResolveModeBoxValue(GetModeBoxInfo(GetDataBlockNormalInfo(model)), context),
                    DirectionValue = ResolveDirectionValue(GetDataBlockNormalInfo(model), context),
                    ChannelValue = ResolveChannelValue(GetDataBlockChannelInfo(model), context),
                    ChannelAlternate = ResolveChannelAlternate(GetDataBlockChannelInfo(model), context),
                    ScaledValue = ComputeScaledValue(GetDataBlockScaleInfo(model), context, GetDirection(GetDataBlockNormalInfo(model))),
                    ScaledAlternate = ComputeScaledAlternate(GetDataBlockScaleInfo(model), context, GetDirection(GetDataBlockNormalInfo(model)))
                };
            } catch (Exception) {
                // Any exception from the block above, including cast failures and the
                // unknown-direction error, is replaced here. The caught exception is not attached
                // to the new one. If the model is not a ComponentBaseModel, the cast inside
                // GetLocationFrame4 throws and that error leaves the catch instead.
                Locating2.DataBlockPartException exception = new Locating2.DataBlockPartException();
                SetLocationFrame(exception, GetLocationFrame4(model));
                // The tab location always points at the DataBlockNormalInfo entry, whichever
                // section actually failed.
                SetTabLocationFrame(exception, DataBlockLocationTable.DataBlockNormalInfo);
                throw exception;
            }
        }

        /// <summary>
        /// Maps the direction to a bit mask. Horizontal gives 3 (bits 0 and 1). Vertical gives 1 |
        /// 12 = 13 (bits 0, 2 and 3), so bit 0 is set in both cases.
        /// </summary>
        private static uint ComputeDirectionFlags(object model) {
            uint flags = 0u;
            DataBlockDirectionType direction = GetDirection(GetDataBlockNormalInfo(model));
            if (direction == DataBlockDirectionType.Horizontal) {
                flags |= 3u;
            } else if (direction == DataBlockDirectionType.Vertical) {
                flags |= 1u;
                flags |= 12u;
            } else {
                // Any other direction value throws, with a message made of a fixed prefix followed
                // by the direction's text. Inside CreateBlockPartState this becomes a
                // DataBlockPartException.
                throw new InvalidOperationException((string)ConcatObjects("方向未定义:", GetDirection(GetDataBlockNormalInfo(model))));
            }
            return flags;
        }

        private static PartSettings BuildPartSettings(this object model, object context, Vector bias) {
            PartSettings settings = new PartSettings();
            object normalInfo = GetDataBlockNormalInfo(model);
            object displaySettings = GetDisplaySettings(model);

            // Option bits in settings.Flags are 4 for scroll bar, 5 for delimit screen and 18 for
            // stop control. Bit 30 is used further down for output.
            if (HasScrollBar(normalInfo)) {
                BitHelper.SetBitOn(ref settings.Flags, 4);
            }
            if (HasDelimitScreen(normalInfo)) {
                BitHelper.SetBitOn(ref settings.Flags, 5);
            }
            if (HasStopControl(normalInfo)) {
                BitHelper.SetBitOn(ref settings.Flags, 18);
            }

            // The bias is applied to the position before the scroll bar adjustment, so the width
            // is narrowed after any offset.
            settings.Position = (ColumnLayoutInfo)ApplyPosition(GetPosition(displaySettings), bias);
            if (HasScrollBar(normalInfo)) {
                // The scroll bar width is taken out of the usable width. For example, a width of
                // 200 with a scroll bar of 16 gives 184. ToShort throws OverflowException for a
                // bar width outside the short range, while the int result of the subtraction is
                // narrowed by a plain cast.
                settings.Position.Width = (short)(settings.Position.Width - ToShort(GetScrollBarWidth(normalInfo)));
            }

            // Stored even when there is no scroll bar. Convert.ToUInt32 throws OverflowException
            // if the width is negative.
            settings.ScrollBarWidth = ToUnsignedInt(GetScrollBarWidth(normalInfo));
            // A plain cast, unlike the Convert call above, so in the default unchecked context a
            // negative count wraps to a large value instead of throwing.
            settings.SamplesCount = (uint)GetSamplesCount(normalInfo);
            settings.ScaleSettings = ResolveNormalValue(GetDataBlockScaleInfo(model), context);
            settings.CountValue = ResolveCountValue(normalInfo, context);
            settings.MaskValue = ResolveMaskValue(normalInfo, context);

            // The services are read once and shared by the display-setting builder and the
            // output-address builder below.
            object services = GetServices(context);
            settings.ServiceResult = BuildServiceResult(GetDisplaySettingInfo(displaySettings), GetQptItem(services), GetPDLItem(services), GetUwyItem(services), GetEqAgItem(services));
            settings.DirectionSetting = ResolveDirectionSetting(normalInfo, context);

            // Without output, bit 30 and the Output field are left as PartSettings initialises
            // them.
            if (!UsesOutput(displaySettings)) {
                return settings;
            }

            // Bit 30 marks that Output is filled in. Output.Flags then uses bit 0 for position and
            // bit 1 for size.
            BitHelper.SetBitOn(ref settings.Flags, 30);
            settings.Output = new OutputSettings();
            if (HasOutputPosition(displaySettings)) {
                BitHelper.SetBitOn(ref settings.Output.Flags, 0);
            }
            if (HasOutputSize(displaySettings)) {
                BitHelper.SetBitOn(ref settings.Output.Flags, 1);
            }
            // Resolved with the same four service items as ServiceResult.
            settings.Output.Address = BuildOutputResult(GetOutputAddress(displaySettings), GetQptItem(services), GetPDLItem(services), GetUwyItem(services), GetEqAgItem(services));
            return settings;
        }

        /// <summary>
        /// Returns the settings typed as object; CreateBlockPartState assigns the result to
        /// Settings.
        /// </summary>
        internal static object BuildPartSettingsObject(object model, object context, Vector bias) {
            return BuildPartSettings(model, context, bias);
        }

        internal static uint GetDirectionFlags(object model) {
            return ComputeDirectionFlags(model);
        }

        internal static object GetDataBlockNormalInfo(object model) {
            return ((DataBlockModel)model).DataBlockNormalInfo;
        }

        internal static object GetModeBoxInfo(object normalInfo) {
            return ((DataBlockNormalModel)normalInfo).ModeBoxInfo;
        }

        internal static uint GetModeBoxFlags(object modeBoxInfo) {
            return ModeBoxHelper.GetModeBoxFlags(modeBoxInfo);
        }

        internal static object ResolveModeBoxValue(object modeBoxInfo, object context) {
            return ModeBoxHelper.ResolveModeBox(modeBoxInfo, context);
        }

        internal static object ResolveDirectionValue(object normalInfo, object context) {
            return ValueResolver.ResolveDirection(normalInfo, context);
        }

        internal static object GetDataBlockChannelInfo(object model) {
            return ((DataBlockModel)model).DataBlockChannelInfo;
        }

        internal static object ResolveChannelValue(object channelInfo, object context) {
            return ChannelResolver.ResolveChannel(channelInfo, context);
        }

        internal static object ResolveChannelAlternate(object channelInfo, object context) {
            return ChannelResolver.ResolveChannelAlternate(channelInfo, context);
        }

        internal static object GetDataBlockScaleInfo(object model) {
            return ((DataBlockModel)model).DataBlockScaleInfo;
        }

        internal static DataBlockDirectionType GetDirection(object normalInfo) {
            return ((DataBlockNormalModel)normalInfo).Direction;
        }

        internal static object ComputeScaledValue(object scaleInfo, object context, DataBlockDirectionType direction) {
            return ScaleCalculator.ComputeScaled(scaleInfo, context, direction);
        }

        internal static object ComputeScaledAlternate(object scaleInfo, object context, DataBlockDirectionType direction) {
            return ScaleCalculator.ComputeScaledAlternate(scaleInfo, context, direction);
        }

        internal static object GetLocationFrame4(object model) {
            return ((ComponentBaseModel)model).GetLocationFrame();
        }

        internal static void SetLocationFrame(object exception, object locationFrame) {
            ((Locating2.DataBlockPartException)exception).SetLocationFrame((ComponentLocationFrame)locationFrame);
        }

        internal static void SetTabLocationFrame(object exception, object tabLocationFrame) {
            ((Locating2.DataBlockPartException)exception).SetTabLocationFrame((TabItemLocationFrame)tabLocationFrame);
        }

        /// <summary>
        /// Uses string.Concat(object, object), which treats a null argument as empty and otherwise
        /// uses ToString.
        /// </summary>
        internal static object ConcatObjects(object first, object second) {
            return string.Concat(first, second);
        }

        internal static bool HasScrollBar(object normalInfo) {
            return ((DataBlockNormalModel)normalInfo).IsScrollBar;
        }

        internal static bool HasDelimitScreen(object normalInfo) {
            return ((DataBlockNormalModel)normalInfo).IsDelimitScreen;
        }

        internal static bool HasStopControl(object normalInfo) {
            return ((DataBlockNormalModel)normalInfo).IsStopControl;
        }

        internal static object GetDisplaySettings(object model) {
            return ((DataBlockModel)model).DisplaySettings;
        }

        internal static object GetPosition(object displaySettings) {
            return ((DisplaySettingsWithConditionModel)displaySettings).Position;
        }

        internal static object ApplyPosition(object position, Vector bias) {
            return LocationCalculator.ApplyPosition(position, bias);
        }

        internal static int GetScrollBarWidth(object normalInfo) {
            return ((DataBlockNormalModel)normalInfo).ScrollBarWidth;
        }

        /// <summary>
        /// Convert.ToInt16 throws OverflowException for values outside -32768 to 32767.
        /// </summary>
        internal static short ToShort(int value) {
            return Convert.ToInt16(value);
        }

        /// <summary>
        /// Convert.ToUInt32 throws OverflowException for negative values.
        /// </summary>
        internal static uint ToUnsignedInt(int value) {
            return Convert.ToUInt32(value);
        }

        internal static int GetSamplesCount(object normalInfo) {
            return ((DataBlockNormalModel)normalInfo).SamplesCount;
        }

        internal static object ResolveNormalValue(object scaleInfo, object context) {
            return ScaleCalculator.ResolveNormal(scaleInfo, context);
        }

        internal static object ResolveCountValue(object normalInfo, object context) {
            return ValueResolver.ResolveCount(normalInfo, context);
        }

        internal static object ResolveMaskValue(object normalInfo, object context) {
            return ValueResolver.ResolveMask(normalInfo, context);
        }

        internal static object GetDisplaySettingInfo(object displaySettings) {
            return ((DisplaySettingsWithConditionModel)displaySettings).DisplaySettingInfo;
        }

        /// <summary>
        /// The context must be a ServiceContext, and its Services must be a
        /// ConfigModels.ServiceContainer for the four item getters below.
        /// </summary>
        internal static object GetServices(object context) {
            return ((ServiceContext)context).Services;
        }

        internal static object GetQptItem(object services) {
            return ((ConfigModels.ServiceContainer)services).QptItem;
        }

        internal static object GetPDLItem(object services) {
            return ((ConfigModels.ServiceContainer)services).PdlItem;
        }

        internal static object GetUwyItem(object services) {
            return ((ConfigModels.ServiceContainer)services).UwyItem;
        }

        internal static object GetEqAgItem(object services) {
            return ((ConfigModels.ServiceContainer)services).EqAgItem;
        }

        internal static object BuildServiceResult(object displaySettingInfo, object qptItem, object pdlItem, object uwyItem, object eqAgItem) {
            return CsvExporter.Build(displaySettingInfo, qptItem, pdlItem, uwyItem, eqAgItem);
        }

        internal static object ResolveDirectionSetting(object normalInfo, object context) {
            return ValueResolver.ResolveDirectionSetting(normalInfo, context);
        }

        internal static bool UsesOutput(object displaySettings) {
            return ((DisplaySettingsWithConditionModel)displaySettings).UseOutput;
        }

        internal static bool HasOutputPosition(object displaySettings) {
            return ((DisplaySettingsWithConditionModel)displaySettings).OutputPosition;
        }

        internal static bool HasOutputSize(object displaySettings) {
            return ((DisplaySettingsWithConditionModel)displaySettings).OutputSize;
        }

        internal static object GetOutputAddress(object displaySettings) {
            return ((DisplaySettingsWithConditionModel)displaySettings).OutputAddress;
        }

        internal static object BuildOutputResult(object outputAddress, object qptItem, object pdlItem, object uwyItem, object eqAgItem) {
            return AddressResolver.Resolve(outputAddress, qptItem, pdlItem, uwyItem, eqAgItem);
        }
    }
}
