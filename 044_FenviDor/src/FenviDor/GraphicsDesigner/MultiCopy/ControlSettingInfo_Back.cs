/*
 * Holds one editable set of control-setting values and gathers the settings of a group of selected
 * graphics into ComponentInfos. Every value is stored through a registered PropertyInfo field and
 * read or written with GetProperty and SetProperty. Child_Create fills the per-graphic list
 * through GetViewModel and then writes the defaults and child objects inside a
 * BypassPropertyChecks block. SubscribePropertyChanges is called in three places: during creation,
 * after deserialization and after a fetch. The last two also reload IsEnabled as true.
 */
using System;
using System.Collections.Generic;
using Csla;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Model;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;
using Torvoto.Core;
using System.Runtime.Serialization;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    [Serializable]
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {

        #region 属性

        /// <summary>
        /// The lambda names the property that the base class tracks. GetProperty and SetProperty
        /// below go through this field, so writes to IsEnabled pass through the base class's change
        /// handling.
        /// </summary>
        public static readonly PropertyInfo<bool> IsEnabledProperty = RegisterProperty<bool>(p => p.IsEnabled);
        /// <summary>
        /// 控件可用性
        /// </summary>
        public bool IsEnabled
        {
            // Child_Create sets this to true, and OnDeserialized and OnFetched reload it as true,
            // so a stored false is overwritten on both of those paths.
            get { return GetProperty(IsEnabledProperty); }
            set
            {
                SetProperty(IsEnabledProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> PlaySoundProperty = RegisterProperty<bool>(p => p.PlaySound);
        /// <summary>
        /// 播放声音声音
        /// </summary>
        public bool PlaySound
        {
            get { return GetProperty(PlaySoundProperty); }
            set { SetProperty(PlaySoundProperty, value); }
        }

        /// <summary>
        /// 声音对应id
        /// </summary>
        public Guid AudioToPlay
        {
            get { return GetProperty(AudioToPlayProperty); }
            set { SetProperty(AudioToPlayProperty, value); }
        }
        /// <summary>
        /// This field is declared after the property that reads it. That is valid because static
        /// fields are initialized before any instance exists, so the getter never sees an unset
        /// PropertyInfo.
        /// </summary>
        public static readonly PropertyInfo<Guid> AudioToPlayProperty = RegisterProperty<Guid>(p => p.AudioToPlay);

        /// <summary>
        /// 控制是否启用
        /// </summary>
        public ControlSettingsEnableType EnableType
        {
            get { return GetProperty(EnableTypeProperty); }
            set { SetProperty(EnableTypeProperty, value); }
        }
        public static readonly PropertyInfo<ControlSettingsEnableType> EnableTypeProperty = RegisterProperty<ControlSettingsEnableType>(p => p.EnableType);

        public static readonly PropertyInfo<bool> IsShowDirtyMarkProperty = RegisterProperty<bool>(p => p.IsShowDirtyMark);
        /// <summary>
        /// 是否显示脏标记（Button控件在IsConfirmBeforeOperation为True时会无论设置为何值都显示）
        /// </summary>
        public bool IsShowDirtyMark
        {
            get { return GetProperty(IsShowDirtyMarkProperty); }
            set { SetProperty(IsShowDirtyMarkProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsHideWhenNotMatchProperty = RegisterProperty<bool>(p => p.IsHideWhenNotMatch);
        /// <summary>
        /// 隐藏对象
        /// </summary>
        public bool IsHideWhenNotMatch
        {
            get { return GetProperty(IsHideWhenNotMatchProperty); }
            set { SetProperty(IsHideWhenNotMatchProperty, value); }
        }


        /// <summary>
        /// Child_Create creates this child with Enabled set to false. Assigning the setter replaces
        /// the whole child object rather than editing the existing one.
        /// </summary>
        public static readonly PropertyInfo<GraphicsVisibilityInfo> VisibilityInfoProperty = RegisterProperty<GraphicsVisibilityInfo>(p => p.VisibilityInfo);

        /// <summary>
        /// 隐藏对象时的配置
        /// </summary>
        public GraphicsVisibilityInfo VisibilityInfo
        {
            get { return GetProperty(VisibilityInfoProperty); }
            set { SetProperty(VisibilityInfoProperty, value); }
        }

        /// <summary>
        /// Child_Create sets this to true, so new instances start with the password window popping
        /// up automatically.
        /// </summary>
        public static readonly PropertyInfo<bool> IsAutoPopupPasswordWindowProperty = RegisterProperty<bool>(p => p.IsAutoPopupPasswordWindow);

        /// <summary>
        /// 自动弹出权限密码窗口
        /// </summary>
        public bool IsAutoPopupPasswordWindow
        {
            get { return GetProperty(IsAutoPopupPasswordWindowProperty); }
            set { SetProperty(IsAutoPopupPasswordWindowProperty, value); }
        }


        public static readonly PropertyInfo<bool> IsDisableWhenNotMatchProperty = RegisterProperty<bool>(p => p.IsDisableWhenNotMatch);

        /// <summary>
        /// 置灰对象
        /// </summary>
        public bool IsDisableWhenNotMatch
        {
            get { return GetProperty(IsDisableWhenNotMatchProperty); }
            set { SetProperty(IsDisableWhenNotMatchProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsLostFocusWhenNotMatchProperty = RegisterProperty<bool>(p => p.IsLostFocusWhenNotMatch);

        /// <summary>
        /// 失去焦点
        /// </summary>
        public bool IsLostFocusWhenNotMatch
        {
            get { return GetProperty(IsLostFocusWhenNotMatchProperty); }
            set { SetProperty(IsLostFocusWhenNotMatchProperty, value); }
        }

        /// <summary>
        /// The type is unsigned, so a negative press time cannot be stored, and zero is the lowest
        /// possible value.
        /// </summary>
        public static readonly PropertyInfo<uint> MinPressTimeProperty = RegisterProperty<uint>(p => p.MinPressTime);
        /// <summary>
        /// 允许点击的最小按压时间(ms)
        /// </summary>
        public uint MinPressTime
        {
            get { return GetProperty(MinPressTimeProperty); }
            set { SetProperty(MinPressTimeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsConfirmBeforeOperationProperty = RegisterProperty<bool>(p => p.IsConfirmBeforeOperation);
        /// <summary>
        /// 操作前确认
        /// </summary>
        public bool IsConfirmBeforeOperation
        {
            get { return GetProperty(IsConfirmBeforeOperationProperty); }
            set { SetProperty(IsConfirmBeforeOperationProperty, value); }
        }

        /// <summary>
        /// The type is unsigned. Child_Create seeds this to 100, while every other uint property
        /// here starts at the type's default of zero.
        /// </summary>
        public static readonly PropertyInfo<uint> WaitingTimeProperty = RegisterProperty<uint>(p => p.WaitingTime);
        /// <summary>
        /// 超时等待时间
        /// </summary>
        public uint WaitingTime
        {
            get { return GetProperty(WaitingTimeProperty); }
            set { SetProperty(WaitingTimeProperty, value); }
        }


        public static readonly PropertyInfo<bool> IsRecordOperationProperty = RegisterProperty<bool>(p => p.IsRecordOperation);
        /// <summary>
        /// 记录操作日志
        /// </summary>
        public bool IsRecordOperation
        {
            get { return GetProperty(IsRecordOperationProperty); }
            set { SetProperty(IsRecordOperationProperty, value); }
        }

        /// <summary>
        /// The setter is private, so only this class can replace the TitleSettingInfo. Child_Create
        /// creates it once, and callers change its contents through the object the getter returns.
        /// </summary>
        public static readonly PropertyInfo<TitleSettingInfo> OperationMsgProperty = RegisterProperty<TitleSettingInfo>(p => p.OperationMsg, RelationshipTypes.PrivateField);
        /// <summary>
        /// 操作日志信息
        /// </summary>
        public TitleSettingInfo OperationMsg
        {
            get { return GetProperty(OperationMsgProperty); }
            private set { SetProperty(OperationMsgProperty, value); }
        }

        /// <summary>
        /// This is unsigned like MinPressTime. Child_Create gives it no value, so it stays at zero
        /// on new instances.
        /// </summary>
        public static readonly PropertyInfo<uint> MinIntervalProperty = RegisterProperty<uint>(p => p.MinInterval);
        /// <summary>
        /// 点击最小间隔时间(Ms)
        /// </summary>
        public uint MinInterval
        {
            get { return GetProperty(MinIntervalProperty); }
            set { SetProperty(MinIntervalProperty, value); }
        }


        /// <summary>
        /// The macro id is stored separately from the IsTriggerMacroBefore flag. An id can
        /// therefore stay set while the flag is false, and the reverse is also possible.
        /// </summary>
        public static readonly PropertyInfo<Guid> TriggerMacroBeforeProperty = RegisterProperty<Guid>(p => p.TriggerMacroBefore);
        /// <summary>
        /// 执行前触发的宏指令
        /// </summary>
        public Guid TriggerMacroBefore
        {
            get { return GetProperty(TriggerMacroBeforeProperty); }
            set { SetProperty(TriggerMacroBeforeProperty, value); }
        }


        public static readonly PropertyInfo<Guid> TriggerMacroAfterProperty = RegisterProperty<Guid>(p => p.TriggerMacroAfter);
        /// <summary>
        /// 执行后触发的宏指令
        /// </summary>
        public Guid TriggerMacroAfter
        {
            get { return GetProperty(TriggerMacroAfterProperty); }
            set { SetProperty(TriggerMacroAfterProperty, value); }
        }

        /// <summary>
        /// 执行前触发宏类型的指定宏
        /// </summary>
        public bool IsTriggerMacroBefore
        {
            get { return GetProperty(IsTriggerMacroBeforeProperty); }
            set { SetProperty(IsTriggerMacroBeforeProperty, value); }
        }
        /// <summary>
        /// This is declared after the property that uses it, which works for the same
        /// static-initialization reason as AudioToPlayProperty.
        /// </summary>
        public static readonly PropertyInfo<bool> IsTriggerMacroBeforeProperty = RegisterProperty<bool>(p => p.IsTriggerMacroBefore);

        /// <summary>
        /// 执行后触发宏类型的指定宏
        /// </summary>
        public bool IsTriggerMacroAfter
        {
            get { return GetProperty(IsTriggerMacroAfterProperty); }
            set { SetProperty(IsTriggerMacroAfterProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsTriggerMacroAfterProperty = RegisterProperty<bool>(p => p.IsTriggerMacroAfter);

        /// <summary>
        /// 执行前通知指定位地址
        /// </summary>
        public bool IsNoticeBitAddressBefore
        {
            get { return GetProperty(IsNoticeBitAddressBeforeProperty); }
            set { SetProperty(IsNoticeBitAddressBeforeProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsNoticeBitAddressBeforeProperty = RegisterProperty<bool>(p => p.IsNoticeBitAddressBefore);

        /// <summary>
        /// 执行后通知指定位地址
        /// </summary>
        public bool IsNoticeBitAddressAfter
        {
            get { return GetProperty(IsNoticeBitAddressAfterProperty); }
            set { SetProperty(IsNoticeBitAddressAfterProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsNoticeBitAddressAfterProperty = RegisterProperty<bool>(p => p.IsNoticeBitAddressAfter);


        /// <summary>
        /// 执行前通知指定字地址
        /// </summary>
        public bool IsNoticeWordAddressBefore
        {
            get { return GetProperty(IsNoticeWordAddressBeforeProperty); }
            set { SetProperty(IsNoticeWordAddressBeforeProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsNoticeWordAddressBeforeProperty = RegisterProperty<bool>(p => p.IsNoticeWordAddressBefore);

        /// <summary>
        /// 执行后通知指定字地址
        /// </summary>
        public bool IsNoticeWordAddressAfter
        {
            get { return GetProperty(IsNoticeWordAddressAfterProperty); }
            set { SetProperty(IsNoticeWordAddressAfterProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsNoticeWordAddressAfterProperty = RegisterProperty<bool>(p => p.IsNoticeWordAddressAfter);


        /// <summary>
        /// 执行前指定位地址
        /// </summary>
        public AddressInfo BeforeBitAddress
        {
            // The setter is private. Child_Create creates the instance and marks it
            // AddressType.Bit, and outside code edits the returned AddressInfo instead of
            // assigning a new one.
            get { return GetProperty(BeforeBitAddressProperty); }
            private set { SetProperty(BeforeBitAddressProperty, value); }
        }
        public static readonly PropertyInfo<AddressInfo> BeforeBitAddressProperty = RegisterProperty<AddressInfo>(p => p.BeforeBitAddress, RelationshipTypes.PrivateField);


        /// <summary>
        /// 执行前指定字地址
        /// </summary>
        public AddressInfo BeforeWordAddress
        {
            // Child_Create creates this address as AddressType.Word, which pairs it with
            // BeforeBitAddress as the word-side target for the before-operation notice.
            get { return GetProperty(BeforeWordAddressProperty); }
            private set { SetProperty(BeforeWordAddressProperty, value); }
        }
        public static readonly PropertyInfo<AddressInfo> BeforeWordAddressProperty = RegisterProperty<AddressInfo>(p => p.BeforeWordAddress);


        /// <summary>
        /// 执行后指定位地址
        /// </summary>
        public AddressInfo AfterBitAddress
        {
            // This is created in Child_Create with AddressType.Bit, mirroring BeforeBitAddress for
            // the after-operation side.
            get { return GetProperty(AfterBitAddressProperty); }
            private set { SetProperty(AfterBitAddressProperty, value); }
        }
        public static readonly PropertyInfo<AddressInfo> AfterBitAddressProperty = RegisterProperty<AddressInfo>(p => p.AfterBitAddress, RelationshipTypes.PrivateField);


        /// <summary>
        /// 执行后指定字地址
        /// </summary>
        public AddressInfo AfterWordAddress
        {
            // This is created in Child_Create with AddressType.Word. Like the other three
            // addresses it can only be replaced from inside this class.
            get { return GetProperty(AfterWordAddressProperty); }
            private set { SetProperty(AfterWordAddressProperty, value); }
        }
        public static readonly PropertyInfo<AddressInfo> AfterWordAddressProperty = RegisterProperty<AddressInfo>(p => p.AfterWordAddress, RelationshipTypes.PrivateField);

        /// <summary>
        /// 执行前指定位地址置位
        /// </summary>
        public bool IsSetOnBefore
        {
            // This is left at its default of false by Child_Create. It is stored independently of
            // BitNotifyActionBefore, which Child_Create does set.
            get { return GetProperty(IsSetOnBeforeProperty); }
            set { SetProperty(IsSetOnBeforeProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsSetOnBeforeProperty = RegisterProperty<bool>(p => p.IsSetOnBefore);

        /// <summary>
        /// 执行后指定位地址置位
        /// </summary>
        public bool IsSetOnAfter
        {
            get { return GetProperty(IsSetOnAfterProperty); }
            set { SetProperty(IsSetOnAfterProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsSetOnAfterProperty = RegisterProperty<bool>(p => p.IsSetOnAfter);

        /// <summary>
        /// 执行前写入值
        /// </summary>
        public double WriteValueBefore
        {
            // The type is a double. Child_Create gives it no value, so new instances write zero
            // unless it is changed.
            get { return GetProperty(WriteValueBeforeProperty); }
            set { SetProperty(WriteValueBeforeProperty, value); }
        }
        public static readonly PropertyInfo<double> WriteValueBeforeProperty = RegisterProperty<double>(p => p.WriteValueBefore);

        /// <summary>
        /// 执行后写入值
        /// </summary>
        public double WriteValueAfter
        {
            get { return GetProperty(WriteValueAfterProperty); }
            set { SetProperty(WriteValueAfterProperty, value); }
        }
        public static readonly PropertyInfo<double> WriteValueAfterProperty = RegisterProperty<double>(p => p.WriteValueAfter);

        /// <summary>
        /// 执行前操作动作类型
        /// </summary>
        public BitNotifyActionType BitNotifyActionBefore
        {
            // Child_Create initializes both the before and after actions to
            // BitNotifyActionType.RESET.
            get { return GetProperty(BitNotifyActionBeforeProperty); }
            set { SetProperty(BitNotifyActionBeforeProperty, value); }
        }
        public static readonly PropertyInfo<BitNotifyActionType> BitNotifyActionBeforeProperty = RegisterProperty<BitNotifyActionType>(p => p.BitNotifyActionBefore);

        /// <summary>
        /// 执行后操作动作类型
        /// </summary>
        public BitNotifyActionType BitNotifyActionAfter
        {
            get { return GetProperty(BitNotifyActionAfterProperty); }
            set { SetProperty(BitNotifyActionAfterProperty, value); }
        }
        public static readonly PropertyInfo<BitNotifyActionType> BitNotifyActionAfterProperty = RegisterProperty<BitNotifyActionType>(p => p.BitNotifyActionAfter);

        /// <summary>
        /// 执行前脉冲宽度
        /// </summary>
        public double PulseWidthBefore
        {
            // Child_Create seeds both pulse widths to 0.2. The unit is not stated in this class.
            get { return GetProperty(PulseWidthBeforeProperty); }
            set { SetProperty(PulseWidthBeforeProperty, value); }
        }
        public static readonly PropertyInfo<double> PulseWidthBeforeProperty = RegisterProperty<double>(p => p.PulseWidthBefore);

        /// <summary>
        /// 执行后脉冲宽度
        /// </summary>
        public double PulseWidthAfter
        {
            get { return GetProperty(PulseWidthAfterProperty); }
            set { SetProperty(PulseWidthAfterProperty, value); }
        }
        public static readonly PropertyInfo<double> PulseWidthAfterProperty = RegisterProperty<double>(p => p.PulseWidthAfter);

        /// <summary>
        /// 是否使用键盘
        /// </summary>
        public bool IsUseKeyboard
        {
            get { return GetProperty(IsUseKeyboardProperty); }
            set { SetProperty(IsUseKeyboardProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsUseKeyboardProperty = RegisterProperty<bool>(p => p.IsUseKeyboard);

        /// <summary>
        /// Child_Create sets this explicitly to 0, the same as the int default, inside the bypass
        /// block.
        /// </summary>
        public static readonly PropertyInfo<int> KeyIdProperty = RegisterProperty<int>(p => p.KeyId);

        /// <summary>
        /// 键盘ID
        /// </summary>
        public int KeyId
        {
            get { return GetProperty(KeyIdProperty); }
            set { SetProperty(KeyIdProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsFocuseLoopProperty = RegisterProperty<bool>(p => p.IsFocuseLoop);

        /// <summary>
        /// 失去焦点循环
        /// </summary>
        public bool IsFocuseLoop
        {
            get { return GetProperty(IsFocuseLoopProperty); }
            set { SetProperty(IsFocuseLoopProperty, value); }
        }



        /// <summary>
        /// Child_Create sets this to 1, so a new instance starts with one object per row rather
        /// than zero.
        /// </summary>
        public static readonly PropertyInfo<int> LoopValueProperty = RegisterProperty<int>(p => p.LoopValue);

        /// <summary>
        /// 每行对象数
        /// </summary>
        public int LoopValue
        {
            get { return GetProperty(LoopValueProperty); }
            set { SetProperty(LoopValueProperty, value); }
        }

        /// <summary>
        /// 失去焦点后永不响应回车键
        /// </summary>
        public bool IsLostFocusForever
        {
            get { return GetProperty(IsLostFocusForeverProperty); }
            set { SetProperty(IsLostFocusForeverProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsLostFocusForeverProperty = RegisterProperty<bool>(p => p.IsLostFocusForever);

        /// <summary>
        /// MarkAsModified is called at construction, before any property is assigned. Whatever
        /// state it records therefore applies to the still-empty object that Child_Create then
        /// fills.
        /// </summary>
        private ControlSettingInfo_Back()
        { /* require use of factory method */

            MarkAsModified();

        }


        /// <summary>
        /// Child_Create never assigns this property, unlike ComponentInfos, so on a new instance it
        /// keeps whatever default GetProperty returns until something sets it.
        /// </summary>
        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingsProperty =
           RegisterProperty<ControlSettingsPropertyInfo>(c => c.ControlSettings);
        /// <summary>
        /// 控件设置方案
        /// </summary>
        public ControlSettingsPropertyInfo ControlSettings
        {
            get { return GetProperty(ControlSettingsProperty); }
            set { SetProperty(ControlSettingsProperty, value); }
        }



        /// <summary>
        /// 创建元素
        /// </summary>
        [UsedImplicitly]
        private void Child_Create(IEnumerable<IGraphic> selectedGfx)
        {

            // The list is created and assigned before the loop because GetViewModel receives it
            // and adds into it. Items added that way change the list in place without going
            // through SetProperty.
            this.ComponentInfos = new List<ControlSettingsPropertyInfo>();
            // If selectedGfx is null, foreach throws before any default below is written. An empty
            // sequence leaves ComponentInfos as an empty list, and the defaults are still applied.
            foreach (var item in selectedGfx)
            {
                // Each selected graphic is passed together with the shared list, so the entries
                // end up in the same order as the enumeration of selectedGfx.
                this.GetViewModel(item, this.ComponentInfos);
            }

            // The default values are written inside BypassPropertyChecks so the base class's
            // property checks are skipped while the object is being seeded. The block is left
            // before base.Child_Create runs.
            using (BypassPropertyChecks)
            {
                IsEnabled = true;

                // Each address is created as a child and given its AddressType immediately. This
                // yields two Bit addresses and two Word addresses, one of each for before and one
                // of each for after.
                BeforeBitAddress = AddressInfo.CreateAsChild();
                BeforeBitAddress.AddressType = AddressType.Bit;

                BeforeWordAddress = AddressInfo.CreateAsChild();
                BeforeWordAddress.AddressType = AddressType.Word;

                AfterBitAddress = AddressInfo.CreateAsChild();
                AfterBitAddress.AddressType = AddressType.Bit;

                AfterWordAddress = AddressInfo.CreateAsChild();
                AfterWordAddress.AddressType = AddressType.Word;


                // The visibility child is created before Enabled is set on it. Setting the flag on
                // the property before creating the object would dereference an unassigned value.
                VisibilityInfo = GraphicsVisibilityInfo.CreateAsChild();
                VisibilityInfo.Enabled = false;
                // The value 100 is the only non-zero uint default in the class.
                WaitingTime = 100;
                OperationMsg = TitleSettingInfo.CreateAsChild();
                IsAutoPopupPasswordWindow = true;
                // This call comes after VisibilityInfo, OperationMsg and the four addresses exist,
                // so those children are in place when subscriptions are made. LoopValue, KeyId,
                // the actions and the pulse widths are written after it.
                SubscribePropertyChanges();
                LoopValue = 1;
                KeyId = 0;
                // Both actions start as RESET, so the before and after bit notifications behave
                // the same until one of them is changed.
                BitNotifyActionBefore = BitNotifyActionType.RESET;
                BitNotifyActionAfter = BitNotifyActionType.RESET;
                PulseWidthBefore = 0.2;
                PulseWidthAfter = 0.2;
            }


            // The base creation logic runs last, on an object that already has its list, children
            // and defaults in place.
            base.Child_Create();
        }


        /// <summary>
        /// 从文件或拖拽操作，反序列化后：对象还没accept changes
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            // The base deserialization runs first. Then subscriptions are re-established, because
            // they are not carried through serialization by this class.
            base.OnDeserialized(context);
            SubscribePropertyChanges();
            // LoadProperty writes the value without the rule and change handling that SetProperty
            // performs. Forcing IsEnabled back to true therefore does not by itself count as an
            // edit.
            LoadProperty(IsEnabledProperty, true);
        }

        protected override void OnFetched()
        {
            // The order differs from OnDeserialized: IsEnabled is loaded before
            // SubscribePropertyChanges is called, so any handlers it attaches are not in place
            // during that load.
            base.OnFetched();
            LoadProperty(IsEnabledProperty, true);
            SubscribePropertyChanges();
        }

        #endregion

        #region 集合属性   

        /// <summary>
        /// The property holds a plain List, not a child collection. Adding to or removing from the
        /// list does not go through SetProperty; only replacing the whole list through the setter
        /// does.
        /// </summary>
        public static readonly PropertyInfo<List<ControlSettingsPropertyInfo>> ComponentInfosProperty =
            RegisterProperty<List<ControlSettingsPropertyInfo>>(
                p => p.ComponentInfos);
        /// <summary>
        /// 选中元素的控件设置集合
        /// </summary>
        public List<ControlSettingsPropertyInfo> ComponentInfos
        {
            // Callers get the same list instance that Child_Create filled, so changes they make to
            // it are visible to every other reader of this property.
            get { return GetProperty(ComponentInfosProperty); }
            set { SetProperty(ComponentInfosProperty, value); }
        }

        #endregion
    }
}
