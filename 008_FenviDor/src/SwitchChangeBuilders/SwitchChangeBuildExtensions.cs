/*
 * Turns a switch-change model into the runtime record for one switch component: a WordSwitchInfo
 * or BitSwitchInfo holding shared component info, packed flag bits and mapped read and write
 * addresses. Both public builders first call BuildCommonInfo, which sets visibility flags, layout,
 * key code, graphic, control, display, dynamic graph and communication data. They then add the
 * per-type flags and addresses. SwitchChangeNormalInfo.SwitchChangeType steers the choices: Bit
 * selects the bit info, bit addresses and bit graphic, and Word selects the word counterparts. Any
 * exception inside a public builder reaches the caller as a LocationException that points at the
 * component.
 */
using CTO1RUhCG1aSKDgs8Q1;
using DeviceRegisterMapping;
using Torvoto;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using FqCYpPJhxLZ7nH9pEck;
using I8dvErhn16QAW2C32nW;
using lyI22noo9JAaBVeBdf;
using mZKQOeRevvSU3l293gD;
using NDavVm6nERBlgqHR7YR;
using pkMuyixn2D8kDtaRiPt;
using PpdSeYJ2VcgqwKFtuOb;
using Q27Nf6yBOJZfRYZrxkl;
using qrfwnShVwtkrfas6Tbk;
using qsLDw0GsMBxXGc6Msu6;
using sOOFRT6S2ei9e50GkKi;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using t8ZWPIh7Sp9yXK57cAj;
using wFwBV1GECvyK5QBlAjy;
using yA1k51xIVZHA7B4i6Qo;
using zrfGgJ1O8MrBxoo7N0Q;

namespace SwitchChangeBuilders
{
    /// <summary>
    /// Extension helpers that flatten a SwitchChangeModel and its nested settings into packed
    /// component structures, using the services carried by BuildContext.
    /// </summary>
    internal static class SwitchChangeBuildExtensions
    {
        /// <summary>
        /// Builds the word-switch record, with offset shifting the layout. The object initializer
        /// runs in written order, so the common info, including the graphic, is built before flags
        /// and addresses. A model whose type is not Word still gets a record here, but its Flags
        /// are 0.
        /// </summary>
        public static WordSwitchInfo BuildSwitchChangeInfo(this SwitchChangeModel model, BuildContext context, Vector offset)
        {
            try
            {
                return new WordSwitchInfo
                {
                    Common = model.BuildCommonInfo(context, offset),
                    Flags = GetWordFlags(model),
                    ReadAddress = GetReadAddress(model, context),
                    WriteAddress = GetWriteAddress(model, context),
                };
            }
            catch (Exception)
            {
                // The caught exception is not passed to the new one, so the caller only sees where
                // to look: this component's location frame and its normal-info tab.
                var exception = new LocationException();
                exception.SetLocationFrame(model.GetLocationFrame());
                exception.SetTabItemLocationFrame(SwitchChangeLocationTable.SwitchChangeNormalInfo);
                throw exception;
            }
        }

        /// <summary>
        /// Packs the word switch options into one uint. Example: IsNoCircle with Increment and
        /// Release gives 4096 | 65536 | 2097152 = 2166784.
        /// </summary>
        private static uint GetWordFlags(SwitchChangeModel model)
        {
            var result = 0u;

            // Only Word switches carry these bits; any other type yields 0.
            if (model.SwitchChangeNormalInfo.SwitchChangeType != SwitchChangeType.Word)
                return result;

            var wordInfo = model.SwitchChangeWordInfo;

            // 4096 is bit 12.
            if (wordInfo.IsNoCircle)
                result |= 4096u;

            // Constant leaves bit 16 clear and Increment sets it. Any other value throws, and the
            // public builder converts that into a LocationException.
            switch (wordInfo.SwitchWordType)
            {
                case SwitchWordType.Constant:
                    result |= 0u;
                    break;
                case SwitchWordType.Increment:
                    result |= 65536u;
                    break;
                default:
                    throw new InvalidOperationException("开关类型异常:" + wordInfo.SwitchWordType);
            }

            // Press sets bit 20 and Release sets bit 21, so exactly one of them is set on success.
            switch (wordInfo.ActionType)
            {
                case ActionType.Press:
                    result |= 1048576u;
                    break;
                case ActionType.Release:
                    result |= 2097152u;
                    break;
                default:
                    throw new InvalidOperationException("动作类型异常:" + wordInfo.ActionType);
            }

            return result;
        }

