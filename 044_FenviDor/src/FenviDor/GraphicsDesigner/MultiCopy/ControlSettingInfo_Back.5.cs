/*
 * Declares, in this part of the partial class, the static CSLA property metadata for a
 * control-settings model that derives from XmlModelBase and implements
 * IControlSettingsPropertyModel. Each field is built by RegisterProperty from a lambda naming an
 * instance property, so CSLA gets the property name from that expression and uses the returned
 * PropertyInfo as the key for reading and writing the property's managed value. Properties
 * registered with RelationshipTypes.Child hold child objects whose state CSLA tracks together with
 * this parent. Other parts of the class read and write these values through these fields.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using Csla;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Models.HMI;
using Newtonsoft.Json;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>,
                                                   IControlSettingsPropertyModel
    {
        #region Properties

        /// <summary>
        /// 综合动态属性集合
        /// </summary>
        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingsProperty =
            RegisterProperty<ControlSettingsPropertyInfo>(
                c => c.ControlSettings);

        #endregion

        #region Properties.Control

        /// <summary>
        /// With no default passed to RegisterProperty, a new instance starts with default(bool),
        /// which is false, so the flag stays off until something sets it.
        /// </summary>
        public static readonly PropertyInfo<bool> IsEnabledProperty =
            RegisterProperty<bool>(c => c.IsEnabled);

        #endregion

        #region Properties.Visibility

        /// <summary>
        /// RelationshipTypes.Child tells CSLA that the GraphicsVisibilityInfo value is a child
        /// object, so its edit and validation state counts toward this parent's state.
        /// </summary>
        public static readonly PropertyInfo<GraphicsVisibilityInfo> VisibilityInfoProperty =
            RegisterProperty<GraphicsVisibilityInfo>(
                c => c.VisibilityInfo, RelationshipTypes.Child);

        #endregion

        #region Properties.Triggger

        /// <summary>
        /// The Before and After flags in this region are registered independently, so setting one
        /// never changes the other.
        /// </summary>
        public static readonly PropertyInfo<bool> IsSetOnBeforeProperty =
            RegisterProperty<bool>(c => c.IsSetOnBefore);

        /// <summary>
        /// Stored as a Guid. Nothing in this part of the class checks that the Guid points at
        /// anything.
        /// </summary>
        public static readonly PropertyInfo<Guid> AudioToPlayProperty =
            RegisterProperty<Guid>(c => c.AudioToPlay);

        public static readonly PropertyInfo<bool> PlaySoundProperty =
            RegisterProperty<bool>(c => c.PlaySound);

        public static readonly PropertyInfo<bool> IsLostFocusWhenNotMatchProperty =
            RegisterProperty<bool>(c => c.IsLostFocusWhenNotMatch);

        public static readonly PropertyInfo<bool> IsDisableWhenNotMatchProperty =
            RegisterProperty<bool>(c => c.IsDisableWhenNotMatch);

        public static readonly PropertyInfo<bool> IsHideWhenNotMatchProperty =
            RegisterProperty<bool>(c => c.IsHideWhenNotMatch);

        public static readonly PropertyInfo<bool> IsConfirmBeforeOperationProperty =
            RegisterProperty<bool>(c => c.IsConfirmBeforeOperation);

        /// <summary>
        /// Written with its fully qualified namespace, even though FenviDor.Hmi.Components.Parts is
        /// already imported by a using directive.
        /// </summary>
        public static readonly PropertyInfo<FenviDor.Hmi.Components.Parts.ControlSettingsEnableType> EnableTypeProperty =
            RegisterProperty<FenviDor.Hmi.Components.Parts.ControlSettingsEnableType>(c => c.EnableType);

        /// <summary>
        /// An int property with no default given, so a new instance starts at 0.
        /// </summary>
        public static readonly PropertyInfo<int> KeyIdProperty =
            RegisterProperty<int>(c => c.KeyId);

        #endregion

        #region Properties.Macro

        /// <summary>
        /// Registers the flag that goes with TriggerMacroBefore. TriggerMacroAfter and its flag
        /// below follow the same pattern.
        /// </summary>
        public static readonly PropertyInfo<bool> IsTriggerMacroBeforeProperty =
            RegisterProperty<bool>(c => c.IsTriggerMacroBefore);

        public static readonly PropertyInfo<Guid> TriggerMacroBeforeProperty =
            RegisterProperty<Guid>(c => c.TriggerMacroBefore);

        public static readonly PropertyInfo<bool> IsTriggerMacroAfterProperty =
            RegisterProperty<bool>(c => c.IsTriggerMacroAfter);

        public static readonly PropertyInfo<Guid> TriggerMacroAfterProperty =
            RegisterProperty<Guid>(c => c.TriggerMacroAfter);

        /// <summary>
        /// The Before bit-address settings are this flag, the BeforeBitAddress child below, and
        /// BitNotifyActionBefore. They are separate properties, and nothing here links their
        /// values.
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeBitAddressBeforeProperty =
            RegisterProperty<bool>(c => c.IsNoticeBitAddressBefore);

        /// <summary>
        /// 开关量地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BeforeBitAddressProperty = RegisterProperty<AddressInfo>(c => c.BeforeBitAddress, RelationshipTypes.Child);

        /// <summary>
        /// An enum property with no default given, so a new instance starts at the enum's zero
        /// value.
        /// </summary>
        public static readonly PropertyInfo<BitNotifyActionType> BitNotifyActionBeforeProperty =
            RegisterProperty<BitNotifyActionType>(c => c.BitNotifyActionBefore);

        /// <summary>
        /// The Before word-address settings are this flag and the BeforeWordAddress child below.
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeWordAddressBeforeProperty =
            RegisterProperty<bool>(c => c.IsNoticeWordAddressBefore);

        /// <summary>
        /// 数字量地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BeforeWordAddressProperty = RegisterProperty<AddressInfo>(c => c.BeforeWordAddress, RelationshipTypes.Child);

        /// <summary>
        /// Starts the After counterparts of the Before settings above. They use the same types and
        /// the same child relationships for the address properties.
        /// </summary>
        public static readonly PropertyInfo<bool> IsSetOnAfterProperty =
            RegisterProperty<bool>(c => c.IsSetOnAfter);

        public static readonly PropertyInfo<bool> IsNoticeBitAddressAfterProperty =
            RegisterProperty<bool>(c => c.IsNoticeBitAddressAfter);

        /// <summary>
        /// 开关量地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AfterBitAddressProperty = RegisterProperty<AddressInfo>(c => c.AfterBitAddress, RelationshipTypes.Child);

        /// <summary>
        /// The After bit-notify action, kept separate from BitNotifyActionBefore.
        /// </summary>
        public static readonly PropertyInfo<BitNotifyActionType> BitNotifyActionAfterProperty =
            RegisterProperty<BitNotifyActionType>(c => c.BitNotifyActionAfter);

        public static readonly PropertyInfo<bool> IsNoticeWordAddressAfterProperty =
            RegisterProperty<bool>(c => c.IsNoticeWordAddressAfter);

        /// <summary>
        /// 数字量地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AfterWordAddressProperty = RegisterProperty<AddressInfo>(c => c.AfterWordAddress, RelationshipTypes.Child);

        #endregion

        #region Properties.Address

        // ##################################################
        // 写值部分
        // ##################################################

        public static readonly PropertyInfo<double> WriteValueBeforeProperty =
            RegisterProperty<double>(c => c.WriteValueBefore);

        /// <summary>
        /// Stored as a double, like WriteValueBefore. No range limit is set at registration.
        /// </summary>
        public static readonly PropertyInfo<double> WriteValueAfterProperty =
            RegisterProperty<double>(c => c.WriteValueAfter);

        /// <summary>
        /// The pulse width for Before, stored as a double. Nothing here specifies its unit or
        /// range.
        /// </summary>
        public static readonly PropertyInfo<double> PulseWidthBeforeProperty =
            RegisterProperty<double>(c => c.PulseWidthBefore);

        public static readonly PropertyInfo<double> PulseWidthAfterProperty =
            RegisterProperty<double>(c => c.PulseWidthAfter);

        #endregion

        #region Properties.Function

        public static readonly PropertyInfo<bool> IsRecordOperationProperty =
            RegisterProperty<bool>(c => c.IsRecordOperation);

        /// <summary>
        /// Registered as a child, so the TitleSettingInfo object is tracked as part of this parent
        /// object's state.
        /// </summary>
        public static readonly PropertyInfo<TitleSettingInfo> OperationMsgProperty =
            RegisterProperty<TitleSettingInfo>(c => c.OperationMsg, RelationshipTypes.Child);

        public static readonly PropertyInfo<bool> IsLostFocusForeverProperty =
            RegisterProperty<bool>(c => c.IsLostFocusForever);

        public static readonly PropertyInfo<bool> IsFocuseLoopProperty =
            RegisterProperty<bool>(c => c.IsFocuseLoop);

        public static readonly PropertyInfo<bool> IsUseKeyboardProperty =
            RegisterProperty<bool>(c => c.IsUseKeyboard);

        /// <summary>
        /// An int property with no default given, so a new instance starts at 0.
        /// </summary>
        public static readonly PropertyInfo<int> LoopValueProperty =
            RegisterProperty<int>(c => c.LoopValue);

        public static readonly PropertyInfo<bool> IsShowDirtyMarkProperty =
            RegisterProperty<bool>(c => c.IsShowDirtyMark);

        /// <summary>
        /// The last flag in the function group. Like the other bool properties here, it defaults to
        /// false.
        /// </summary>
        public static readonly PropertyInfo<bool> IsAutoPopupPasswordWindowProperty =
            RegisterProperty<bool>(c => c.IsAutoPopupPasswordWindow);

        #endregion

        #region Properties.Security

        /// <summary>
        /// 按下时间
        /// </summary>
        public static readonly PropertyInfo<uint> MinPressTimeProperty =
            RegisterProperty<uint>(c => c.MinPressTime);

        /// <summary>
        /// 两次操作的最小时间间隔
        /// </summary>
        public static readonly PropertyInfo<uint> MinIntervalProperty =
            RegisterProperty<uint>(c => c.MinInterval);

        /// <summary>
        /// 弹窗等待时间
        /// </summary>
        public static readonly PropertyInfo<uint> WaitingTimeProperty =
            RegisterProperty<uint>(c => c.WaitingTime);

        #endregion

        #region Properties.MultipleComponents

        /// <summary>
        /// 多个组件类型
        /// CNC控件的时候使用。
        /// </summary>
        public static readonly PropertyInfo<List<ControlSettingsPropertyInfo>> ComponentInfosProperty =
            RegisterProperty<List<ControlSettingsPropertyInfo>>(c => c.ComponentInfos);

        #endregion
    }
}
