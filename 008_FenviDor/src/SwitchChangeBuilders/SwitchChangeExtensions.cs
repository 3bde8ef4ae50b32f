/*
 * Turns a switch-change component model into the compiled button records used by the build.
 * BuildWordSwitch and BuildBitSwitch each assemble one record from four parts: the common button
 * block from ExportCompGraBase, a packed action-flag word, and read and write variables compiled
 * through CreateVariable. ExportCompGraBase fans out into the display-parameter builder for the
 * switch type, the keyboard key conversion, the control-settings, condition and dynamic-graph
 * builders, and the operation-record export. The model's SwitchChangeNormalInfo.SwitchChangeType
 * picks between the bit and word settings throughout. Building changes the model itself, because
 * IsRecordOperation and OperationMsg on its control settings are rewritten along the way.
 */
using AddressCompiler;
using BuildContexts;
using BuildServices;
using ComputeHelpers;
using ConditionControlHelpers;
using ConditionControls;
using DynaGraphs;
using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.ModelExtensions;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Utility;
using GraphicsAnimationHelpers;
using GraphicsLayout;
using LocationState;
using PlaceholderBinding;
using SwitchChangeBuild;
using SwitchGraphShadow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Size = System.Windows.Size;

namespace SwitchChangeBuilders
{
    /// <summary>
    /// Holds only static helpers and no fields. The public entry points take object parameters and
    /// cast them, so any argument other than a SwitchChangeModel and an IBuildContext fails with
    /// InvalidCastException.
    /// </summary>
    internal static class SwitchChangeExtensions
    {
        /// <summary>
        /// 字切換え設定情報を出力する
        /// </summary>
        /// <param name="switchChange">切換え部品</param>
        /// <param name="buildContext">ビルドコンテキスト</param>
        /// <param name="vector">ボタン左上のベクトル</param>
        /// <returns>切換え設定情報</returns>
        /// <exception cref="LocationFrames">
        ///	設定値が不正な場合
        /// </exception>
        public static TCmpWordSw BuildWordSwitch(this object switchChange, object buildContext, Vector vector)
        {
            // Any exception raised while building is replaced by a LocationFrames, including a
            // failed cast or an enum value a helper rejects. The LocationFrames points at the
            // component and at the normal-info tab entry, and the original exception is not
            // attached to it.
            try
            {
                PerfLog.EndPerfLog("字切换");
                var model = (SwitchChangeModel)switchChange;
                var context = (IBuildContext)buildContext;
                // The initializer expressions run in source order. The button block is therefore
                // built first, along with its operation-record changes to the model's control
                // settings, and the action flags and the address variables follow.
                var tmpCmpSw = new TCmpWordSw
                {
                    _button = ExportCompGraBase(model, context, vector),
                    _swFlg = GetWordActionInfo(model),
                    _read = GetReadVariable(model, context),
                    _write = GetWriteVariable(model, context)
                };

                PerfLog.EndPerfLog("字切换");
                return tmpCmpSw;
            }
            catch (Exception)
            {
                // LocationFrames is itself the thrown type. It carries the component's location
                // frame and the SwitchChangeNormalInfo entry from SwitchChangeLocationTable, so
                // the caller can point at the setting that failed.
                var exception = new LocationFrames
                {
                    ComponentLocationFrame = ((ComponentBaseModel)switchChange).GetLocationFrame(),
                    TabItemLocationFrame = SwitchChangeLocationTable.SwitchChangeNormalInfo
                };
                throw exception;
            }
        }

