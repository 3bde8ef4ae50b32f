/*
 * Converts a switch-change component model into a runtime record holding display settings, a flags
 * word, and read and write address bindings. The two public entry points fill different record
 * types and differ in one field: one takes word-mode flags and the other bit-mode flags, and each
 * flag helper returns 0 when the model is in the other mode. The SwitchChangeType on the normal
 * info decides, throughout, which sub-model, address pair, setting builder and text model are
 * used. Helpers that need platform services get them by casting the build context. Any exception
 * during conversion is rethrown as a location exception that names the component's frame and its
 * normal-info tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ActionType = FenviDor.Hmi.Components.Parts.SwitchChangePart.ActionType;
using SwitchChangeType = FenviDor.Hmi.Components.Parts.SwitchChangePart.SwitchChangeType;
using SwitchWordType = FenviDor.Hmi.Components.Parts.SwitchChangePart.SwitchWordType;
using SwitchType = FenviDor.Hmi.Components.Parts.SwitchChangePart.SwitchType;
using SwitchChangeIllegalInputType = FenviDor.Hmi.Components.Parts.SwitchChangePart.SwitchChangeIllegalInputType;
using SwitchChangeTextSourceUsingType = FenviDor.Hmi.Components.Parts.SwitchChangePart.SwitchChangeTextSourceUsingType;
using ISwitchChangeTextModel = FenviDor.Hmi.Components.Parts.SwitchChangePart.ISwitchChangeTextModel;
using SwitchChangeModel = FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeModel;
using SwitchChangeNormalModel = FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Normal.SwitchChangeNormalModel;
using SwitchChangeWordModel = FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Word.SwitchChangeWordModel;
using SwitchChangeBitModel = FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Bit.SwitchChangeBitModel;
using ControlSettingsPropertyModel = FenviDor.Hmi.Models.Components.Parts.ControlSetting.ControlSettingsPropertyModel;
using DisplaySettingsWithConditionModel = FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel;
using GraphicsAnimationModel = FenviDor.Hmi.Models.Components.GraphicsAnimationModel;
using DynamicGraphModel = FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel;
using AddressModel = FenviDor.Hmi.Models.Address.AddressModel;
using GraphicPosition = FenviDor.GraphicsDesign.GraphicPosition;
using KeyInfo = FenviDor.HMIWizard.Configurations.KeyInfo;

namespace SwitchChangeBuilders
{
    internal static class SwitchChangeExtensions
    {
        /// <summary>
        /// Builds the record for a word-mode switch. The initializer runs top to bottom, so the
        /// display settings, including the nested word or bit setting, are built before the flags
        /// and the two address bindings. z6VFoVryyl gets GetNormalFlags, which is 0 unless the type
        /// is Word.
        /// </summary>
        public static Ri0mDqBUjo2eylrWZbP.SwitchChangeInfo ToSwitchChangeInfo(this object model, object context, Vector offset)
        {
            // Every failure below, whether a bad cast, an unknown enum value or a missing keyboard
            // key, is replaced by a LocationFrameException. The original exception is not
            // attached.
            try
            {
                var switchChange = (SwitchChangeModel)model;
                return new Ri0mDqBUjo2eylrWZbP.SwitchChangeInfo
                {
                    VCn5zkM6hF = CreateDisplaySettings(switchChange, context, offset),
                    z6VFoVryyl = GetNormalFlags(switchChange),
                    UGBFlVeLef = GetNormalOperationModel(switchChange, context),
                    WJmF9cevY1 = GetOperationModel(switchChange, context)
                };
            }
            catch (Exception)
            {
                var exception = new LocationErrors.LocationFrameException();
                // The handler casts model again, so a model that is not a ComponentBaseModel
                // throws an InvalidCastException from here instead of the location exception.
                exception.sxM0ruQEyE((FenviDor.Hmi.Models.Components.ComponentLocationFrame)((FenviDor.Hmi.Models.Components.ComponentBaseModel)model).GetLocationFrame());
                exception.foT0HKQh07((FenviDor.Locating.TabItemLocationFrame)FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeLocationTable.SwitchChangeNormalInfo);
                throw exception;
            }
        }

        /// <summary>
        /// Same conversion as ToSwitchChangeInfo, but it fills a NamedRecord2 and puts GetBitFlags
        /// in Count. For a word-mode model, Count is therefore 0.
        /// </summary>
        public static App.Serialization.NamedRecord.NamedRecord2 ToSwitchChangeBitModel(this object model, object context, Vector offset)
        {
            try
            {
                var switchChange = (SwitchChangeModel)model;
                return new App.Serialization.NamedRecord.NamedRecord2
                {
                    Name = CreateDisplaySettings(switchChange, context, offset),
                    Count = GetBitFlags(switchChange),
                    Tag = GetNormalOperationModel(switchChange, context),
                    Payload = GetOperationModel(switchChange, context)
                };
            }
            catch (Exception)
            {
                var exception = new LocationErrors.LocationFrameException();
                exception.sxM0ruQEyE((FenviDor.Hmi.Models.Components.ComponentLocationFrame)((FenviDor.Hmi.Models.Components.ComponentBaseModel)model).GetLocationFrame());
                // This reports the same tab frame as the word-mode entry point, so errors from
                // both paths point at the normal-info tab.
                exception.foT0HKQh07((FenviDor.Locating.TabItemLocationFrame)FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.SwitchChangeLocationTable.SwitchChangeNormalInfo);
                throw exception;
            }
        }

        /// <summary>
        /// A context that is not a ServiceContainer, or services that are not AppServices, fail
        /// here with InvalidCastException. Inside the entry points, that failure becomes a location
        /// exception.
        /// </summary>
        private static ServiceHost.AppServices GetServices(object context)
        {
            return (ServiceHost.AppServices)((BuildContexts.ServiceContainer)context).Services;
        }

        /// <summary>
        /// Shared by both address getters so that each binding is built with the same four
        /// services: channel, device, address label and license.
        /// </summary>
        private static I9HdLWBuEOFpegLxgii.DataValue CreateAddressValue(object address, ServiceHost.AppServices services)
        {
            return (I9HdLWBuEOFpegLxgii.DataValue)ColorFactories.BindingFactory.TPL8A4pRay(address, services.ChannelService, services.DeviceService, services.AddressLabelService, services.LicenseService);
        }

        /// <summary>
        /// Flags are only produced for Word mode; any other type returns 0 at once. Worked example:
        /// NoCircle (4096, bit 12) with Decrease (65536, bit 16) and Press (1048576, bit 20) gives
        /// 1118208. Increase adds nothing, so it leaves bit 16 clear.
        /// </summary>
        private static uint GetNormalFlags(SwitchChangeModel model)
        {
            uint flags = 0u;
            var normalInfo = (SwitchChangeNormalModel)model.SwitchChangeNormalInfo;
            if (normalInfo.SwitchChangeType != SwitchChangeType.Word)
            {
                return flags;
            }
            var wordInfo = (SwitchChangeWordModel)model.SwitchChangeWordInfo;
            if (wordInfo.IsNoCircle)
            {
                flags |= 4096u;
            }
            switch (wordInfo.SwitchWordType)
            {
                case SwitchWordType.Increase:
                    break;
                case SwitchWordType.Decrease:
                    flags |= 65536u;
                    break;
                default:
                    // Only Increase and Decrease are accepted. Any other word type aborts the
                    // whole conversion, and the entry point turns that into a location exception.
                    throw new InvalidOperationException("开关类型异常:" + wordInfo.SwitchWordType.ToString());
            }
            // Press and Release set separate bits (20 and 21) rather than sharing one, and any
            // other action type throws.
            switch (wordInfo.ActionType)
            {
                case ActionType.Press:
                    flags |= 1048576u;
                    break;
                case ActionType.Release:
                    flags |= 2097152u;
                    break;
                default:
                    throw new InvalidOperationException("动作类型异常:" + wordInfo.ActionType.ToString());
            }
            return flags;
        }

        /// <summary>
        /// Builds the nested setting for word mode. BitHelper.SetBits runs first on a fresh value,
        /// and the later steps only OR bits in, so the ordering cannot clear what SetBits wrote.
        /// </summary>
        private static pOLBgTJDTeo9UoxClda.WordSettingData CreateNormalSetting(SwitchChangeModel model, object context, Size size)
        {
            var normalInfo = (SwitchChangeNormalModel)model.SwitchChangeNormalInfo;
            var wordInfo = (SwitchChangeWordModel)model.SwitchChangeWordInfo;
            var result = new pOLBgTJDTeo9UoxClda.WordSettingData();
            Torvoto.BitHelper.SetBits(ref result.MdwGwyJppl, 0, 3, 3);
            // Ignore sets bit 8 and Clamp sets bit 9. Exactly one of the two is set, because every
            // other value throws.
            switch (wordInfo.SwitchChangeIllegalInputType)
            {
                case SwitchChangeIllegalInputType.Ignore:
                    result.MdwGwyJppl |= 256u;
                    break;
                case SwitchChangeIllegalInputType.Clamp:
                    result.MdwGwyJppl |= 512u;
                    break;
                default:
                    throw new InvalidOperationException("非法输入类型异常:" + wordInfo.SwitchChangeIllegalInputType.ToString());
            }
            if (wordInfo.IsErrorNotice)
            {
                result.MdwGwyJppl |= 2048u;
            }
            // When animation is used, bit 12 is passed to SetBitOn here, while the bit-mode
            // builder ORs in 4096 directly.
            var animation = (GraphicsAnimationModel)wordInfo.GraphicsAnimation;
            if (animation.IsUsedAnimation)
            {
                Torvoto.BitHelper.SetBitOn(ref result.MdwGwyJppl, 12);
            }
            var displaySettings = (DisplaySettingsWithConditionModel)model.DisplaySettings;
            var services = GetServices(context);
            // The size handed to ValueWriter is taken from the display settings' position through
            // GetSize. The callback stores the written value into co4G5QUHMS.
            DRKHNKmqMg7SousTSmb.ValueWriter.JOX7F2HbKF(model.GraphProperty, FenviDor.GraphicsDesign.GraphicsPositionExtensions.GetSize((FenviDor.Hmi.Components.IReadonlyGraphicPosition)displaySettings.Position), services.ModuleService, new Action<uint>(value => result.co4G5QUHMS = value));
            // State changes are built from the word info and the data type of the read word
            // address, so the state values follow the type of the address being read.
            result.xRoGF7vClw = SwitchChangeConverters.SwitchChangeConverterHelpers.CreateStateChanges(wordInfo, ((AddressModel)normalInfo.ReadWordAddress).DataType, model.GraphProperty, context);
            // An error-address binding is created only when error notice is on and the text source
            // is not TextLibrary. In every other case the field is null.
            result.SGqGJbHZLT = wordInfo.IsErrorNotice && wordInfo.SwitchChangeTextSourceUsingType != SwitchChangeTextSourceUsingType.TextLibrary ? ColorFactories.BindingFactory.TPL8A4pRay(wordInfo.ErrorAddress, services.ChannelService, services.DeviceService, services.AddressLabelService, services.LicenseService) : null;
            result.J97GP5j1xx = qxrxOSlukManylEgnKJ.ValueConverter.sOw7lxuyaa(animation);
            return result;
        }

        /// <summary>
        /// Mirror of GetNormalFlags for Bit mode; any non-Bit type returns 0. The switch function
        /// occupies bits 16 and 17 as a two-bit field: SetOn is 0, SetOff is 65536, Invert is
        /// 131072, and Momentary is 196608, which sets both bits. Example: Invert with Release
        /// gives 131072 + 2097152 = 2228224.
        /// </summary>
        private static uint GetBitFlags(SwitchChangeModel model)
        {
            uint flags = 0u;
            var normalInfo = (SwitchChangeNormalModel)model.SwitchChangeNormalInfo;
            if (normalInfo.SwitchChangeType != SwitchChangeType.Bit)
            {
                return flags;
            }
            var bitInfo = (SwitchChangeBitModel)model.SwitchChangeBitInfo;
            switch (bitInfo.SwitchType)
            {
                case SwitchType.SetOn:
                    break;
                case SwitchType.SetOff:
                    flags |= 65536u;
                    break;
                case SwitchType.Invert:
                    flags |= 131072u;
                    break;
                case SwitchType.Momentary:
                    flags |= 196608u;
                    break;
                default:
                    throw new InvalidOperationException("切换功能异常:" + ((SwitchChangeWordModel)model.SwitchChangeWordInfo).SwitchWordType.ToString());
            }
            switch (bitInfo.ActionType)
            {
                case ActionType.Press:
                    flags |= 1048576u;
                    break;
                case ActionType.Release:
                    flags |= 2097152u;
                    break;
                default:
                    throw new InvalidOperationException("动作类型异常:" + ((SwitchChangeWordModel)model.SwitchChangeWordInfo).ActionType.ToString());
            }
            return flags;
        }

        /// <summary>
        /// Builds the nested setting for bit mode. There is no illegal-input or error-notice
        /// handling, only the SetBits initialisation, the animation flag, the value writer, the
        /// text lookup and the animation converter.
        /// </summary>
        private static pOLBgTJDTeo9UoxClda.WordSettingData CreateBitSetting(SwitchChangeModel model, object context, Size size)
        {
            var normalInfo = (SwitchChangeNormalModel)model.SwitchChangeNormalInfo;
            var bitInfo = (SwitchChangeBitModel)model.SwitchChangeBitInfo;
            var result = new pOLBgTJDTeo9UoxClda.WordSettingData();
            Torvoto.BitHelper.SetBits(ref result.MdwGwyJppl, 0, 3, 3);
            var animation = (GraphicsAnimationModel)bitInfo.GraphicsAnimation;
            if (animation.IsUsedAnimation)
            {
                result.MdwGwyJppl |= 4096u;
            }
            var services = GetServices(context);
            // Unlike the word-mode builder, this uses the size passed in. That size is the
            // constrained size computed by CreateDisplaySettings.
            DRKHNKmqMg7SousTSmb.ValueWriter.JOX7F2HbKF(model.GraphProperty, size, services.ModuleService, new Action<uint>(value => result.co4G5QUHMS = value));
            // The text lookup receives the data type of the read bit address, which parallels the
            // word path's use of the read word address type.
            result.xRoGF7vClw = GivmogYf4HN1Oc1o3kK.TextLookup.qbcfFlVWvx(bitInfo, model.GraphProperty, context, ((AddressModel)normalInfo.ReadBitAddress).DataType);
            result.J97GP5j1xx = qxrxOSlukManylEgnKJ.ValueConverter.sOw7lxuyaa(animation);
            return result;
        }

        /// <summary>
        /// Returns the address that the switch writes to. The write address is used only when
        /// IsReadAndWriteAddressDifferent is set; otherwise the read address is reused, so a switch
        /// with one shared address reads and writes the same location.
        /// </summary>
        private static I9HdLWBuEOFpegLxgii.DataValue GetOperationModel(SwitchChangeModel model, object context)
        {
            var normalInfo = (SwitchChangeNormalModel)model.SwitchChangeNormalInfo;
            var services = GetServices(context);
            switch (normalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    if (normalInfo.IsReadAndWriteAddressDifferent)
                    {
                        return CreateAddressValue(normalInfo.WriteBitAddress, services);
                    }
                    return CreateAddressValue(normalInfo.ReadBitAddress, services);
                case SwitchChangeType.Word:
                    if (normalInfo.IsReadAndWriteAddressDifferent)
                    {
                        return CreateAddressValue(normalInfo.WriteWordAddress, services);
                    }
                    return CreateAddressValue(normalInfo.ReadWordAddress, services);
                default:
                    throw new InvalidOperationException("操作类型异常:" + normalInfo.SwitchChangeType.ToString());
            }
        }

        /// <summary>
        /// Always returns the read address for the current mode, whatever the read/write flag says.
        /// It pairs with GetOperationModel to give the record separate read and write bindings.
        /// </summary>
        private static I9HdLWBuEOFpegLxgii.DataValue GetNormalOperationModel(SwitchChangeModel model, object context)
        {
            var normalInfo = (SwitchChangeNormalModel)model.SwitchChangeNormalInfo;
            var services = GetServices(context);
            switch (normalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    return CreateAddressValue(normalInfo.ReadBitAddress, services);
                case SwitchChangeType.Word:
                    return CreateAddressValue(normalInfo.ReadWordAddress, services);
                default:
                    throw new InvalidOperationException("操作类型异常:" + normalInfo.SwitchChangeType.ToString());
            }
        }

        /// <summary>
        /// Steps run in this order: flag bits from the control settings, position bounds shifted by
        /// offset, keyboard code, the nested bit or word setting, the three control-setting values,
        /// the enable binding, the border, the optional dynamic graph and the visibility model.
        /// </summary>
        private static kc3K5QyhuCrE2pqgb4r.DisplaySettingsData CreateDisplaySettings(SwitchChangeModel model, object context, Vector offset = default(Vector))
        {
            var controlSettings = (ControlSettingsPropertyModel)model.ControlSettingsProperty;
            var display = new kc3K5QyhuCrE2pqgb4r.DisplaySettingsData();
            ApplyControlSettings(model, display);
            GraphicPosition position = GetGraphicPosition(model, context);
            display.QgOALg51ZF = PositionGeometry.PositionExtensions.GetPositionBounds(position, offset);
            // No keyboard lookup runs unless the keyboard is enabled and KeyId is non-zero;
            // otherwise the code is 0. Because of this, a project without a keyboard config does
            // not reach the First calls in GetKeyboardCode.
            display.KlZAEmWCew = controlSettings.IsUseKeyboard && controlSettings.KeyId != 0 ? GetKeyboardCode(controlSettings, context) : 0u;
            var normalInfo = (SwitchChangeNormalModel)model.SwitchChangeNormalInfo;
            // Only Bit selects the bit builder. Every other type goes to the word builder, and the
            // address getters called afterwards throw for any type that is neither Bit nor Word.
            display.rYFAOP6E0g = normalInfo.SwitchChangeType == SwitchChangeType.Bit
                ? CreateBitSetting(model, context, PositionGeometry.PositionExtensions.GetConstrainedSize(position))
                : CreateNormalSetting(model, context, PositionGeometry.PositionExtensions.GetConstrainedSize(position));
            // DVwARpc59w is treated as an object array with at least two slots. Slots 0 and 1 are
            // filled from the control settings.
            display.gPAABO8K6O = sHVMWKlXLukGBRffHKY.SettingsFactory.kBiCRbkJbT(controlSettings, context);
            ((object[])display.DVwARpc59w())[0] = sHVMWKlXLukGBRffHKY.SettingsFactory.i56CcVIaRM(controlSettings, context);
            ((object[])display.DVwARpc59w())[1] = sHVMWKlXLukGBRffHKY.SettingsFactory.WwdCr8qvNf(controlSettings, context);
            var services = GetServices(context);
            display.yVoAz8FKpL = sHVMWKlXLukGBRffHKY.SettingsFactory.O8dCk9xKba(controlSettings, services.ChannelService, services.DeviceService, services.AddressLabelService, services.LicenseService);
            display.gx3SovojrH = BorderFactories.BorderFactory.Q1gxSNiX42(((DisplaySettingsWithConditionModel)model.DisplaySettings).Settings, services.ChannelService, services.DeviceService, services.AddressLabelService, services.LicenseService);
            display.uQKSlm9lD9 = null;
            var dynamicGraph = (DynamicGraphModel)model.DynamicGraphInfo;
            // EhXS9HSa5p is assigned only when the dynamic graph is used; otherwise it keeps its
            // default value. This matches the bit 31 set by ApplyControlSettings.
            if (dynamicGraph.UseDynamicGraph)
            {
                display.EhXS9HSa5p = K4md0pl6ckwQwDLfJpN.DynamicGraphFactory.Q9lxvI79BK(dynamicGraph, services.ChannelService, services.DeviceService, services.AddressLabelService, services.LicenseService);
            }
            display.DQuSDhr4tC = CommunicationVisibility.CommunicationVisibilityExtensions.CreateVisibleCommunicationModel(model.CommunicationSettings, services.ChannelService, services.DeviceService, services.AddressLabelService, services.LicenseService);
            return display;
        }

        /// <summary>
        /// Maps the configured key to the code stored in the display settings. The project's
        /// keyboard config is found by KeyboardID, and the key by KeyId. Either First call throws
        /// InvalidOperationException when nothing matches.
        /// </summary>
        public static uint GetKeyboardCode(this object controlSettings, object context)
        {
            var info = (ControlSettingsPropertyModel)controlSettings;
            var services = GetServices(context);
            var project = (FenviDor.Hmi.Models.Device.HMIProjectModel)((KTprRZbO6jS4eNit6sF.IModelHost)services.DeviceService).Model;
            var keyboardInfo = (FenviDor.Hmi.Models.Device.KeyboardModel)project.KeyboardInfo;
            var keyboardConfig = FenviDor.HMIWizard.Configurations.KeyboardConfigManager.KeyboardConfigs.First(config => config.ID == keyboardInfo.KeyboardID);
            // The lookup matches on Id and then returns that Id, so keyId always equals
            // info.KeyId. The lookup only checks that the key exists in the selected keyboard
            // config.
            int keyId = ((IEnumerable<KeyInfo>)keyboardConfig.GetKeyConfigSettings()).First(key => key.Id == info.KeyId).Id;
            // Each listed id maps to a fixed code. An id that is not listed returns 0, the same
            // value that CreateDisplaySettings writes when the keyboard is not used.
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
        /// Only ORs bits into IFJAkmmRtL and never clears any, so it relies on receiving a freshly
        /// created display object.
        /// </summary>
        private static void ApplyControlSettings(SwitchChangeModel model, kc3K5QyhuCrE2pqgb4r.DisplaySettingsData display)
        {
            var controlSettings = (ControlSettingsPropertyModel)model.ControlSettingsProperty;
            // The dirty mark (bit 8) and hide-when-not-matching (bit 9) flags count only when
            // enabling is conditional. With any other enable type, both stay clear whatever their
            // settings say.
            if (controlSettings.EnableType == FenviDor.Hmi.Components.Parts.ControlSettingsEnableType.Condition)
            {
                if (controlSettings.IsShowDirtyMark)
                {
                    display.IFJAkmmRtL |= 256u;
                }
                if (controlSettings.IsHideWhenNotMatch)
                {
                    display.IFJAkmmRtL |= 512u;
                }
            }
            // Bit 31 is set whenever a dynamic graph is in use, independent of the enable type,
            // and the same condition controls whether EhXS9HSa5p is filled.
            if (((DynamicGraphModel)model.DynamicGraphInfo).UseDynamicGraph)
            {
                Torvoto.BitHelper.SetBitOn(ref display.IFJAkmmRtL, 31);
            }
            var communicationSettings = (FenviDor.Hmi.Models.Components.Parts.CommunicationSetting.CommunicationSettingModel)model.CommunicationSettings;
            // Bit 15 is set only for condition-based visibility.
            if (communicationSettings.VisibilityType == FenviDor.Hmi.Components.Graphicses.VisibilityType.Condition)
            {
                Torvoto.BitHelper.SetBitOn(ref display.IFJAkmmRtL, 15);
            }
        }

        /// <summary>
        /// Copies X, Y, Width and Height from the stored position. The min and max limits come from
        /// a size limit computed from the current text model, so they depend on the languages and
        /// the text library.
        /// </summary>
        private static GraphicPosition GetGraphicPosition(SwitchChangeModel model, object context)
        {
            var displaySettings = (DisplaySettingsWithConditionModel)model.DisplaySettings;
            var position = (FenviDor.Hmi.Models.Components.GraphicsPositionModel)displaySettings.Position;
            var services = GetServices(context);
            // ProfileService is cast as the language config service and ProjectService as the text
            // library service. Either cast fails if those services do not implement the
            // interfaces.
            var sizeLimit = (FenviDor.Hmi.Components.IComponentSizeLimt)FenviDor.Hmi.Models.Components.ComponentSizeLimtFactory.CreateForSwitchChange(
                GetSwitchChangeTextModel(model),
                (FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigService)services.ProfileService,
                (FenviDor.Hmi.TextLibrary.IReadonlyTextLibraryService)services.ProjectService);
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

        /// <summary>
        /// Returns the mode-specific sub-model as the text model: bit info for Bit and word info
        /// for Word. Any other type throws InvalidEnumArgumentException, carrying the raw integer
        /// value of the type.
        /// </summary>
        public static ISwitchChangeTextModel GetSwitchChangeTextModel(this object model)
        {
            var switchChange = (SwitchChangeModel)model;
            var normalInfo = (SwitchChangeNormalModel)switchChange.SwitchChangeNormalInfo;
            switch (normalInfo.SwitchChangeType)
            {
                case SwitchChangeType.Bit:
                    return (ISwitchChangeTextModel)switchChange.SwitchChangeBitInfo;
                case SwitchChangeType.Word:
                    return (ISwitchChangeTextModel)switchChange.SwitchChangeWordInfo;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException("switchChangeType", (int)normalInfo.SwitchChangeType, typeof(SwitchChangeType));
            }
        }
    }
}