        /// <summary>
        /// Builds the graphic block for a word switch: flag bits for illegal-input handling, error
        /// notice and animation, plus graph flags, the value address, an optional error address and
        /// the animation data.
        /// </summary>
        private static SwitchGraphicInfo CreateWordSwitchGraphic(SwitchChangeModel model, BuildContext context, Size size)
        {
            var wordInfo = model.SwitchChangeWordInfo;
            var services = context.Services;
            var result = new SwitchGraphicInfo();

            Torvoto.BitHelper.SetBits(ref result.Flags, 0, 3, 3);

            // DisplayType sets bit 8 and VisibilityType sets bit 9. Any other value throws.
            switch (wordInfo.SwitchChangeIllegalInputType)
            {
                case SwitchChangeIllegalInputType.DisplayType:
                    result.Flags |= 256u;
                    break;
                case SwitchChangeIllegalInputType.VisibilityType:
                    result.Flags |= 512u;
                    break;
                default:
                    throw new InvalidOperationException("非法输入类型异常:" + wordInfo.SwitchChangeIllegalInputType);
            }

            // Bit 11 records that error notice is on. The error address below also depends on this
            // setting.
            if (wordInfo.IsErrorNotice)
                result.Flags |= 2048u;

            // Sets bit 12, the same bit that the bit-switch graphic sets with 4096u.
            if (wordInfo.GraphicsAnimation.IsUsedAnimation)
                Torvoto.BitHelper.SetBitOn(ref result.Flags, 12);

            // The builder returns graphic flags through the callback, which stores them in result
            // before it is returned.
            GraphPropertyBuilder.Build(model.GraphProperty, model.DisplaySettings.Position.GetSize(),
                services.LanguageStore, value => result.GraphicFlags = value);

            // The data type of the read word address is passed along, so the word address is
            // encoded to match what the switch reads.
            result.Address = WordAddressBuilder.Build(wordInfo,
                model.SwitchChangeNormalInfo.ReadWordAddress.DataType, model.GraphProperty, context);
            // The error address is mapped only when error notice is on and a text source is in
            // use. Otherwise it stays null.
            result.ErrorAddress = wordInfo.IsErrorNotice &&
                                  wordInfo.SwitchChangeTextSourceUsingType != SwitchChangeTextSourceUsingType.None
                ? AddressMapper.Map(wordInfo.ErrorAddress, services.ScreenStore, services.TagStore,
                    services.AddressLabelService, services.ReportStore)
                : null;
            result.Animation = AnimationBuilder.Build(wordInfo.GraphicsAnimation);

            return result;
        }

        /// <summary>
        /// Bit-switch counterpart of BuildSwitchChangeInfo, with the same initializer order and
        /// exception wrapping. A model whose type is not Bit gets Flags 0.
        /// </summary>
        public static BitSwitchInfo BuildSwitchChangeInfoAlternate(this SwitchChangeModel model, BuildContext context, Vector offset)
        {
            try
            {
                return new BitSwitchInfo
                {
                    Common = model.BuildCommonInfo(context, offset),
                    Flags = GetBitFlags(model),
                    ReadAddress = GetReadAddress(model, context),
                    WriteAddress = GetWriteAddress(model, context),
                };
            }
            catch (Exception)
            {
                var exception = new LocationException();
                exception.SetLocationFrame(model.GetLocationFrame());
                exception.SetTabItemLocationFrame(SwitchChangeLocationTable.SwitchChangeNormalInfo);
                throw exception;
            }
        }