        /// <summary>
        /// ビット切換え設定情報を出力する
        /// </summary>
        /// <param name="switchChange">切換え部品</param>
        /// <param name="buildContext">ビルドコンテキスト</param>
        /// <param name="vector">ボタン左上のベクトル</param>
        /// <returns>切換え設定情報</returns>
        /// <exception cref="LocationFrames">
        ///	設定値が不正な場合
        /// </exception>
        public static TCmpBitSw BuildBitSwitch(this object switchChange, object buildContext, Vector vector)
        {
            try
            {
                PerfLog.EndPerfLog("位切换");
                var model = (SwitchChangeModel)switchChange;
                var context = (IBuildContext)buildContext;
                // Assembled the same way as BuildWordSwitch, except that the flags come from
                // GetBitActionInfo. Read and write variables follow SwitchChangeType, not the
                // builder called, so calling this on a Word-type model compiles word addresses and
                // gets flags of 0.
                var tmpCmpSw = new TCmpBitSw
                {
                    _button = ExportCompGraBase(model, context, vector),
                    _swFlg = GetBitActionInfo(model),
                    _read = GetReadVariable(model, context),
                    _write = GetWriteVariable(model, context)
                };

                PerfLog.EndPerfLog("位切换");
                return tmpCmpSw;
            }
            catch (Exception)
            {
                var exception = new LocationFrames
                {
                    ComponentLocationFrame = ((ComponentBaseModel)switchChange).GetLocationFrame(),
                    TabItemLocationFrame = SwitchChangeLocationTable.SwitchChangeNormalInfo
                };
                throw exception;
            }
        }

        /// <summary>
        /// Packs the word switch's behaviour into one uint. A model whose type is not Word yields 0
        /// without reading the word settings. Example: Subtract with IsNoCircle on, acting on Up,
        /// gives 0x00001000 | 0x00010000 | 0x00200000 = 0x00211000.
        /// </summary>
        private static uint GetWordActionInfo(SwitchChangeModel switchChange)
        {
            uint info = 0;

            if (switchChange.SwitchChangeNormalInfo.SwitchChangeType != SwitchChangeType.Word)
            {
                return info;
            }

            var wordInfo = switchChange.SwitchChangeWordInfo;
            // IsNoCircle contributes bit 12, independent of the other fields.
            if (wordInfo.IsNoCircle)
            {
                info |= 0x00001000;
            }

            switch (wordInfo.SwitchWordType)
            {
                case SwitchWordType.Add:
                    // Add leaves the field at zero, so Add and Subtract differ only in bit 16.
                    info |= 0x00000000;
                    break;
                case SwitchWordType.Subtract:
                    info |= 0x00010000;
                    break;
                default:
                    // An unlisted SwitchWordType aborts the build; coming from BuildWordSwitch it
                    // surfaces as LocationFrames.
                    throw new InvalidOperationException("开关类型异常:" + wordInfo.SwitchWordType.ToString());
            }

            // The trigger uses bit 20 for Down and bit 21 for Up. Exactly one of the two is set,
            // or the build aborts.
            switch (wordInfo.ActionType)
            {
                case ActionType.Down:
                    info |= 0x00100000;
                    break;
                case ActionType.Up:
                    info |= 0x00200000;
                    break;
                default:
                    throw new InvalidOperationException("动作类型异常:" + wordInfo.ActionType.ToString());
            }

            return info;
        }

        /// <summary>
        /// Counterpart of GetWordActionInfo for bit switches. It returns 0 for non-Bit models, uses
        /// the same trigger bits, and encodes the function in a two-bit field at bits 16–17.
        /// Example: Reset acting on Down gives 0x00030000 | 0x00100000 = 0x00130000.
        /// </summary>
        private static uint GetBitActionInfo(SwitchChangeModel switchChange)
        {
            uint info = 0;

            if (switchChange.SwitchChangeNormalInfo.SwitchChangeType != SwitchChangeType.Bit)
            {
                return info;
            }

            var bitInfo = switchChange.SwitchChangeBitInfo;
            switch (bitInfo.SwitchType)
            {
                // Open encodes as zero in the function field, so Open on Down yields just
                // 0x00100000.
                case SwitchType.Open:
                    info |= 0x00000000;
                    break;
                case SwitchType.Close:
                    info |= 0x00010000;
                    break;
                case SwitchType.Not:
                    info |= 0x00020000;
                    break;
                case SwitchType.Reset:
                    info |= 0x00030000;
                    break;
                default:
                    // Values outside Open, Close, Not and Reset abort the build.
                    throw new InvalidOperationException("切换功能异常:" + bitInfo.SwitchType.ToString());
            }

            switch (bitInfo.ActionType)
            {
                case ActionType.Down:
                    info |= 0x00100000;
                    break;
                case ActionType.Up:
                    info |= 0x00200000;
                    break;
                default:
                    throw new InvalidOperationException("动作类型异常:" + bitInfo.ActionType.ToString());
            }

            return info;
        }

