/*
 * Turns a switch model into the TCmpButton record the build emits for it. BuildSwitch does the
 * work, and ApplyScrollingOffset only forwards to it. It sets flag bits, places the rectangle at
 * an offset and maps the keyboard key. It then builds the indicator display from the switch's
 * address, the operation-record data, the operation parameters, the notices, the conditions, the
 * action table and the dynamic graph. BuildRecordOperation writes IsRecordOperation and
 * OperationMsg back onto the model's control settings, and BuildOperParam reads those settings
 * afterwards, so the record step must run first.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Models;
using Csla;
using FenviDor.Models;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Build.ModelExtensions;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Configurations.ExtendedProperty;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl;
using FenviDor.DBModel;
using FenviDor.Build.Adapter;
using FenviDor.GraphicsDesign;
using BuildContexts;
using PlaceholderBinding;
using SwitchChangeBuilders;

namespace FenviDor.Bindings
{
    static class ModelAccessHelper
    {
        /// <summary>
        /// A single static dictionary keyed by Guid, shared by every caller in the process; the
        /// methods below neither read nor write it.
        /// </summary>
        public static Dictionary<System.Guid, GraphicPosition> GraphicPositionCache = new Dictionary<System.Guid, GraphicPosition>();

        /// <summary>
        /// Starts false; nothing in this class changes it.
        /// </summary>
        public static bool IsLoaded = false;

        /// <summary>
        /// The button record of a switch placed at an offset (the recipe group's function buttons).
        /// </summary>
        internal static TCmpButton ApplyScrollingOffset(SwitchModel model, IBuildContext context, System.Windows.Vector scrollingOffset)
        {
            // Passes the offset through unchanged, so any failure surfaces as the LocationFrames
            // exception thrown by BuildSwitch.
            return BuildSwitch(model, context, scrollingOffset);
        }

        internal static void ApplyControlSettingsWithContext(SwitchModel model, TCmpButton button, IBuildContext context)
        {
            var settings = model.ControlSettingsProperty;
            // A KeyId of 0 counts as no key, so _keyId keeps its default even when keyboard use is
            // switched on.
            if (settings.IsUseKeyboard && settings.KeyId != 0)
            {
                button._keyId = SwitchChangeExtensions.ConvertKeyToId(settings, context);
            }
        }

        internal static void ApplyControlSettings(SwitchModel model, TCmpButton button)
        {
            var settings = model.ControlSettingsProperty;
            // The dirty-mark and hide bits are set only for the Condition enable type; with any
            // other type they stay off, whatever the two settings say.
            if (settings.EnableType == ControlSettingsEnableType.Condition)
            {
                if (settings.IsShowDirtyMark)
                {
                    // 256u is bit 8 and 512u is bit 9; OR keeps the other bits, so a zero flag
                    // with both settings on becomes 768.
                    button._flag = button._flag | 256u;
                }
                if (settings.IsHideWhenNotMatch)
                {
                    button._flag = button._flag | 512u;
                }
            }
            if (model.DynamicGraphInfo.UseDynamicGraph)
            {
                // Bit 31 marks a dynamic graph, and BuildSwitch fills _dyna under the same test,
                // so the bit and the data appear together.
                Torvoto.BitHelper.SetBitOn(ref button._flag, 31);
            }
        }

        internal static GraphicPosition BuildGraphicPositionObject(this SwitchModel model, IBuildContext context)
        {
            var position = model.DisplaySettings.Position;
            // Only the limits come from this tag-based object; the position values are copied as
            // they are, with nothing clamped to these limits here.
            IComponentSizeLimt sizeLimit = ComponentSizeLimtFactory.CreateForTag(
                new TagPropertyInfoBuildAdapter(model.NewTag),
                context.Services.LanguageService(),
                context.Services.TextLibraryService());

            GraphicPosition graphicPosition = new GraphicPosition();
            graphicPosition.X = position.X;
            graphicPosition.Y = position.Y;
            graphicPosition.Width = position.Width;
            graphicPosition.Height = position.Height;
            graphicPosition.MinWidth = sizeLimit.MinWidth;
            graphicPosition.MaxWidth = sizeLimit.MaxWidth;
            graphicPosition.MinHeight = sizeLimit.MinHeight;
            graphicPosition.MaxHeight = sizeLimit.MaxHeight;
            return graphicPosition;
        }

        internal static void BuildRecordOperation(this SwitchModel model, IBuildContext context, out bool isRecordChanges, out TObjOffsTab offsetTable)
        {
            // The out values are set before any return, so every early exit reports false and an
            // empty table.
            isRecordChanges = false;
            offsetTable = new TObjOffsTab();

            // With no record map, IsRecordOperation is left as it was instead of being cleared.
            if (context.Services.RecordComponents() == null)
            {
                return;
            }

            var settings = model.ControlSettingsProperty;
            Guid uniqueId = model.UniqueId;
            // The map is keyed by the UniqueId string; a switch with no entry gets
            // IsRecordOperation forced to false.
            if (!context.Services.RecordComponents().ContainsKey(uniqueId.ToString()))
            {
                settings.IsRecordOperation = false;
                return;
            }

            try
            {
                Dictionary<string, List<RecordComponentInfo>> recordComponents = context.Services.RecordComponents();
                List<RecordComponentInfo> records = recordComponents[uniqueId.ToString()];
                // A null list skips everything; an empty list makes records[0] throw, and the
                // catch below logs it.
                if (records != null)
                {
                    // The first entry alone decides Enable, IsRecordChanges, WindowId and
                    // ComponentId for every record in the list.
                    RecordComponentInfo first = records[0];
                    settings.IsRecordOperation = first.Enable;
                    if (settings.IsRecordOperation)
                    {
                        if (first.IsRecordChanges)
                        {
                            isRecordChanges = true;
                        }

                        // A new OperationMsg replaces any earlier one, so only this build's labels
                        // remain.
                        TitleSettingModel operationMsg = new TitleSettingModel();
                        operationMsg.Type = TitleSettingType.Label;
                        operationMsg.TitleSettingContentInfos = new List<TitleSettingContentModel>();
                        settings.OperationMsg = operationMsg;

                        string label = string.Empty;
                        foreach (RecordComponentInfo record in records)
                        {
                            // A null or empty LanguageSN means language 1 and "2" gives 2;
                            // non-numeric text throws, and labels added before it stay in place.
                            int languageSN = record.LanguageSN == null || string.Empty.Equals(record.LanguageSN)
                                ? 1
                                : int.Parse(record.LanguageSN);

                            EvtDatInf eventData;
                            PlaceholderResolver.BuildOperationRecords(isRecordChanges, context, record.Description, first.WindowId, first.ComponentId, languageSN, out eventData, out label);
                            // Event data goes into the table only when it has references, but a
                            // label content entry is added for every record either way.
                            if (eventData._dats.References.Count > 0)
                            {
                                offsetTable.References.Add(eventData);
                            }

                            TitleSettingContentModel content = new TitleSettingContentModel();
                            content.LanguageSN = languageSN;
                            content.LabelContent = label;
                            content.FontInfo = FontModel.Default();
                            settings.OperationMsg.TitleSettingContentInfos.Add(content);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged, not rethrown, so the outs keep their partial state;
                // isRecordChanges may already be true and the table may be partly filled.
                context.Logger().Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Builds the switch's button record, as SwitchChangeExtensions builds a switch change's:
        /// flags, rectangle and key, the indicator/tag/graph display, the operation parameters
        /// (only the widget name; each operation of the action table carries its own names), the
        /// notices and conditions, the action table of SwitchSettings and the dynamic graph. The
        /// indicator's "same as switch address" states read the first bit action's address, else
        /// the first word action's. Any failure is reported at the switch's action settings.
        /// </summary>
        internal static TCmpButton BuildSwitch(SwitchModel model, IBuildContext context, System.Windows.Vector offset)
        {
            try
            {
                var services = context.Services;
                var settings = model.ControlSettingsProperty;
                var button = new TCmpButton();
                // The flag bits are set on the new button before any other field is filled.
                ApplyControlSettings(model, button);

                var position = model.BuildGraphicPositionObject(context);
                button._rt = GraphicsLayout.PositionExtensions.ToRect(position, offset);
                ApplyControlSettingsWithContext(model, button, context);

                // A switch that is off has no action list (and so no switch address).
                var actions = model.SwitchSettings.UseSwitch ? model.SwitchSettings.ActionList : null;
                // Bit actions win. This takes the first BitSwitchActionData's address, or, if
                // there is none or its address is null, the first WordSwitchActionData's. A list
                // of [word A, bit B] yields B's address, and a switch that is off yields null.
                var switchAddress = actions == null ? null : (FenviDor.Hmi.Address.INewAddress)System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<FenviDor.Hmi.Models.Components.Parts.SwitchNew.BitSwitchActions.BitSwitchActionData>(actions))?.Address
                    ?? System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionData>(actions))?.Address;
                // Takes the constrained size of the position, not the raw width and height.
                button._dspPrm = IndicatorBuilder.IndicatorBuildHelpers.BuildDisplayParams(model.NewIndicator, new TagPropertyInfoBuildAdapter(model.NewTag),
                    model.GraphProperty, GraphicsLayout.PositionExtensions.GetConstrainedSize(position), context, switchAddress);

                bool isRecordChanges = false;
                TObjOffsTab offsetTable = new TObjOffsTab();
                // When recording is disabled in the configuration, the outs keep their defaults,
                // so neither the bit-10 nor the bit-9 step below takes effect.
                if (!services.ConfigurationStore().ExtendedPropertyConfig.IsOperationRecordDisable)
                {
                    model.BuildRecordOperation(context, out isRecordChanges, out offsetTable);
                }
                else
                {
                    settings.IsRecordOperation = false;
                }
                // This must follow the record step, because it reads the IsRecordOperation and
                // OperationMsg that step may have just changed.
                button._operPrm = ComputeHelpers.ControlSettingsBuilder.BuildOperParam(settings, context,
                    OperationRecordInfoUtil.GetSwitchInfoWidgeName(model.ComponentId));
                // Slot 0 holds the notice group run before the operation and slot 1 the group run
                // after it.
                button._notify[0] = ComputeHelpers.ControlSettingsBuilder.BuildBeforeOperGroup(settings, context);
                button._notify[1] = ComputeHelpers.ControlSettingsBuilder.BuildAfterOperGroup(settings, context);

                button._enbCtrl = ComputeHelpers.ControlSettingsBuilder.BuildCondCtrl(settings,
                    services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(),
                    services.DeviceTagLibraryService(), services.SessionCache());
                button._dspCtrl = ConditionControls.ConditionControlExtensions.BuildEffectiveCondition(model.DisplaySettings.Settings,
                    services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(),
                    services.DeviceTagLibraryService(), services.SessionCache());
                button._acts = SwitchActionBuilding.SwitchActionBuilder.BuildOperationTable(model.SwitchSettings, context);
                if (model.DynamicGraphInfo.UseDynamicGraph)
                {
                    button._dyna = DynaGraphs.DynaGraphBuilder.BuildDynaGraph(model.DynamicGraphInfo,
                        services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(),
                        services.DeviceTagLibraryService(), services.SessionCache());
                }

                // As in the switch change, protection and the data table go on the operation
                // parameters once they exist.
                if (isRecordChanges)
                {
                    // Bit 10 marks record changes and bit 9 marks an attached data table. Both are
                    // set only after BuildOperParam has created _operPrm, since setting them
                    // earlier would act on the object it replaces.
                    Torvoto.BitHelper.SetBitOn(ref button._operPrm._flag, 10);
                }
                if (offsetTable.References.Count > 0)
                {
                    button._operPrm._datInf = offsetTable;
                    Torvoto.BitHelper.SetBitOn(ref button._operPrm._flag, 9);
                }
                return button;
            }
            catch (Exception)
            {
                // Any exception is replaced by a location pointing at this component and its
                // switch-property tab, and the original exception is not attached.
                throw new LocationState.LocationFrames
                {
                    ComponentLocationFrame = model.GetLocationFrame(),
                    TabItemLocationFrame = SwitchLocationTable.SwitchProperty
                };
            }
        }
    }
}