        /// <summary>
        /// Packs the bit switch options. Example: Toggle with Press gives 131072 | 1048576 =
        /// 1179648.
        /// </summary>
        private static uint GetBitFlags(SwitchChangeModel model)
        {
            uint result = 0;

            // Non-Bit models produce no flags.
            if (model.SwitchChangeNormalInfo.SwitchChangeType != SwitchChangeType.Bit)
                return result;

            var bitInfo = model.SwitchChangeBitInfo;

            // The switch function uses bits 16–17 as a two-bit field: SetOn 0, SetOff 1, Toggle 2
            // and Momentary 3, shifted left by 16.
            switch (bitInfo.SwitchType)
            {
                case SwitchType.SetOn:
                    result |= 0u;
                    break;
                case SwitchType.SetOff:
                    result |= 65536u;
                    break;
                case SwitchType.Toggle:
                    result |= 131072u;
                    break;
                case SwitchType.Momentary:
                    result |= 196608u;
                    break;
                default:
                    throw new InvalidOperationException("切换功能异常:" + model.SwitchChangeWordInfo.SwitchWordType);
            }

            // Press sets bit 20 and Release sets bit 21, matching the word-switch layout.
            switch (bitInfo.ActionType)
            {
                case ActionType.Press:
                    result |= 1048576u;
                    break;
                case ActionType.Release:
                    result |= 2097152u;
                    break;
                default:
                    throw new InvalidOperationException("动作类型异常:" + model.SwitchChangeWordInfo.ActionType);
            }

            return result;
        }

        /// <summary>
        /// Builds the graphic block for a bit switch. It is simpler than the word version: there is
        /// no illegal-input or error-address handling.
        /// </summary>
        private static SwitchGraphicInfo CreateBitSwitchGraphic(SwitchChangeModel model, BuildContext context, Size size)
        {
            var bitInfo = model.SwitchChangeBitInfo;
            var result = new SwitchGraphicInfo();

            Torvoto.BitHelper.SetBits(ref result.Flags, 0, 3, 3);

            // 4096 is bit 12, which the word graphic sets through SetBitOn(…, 12).
            if (bitInfo.GraphicsAnimation.IsUsedAnimation)
                result.Flags |= 4096u;

            GraphPropertyBuilder.Build(model.GraphProperty, size, context.Services.LanguageStore,
                value => result.GraphicFlags = value);

            // Unlike the word builder, this one receives the data type as its last argument, taken
            // from the read bit address.
            result.Address = BitAddressBuilder.Build(bitInfo, model.GraphProperty, context,
                model.SwitchChangeNormalInfo.ReadBitAddress.DataType);
            result.Animation = AnimationBuilder.Build(bitInfo.GraphicsAnimation);

            return result;
        }

        /// <summary>
        /// When IsReadAndWriteAddressDifferent is false, the write register is mapped from the read
        /// address, so reads and writes target the same place.
        /// </summary>
        private static AddressRegister GetWriteAddress(SwitchChangeModel model, BuildContext context)
        {
            var normalInfo = model.SwitchChangeNormalInfo;
            var services = context.Services;

            // Any type other than Bit or Word throws. Inside the public builders this becomes a
            // LocationException.
            switch (normalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    return AddressMapper.Map(
                        normalInfo.IsReadAndWriteAddressDifferent ? normalInfo.WriteBitAddress : normalInfo.ReadBitAddress,
                        services.ScreenStore, services.TagStore, services.AddressLabelService, services.ReportStore);
                case SwitchChangeType.Word:
                    return AddressMapper.Map(
                        normalInfo.IsReadAndWriteAddressDifferent ? normalInfo.WriteWordAddress : normalInfo.ReadWordAddress,
                        services.ScreenStore, services.TagStore, services.AddressLabelService, services.ReportStore);
                default:
                    throw new InvalidOperationException("操作类型异常:" + normalInfo.SwitchChangeType);
            }
        }

        /// <summary>
        /// Always maps the read address that matches the switch type, whatever the
        /// different-address setting is.
        /// </summary>
        private static AddressRegister GetReadAddress(SwitchChangeModel model, BuildContext context)
        {
            var normalInfo = model.SwitchChangeNormalInfo;
            var services = context.Services;

            switch (normalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    return AddressMapper.Map(normalInfo.ReadBitAddress,
                        services.ScreenStore, services.TagStore, services.AddressLabelService, services.ReportStore);
                case SwitchChangeType.Word:
                    return AddressMapper.Map(normalInfo.ReadWordAddress,
                        services.ScreenStore, services.TagStore, services.AddressLabelService, services.ReportStore);
                default:
                    throw new InvalidOperationException("操作类型异常:" + normalInfo.SwitchChangeType);
            }
        }