        // SW字切替：表示情報
        private static DspPrm GetDspInfoWord(this SwitchChangeModel switchChange, IBuildContext context,
            Size btnSize)
        {
            // Fills the word display parameters: flags, the resolved graphic id, the state table,
            // an optional error variable and scroll info. Unlike the bit builder, the graphic id
            // here is resolved from the model's stored position size rather than from the btnSize
            // argument.
            var wordInfo = switchChange.SwitchChangeWordInfo;
            var dspInfo = new DspPrm();
            // Both display builders begin _flag with this same SetBits(…, 0, 3, 3) call, so the
            // low bits agree for word and bit switches.
            BitHelper.SetBits(ref dspInfo._flag, 0, 3, 3);

            // Illegal-input handling is one of two choices, encoded as 0x100 (bit 8) or 0x200 (bit
            // 9); any other value aborts the build.
            switch (wordInfo.SwitchChangeIllegalInputType)
            {
                case SwitchChangeIllegalInputType.ShowErrorState:
                    dspInfo._flag |= 0x100;
                    break;
                case SwitchChangeIllegalInputType.KeepCurrentState:
                    dspInfo._flag |= 0x200;
                    break;
                default:
                    throw new InvalidOperationException("非法输入类型异常:" +
                                                        wordInfo.SwitchChangeIllegalInputType.ToString());
            }

            // Error notice sets bit 11. The same setting also decides below whether an error
            // variable is compiled.
            if (wordInfo.IsErrorNotice)
            {
                dspInfo._flag |= 0x800;
            }

            // Animation sets bit 12, the same bit that GetDspInfoBit sets with the literal 0x1000.
            if (wordInfo.GraphicsAnimation.IsUsedAnimation)
            {
                BitHelper.SetBitOn(ref dspInfo._flag, 12);
            }

            dspInfo._gId = GraphShadowExtensions.ResolveBuildId(switchChange.GraphProperty,
                switchChange.DisplaySettings.Position.GetSize(), context.Services.MacroManager());

            // The state items are typed by the read word address's data type, so that address must
            // be valid even when writes go to a separate address.
            dspInfo._state = SwitchChangeBuild.SwitchChangeBuilder.BuildStateItems(wordInfo,
                switchChange.SwitchChangeNormalInfo.ReadWordAddress.DataType, switchChange.GraphProperty, context);

            // An error variable is compiled only when error notice is on and the text source is
            // not the text library. Otherwise _error is null and ErrorAddress is never read.
            dspInfo._error = wordInfo.IsErrorNotice &&
                             wordInfo.SwitchChangeTextSourceUsingType != SwitchChangeTextSourceUsingType.TextLib
                ? CreateVariable(wordInfo.ErrorAddress, context)
                : null;
            dspInfo._scroll = AnimationDirectionExtensions.GetScrollInfo(wordInfo.GraphicsAnimation);

            return dspInfo;
        }

        // SWビット切替：表示情報
        private static DspPrm GetDspInfoBit(this SwitchChangeModel switchChange, IBuildContext context,
            Size btnSize)
        {
            // Bit display parameters have no illegal-input or error-notice handling. Only the low
            // field and the animation bit of _flag are set, and _error is not assigned.
            var bitInfo = switchChange.SwitchChangeBitInfo;
            var dspInfo = new DspPrm();
            BitHelper.SetBits(ref dspInfo._flag, 0, 3, 3);

            if (bitInfo.GraphicsAnimation.IsUsedAnimation)
            {
                dspInfo._flag |= 0x1000;
            }

            // btnSize is the position size constrained by the component's size limits, as passed
            // in by ExportCompGraBase.
            dspInfo._gId = GraphShadowExtensions.ResolveBuildId(switchChange.GraphProperty, btnSize,
                context.Services.MacroManager());

            // The state table is typed by the read bit address's data type.
            dspInfo._state = SwitchChangeRendering.SwitchChangeExtensions.GetStateItmOffsTab(bitInfo,
                switchChange.GraphProperty, context, switchChange.SwitchChangeNormalInfo.ReadBitAddress.DataType);

            dspInfo._scroll = AnimationDirectionExtensions.GetScrollInfo(bitInfo.GraphicsAnimation);

            return dspInfo;
        }

