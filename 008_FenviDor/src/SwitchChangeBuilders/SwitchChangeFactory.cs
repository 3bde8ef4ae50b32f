/*
 * Turns a switch-change component model into the runtime structures for a bit switch or a word
 * switch, using the build context's services for addresses, tags and settings. CreateBitSwitch and
 * CreateWordSwitch share one path: CreateButton fills the common button record, then a
 * type-specific flag word and the read and write variables are added. That button record holds the
 * rectangle, key, display parameters, operation record, and the enable, display, dynamic-graph and
 * communication conditions. The helpers cast their object arguments to SwitchChangeModel and
 * BuildContext, so other types fail with a cast exception, and
 * SwitchChangeNormalInfo.SwitchChangeType picks the bit or word sub-model at each step. Failures
 * inside the two public creators are rethrown as a LocatedBuildException pointing at the
 * component.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Size = System.Windows.Size;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.ModelExtensions;
using FenviDor.GraphicsDesign;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Utility;
using AnimationScrollMapping;
using BuildContexts;
using ConditionControlBuild;
using ControlSettingMapping;
using DeviceHosting;
using DynamicGraphBuild;
using RectHelpers;
using SwitchChangeBuilder;
using SwitchChangeRendering;
using SwitchShadowBuilding;
using VariableFactories;

namespace SwitchChangeBuilders
{
    /// <summary>
    /// Holds no state of its own; CreateButton and ApplyOperationRecord do write to the model's
    /// control settings while building.
    /// </summary>
    internal static class SwitchChangeFactory
    {
        /// <summary>
        /// Builds a word switch, with the offset shifting the button rectangle. Any exception from
        /// the steps below is replaced by a located build exception, so callers get the component's
        /// frame and the normal-info tab instead of the inner error.
        /// </summary>
        public static TCmpWordSw CreateWordSwitch(this object component, object context, Vector offset)
        {
            try
            {
                PerfLog.EndPerfLog("字切换");
                //字切換

                var _ = new TCmpWordSw();

                // CreateButton picks word display parameters here only because the normal info
                // says the type is not Bit.
                _._button = CreateButton(component, context, offset);

                // Returns 0 when the model is not set to Word, so a bit-typed model passed here
                // gets no word flags rather than an error.
                _._swFlg = GetWordSwitchFlags(component);

                // The read and write variables follow the model's switch type, not the method
                // called. When the read and write addresses are not marked different, both come
                // from the read address.
                _._read = GetReadVar(component, context);
                _._write = GetWriteVar(component, context);

                PerfLog.EndPerfLog("字切换");

                return _;
            }
            catch (Exception)
            {
                // The location frame and tab tie the error to the component's normal-info settings
                // page.
                var ex = new LocatedBuildException();
                ex.SetLocationFrame(((ComponentBaseModel)component).GetLocationFrame());
                ex.SetTabItemLocation(SwitchChangeLocationTable.SwitchChangeNormalInfo);
                throw ex;
            }
        }

        /// <summary>
        /// Packs the word-switch options into one flag word: 0x1000 for no cycling, 0x10000 for
        /// PropertyMax (SetValue adds nothing), and 0x100000 for read-only or 0x200000 for
        /// read-write. Example: no cycling, PropertyMax and read-write give 0x1000 | 0x10000 |
        /// 0x200000 = 0x211000. Any other word type or action type throws.
        /// </summary>
        private static uint GetWordSwitchFlags(object component)
        {
            var model = (SwitchChangeModel)component;
            var ret = 0u;

            if (model.SwitchChangeNormalInfo.SwitchChangeType != SwitchChangeType.Word)
                return ret;

            if (model.SwitchChangeWordInfo.IsNoCircle) //非巡回
                ret |= 0x1000u;

            // SetValue ORs in zero, so it leaves these bits at their default; the branch exists
            // only so that unknown values reach the throw.
            if (model.SwitchChangeWordInfo.SwitchWordType == SwitchWordType.SetValue)
                ret |= 0x0u;
            else if (model.SwitchChangeWordInfo.SwitchWordType == SwitchWordType.PropertyMax)
                ret |= 0x10000u;
            else
                throw new InvalidOperationException("开关类型异常:" + model.SwitchChangeWordInfo.SwitchWordType);

            if (model.SwitchChangeWordInfo.ActionType == ActionType.ReadOnly)
                ret |= 0x100000u;
            else if (model.SwitchChangeWordInfo.ActionType == ActionType.ReadWrite)
                ret |= 0x200000u;
            else
                throw new InvalidOperationException("动作类型异常:" + model.SwitchChangeWordInfo.ActionType);

            return ret;
        }

        /// <summary>
        /// Builds the display parameter block for a word switch. The graphic id is resolved from
        /// the size of the display settings position, together with the HMI settings service.
        /// </summary>
        private static DspPrm BuildWordDisplayParams(object component, object context, Size size)
        {
            var model = (SwitchChangeModel)component;
            var wordInfo = model.SwitchChangeWordInfo;
            var services = GetServices(context);
            var prm = new DspPrm();

            // Uses the same fixed bit-field setup as the bit display parameters, before the option
            // bits below are ORed in.
            BitHelper.SetBits(ref prm._flag, 0, 3, 3);

            // Exactly one of 0x100 (stop processing) or 0x200 (show the current value) is set; any
            // other illegal-input value aborts the build.
            switch (wordInfo.SwitchChangeIllegalInputType)
            {
                case SwitchChangeIllegalInputType.Stop: //停止继续处理
                    prm._flag |= 0x100u;
                    break;
                case SwitchChangeIllegalInputType.DisplayCurrent: //显示当前值
                    prm._flag |= 0x200u;
                    break;
                default:
                    throw new InvalidOperationException("非法输入类型异常:" + wordInfo.SwitchChangeIllegalInputType);
            }

            // 0x800 marks error notice and goes together with the error variable built further
            // down.
            if (wordInfo.IsErrorNotice)
                prm._flag |= 0x800u;

            if (wordInfo.GraphicsAnimation.IsUsedAnimation)
                BitHelper.SetBitOn(ref prm._flag, 12);

            var displaySettings = (DisplaySettingsWithConditionModel)model.DisplaySettings;
            prm._gId = SwitchShadowExtensions.ResolveBuildId(model.GraphProperty, GraphicsPositionExtensions.GetSize((IReadonlyGraphicPosition)displaySettings.Position), services.GetHmiSettingsService());

            // State items come from the word info, the read word address's data type and the graph
            // property.
            prm._state = (StateItmOffsTab)SwitchChangeConverter.BuildStateItems(wordInfo, ((AddressModel)model.SwitchChangeNormalInfo.ReadWordAddress).DataType, model.GraphProperty, context);

            // An error variable is built only when error notice is on and the texts do not come
            // from the switch word file; otherwise _error stays null.
            prm._error = wordInfo.IsErrorNotice && wordInfo.SwitchChangeTextSourceUsingType != SwitchChangeTextSourceUsingType.SwitchChangeWordFile ? BuildVar(wordInfo.ErrorAddress, context) : null;
            // Scroll info is built from the animation settings whether or not animation is turned
            // on.
            prm._scroll = (ScrollInf)AnimationScrollBuilder.CreateScrollInfo(wordInfo.GraphicsAnimation);

            return prm;
        }

        /// <summary>
        /// Bit counterpart of CreateWordSwitch, with the same steps and the same located-error
        /// rethrow.
        /// </summary>
        public static TCmpBitSw CreateBitSwitch(this object component, object context, Vector offset)
        {
            try
            {
                PerfLog.EndPerfLog("位切换");
                //ビット切換

                var _ = new TCmpBitSw();

                _._button = CreateButton(component, context, offset);

                // Returns 0 for a model that is not Bit-typed.
                _._swFlg = GetBitSwitchFlags(component);

                _._read = GetReadVar(component, context);
                _._write = GetWriteVar(component, context);

                PerfLog.EndPerfLog("位切换");

                return _;
            }
            catch (Exception)
            {
                var ex = new LocatedBuildException();
                ex.SetLocationFrame(((ComponentBaseModel)component).GetLocationFrame());
                ex.SetTabItemLocation(SwitchChangeLocationTable.SwitchChangeNormalInfo);
                throw ex;
            }
        }

        /// <summary>
        /// Packs the bit-switch options. The switch function uses the 0x30000 bits (UsingOnOffLamp
        /// 0x0, LocalLampAndSwitch 0x10000, Switch 0x20000, Lamp 0x30000), and the action adds
        /// 0x100000 for read-only or 0x200000 for read-write. Example: Lamp with read-only gives
        /// 0x30000 | 0x100000 = 0x130000. Unknown values throw.
        /// </summary>
        private static uint GetBitSwitchFlags(object component)
        {
            var model = (SwitchChangeModel)component;
            var ret = 0u;

            if (model.SwitchChangeNormalInfo.SwitchChangeType != SwitchChangeType.Bit)
                return ret;

            switch (model.SwitchChangeBitInfo.SwitchType) //切換機能
            {
                case SwitchType.UsingOnOffLamp: //ON/OFFランプを使用する
                    ret |= 0x0u;
                    break;
                case SwitchType.LocalLampAndSwitch: //ON/OFFランプとスイッチで局部変更
                    ret |= 0x10000u;
                    break;
                case SwitchType.Switch: //スイッチ機能のみを使用する
                    ret |= 0x20000u;
                    break;
                case SwitchType.Lamp: //ランプ機能のみを使用する
                    ret |= 0x30000u;
                    break;
                default:
                    throw new InvalidOperationException("切换功能异常:" + model.SwitchChangeWordInfo.SwitchWordType);
            }

            if (model.SwitchChangeBitInfo.ActionType == ActionType.ReadOnly)
                ret |= 0x100000u;
            else if (model.SwitchChangeBitInfo.ActionType == ActionType.ReadWrite)
                ret |= 0x200000u;
            else
                throw new InvalidOperationException("动作类型异常:" + model.SwitchChangeWordInfo.ActionType);

            return ret;
        }

        /// <summary>
        /// Builds the bit display parameters. Unlike the word version it sets no illegal-input or
        /// error bits, and it resolves the graphic id from the constrained size passed in.
        /// </summary>
        private static DspPrm BuildBitDisplayParams(object component, object context, Size size)
        {
            var model = (SwitchChangeModel)component;
            var bitInfo = model.SwitchChangeBitInfo;
            var prm = new DspPrm();

            BitHelper.SetBits(ref prm._flag, 0, 3, 3);

            // 0x1000 marks an animated graphic.
            if (bitInfo.GraphicsAnimation.IsUsedAnimation)
                prm._flag |= 0x1000u;

            prm._gId = SwitchShadowExtensions.ResolveBuildId(model.GraphProperty, size, GetServices(context).GetHmiSettingsService());

            // Bit state items take the data type of the read bit address.
            prm._state = SwitchChangeBuilder2.BuildStateItems(bitInfo, model.GraphProperty, context, ((AddressModel)model.SwitchChangeNormalInfo.ReadBitAddress).DataType);

            prm._scroll = (ScrollInf)AnimationScrollBuilder.CreateScrollInfo(bitInfo.GraphicsAnimation);

            return prm;
        }

        /// <summary>
        /// Chooses the write address: the separate write address when
        /// IsReadAndWriteAddressDifferent is set, otherwise the read address of the same switch
        /// type. Unknown switch types throw.
        /// </summary>
        private static Var GetWriteVar(object component, object context)
        {
            var normalInfo = ((SwitchChangeModel)component).SwitchChangeNormalInfo;

            switch (normalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    if (normalInfo.IsReadAndWriteAddressDifferent)
                        return BuildVar(normalInfo.WriteBitAddress, context);
                    return BuildVar(normalInfo.ReadBitAddress, context);
                case SwitchChangeType.Word:
                    if (normalInfo.IsReadAndWriteAddressDifferent)
                        return BuildVar(normalInfo.WriteWordAddress, context);
                    return BuildVar(normalInfo.ReadWordAddress, context);
                default:
                    throw new InvalidOperationException("操作类型异常:" + normalInfo.SwitchChangeType);
            }
        }

        /// <summary>
        /// The read variable is built from the read address that matches the switch type; unknown
        /// types throw.
        /// </summary>
        private static Var GetReadVar(object component, object context)
        {
            var normalInfo = ((SwitchChangeModel)component).SwitchChangeNormalInfo;

            switch (normalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    return BuildVar(normalInfo.ReadBitAddress, context);
                case SwitchChangeType.Word:
                    return BuildVar(normalInfo.ReadWordAddress, context);
                default:
                    throw new InvalidOperationException("操作类型异常:" + normalInfo.SwitchChangeType);
            }
        }

        /// <summary>
        /// Converts an address model into a runtime Var through the register address builder. It
        /// supplies the temp store, project builder, address labels, compare conditions and tag
        /// library updater from the context, the same six services that feed the condition builders
        /// in CreateButton.
        /// </summary>
        private static Var BuildVar(object address, object context)
        {
            var services = GetServices(context);
            return (Var)RegisterAddressBuilder.BuildVar(address, services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(), services.GetCompareCondition(), services.GetTagLibraryUpdater());
        }

        /// <summary>
        /// Throws InvalidCastException if the context is not a BuildContext or if its Services is
        /// not a StudioServiceContainer.
        /// </summary>
        private static StudioServiceContainer GetServices(object context)
            => (StudioServiceContainer)((BuildContext)context).Services;

        /// <summary>
        /// Fills the button record shared by both switch kinds. Order matters: ApplyOperationRecord
        /// runs before the control settings are passed to BuildOperPrm, because it sets
        /// IsRecordOperation and OperationMsg on them. Bits 10 and 9 are set only after _operPrm is
        /// assigned from BuildOperPrm.
        /// </summary>
        private static TCmpButton CreateButton(this object component, object context, Vector offset = default)
        {
            var model = (SwitchChangeModel)component;
            var controlSettings = model.ControlSettingsProperty;
            var services = GetServices(context);

            var _ = new TCmpButton();

            // These flags depend only on the model, so they can be set before anything else.
            ApplyButtonFlags(component, _);

            // The position carries min and max sizes from the text-based limits. The arrange rect
            // adds the caller's offset, and the constrained size below feeds the graphic id.
            var position = BuildGraphicPosition(component, context);
            _._rt = LayoutExtensions.GetArrangeRect(position, offset);

            // A key code is looked up only when the keyboard is used and a nonzero key id is set;
            // otherwise the key is 0.
            _._keyId = controlSettings.IsUseKeyboard && controlSettings.KeyId != 0 ? GetKeyCode(controlSettings, context) : 0u;

            var switchChangeType = model.SwitchChangeNormalInfo.SwitchChangeType;
            var _isBitType = switchChangeType == SwitchChangeType.Bit;
            // Bit models get bit display parameters; every other type, unknown ones included, goes
            // to the word builder.
            _._dspPrm = _isBitType
                ? BuildBitDisplayParams(component, context, LayoutExtensions.GetConstrainedSize(position))
                : BuildWordDisplayParams(component, context, LayoutExtensions.GetConstrainedSize(position));

            var _notify = false;
            var _operPrm = new TObjOffsTab();
            // When the project disables operation records, the model's flag is forced off and no
            // record data is gathered. In that case _notify stays false and _operPrm stays empty.
            if (services.GetProjectSettings().Model.IsOperationRecordDisable)
                controlSettings.IsRecordOperation = false;
            else
                ApplyOperationRecord(component, context, out _notify, out _operPrm);

            // The action and info names come from the bit SwitchType or the word SwitchWordType,
            // depending on the switch kind.
            _._operPrm = ControlSettingMapper.BuildOperPrm(controlSettings, context,
                OperationRecordInfoUtil.GetSwitchChangeInfoWidgeName(model.ComponentId, switchChangeType),
                model.GetAddressName(),
                _isBitType
                    ? OperationRecordInfoUtil.GetSwitchChangeInfoActionName(model.SwitchChangeBitInfo.SwitchType)
                    : OperationRecordInfoUtil.GetSwitchChangeInfoActionName(model.SwitchChangeWordInfo.SwitchWordType),
                _isBitType
                    ? OperationRecordInfoUtil.GetSwitchChangeInfoInfoName(model.SwitchChangeBitInfo.SwitchType)
                    : OperationRecordInfoUtil.GetSwitchChangeInfoInfoName(model.SwitchChangeWordInfo.SwitchWordType));

            ((object[])_._notify)[0] = ControlSettingMapper.GetNotifyItem(controlSettings, context);
            ((object[])_._notify)[1] = ControlSettingMapper.GetNotifyValue(controlSettings, context);

            // The enable condition is built from the control settings.
            _._enbCtrl = (CondCtrl)ControlSettingMapper.BuildCondCtrl(controlSettings, services.GetTempStore(), services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(), services.GetCompareCondition(), services.GetTagLibraryUpdater());

            // The display condition is built from the conditions in the display settings.
            _._dspCtrl = (CondCtrl)ConditionControlBuilder.BuildEffectiveCondition(((DisplaySettingsWithConditionModel)model.DisplaySettings).Settings, services.GetTempStore(), services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(), services.GetCompareCondition(), services.GetTagLibraryUpdater());

            _._acts = null;

            // The dynamic graph control is built only when it is used; ApplyButtonFlags turns on
            // bit 31 for the same case.
            if (model.DynamicGraphInfo.UseDynamicGraph)
                _._dyna = (DynaGraphCtrl)DynamicGraphBuilder.BuildDynamicGraph(model.DynamicGraphInfo, services.GetTempStore(), services.GetHmiProjectBuilder(),
                    services.GetAddressLabelService(), services.GetCompareCondition(), services.GetTagLibraryUpdater());

            // Builds the communication condition; ApplyButtonFlags turns on bit 15 when its
            // visibility is dynamic.
            _._commCtrl = (CondCtrl)ConditionEvaluator.BuildCondition(model.CommunicationSettings, services.GetTempStore(), services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(), services.GetCompareCondition(), services.GetTagLibraryUpdater());

            if (_notify)
                BitHelper.SetBitOn(ref _._operPrm._flag, 10);

            // Record data is attached only if at least one resolved record produced data items.
            if (_operPrm.References.Count > 0)
            {
                _._operPrm._datInf = _operPrm;
                BitHelper.SetBitOn(ref _._operPrm._flag, 9);
            }

            return _;
        }

        /// <summary>
        /// Maps the control settings' key id to a packed key code. The project's keyboard is looked
        /// up in KeyboardConfigManager, then the key with the same id. First throws
        /// InvalidOperationException if either is missing, so a key id unknown to the chosen
        /// keyboard fails the build. The id found equals info.KeyId, so the lookup only checks that
        /// the key exists.
        /// </summary>
        public static uint GetKeyCode(this object controlSettings, object context)
        {
            var info = (ControlSettingsPropertyModel)controlSettings;
            var keyboardInfo = ((HMIProjectModel)GetServices(context).GetHmiProjectBuilder().Model).KeyboardInfo;

            var keyId = KeyboardConfigManager.KeyboardConfigs.First(t => t.ID == keyboardInfo.KeyboardID).GetKeyConfigSettings().First(t => t.Id == info.KeyId).Id;

            // Fixed table from key id to code. An id that is not listed yields 0, the same value
            // used for no key.
            switch (keyId)
            {
                case 112:
                    return 0x313030u;
                case 113:
                    return 0x323030u;
                case 114:
                    return 0x333030u;
                case 115:
                    return 0x343030u;
                case 116:
                    return 0x353030u;
                case 117:
                    return 0x363030u;
                case 118:
                    return 0x373030u;
                case 119:
                    return 0x383030u;
                case 120:
                    return 0x393030u;
                case 121:
                    return 0x303130u;
                case 122:
                    return 0x313130u;
                case 123:
                    return 0x323130u;
                case 50:
                    return 0x61u;
                case 51:
                    return 0x62u;
                case 52:
                    return 0x63u;
                case 53:
                    return 0x64u;
                case 54:
                    return 0x65u;
                case 55:
                    return 0x66u;
                case 56:
                    return 0x67u;
                case 57:
                    return 0x68u;
                case 58:
                    return 0x69u;
                case 59:
                    return 0x6au;
                case 60:
                    return 0x6bu;
                case 61:
                    return 0x6cu;
                case 62:
                    return 0x6du;
                case 63:
                    return 0x6eu;
                case 64:
                    return 0x6fu;
                case 65:
                    return 0x70u;
                case 66:
                    return 0x71u;
                case 67:
                    return 0x72u;
                case 68:
                    return 0x73u;
                case 69:
                    return 0x74u;
                case 70:
                    return 0x75u;
                case 71:
                    return 0x76u;
                case 72:
                    return 0x77u;
                case 73:
                    return 0x78u;
                case 74:
                    return 0x79u;
                case 75:
                    return 0x7au;
                case 38:
                    return 0x313031u;
                case 40:
                    return 0x323031u;
                case 37:
                    return 0x333031u;
                case 39:
                    return 0x343031u;
                case 13:
                    return 0x353031u;
                case 27:
                    return 0x363031u;
                case 80:
                    return 0x30u;
                case 81:
                    return 0x31u;
                case 82:
                    return 0x32u;
                case 83:
                    return 0x33u;
                case 84:
                    return 0x34u;
                case 85:
                    return 0x35u;
                case 86:
                    return 0x36u;
                case 87:
                    return 0x37u;
                case 88:
                    return 0x38u;
                case 89:
                    return 0x39u;
                case 90:
                    return 0x2eu;
                case 46:
                    return 0x383031u;
                case 33:
                    return 0x393031u;
                case 34:
                    return 0x303131u;
                case 35:
                    return 0x313131u;
                case 36:
                    return 0x323131u;
                default:
                    return 0u;
            }
        }

        /// <summary>
        /// Sets button flag bits from the model. 0x100 (dirty mark) and 0x200 (hide on mismatch)
        /// apply only to conditional enabling; bit 31 marks a dynamic graph and bit 15 dynamic
        /// visibility. Example: conditional enabling with both options on, and no dynamic graph or
        /// visibility, adds 0x300.
        /// </summary>
        private static void ApplyButtonFlags(object component, TCmpButton button)
        {
            var model = (SwitchChangeModel)component;
            var controlSettings = model.ControlSettingsProperty;

            if (controlSettings.EnableType == ControlSettingsEnableType.Conditional)
            {
                if (controlSettings.IsShowDirtyMark)
                    button._flag = button._flag | 0x100u;
                if (controlSettings.IsHideWhenNotMatch)
                    button._flag = button._flag | 0x200u;
            }

            if (model.DynamicGraphInfo.UseDynamicGraph)
                BitHelper.SetBitOn(ref button._flag, 31);

            if (model.CommunicationSettings.VisibilityType == VisibilityType.Dynamic)
                BitHelper.SetBitOn(ref button._flag, 15);
        }

        /// <summary>
        /// Copies X, Y, width and height from the display settings position, then adds min and max
        /// sizes computed from the switch's text model with the language and text library services.
        /// </summary>
        private static FenviDor.GraphicsDesign.GraphicPosition BuildGraphicPosition(this object component, object context)
        {
            var model = (SwitchChangeModel)component;
            var services = GetServices(context);

            var graphicsPosition = (GraphicsPositionModel)((DisplaySettingsWithConditionModel)model.DisplaySettings).Position;
            var compoSizeLimt = ComponentSizeLimtFactory.CreateForSwitchChange(GetSwitchChangeTextModel(component),
                (IReadonlyLanguageConfigService)services.GetLanguageServiceInstance(), (IReadonlyTextLibraryService)services.GetTextLibService());

            var _ = new FenviDor.GraphicsDesign.GraphicPosition();
            _.X = graphicsPosition.X;
            _.Y = graphicsPosition.Y;
            _.Width = graphicsPosition.Width;
            _.Height = graphicsPosition.Height;
            _.MinWidth = compoSizeLimt.MinWidth;
            _.MaxWidth = compoSizeLimt.MaxWidth;
            _.MinHeight = compoSizeLimt.MinHeight;
            _.MaxHeight = compoSizeLimt.MaxHeight;
            return _;
        }

        /// <summary>
        /// Returns the bit info or the word info as the text model, picked by switch type; any
        /// other type throws InvalidEnumArgumentException.
        /// </summary>
        public static ISwitchChangeTextModel GetSwitchChangeTextModel(this object component)
        {
            var model = (SwitchChangeModel)component;

            switch (model.SwitchChangeNormalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    return model.SwitchChangeBitInfo;
                case SwitchChangeType.Word:
                    return model.SwitchChangeWordInfo;
                default:
                    throw new InvalidEnumArgumentException("switchChangeType", (int)model.SwitchChangeNormalInfo.SwitchChangeType, typeof(SwitchChangeType));
            }
        }

        /// <summary>
        /// Reads this component's operation record settings from the context's record table, keyed
        /// by the model's UniqueId string. With no table, no key or no entries, the outputs stay
        /// false and empty and the model is left as it was. Only the first entry decides Enable and
        /// notify, but every entry adds a per-language message and its data items. Any exception is
        /// logged and swallowed, so the outputs and the model keep whatever was set before the
        /// failure.
        /// </summary>
        private static void ApplyOperationRecord(this object component, object context, out bool notify, out TObjOffsTab operPrm)
        {
            notify = false;
            operPrm = new TObjOffsTab();

            var model = (SwitchChangeModel)component;
            var services = GetServices(context);

            if (services.GetRecordComponents() == null)
                return;

            var key = model.UniqueId.ToString();
            if (!services.GetRecordComponents().ContainsKey(key))
                return;

            try
            {
                var list = services.GetRecordComponents()[key];
                if (list != null && list.Count > 0)
                {
                    var recordInfo = list[0];
                    var controlSettings = model.ControlSettingsProperty;
                    // The model's IsRecordOperation is overwritten from the first entry, so a
                    // disabled entry turns recording off even if the model had it on.
                    controlSettings.IsRecordOperation = recordInfo.Enable;
                    if (controlSettings.IsRecordOperation)
                    {
                        if (recordInfo.IsRecordChanges)
                        {
                            notify = true;
                        }
                        // Replaces any existing operation message with a custom one, whose
                        // per-language texts are filled in by the loop.
                        controlSettings.OperationMsg = new TitleSettingModel
                        {
                            Type = TitleSettingType.CustomerSettingMsg,
                            TitleSettingContentInfos = new List<TitleSettingContentModel>()
                        };
                        string content = string.Empty;
                        foreach (var item in list)
                        {
                            // A missing or empty LanguageSN means language 1. A non-numeric value
                            // makes int.Parse throw, and that exception is caught and logged
                            // below.
                            var langId = item.LanguageSN == null || string.Empty.Equals(item.LanguageSN) ? 1 : int.Parse(item.LanguageSN);

                            EvtDatInf recordData;
                            // The notify value from the first entry is passed for every entry;
                            // content receives the resolved text for this language.
                            DataItemResolver.ResolveOperationRecord(notify, context, item.Description, recordInfo.WindowId, recordInfo.ComponentId, langId, out recordData, out content);
                            // Records with no data items are skipped, so operPrm lists only
                            // non-empty ones; CreateButton checks this count before attaching it.
                            if (recordData._dats.References.Count > 0)
                                operPrm.References.Add(recordData);

                            controlSettings.OperationMsg.TitleSettingContentInfos.Add(new TitleSettingContentModel
                            {
                                LanguageSN = langId,
                                LabelContent = content,
                                FontInfo = FontModel.Default()
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ((BuildContext)context).GetLogger().Error(ex.Message, ex);
            }
        }
    }
}