        /// <summary>
        /// Fills the settings shared by both switch kinds. It writes visibility flags first, so
        /// later steps add fields around those bits rather than replacing them.
        /// </summary>
        private static ComponentCommonInfo BuildCommonInfo(this SwitchChangeModel model, BuildContext context, Vector offset = default(Vector))
        {
            var services = context.Services;
            var controlSettings = model.ControlSettingsProperty;
            var info = new ComponentCommonInfo();

            ApplyVisibilityFlags(model, info);

            // Size limits come from the text model of the active switch type, so an unknown type
            // throws here before any graphic is built.
            var position = model.BuildGraphicPosition(context);
            info.Layout = DisplayLayoutBuilder.Build(position, offset);
            // A key code is looked up only when the keyboard is enabled and a nonzero KeyId is
            // set. Otherwise it is 0.
            info.KeyCode = controlSettings.IsUseKeyboard && controlSettings.KeyId != 0
                ? controlSettings.GetKeyboardKeyCode(context)
                : 0u;
            // Any type other than Bit takes the word graphic path. Both paths get the size taken
            // from the position that was just built.
            info.Graphic = model.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit
                ? CreateBitSwitchGraphic(model, context, DisplayLayoutBuilder.GetSize(position))
                : CreateWordSwitchGraphic(model, context, DisplayLayoutBuilder.GetSize(position));
            info.Location = ControlSettingsBuilder.BuildLocation(controlSettings, context);
            // The first and second control values go into indexes 0 and 1 of the array returned by
            // GetControlValues.
            info.GetControlValues()[0] = ControlSettingsBuilder.BuildFirstValue(controlSettings, context);
            info.GetControlValues()[1] = ControlSettingsBuilder.BuildSecondValue(controlSettings, context);
            info.Control = ControlSettingsBuilder.Build(controlSettings, services.ScreenStore, services.TagStore,
                services.AddressLabelService, services.ReportStore);
            info.Display = BindingFactory.CreateDisplayBinding(model.DisplaySettings.Settings, services.ScreenStore,
                services.TagStore, services.AddressLabelService, services.ReportStore);
            info.Reserved = null;

            // DynamicGraph is only assigned when dynamic graphs are in use. Otherwise it keeps its
            // default, matching bit 31 being left clear.
            if (model.DynamicGraphInfo.UseDynamicGraph)
                info.DynamicGraph = ConditionBindingFactory.Create(model.DynamicGraphInfo, services.ScreenStore,
                    services.TagStore, services.AddressLabelService, services.ReportStore);

            info.Communication = CommunicationBuilder.Build(model.CommunicationSettings, services.ScreenStore,
                services.TagStore, services.AddressLabelService, services.ReportStore);

            return info;
        }

        /// <summary>
        /// Maps the control's KeyId to the packed code stored in KeyCode.
        /// </summary>
        public static uint GetKeyboardKeyCode(this ControlSettingsPropertyModel info, BuildContext context)
        {
            var keyboardInfo = context.Services.TagStore.Model.KeyboardInfo;
            // First throws InvalidOperationException when the project's keyboard is not in
            // KeyboardConfigs, or when that keyboard has no key with this id. A match returns the
            // same id, so this lookup only checks that the key exists.
            var keyId = KeyboardConfigManager.KeyboardConfigs
                .First(config => config.ID == keyboardInfo.KeyboardID)
                .GetKeyConfigSettings()
                .First(key => key.Id == info.KeyId)
                .Id;

            // Fixed table from key id to code. Example: id 50 returns 97. Any id not listed, even
            // one found in the config, returns 0.
            switch (keyId)
            {
                case 112: return 3223600u;
                case 113: return 3289136u;
                case 114: return 3354672u;
                case 115: return 3420208u;
                case 116: return 3485744u;
                case 117: return 3551280u;
                case 118: return 3616816u;
                case 119: return 3682352u;
                case 120: return 3747888u;
                case 121: return 3158320u;
                case 122: return 3223856u;
                case 123: return 3289392u;
                case 50: return 97u;
                case 51: return 98u;
                case 52: return 99u;
                case 53: return 100u;
                case 54: return 101u;
                case 55: return 102u;
                case 56: return 103u;
                case 57: return 104u;
                case 58: return 105u;
                case 59: return 106u;
                case 60: return 107u;
                case 61: return 108u;
                case 62: return 109u;
                case 63: return 110u;
                case 64: return 111u;
                case 65: return 112u;
                case 66: return 113u;
                case 67: return 114u;
                case 68: return 115u;
                case 69: return 116u;
                case 70: return 117u;
                case 71: return 118u;
                case 72: return 119u;
                case 73: return 120u;
                case 74: return 121u;
                case 75: return 122u;
                case 38: return 3223601u;
                case 40: return 3289137u;
                case 37: return 3354673u;
                case 39: return 3420209u;
                case 13: return 3485745u;
                case 27: return 3551281u;
                case 80: return 48u;
                case 81: return 49u;
                case 82: return 50u;
                case 83: return 51u;
                case 84: return 52u;
                case 85: return 53u;
                case 86: return 54u;
                case 87: return 55u;
                case 88: return 56u;
                case 89: return 57u;
                case 90: return 46u;
                case 46: return 3682353u;
                case 33: return 3747889u;
                case 34: return 3158321u;
                case 35: return 3223857u;
                case 36: return 3289393u;
                default: return 0u;
            }
        }