        /// <summary>
        /// When IsReadAndWriteAddressDifferent is false, the read address is compiled a second
        /// time, so reading and writing target the same address. Only the Bit and Word types are
        /// accepted.
        /// </summary>
        private static Var GetWriteVariable(SwitchChangeModel switchChange, IBuildContext context)
        {
            var normalInfo = switchChange.SwitchChangeNormalInfo;
            switch (normalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    return normalInfo.IsReadAndWriteAddressDifferent
                        ? CreateVariable(normalInfo.WriteBitAddress, context)
                        : CreateVariable(normalInfo.ReadBitAddress, context);
                case SwitchChangeType.Word:
                    return normalInfo.IsReadAndWriteAddressDifferent
                        ? CreateVariable(normalInfo.WriteWordAddress, context)
                        : CreateVariable(normalInfo.ReadWordAddress, context);
                default:
                    throw new InvalidOperationException("操作类型异常:" + normalInfo.SwitchChangeType.ToString());
            }
        }

        /// <summary>
        /// Compiles the read address that matches the switch type; GetWriteVariable falls back to
        /// the same address when read and write are shared.
        /// </summary>
        private static Var GetReadVariable(SwitchChangeModel switchChange, IBuildContext context)
        {
            var normalInfo = switchChange.SwitchChangeNormalInfo;
            switch (normalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    return CreateVariable(normalInfo.ReadBitAddress, context);
                case SwitchChangeType.Word:
                    return CreateVariable(normalInfo.ReadWordAddress, context);
                default:
                    throw new InvalidOperationException("操作类型异常:" + normalInfo.SwitchChangeType.ToString());
            }
        }

        /// <summary>
        /// Read, write and error addresses are all compiled through this one call, using the same
        /// set of services from the build context.
        /// </summary>
        private static Var CreateVariable(object address, IBuildContext context)
        {
            var services = context.Services;
            return RegisterCompiler.BuildAddressValue(address, services.RegisterTableService(),
                services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(),
                services.SessionCache());
        }

