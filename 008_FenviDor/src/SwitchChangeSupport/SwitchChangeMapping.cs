/*
 * Turns a switch-change model into the render result the HMI needs, in a word form and a bit form.
 * BuildWordRenderResult and BuildBitRenderResult are the entry points. Each casts its untyped
 * arguments, then builds four things: component settings, an option bitmask, a read source and a
 * write source. Nearly every step branches on SwitchChangeNormalInfo.SwitchChangeType, which picks
 * the bit or word info, the bit or word addresses and the bit or word render data.
 * CreateComponentSettings gathers position, size limits, key code, render data and control-setting
 * content, calling GetKeyCode and GetSwitchChangeTextModel on the way.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Torvoto;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.HMIWizard.Configurations;

namespace SwitchChangeSupport
{
    /// <summary>
    /// Static extension helpers with no fields. Every method works only from its arguments and the
    /// services reached through the ServiceContext.
    /// </summary>
    internal static class SwitchChangeMapping
    {
        #region Render Result

        /// <summary>
        /// 生成字开关渲染结果。
        /// </summary>
        /// <param name="switchChangeModel">开关切换模型</param>
        /// <param name="context">服务上下文</param>
        /// <param name="offset">位置偏移</param>
        /// <returns>渲染结果</returns>
        public static SwitchChangeWordRenderResult BuildWordRenderResult(this object switchChangeModel, object context, Vector offset)
        {
            // Any exception from the casts or from the four builders is caught and replaced by a
            // DataBlockPartException. That exception carries the model's location frame and points
            // at the SwitchChangeNormalInfo tab, so the error can be traced to the component.
            try
            {
                var model = (SwitchChangeModel)switchChangeModel;
                var serviceContext = (ServiceContext)context;
                // Settings is evaluated first, so a type that is neither bit nor word already
                // throws inside CreateComponentSettings. Option comes from CalcWordOption, which
                // yields 0 rather than throwing when the model is of bit type.
                return new SwitchChangeWordRenderResult
                {
                    Settings = model.CreateComponentSettings(serviceContext, offset),
                    Option = CalcWordOption(model),
                    ReadSource = CreateReadSource(model, serviceContext),
                    WriteSource = CreateWriteSource(model, serviceContext),
                };
            }
            catch (Exception)
            {
                // The raw argument is cast again to ComponentBaseModel to reach GetLocationFrame,
                // because the typed local from the try block is out of scope here.
                var exception = new DataBlockPartException();
                exception.SetLocationFrame(((ComponentBaseModel)switchChangeModel).GetLocationFrame());
                exception.SetTabItemLocation(SwitchChangeLocationTable.SwitchChangeNormalInfo);
                throw exception;
            }
        }

        /// <summary>
        /// 生成位开关渲染结果。
        /// </summary>
        /// <param name="switchChangeModel">开关切换模型</param>
        /// <param name="context">服务上下文</param>
        /// <param name="offset">位置偏移</param>
        /// <returns>渲染结果</returns>
        public static SwitchChangeBitRenderResult BuildBitRenderResult(this object switchChangeModel, object context, Vector offset)
        {
            // Follows the same steps as BuildWordRenderResult, but the option comes from
            // CalcBitOption, which returns 0 for a word-type model. Failures are rewrapped the
            // same way.
            try
            {
                var model = (SwitchChangeModel)switchChangeModel;
                var serviceContext = (ServiceContext)context;
                return new SwitchChangeBitRenderResult
                {
                    Settings = model.CreateComponentSettings(serviceContext, offset),
                    Option = CalcBitOption(model),
                    ReadSource = CreateReadSource(model, serviceContext),
                    WriteSource = CreateWriteSource(model, serviceContext),
                };
            }
            catch (Exception)
            {
                // Same rewrapping as the word variant: the location frame plus the normal-info
                // tab.
                var exception = new DataBlockPartException();
                exception.SetLocationFrame(((ComponentBaseModel)switchChangeModel).GetLocationFrame());
                exception.SetTabItemLocation(SwitchChangeLocationTable.SwitchChangeNormalInfo);
                throw exception;
            }
        }

        #endregion Render Result

        #region CalcOption

        /// <summary>
        /// 计算字开关选项值。
        /// </summary>
        /// <param name="switchChangeModel">开关切换模型</param>
        /// <returns>选项值</returns>
        private static uint CalcWordOption(SwitchChangeModel switchChangeModel)
        {
            // Builds the mask from three independent parts: 0x1000 for no circle; 0x10000 for
            // BitOff, where BitOn adds nothing; and 0x100000 or 0x200000 for the action. Example:
            // IsNoCircle with BitOff and Subtract gives 0x1000 | 0x10000 | 0x200000 = 0x211000.
            uint option = 0u;
            // A model of any other type gets option 0 without its word info being read.
            if (switchChangeModel.SwitchChangeNormalInfo.SwitchChangeType != SwitchChangeType.WordType)
                return option;

            var wordInfo = switchChangeModel.SwitchChangeWordInfo;
            if (wordInfo.IsNoCircle)
                option |= 0x1000u;

            switch (wordInfo.SwitchWordType)
            {
                case SwitchWordType.BitOn:
                    break;

                case SwitchWordType.BitOff:
                    option |= 0x10000u;
                    break;

                // A switch word type other than the two listed aborts the build. Inside
                // BuildWordRenderResult this surfaces as the DataBlockPartException.
                default:
                    throw new InvalidOperationException("开关类型异常:" + wordInfo.SwitchWordType);
            }

            switch (wordInfo.ActionType)
            {
                case ActionType.Add:
                    option |= 0x100000u;
                    break;

                case ActionType.Subtract:
                    option |= 0x200000u;
                    break;

                // An action other than Add or Subtract throws. So every returned word option has
                // exactly one of 0x100000 or 0x200000 set, unless the type check returned 0.
                default:
                    throw new InvalidOperationException("动作类型异常:" + wordInfo.ActionType);
            }

            return option;
        }

        /// <summary>
        /// 计算位开关选项值。
        /// </summary>
        /// <param name="switchChangeModel">开关切换模型</param>
        /// <returns>选项值</returns>
        private static uint CalcBitOption(SwitchChangeModel switchChangeModel)
        {
            // Bits 16 and 17 hold the switch type as a two-bit value: BitOn 0, Reverse 1,
            // StepAction 2, SetOn 3. That is why SetOn's 0x30000 overlaps both Reverse and
            // StepAction. Bits 20 and 21 hold the action. Example: StepAction with Add gives
            // 0x20000 | 0x100000 = 0x120000.
            uint option = 0u;
            // A non-bit model gets 0 without its bit info being read.
            if (switchChangeModel.SwitchChangeNormalInfo.SwitchChangeType != SwitchChangeType.BitType)
                return option;

            var bitInfo = switchChangeModel.SwitchChangeBitInfo;
            switch (bitInfo.SwitchType)
            {
                case SwitchType.BitOn:
                    break;

                case SwitchType.Reverse:
                    option |= 0x10000u;
                    break;

                case SwitchType.StepAction:
                    option |= 0x20000u;
                    break;

                case SwitchType.SetOn:
                    option |= 0x30000u;
                    break;

                default:
                    throw new InvalidOperationException("切换功能异常:" + switchChangeModel.SwitchChangeWordInfo.SwitchWordType);
            }

            // As in the word option, exactly one action bit is added, or the method throws.
            switch (bitInfo.ActionType)
            {
                case ActionType.Add:
                    option |= 0x100000u;
                    break;

                case ActionType.Subtract:
                    option |= 0x200000u;
                    break;

                default:
                    throw new InvalidOperationException("动作类型异常:" + switchChangeModel.SwitchChangeWordInfo.ActionType);
            }

            return option;
        }

        #endregion CalcOption

        #region Render Data

        /// <summary>
        /// 生成字开关渲染数据。
        /// </summary>
        private static SwitchChangeRenderData CreateWordRenderData(SwitchChangeModel model, ServiceContext context, Size size)
        {
            // Word render data is built in a fixed order: flags, graphic id, address, optional
            // error address, then animation. After the SetBits call, flags are only ORed in, so
            // nothing written later clears what SetBits wrote.
            var result = new SwitchChangeRenderData();
            BitHelper.SetBits(ref result.Flags, 0, 3, 3);

            var wordInfo = model.SwitchChangeWordInfo;
            // The illegal-input switch sets exactly one of 0x100 or 0x200 and throws for any other
            // value.
            switch (wordInfo.SwitchChangeIllegalInputType)
            {
                case SwitchChangeIllegalInputType.Error:
                    result.Flags |= 0x100u;
                    break;

                case SwitchChangeIllegalInputType.NoResponse:
                    result.Flags |= 0x200u;
                    break;

                default:
                    throw new InvalidOperationException("非法输入类型异常:" + wordInfo.SwitchChangeIllegalInputType);
            }

            // 0x800 marks error notice. The same IsErrorNotice check also decides below whether an
            // error address is resolved.
            if (wordInfo.IsErrorNotice)
                result.Flags |= 0x800u;

            if (wordInfo.GraphicsAnimation.IsUsedAnimation)
                BitHelper.SetBitOn(ref result.Flags, 12);

            var services = context.Services;
            // GraphResolver hands the graphic id back through a callback that assigns into result,
            // so result must exist before this call. The size given is taken from the model's
            // display position.
            GraphResolver.Resolve(model.GraphProperty, model.DisplaySettings.Position.GetSize(), services.LanguageSource, value => result.GraphId = value);
            result.Address = WordAddressBuilder.Create(wordInfo, model.SwitchChangeNormalInfo.ReadWordAddress.DataType, model.GraphProperty, context);
            // The error address is resolved against the four service sources only when error
            // notice is on and the text source is not ComponentText. In every other case it stays
            // null.
            result.ErrorAddress = wordInfo.IsErrorNotice && wordInfo.SwitchChangeTextSourceUsingType != SwitchChangeTextSourceUsingType.ComponentText
                ? AddressResolver.Resolve(wordInfo.ErrorAddress, services.Primary, services.Secondary, services.Tertiary, services.Quaternary)
                : null;
            result.Animation = AnimationBuilder.Create(wordInfo.GraphicsAnimation);
            return result;
        }

        /// <summary>
        /// 生成位开关渲染数据。
        /// </summary>
        private static SwitchChangeRenderData CreateBitRenderData(SwitchChangeModel model, ServiceContext context, Size size)
        {
            // Bit render data carries fewer flags than the word variant. After SetBits, only
            // 0x1000 for animation is added. There are no illegal-input or error-notice flags and
            // no error address.
            var result = new SwitchChangeRenderData();
            BitHelper.SetBits(ref result.Flags, 0, 3, 3);

            var bitInfo = model.SwitchChangeBitInfo;
            if (bitInfo.GraphicsAnimation.IsUsedAnimation)
                result.Flags |= 0x1000u;

            // Here the graphic size is the size passed in, which the caller derives from the
            // graphic position.
            GraphResolver.Resolve(model.GraphProperty, size, context.Services.LanguageSource, value => result.GraphId = value);
            // Unlike WordAddressBuilder, BitAddressBuilder takes the data type as its last
            // argument. Here it comes from the read bit address.
            result.Address = BitAddressBuilder.Create(bitInfo, model.GraphProperty, context, model.SwitchChangeNormalInfo.ReadBitAddress.DataType);
            result.Animation = AnimationBuilder.Create(bitInfo.GraphicsAnimation);
            return result;
        }

        #endregion Render Data

        #region Address

        /// <summary>
        /// 开关切换计算读地址。
        /// </summary>
        private static ISwitchChangeSource CreateReadSource(SwitchChangeModel model, ServiceContext context)
        {
            // Bit switches read from the bit address and word switches from the word address. Each
            // address is resolved against the four service sources. Any other type throws, and the
            // Build methods turn this into a DataBlockPartException.
            var normalInfo = model.SwitchChangeNormalInfo;
            var services = context.Services;
            var switchChangeType = normalInfo.SwitchChangeType;

            if (switchChangeType == SwitchChangeType.BitType)
                return AddressResolver.Resolve(normalInfo.ReadBitAddress, services.Primary, services.Secondary, services.Tertiary, services.Quaternary);

            if (switchChangeType == SwitchChangeType.WordType)
                return AddressResolver.Resolve(normalInfo.ReadWordAddress, services.Primary, services.Secondary, services.Tertiary, services.Quaternary);

            throw new InvalidOperationException("操作类型异常:" + normalInfo.SwitchChangeType);
        }

        /// <summary>
        /// 开关切换计算写地址。
        /// </summary>
        private static ISwitchChangeSource CreateWriteSource(SwitchChangeModel model, ServiceContext context)
        {
            // The separate write address is used only when IsReadAndWriteAddressDifferent is set.
            // Otherwise the read address is resolved again, so reads and writes target one
            // location. Type selection and the throw for unknown types match CreateReadSource.
            var normalInfo = model.SwitchChangeNormalInfo;
            var services = context.Services;
            var switchChangeType = normalInfo.SwitchChangeType;

            if (switchChangeType == SwitchChangeType.BitType)
            {
                if (normalInfo.IsReadAndWriteAddressDifferent)
                    return AddressResolver.Resolve(normalInfo.WriteBitAddress, services.Primary, services.Secondary, services.Tertiary, services.Quaternary);

                return AddressResolver.Resolve(normalInfo.ReadBitAddress, services.Primary, services.Secondary, services.Tertiary, services.Quaternary);
            }

            if (switchChangeType == SwitchChangeType.WordType)
            {
                if (normalInfo.IsReadAndWriteAddressDifferent)
                    return AddressResolver.Resolve(normalInfo.WriteWordAddress, services.Primary, services.Secondary, services.Tertiary, services.Quaternary);

                return AddressResolver.Resolve(normalInfo.ReadWordAddress, services.Primary, services.Secondary, services.Tertiary, services.Quaternary);
            }

            throw new InvalidOperationException("操作类型异常:" + normalInfo.SwitchChangeType);
        }

        #endregion Address

        #region Component Settings

        /// <summary>
        /// 生成组件设置数据。
        /// </summary>
        private static ComponentSettingsData CreateComponentSettings(this SwitchChangeModel model, ServiceContext context, Vector offset = default(Vector))
        {
            // Control-setting flags go into settings.Flags before any other member is filled.
            var settings = new ComponentSettingsData();
            ApplyControlSettings(model, settings);

            // The position combines display coordinates with size limits from the type's text
            // model. The offset moves only the location; the render data receives the size from
            // the same position.
            var position = model.CreateGraphicPosition(context);
            settings.Location = LocationCalculator.Calculate(position, offset);

            var controlSettings = model.ControlSettingsProperty;
            var services = context.Services;
            // The key code stays 0 unless the keyboard is in use and a key id is set. This keeps
            // id 0 away from GetKeyCode, whose First lookups throw when nothing matches.
            settings.KeyCode = controlSettings.IsUseKeyboard && controlSettings.KeyId != 0 ? controlSettings.GetKeyCode(context) : 0u;
            // Any type other than BitType falls through to word render data. An unknown type never
            // gets this far, because CreateGraphicPosition has already thrown through
            // GetSwitchChangeTextModel.
            settings.Source = model.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.BitType
                ? CreateBitRenderData(model, context, LocationCalculator.GetSize(position))
                : CreateWordRenderData(model, context, LocationCalculator.GetSize(position));
            settings.TextBinding = ControlSettingsBuilder.CreateTextBinding(controlSettings, context);
            // Slots 0 and 1 are written into the array that GetSettingSlots returns, so that array
            // must have at least two entries.
            settings.GetSettingSlots()[0] = ControlSettingsBuilder.CreateFirstSlot(controlSettings, context);
            settings.GetSettingSlots()[1] = ControlSettingsBuilder.CreateSecondSlot(controlSettings, context);
            settings.Formatting = ControlSettingsBuilder.CreateFormatting(controlSettings, services.Primary, services.Secondary, services.Tertiary, services.Quaternary);
            settings.DisplayText = CsvExporter.CreateDisplayText(model.DisplaySettings.DisplaySettingInfo, services.Primary, services.Secondary, services.Tertiary, services.Quaternary);
            settings.AdditionalData = null;

            // DynamicGraph is filled only when dynamic graphs are on. ApplyControlSettings sets
            // bit 31 under the same condition, so the flag and the content stay together.
            if (model.DynamicGraphInfo.UseDynamicGraph)
                settings.DynamicGraph = TextResolver.CreateDynamicGraphContent(model.DynamicGraphInfo, services.Primary, services.Secondary, services.Tertiary, services.Quaternary);

            return settings;
        }

        /// <summary>
        /// 写入控制设置标志。
        /// </summary>
        private static void ApplyControlSettings(SwitchChangeModel model, ComponentSettingsData settings)
        {
            // 0x100 (dirty mark) and 0x200 (hide when not matching) are set only when the control
            // settings are Enable. Otherwise both options are ignored.
            var controlSettings = model.ControlSettingsProperty;
            if (controlSettings.EnableType == ControlSettingsEnableType.Enable)
            {
                if (controlSettings.IsShowDirtyMark)
                    settings.Flags |= 0x100u;

                if (controlSettings.IsHideWhenNotMatch)
                    settings.Flags |= 0x200u;
            }

            // This check does not depend on EnableType, so the dynamic-graph bit is set even when
            // control settings are not enabled.
            if (model.DynamicGraphInfo.UseDynamicGraph)
                BitHelper.SetBitOn(ref settings.Flags, 31);
        }

        /// <summary>
        /// 计算组件位置与尺寸限制。
        /// </summary>
        private static GraphicPosition CreateGraphicPosition(this SwitchChangeModel model, ServiceContext context)
        {
            // Position and size are copied unchanged from the display settings. The min and max
            // bounds come from a factory fed with the bit or word text model, language
            // configuration and text library. An unknown switch type throws
            // InvalidEnumArgumentException here.
            GraphicsPositionModel position = model.DisplaySettings.Position;
            IComponentSizeLimt sizeLimit = ComponentSizeLimtFactory.CreateForSwitchChange(model.GetSwitchChangeTextModel(), context.Services.LanguageConfigService, context.Services.TextLibraryService);
            return new GraphicPosition
            {
                X = position.X,
                Y = position.Y,
                Width = position.Width,
                Height = position.Height,
                MinWidth = sizeLimit.MinWidth,
                MaxWidth = sizeLimit.MaxWidth,
                MinHeight = sizeLimit.MinHeight,
                MaxHeight = sizeLimit.MaxHeight,
            };
        }

        #endregion Component Settings

        #region Keyboard

        /// <summary>
        /// 根据键盘配置计算按键编码。
        /// </summary>
        /// <param name="controlSettings">控制设置</param>
        /// <param name="context">服务上下文</param>
        /// <returns>按键编码</returns>
        public static uint GetKeyCode(this object controlSettings, object context)
        {
            // Finds the keyboard config whose ID matches the keyboard info from the secondary
            // service, then the key whose Id equals settings.KeyId. Either First call throws
            // InvalidOperationException when no match exists. The resulting keyId therefore always
            // equals settings.KeyId, but only after it is confirmed to exist in that keyboard.
            var settings = (ControlSettingsPropertyModel)controlSettings;
            uint keyCode = 0u;
            var keyboardInfo = ((ServiceContext)context).Services.Secondary.Model.KeyboardInfo;
            var keyId = KeyboardConfigManager.KeyboardConfigs
                .First(t => t.ID == keyboardInfo.KeyboardID)
                .GetKeyConfigSettings()
                .First(t => t.Id == settings.KeyId)
                .Id;

            // A fixed lookup from key id to key code; for example, id 50 gives 97. Any id not
            // listed leaves keyCode at 0.
            switch (keyId)
            {
                case 112: keyCode = 3223600u; break;
                case 113: keyCode = 3289136u; break;
                case 114: keyCode = 3354672u; break;
                case 115: keyCode = 3420208u; break;
                case 116: keyCode = 3485744u; break;
                case 117: keyCode = 3551280u; break;
                case 118: keyCode = 3616816u; break;
                case 119: keyCode = 3682352u; break;
                case 120: keyCode = 3747888u; break;
                case 121: keyCode = 3158320u; break;
                case 122: keyCode = 3223856u; break;
                case 123: keyCode = 3289392u; break;
                case 50: keyCode = 97u; break;
                case 51: keyCode = 98u; break;
                case 52: keyCode = 99u; break;
                case 53: keyCode = 100u; break;
                case 54: keyCode = 101u; break;
                case 55: keyCode = 102u; break;
                case 56: keyCode = 103u; break;
                case 57: keyCode = 104u; break;
                case 58: keyCode = 105u; break;
                case 59: keyCode = 106u; break;
                case 60: keyCode = 107u; break;
                case 61: keyCode = 108u; break;
                case 62: keyCode = 109u; break;
                case 63: keyCode = 110u; break;
                case 64: keyCode = 111u; break;
                case 65: keyCode = 112u; break;
                case 66: keyCode = 113u; break;
                case 67: keyCode = 114u; break;
                case 68: keyCode = 115u; break;
                case 69: keyCode = 116u; break;
                case 70: keyCode = 117u; break;
                case 71: keyCode = 118u; break;
                case 72: keyCode = 119u; break;
                case 73: keyCode = 120u; break;
                case 74: keyCode = 121u; break;
                case 75: keyCode = 122u; break;
                case 38: keyCode = 3223601u; break;
                case 40: keyCode = 3289137u; break;
                case 37: keyCode = 3354673u; break;
                case 39: keyCode = 3420209u; break;
                case 13: keyCode = 3485745u; break;
                case 27: keyCode = 3551281u; break;
                case 80: keyCode = 48u; break;
                case 81: keyCode = 49u; break;
                case 82: keyCode = 50u; break;
                case 83: keyCode = 51u; break;
                case 84: keyCode = 52u; break;
                case 85: keyCode = 53u; break;
                case 86: keyCode = 54u; break;
                case 87: keyCode = 55u; break;
                case 88: keyCode = 56u; break;
                case 89: keyCode = 57u; break;
                case 90: keyCode = 46u; break;
                case 46: keyCode = 3682353u; break;
            }

            return keyCode;
        }

        #endregion Keyboard

        #region Text Model

        /// <summary>
        /// 按开关类型取得文本模型。
        /// </summary>
        /// <param name="switchChangeModel">开关切换模型</param>
        /// <returns>文本模型</returns>
        public static ISwitchChangeTextModel GetSwitchChangeTextModel(this object switchChangeModel)
        {
            // Returns the bit info or the word info, both typed as ISwitchChangeTextModel.
            // CreateGraphicPosition uses it to size the component. An unknown type throws
            // InvalidEnumArgumentException carrying the raw enum value.
            var model = (SwitchChangeModel)switchChangeModel;
            var switchChangeType = model.SwitchChangeNormalInfo.SwitchChangeType;

            if (switchChangeType == SwitchChangeType.BitType)
                return model.SwitchChangeBitInfo;

            if (switchChangeType == SwitchChangeType.WordType)
                return model.SwitchChangeWordInfo;

            throw new InvalidEnumArgumentException("switchChangeType", (int)model.SwitchChangeNormalInfo.SwitchChangeType, typeof(SwitchChangeType));
        }

        #endregion Text Model
    }
}