        /// <summary>
        /// Sets component-level flag bits from control, dynamic graph and communication settings.
        /// </summary>
        private static void ApplyVisibilityFlags(SwitchChangeModel model, ComponentCommonInfo info)
        {
            var controlSettings = model.ControlSettingsProperty;

            // The dirty-mark bit (8) and hide-on-mismatch bit (9) are only set when enabling is
            // condition-based.
            if (controlSettings.EnableType == ControlSettingsEnableType.Condition)
            {
                if (controlSettings.IsShowDirtyMark)
                    info.Flags = info.Flags | 256u;

                if (controlSettings.IsHideWhenNotMatch)
                    info.Flags = info.Flags | 512u;
            }

            // Bit 31 marks that the component uses a dynamic graph, which pairs with the
            // DynamicGraph binding built in BuildCommonInfo.
            if (model.DynamicGraphInfo.UseDynamicGraph)
                Torvoto.BitHelper.SetBitOn(ref info.Flags, 31);

            // Bit 15 is set when communication visibility is Hide.
            if (model.CommunicationSettings.VisibilityType == VisibilityType.Hide)
                Torvoto.BitHelper.SetBitOn(ref info.Flags, 15);
        }

        /// <summary>
        /// Copies the designed position and size, then adds the min and max width and height
        /// allowed for this switch's text model.
        /// </summary>
        private static GraphicPosition BuildGraphicPosition(this SwitchChangeModel model, BuildContext context)
        {
            var position = model.DisplaySettings.Position;
            // Creating the size limits needs both the unit and project stores from the context.
            var componentSizeLimt =
                ComponentSizeLimtFactory.CreateForSwitchChange(model.GetSwitchChangeTextModel(),
                    context.Services.UnitStore, context.Services.ProjectStore);
            var result = new GraphicPosition();

            result.X = position.X;
            result.Y = position.Y;
            result.Width = position.Width;
            result.Height = position.Height;
            result.MinWidth = componentSizeLimt.MinWidth;
            result.MaxWidth = componentSizeLimt.MaxWidth;
            result.MinHeight = componentSizeLimt.MinHeight;
            result.MaxHeight = componentSizeLimt.MaxHeight;

            return result;
        }

        /// <summary>
        /// Returns the bit or word info as the shared text model, choosing by the switch type.
        /// </summary>
        public static ISwitchChangeTextModel GetSwitchChangeTextModel(this SwitchChangeModel model)
        {
            var switchChangeType = model.SwitchChangeNormalInfo.SwitchChangeType;

            switch (switchChangeType)
            {
                case SwitchChangeType.Bit:
                    return (ISwitchChangeTextModel)model.SwitchChangeBitInfo;
                case SwitchChangeType.Word:
                    return (ISwitchChangeTextModel)model.SwitchChangeWordInfo;
                default:
                    // Unlike the other helpers, an unknown type here raises
                    // InvalidEnumArgumentException, which reports the bad integer value and the
                    // enum type.
                    throw new InvalidEnumArgumentException("switchChangeType",
                        (int)model.SwitchChangeNormalInfo.SwitchChangeType, typeof(SwitchChangeType));
            }
        }
    }
}