        /// <summary>
        /// 切換ボタンの共通情報
        /// </summary>
        /// <param name="switchChange">切換えの設定情報</param>
        /// <param name="context">ビルドコンテキスト</param>
        /// <param name="vector">ボタン左上のベクトル</param>
        /// <returns>図形オブジェクトの共通コンパイル情報</returns>
        private static TCmpButton ExportCompGraBase(this SwitchChangeModel switchChange,
            IBuildContext context,
            Vector vector = default(Vector))
        {
            var services = context.Services;
            var controlSettings = switchChange.ControlSettingsProperty;
            // The record is filled in a fixed order. The operation-record bits on _operPrm are
            // applied at the end because _operPrm is only assigned by BuildOperParam; setting them
            // earlier would be overwritten.
            var btnInfo = new TCmpButton();

            // SetCmpSwitch only ORs bits into _flag, so it relies on the freshly created
            // TCmpButton.
            SetCmpSwitch(switchChange, btnInfo);

            var position = switchChange.GetPositionRect(context);
            // The rectangle is offset by vector, the button's top-left corner. When vector is
            // omitted it defaults to the zero vector.
            btnInfo._rt = PositionExtensions.ToRect(position, vector);

            // A key code is produced only when keyboard use is on and KeyId is non-zero. A key
            // missing from ConvertKeyToId's table also yields 0.
            btnInfo._keyId = controlSettings.IsUseKeyboard && controlSettings.KeyId != 0
                ? controlSettings.ConvertKeyToId(context)
                : 0;

            var isBitSwitch = switchChange.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit;

            // Any non-Bit type takes the word path, and GetDspInfoWord reads SwitchChangeWordInfo
            // without checking the type.
            btnInfo._dspPrm = isBitSwitch
                ? switchChange.GetDspInfoBit(context, PositionExtensions.GetConstrainedSize(position))
                : switchChange.GetDspInfoWord(context, PositionExtensions.GetConstrainedSize(position));

            var isNeedProtection = false;
            var datInfo = new TObjOffsTab();
            // When operation recording is disabled in the configuration, the model's
            // IsRecordOperation is forced off before BuildOperParam receives the settings.
            // Otherwise ExportOperationInfo may set the flag from the record table.
            if (!services.ConfigurationStore().ExtendedPropertyConfig.IsOperationRecordDisable)
            {
                ExportOperationInfo(switchChange, context, out isNeedProtection, out datInfo);
            }
            else
            {
                controlSettings.IsRecordOperation = false;
            }

            // BuildOperParam receives the control settings after ExportOperationInfo may have
            // replaced OperationMsg. It also receives widget, address, action and info names,
            // chosen from the bit SwitchType or the word SwitchWordType.
            btnInfo._operPrm = ControlSettingsBuilder.BuildOperParam(
                controlSettings,
                context,
                OperationRecordInfoUtil.GetSwitchChangeInfoWidgeName(switchChange.ComponentId,
                    switchChange.SwitchChangeNormalInfo.SwitchChangeType),
                switchChange.GetAddressName(),
                isBitSwitch
                    ? OperationRecordInfoUtil.GetSwitchChangeInfoActionName(switchChange.SwitchChangeBitInfo.SwitchType)
                    : OperationRecordInfoUtil.GetSwitchChangeInfoActionName(switchChange.SwitchChangeWordInfo
                        .SwitchWordType),
                isBitSwitch
                    ? OperationRecordInfoUtil.GetSwitchChangeInfoInfoName(switchChange.SwitchChangeBitInfo.SwitchType)
                    : OperationRecordInfoUtil.GetSwitchChangeInfoInfoName(switchChange.SwitchChangeWordInfo
                        .SwitchWordType));

            // Slot 0 holds the before-operation group and slot 1 the after-operation group.
            btnInfo._notify[0] = ControlSettingsBuilder.BuildBeforeOperGroup(controlSettings, context);
            btnInfo._notify[1] = ControlSettingsBuilder.BuildAfterOperGroup(controlSettings, context);

            btnInfo._enbCtrl = ControlSettingsBuilder.BuildCondCtrl(controlSettings,
                services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(),
                services.DeviceTagLibraryService(), services.SessionCache());

            btnInfo._dspCtrl = ConditionControlExtensions.BuildEffectiveCondition(
                switchChange.DisplaySettings.Settings,
                services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(),
                services.DeviceTagLibraryService(), services.SessionCache());

            // Switch buttons carry no action list, so _acts is set explicitly to null.
            btnInfo._acts = null;

            // _dyna is built under the same condition that made SetCmpSwitch set bit 31, so the
            // flag and the data stay in step.
            if (switchChange.DynamicGraphInfo.UseDynamicGraph)
            {
                btnInfo._dyna = DynaGraphBuilder.BuildDynaGraph(switchChange.DynamicGraphInfo,
                    services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(),
                    services.DeviceTagLibraryService(), services.SessionCache());
            }

            btnInfo._commCtrl = ConditionControlHelper.CreateVisibilityCondition(
                switchChange.CommunicationSettings,
                services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(),
                services.DeviceTagLibraryService(), services.SessionCache());

            // Bit 10 is requested by ExportOperationInfo when the first record entry has
            // IsRecordChanges.
            if (isNeedProtection)
            {
                BitHelper.SetBitOn(ref btnInfo._operPrm._flag, 10);
            }

            // Bit 9 and the data table are set only when at least one record produced references;
            // otherwise _datInf is left as BuildOperParam produced it.
            if (datInfo.References.Count > 0)
            {
                btnInfo._operPrm._datInf = datInfo;
                BitHelper.SetBitOn(ref btnInfo._operPrm._flag, 9);
            }

            return btnInfo;
        }

        /// <summary>
        /// キーボードのキー情報をキーコードに変換する
        /// </summary>
        /// <param name="controlSettings">操作設定</param>
        /// <param name="buildContext">ビルドコンテキスト</param>
        /// <returns>キーコード</returns>
        public static uint ConvertKeyToId(this object controlSettings, object buildContext)
        {
            // Resolves the configured key through the project's keyboard layout and maps its id to
            // the code stored in the button record.
            var info = (ControlSettingsPropertyModel)controlSettings;
            var context = (IBuildContext)buildContext;
            var keyboardInfo = context.Services.HmiProjectService().Model.KeyboardInfo;

            // Each First throws InvalidOperationException when the project's keyboard is not in
            // KeyboardConfigs, or when the key id is not in that keyboard's settings. When reached
            // through BuildWordSwitch or BuildBitSwitch, that exception becomes LocationFrames.
            var keyInfoId = KeyboardConfigManager.KeyboardConfigs
                .First(config => config.ID == keyboardInfo.KeyboardID)
                .GetKeyConfigSettings()
                .First(key => key.Id == info.KeyId)
                .Id;

            // The lookup returns the same id it matched on, so this table in effect maps
            // info.KeyId. Any id not listed returns 0, the same value used when no key is
            // configured.
            switch (keyInfoId)
            {
                case 112: return 0x313030;
                case 113: return 0x323030;
                case 114: return 0x333030;
                case 115: return 0x343030;
                case 116: return 0x353030;
                case 117: return 0x363030;
                case 118: return 0x373030;
                case 119: return 0x383030;
                case 120: return 0x393030;
                case 121: return 0x303130;
                case 122: return 0x313130;
                case 123: return 0x323130;
                case 50: return 97;
                case 51: return 98;
                case 52: return 99;
                case 53: return 100;
                case 54: return 101;
                case 55: return 102;
                case 56: return 103;
                case 57: return 104;
                case 58: return 105;
                case 59: return 106;
                case 60: return 107;
                case 61: return 108;
                case 62: return 109;
                case 63: return 110;
                case 64: return 111;
                case 65: return 112;
                case 66: return 113;
                case 67: return 114;
                case 68: return 115;
                case 69: return 116;
                case 70: return 117;
                case 71: return 118;
                case 72: return 119;
                case 73: return 120;
                case 74: return 121;
                case 75: return 122;
                case 38: return 0x313031;
                case 40: return 0x323031;
                case 37: return 0x333031;
                case 39: return 0x343031;
                case 13: return 0x353031;
                case 27: return 0x363031;
                case 80: return 48;
                case 81: return 49;
                case 82: return 50;
                case 83: return 51;
                case 84: return 52;
                case 85: return 53;
                case 86: return 54;
                case 87: return 55;
                case 88: return 56;
                case 89: return 57;
                case 90: return 46;
                case 46: return 0x383031;
                case 33: return 0x393031;
                case 34: return 0x303131;
                case 35: return 0x313131;
                case 36: return 0x323131;
                default: return 0;
            }
        }

        /// <summary>
        /// 共通ボタンのフラグを設定する
        /// </summary>
        /// <param name="switchChange">切換えの設定情報</param>
        /// <param name="commBtn">共通ボタン</param>
        private static void SetCmpSwitch(SwitchChangeModel switchChange, TCmpButton commBtn)
        {
            // The dirty-mark (0x100) and hide-when-not-match (0x200) bits are honoured only with
            // condition-based enabling. With any other EnableType both bits stay clear, whatever
            // their settings.
            var descItm = switchChange.ControlSettingsProperty;
            if (descItm.EnableType == ControlSettingsEnableType.Condition)
            {
                if (descItm.IsShowDirtyMark)
                {
                    commBtn._flag |= 0x100;
                }

                if (descItm.IsHideWhenNotMatch)
                {
                    commBtn._flag |= 0x200;
                }
            }

            // Bit 31 mirrors UseDynamicGraph, the same condition under which ExportCompGraBase
            // builds _dyna.
            if (switchChange.DynamicGraphInfo.UseDynamicGraph)
            {
                BitHelper.SetBitOn(ref commBtn._flag, 31);
            }

            // Bit 15 marks condition-based communication visibility. _commCtrl is built whether or
            // not this bit is set.
            if (switchChange.CommunicationSettings.VisibilityType == VisibilityType.Condition)
            {
                BitHelper.SetBitOn(ref commBtn._flag, 15);
            }
        }

        private static GraphicPosition GetPositionRect(this SwitchChangeModel switchChange, IBuildContext context)
        {
            // Size limits come from the active bit or word text model together with the language
            // and text-library services. They travel with the position so that
            // PositionExtensions.GetConstrainedSize can clamp the size used for display
            // parameters.
            var position = switchChange.DisplaySettings.Position;
            var sizeLimit = ComponentSizeLimtFactory.CreateForSwitchChange(GetSwitchChangeTextModel(switchChange),
                context.Services.LanguageService(), context.Services.TextLibraryService());

            return new GraphicPosition
            {
                X = position.X,
                Y = position.Y,
                Width = position.Width,
                Height = position.Height,
                MinWidth = sizeLimit.MinWidth,
                MaxWidth = sizeLimit.MaxWidth,
                MinHeight = sizeLimit.MinHeight,
                MaxHeight = sizeLimit.MaxHeight
            };
        }

        public static ISwitchChangeTextModel GetSwitchChangeTextModel(this object switchChange)
        {
            // Returns the bit or word settings as ISwitchChangeTextModel. Any other type throws
            // InvalidEnumArgumentException, not the InvalidOperationException thrown by the
            // private helpers.
            var model = (SwitchChangeModel)switchChange;
            switch (model.SwitchChangeNormalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    return model.SwitchChangeBitInfo;
                case SwitchChangeType.Word:
                    return model.SwitchChangeWordInfo;
                default:
                    throw new InvalidEnumArgumentException("switchChangeType",
                        (int)model.SwitchChangeNormalInfo.SwitchChangeType, typeof(SwitchChangeType));
            }
        }

        private static void ExportOperationInfo(this SwitchChangeModel switchChange, IBuildContext context,
            out bool isNeedProtection, out TObjOffsTab datInfo)
        {
            // The out values start as no protection and an empty table. They stay that way when
            // the services hold no record table, the table has no entry for this component's
            // UniqueId, or the entry's list is null or empty.
            isNeedProtection = false;
            datInfo = new TObjOffsTab();
            var services = context.Services;
            if (services.RecordComponents() == null ||
                !services.RecordComponents().ContainsKey(switchChange.UniqueId.ToString()))
            {
                return;
            }

            // Errors while reading records are logged and not rethrown. The button still builds,
            // keeping whatever out values and model changes were made before the failure.
            try
            {
                var recordComponents = services.RecordComponents()[switchChange.UniqueId.ToString()];
                if (recordComponents == null || recordComponents.Count <= 0)
                {
                    return;
                }

                // Enable, IsRecordChanges, WindowId and ComponentId come from the first entry
                // only; the loop below uses every entry's description and language.
                var info = recordComponents[0];
                var controlSettings = switchChange.ControlSettingsProperty;

                controlSettings.IsRecordOperation = info.Enable;
                if (controlSettings.IsRecordOperation)
                {
                    if (info.IsRecordChanges)
                    {
                        isNeedProtection = true;
                    }

                    // OperationMsg is replaced with a fresh label title, dropping any message the
                    // model held. It then receives one content item per record entry, in list
                    // order.
                    controlSettings.OperationMsg = new TitleSettingModel
                    {
                        Type = TitleSettingType.Label,
                        TitleSettingContentInfos = new List<TitleSettingContentModel>()
                    };
                    var operationMsg = string.Empty;
                    foreach (var recordComponentInfo in recordComponents)
                    {
                        operationMsg = recordComponentInfo.Description;

                        EvtDatInf evtDatInf;
                        // A null or empty LanguageSN means language 1, and other text goes through
                        // int.Parse. Example: "2" gives language 2, while non-numeric text throws
                        // into the catch below. The message returned here becomes that language's
                        // label text.
                        PlaceholderResolver.BuildOperationRecords(
                            isNeedProtection,
                            context,
                            recordComponentInfo.Description,
                            info.WindowId, info.ComponentId,
                            recordComponentInfo.LanguageSN == null || string.Empty.Equals(recordComponentInfo
                                .LanguageSN)
                                ? 1
                                : int.Parse(recordComponentInfo.LanguageSN), out evtDatInf, out operationMsg);

                        // Only event data that carries references is added to datInfo, and
                        // datInfo's count later decides bit 9 in ExportCompGraBase.
                        if (evtDatInf._dats.References.Count > 0)
                        {
                            datInfo.References.Add(evtDatInf);
                        }

                        controlSettings.OperationMsg.TitleSettingContentInfos.Add(
                            new TitleSettingContentModel
                            {
                                LanguageSN = recordComponentInfo.LanguageSN == null ||
                                             string.Empty.Equals(recordComponentInfo.LanguageSN)
                                    ? 1
                                    : int.Parse(recordComponentInfo.LanguageSN),
                                LabelContent = operationMsg,
                                FontInfo = FontModel.Default()
                            });
                    }
                }
            }
            catch (Exception e)
            {
                // The component still builds after this, so a failure shows up only in the log.
                context.Logger().Error(e.Message, e);
            }
        }
    }
}
