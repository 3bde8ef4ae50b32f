using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// 批量复制多个控件的信息的类。
    /// </summary>
    [Serializable]
    public partial class ControlSettingInfo_Back : XmlModelBase<ControlSettingInfo_Back>, IControlSettingsPropertyModel
    {
        #region Properties

        /// <summary>
        /// IsEnabled property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsEnabledProperty = RegisterProperty<bool>(c => c.IsEnabled);

        /// <summary>
        /// Gets or sets a value indicating whether IsEnabled property.
        /// </summary>
        public bool IsEnabled
        {
            get { return GetProperty(IsEnabledProperty); }

            set { SetProperty(IsEnabledProperty, value); }
        }

        /// <summary>
        /// PlaySound property.
        /// </summary>
        public static readonly PropertyInfo<bool> PlaySoundProperty = RegisterProperty<bool>(c => c.PlaySound);

        /// <summary>
        /// Gets or sets a value indicating whether PlaySound property.
        /// </summary>
        public bool PlaySound
        {
            get { return GetProperty(PlaySoundProperty); }

            set { SetProperty(PlaySoundProperty, value); }
        }

        /// <summary>
        /// AudioToPlay property.
        /// </summary>
        public static readonly PropertyInfo<Guid> AudioToPlayProperty = RegisterProperty<Guid>(c => c.AudioToPlay);

        /// <summary>
        ///     用于存储按键点击时播放的音效。
        /// </summary>
        public Guid AudioToPlay
        {
            get { return GetProperty(AudioToPlayProperty); }

            set { SetProperty(AudioToPlayProperty, value); }
        }

        /// <summary>
        /// EnableType property.
        /// </summary>
        public static readonly PropertyInfo<ControlSettingsEnableType> EnableTypeProperty =
            RegisterProperty<ControlSettingsEnableType>(c => c.EnableType);

        /// <summary>
        /// Gets or sets a value indicating whether EnableType property.
        /// </summary>
        public ControlSettingsEnableType EnableType
        {
            get { return GetProperty(EnableTypeProperty); }

            set { SetProperty(EnableTypeProperty, value); }
        }

        /// <summary>
        /// IsShowDirtyMark property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowDirtyMarkProperty = RegisterProperty<bool>(c => c.IsShowDirtyMark);

        /// <summary>
        /// Gets or sets a value indicating whether IsShowDirtyMark property.
        /// </summary>
        public bool IsShowDirtyMark
        {
            get { return GetProperty(IsShowDirtyMarkProperty); }

            set { SetProperty(IsShowDirtyMarkProperty, value); }
        }

        /// <summary>
        /// IsHideWhenNotMatch property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsHideWhenNotMatchProperty = RegisterProperty<bool>(c => c.IsHideWhenNotMatch);

        /// <summary>
        /// Gets or sets a value indicating whether IsHideWhenNotMatch property.
        /// </summary>
        public bool IsHideWhenNotMatch
        {
            get { return GetProperty(IsHideWhenNotMatchProperty); }

            set { SetProperty(IsHideWhenNotMatchProperty, value); }
        }

        /// <summary>
        /// VisibilityInfo property.
        /// </summary>
        public static readonly PropertyInfo<GraphicsVisibilityInfo> VisibilityInfoProperty =
            RegisterProperty<GraphicsVisibilityInfo>(c => c.VisibilityInfo);

        /// <summary>
        /// Gets or sets a value indicating whether VisibilityInfo property.
        /// </summary>
        public GraphicsVisibilityInfo VisibilityInfo
        {
            get { return GetProperty(VisibilityInfoProperty); }

            set { SetProperty(VisibilityInfoProperty, value); }
        }

        /// <summary>
        /// IsAutoPopupPasswordWindow property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsAutoPopupPasswordWindowProperty =
            RegisterProperty<bool>(c => c.IsAutoPopupPasswordWindow);

        /// <summary>
        /// Gets or sets a value indicating whether IsAutoPopupPasswordWindow property.
        /// </summary>
        public bool IsAutoPopupPasswordWindow
        {
            get { return GetProperty(IsAutoPopupPasswordWindowProperty); }

            set { SetProperty(IsAutoPopupPasswordWindowProperty, value); }
        }

        /// <summary>
        /// IsDisableWhenNotMatch property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsDisableWhenNotMatchProperty =
            RegisterProperty<bool>(c => c.IsDisableWhenNotMatch);

        /// <summary>
        /// Gets or sets a value indicating whether IsDisableWhenNotMatch property.
        /// </summary>
        public bool IsDisableWhenNotMatch
        {
            get { return GetProperty(IsDisableWhenNotMatchProperty); }

            set { SetProperty(IsDisableWhenNotMatchProperty, value); }
        }

        /// <summary>
        /// IsLostFocusWhenNotMatch property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsLostFocusWhenNotMatchProperty =
            RegisterProperty<bool>(c => c.IsLostFocusWhenNotMatch);

        /// <summary>
        /// Gets or sets a value indicating whether IsLostFocusWhenNotMatch property.
        /// </summary>
        public bool IsLostFocusWhenNotMatch
        {
            get { return GetProperty(IsLostFocusWhenNotMatchProperty); }

            set { SetProperty(IsLostFocusWhenNotMatchProperty, value); }
        }

        /// <summary>
        /// MinPressTime property.
        /// </summary>
        public static readonly PropertyInfo<uint> MinPressTimeProperty = RegisterProperty<uint>(c => c.MinPressTime);

        /// <summary>
        /// Gets or sets a value indicating whether MinPressTime property.
        /// </summary>
        public uint MinPressTime
        {
            get { return GetProperty(MinPressTimeProperty); }

            set { SetProperty(MinPressTimeProperty, value); }
        }

        /// <summary>
        /// IsConfirmBeforeOperation property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsConfirmBeforeOperationProperty =
            RegisterProperty<bool>(c => c.IsConfirmBeforeOperation);

        /// <summary>
        /// Gets or sets a value indicating whether IsConfirmBeforeOperation property.
        /// </summary>
        public bool IsConfirmBeforeOperation
        {
            get { return GetProperty(IsConfirmBeforeOperationProperty); }

            set { SetProperty(IsConfirmBeforeOperationProperty, value); }
        }

        /// <summary>
        /// WaitingTime property.
        /// </summary>
        public static readonly PropertyInfo<uint> WaitingTimeProperty = RegisterProperty<uint>(c => c.WaitingTime);

        /// <summary>
        /// Gets or sets a value indicating whether WaitingTime property.
        /// </summary>
        public uint WaitingTime
        {
            get { return GetProperty(WaitingTimeProperty); }

            set { SetProperty(WaitingTimeProperty, value); }
        }

        /// <summary>
        /// IsRecordOperation property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsRecordOperationProperty =
            RegisterProperty<bool>(c => c.IsRecordOperation);

        /// <summary>
        /// Gets or sets a value indicating whether IsRecordOperation property.
        /// </summary>
        public bool IsRecordOperation
        {
            get { return GetProperty(IsRecordOperationProperty); }

            set { SetProperty(IsRecordOperationProperty, value); }
        }

        /// <summary>
        /// OperationMsg property.
        /// </summary>
        public static readonly PropertyInfo<TitleSettingInfo> OperationMsgProperty =
            RegisterProperty<TitleSettingInfo>(c => c.OperationMsg);

        /// <summary>
        /// Gets or sets a value indicating whether OperationMsg property.
        /// </summary>
        public TitleSettingInfo OperationMsg
        {
            get { return GetProperty(OperationMsgProperty); }

            private set { SetProperty(OperationMsgProperty, value); }
        }

        /// <summary>
        /// MinInterval property.
        /// </summary>
        public static readonly PropertyInfo<uint> MinIntervalProperty = RegisterProperty<uint>(c => c.MinInterval);

        /// <summary>
        /// Gets or sets a value indicating whether MinInterval property.
        /// </summary>
        public uint MinInterval
        {
            get { return GetProperty(MinIntervalProperty); }

            set { SetProperty(MinIntervalProperty, value); }
        }

        /// <summary>
        /// TriggerMacroBefore property.
        /// </summary>
        public static readonly PropertyInfo<Guid> TriggerMacroBeforeProperty = RegisterProperty<Guid>(c => c.TriggerMacroBefore);

        /// <summary>
        /// Gets or sets a value indicating whether TriggerMacroBefore property.
        /// </summary>
        public Guid TriggerMacroBefore
        {
            get { return GetProperty(TriggerMacroBeforeProperty); }

            set { SetProperty(TriggerMacroBeforeProperty, value); }
        }

        /// <summary>
        /// TriggerMacroAfter property.
        /// </summary>
        public static readonly PropertyInfo<Guid> TriggerMacroAfterProperty = RegisterProperty<Guid>(c => c.TriggerMacroAfter);

        /// <summary>
        /// Gets or sets a value indicating whether TriggerMacroAfter property.
        /// </summary>
        public Guid TriggerMacroAfter
        {
            get { return GetProperty(TriggerMacroAfterProperty); }

            set { SetProperty(TriggerMacroAfterProperty, value); }
        }

        /// <summary>
        /// IsTriggerMacroBefore property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsTriggerMacroBeforeProperty =
            RegisterProperty<bool>(c => c.IsTriggerMacroBefore);

        /// <summary>
        /// Gets or sets a value indicating whether IsTriggerMacroBefore property.
        /// </summary>
        public bool IsTriggerMacroBefore
        {
            get { return GetProperty(IsTriggerMacroBeforeProperty); }

            set { SetProperty(IsTriggerMacroBeforeProperty, value); }
        }

        /// <summary>
        /// IsTriggerMacroAfter property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsTriggerMacroAfterProperty =
            RegisterProperty<bool>(c => c.IsTriggerMacroAfter);

        /// <summary>
        /// Gets or sets a value indicating whether IsTriggerMacroAfter property.
        /// </summary>
        public bool IsTriggerMacroAfter
        {
            get { return GetProperty(IsTriggerMacroAfterProperty); }

            set { SetProperty(IsTriggerMacroAfterProperty, value); }
        }

        /// <summary>
        /// IsNoticeBitAddressBefore property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeBitAddressBeforeProperty =
            RegisterProperty<bool>(c => c.IsNoticeBitAddressBefore);

        /// <summary>
        /// Gets or sets a value indicating whether IsNoticeBitAddressBefore property.
        /// </summary>
        public bool IsNoticeBitAddressBefore
        {
            get { return GetProperty(IsNoticeBitAddressBeforeProperty); }

            set { SetProperty(IsNoticeBitAddressBeforeProperty, value); }
        }

        /// <summary>
        /// IsNoticeBitAddressAfter property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeBitAddressAfterProperty =
            RegisterProperty<bool>(c => c.IsNoticeBitAddressAfter);

        /// <summary>
        /// Gets or sets a value indicating whether IsNoticeBitAddressAfter property.
        /// </summary>
        public bool IsNoticeBitAddressAfter
        {
            get { return GetProperty(IsNoticeBitAddressAfterProperty); }

            set { SetProperty(IsNoticeBitAddressAfterProperty, value); }
        }

        /// <summary>
        /// IsNoticeWordAddressBefore property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeWordAddressBeforeProperty =
            RegisterProperty<bool>(c => c.IsNoticeWordAddressBefore);

        /// <summary>
        /// Gets or sets a value indicating whether IsNoticeWordAddressBefore property.
        /// </summary>
        public bool IsNoticeWordAddressBefore
        {
            get { return GetProperty(IsNoticeWordAddressBeforeProperty); }

            set { SetProperty(IsNoticeWordAddressBeforeProperty, value); }
        }

        /// <summary>
        /// IsNoticeWordAddressAfter property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsNoticeWordAddressAfterProperty =
            RegisterProperty<bool>(c => c.IsNoticeWordAddressAfter);

        /// <summary>
        /// Gets or sets a value indicating whether IsNoticeWordAddressAfter property.
        /// </summary>
        public bool IsNoticeWordAddressAfter
        {
            get { return GetProperty(IsNoticeWordAddressAfterProperty); }

            set { SetProperty(IsNoticeWordAddressAfterProperty, value); }
        }

        /// <summary>
        /// BeforeBitAddress property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BeforeBitAddressProperty =
            RegisterProperty<AddressInfo>(c => c.BeforeBitAddress);

        /// <summary>
        /// Gets or sets a value indicating whether BeforeBitAddress property.
        /// </summary>
        public AddressInfo BeforeBitAddress
        {
            get { return GetProperty(BeforeBitAddressProperty); }

            private set { SetProperty(BeforeBitAddressProperty, value); }
        }

        /// <summary>
        /// BeforeWordAddress property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> BeforeWordAddressProperty =
            RegisterProperty<AddressInfo>(c => c.BeforeWordAddress);

        /// <summary>
        /// Gets or sets a value indicating whether BeforeWordAddress property.
        /// </summary>
        public AddressInfo BeforeWordAddress
        {
            get { return GetProperty(BeforeWordAddressProperty); }

            private set { SetProperty(BeforeWordAddressProperty, value); }
        }

        /// <summary>
        /// AfterBitAddress property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AfterBitAddressProperty =
            RegisterProperty<AddressInfo>(c => c.AfterBitAddress);

        /// <summary>
        /// Gets or sets a value indicating whether AfterBitAddress property.
        /// </summary>
        public AddressInfo AfterBitAddress
        {
            get { return GetProperty(AfterBitAddressProperty); }

            private set { SetProperty(AfterBitAddressProperty, value); }
        }

        /// <summary>
        /// AfterWordAddress property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AfterWordAddressProperty =
            RegisterProperty<AddressInfo>(c => c.AfterWordAddress);

        /// <summary>
        /// Gets or sets a value indicating whether AfterWordAddress property.
        /// </summary>
        public AddressInfo AfterWordAddress
        {
            get { return GetProperty(AfterWordAddressProperty); }

            private set { SetProperty(AfterWordAddressProperty, value); }
        }

        /// <summary>
        /// IsSetOnBefore property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsSetOnBeforeProperty = RegisterProperty<bool>(c => c.IsSetOnBefore);

        /// <summary>
        /// Gets or sets a value indicating whether IsSetOnBefore property.
        /// </summary>
        public bool IsSetOnBefore
        {
            get { return GetProperty(IsSetOnBeforeProperty); }

            set { SetProperty(IsSetOnBeforeProperty, value); }
        }

        /// <summary>
        /// IsSetOnAfter property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsSetOnAfterProperty = RegisterProperty<bool>(c => c.IsSetOnAfter);

        /// <summary>
        /// Gets or sets a value indicating whether IsSetOnAfter property.
        /// </summary>
        public bool IsSetOnAfter
        {
            get { return GetProperty(IsSetOnAfterProperty); }

            set { SetProperty(IsSetOnAfterProperty, value); }
        }

        /// <summary>
        /// WriteValueBefore property.
        /// </summary>
        public static readonly PropertyInfo<double> WriteValueBeforeProperty =
            RegisterProperty<double>(c => c.WriteValueBefore);

        /// <summary>
        /// Gets or sets a value indicating whether WriteValueBefore property.
        /// </summary>
        public double WriteValueBefore
        {
            get { return GetProperty(WriteValueBeforeProperty); }

            set { SetProperty(WriteValueBeforeProperty, value); }
        }

        /// <summary>
        /// WriteValueAfter property.
        /// </summary>
        public static readonly PropertyInfo<double> WriteValueAfterProperty = RegisterProperty<double>(c => c.WriteValueAfter);

        /// <summary>
        /// Gets or sets a value indicating whether WriteValueAfter property.
        /// </summary>
        public double WriteValueAfter
        {
            get { return GetProperty(WriteValueAfterProperty); }

            set { SetProperty(WriteValueAfterProperty, value); }
        }

        /// <summary>
        /// BitNotifyActionBefore property.
        /// </summary>
        public static readonly PropertyInfo<BitNotifyActionType> BitNotifyActionBeforeProperty =
            RegisterProperty<BitNotifyActionType>(c => c.BitNotifyActionBefore);

        /// <summary>
        /// Gets or sets a value indicating whether BitNotifyActionBefore property.
        /// </summary>
        public BitNotifyActionType BitNotifyActionBefore
        {
            get { return GetProperty(BitNotifyActionBeforeProperty); }

            set { SetProperty(BitNotifyActionBeforeProperty, value); }
        }

        /// <summary>
        /// BitNotifyActionAfter property.
        /// </summary>
        public static readonly PropertyInfo<BitNotifyActionType> BitNotifyActionAfterProperty =
            RegisterProperty<BitNotifyActionType>(c => c.BitNotifyActionAfter);

        /// <summary>
        /// Gets or sets a value indicating whether BitNotifyActionAfter property.
        /// </summary>
        public BitNotifyActionType BitNotifyActionAfter
        {
            get { return GetProperty(BitNotifyActionAfterProperty); }

            set { SetProperty(BitNotifyActionAfterProperty, value); }
        }

        /// <summary>
        /// PulseWidthBefore property.
        /// </summary>
        public static readonly PropertyInfo<double> PulseWidthBeforeProperty =
            RegisterProperty<double>(c => c.PulseWidthBefore);

        /// <summary>
        /// Gets or sets a value indicating whether PulseWidthBefore property.
        /// </summary>
        public double PulseWidthBefore
        {
            get { return GetProperty(PulseWidthBeforeProperty); }

            set { SetProperty(PulseWidthBeforeProperty, value); }
        }

        /// <summary>
        /// PulseWidthAfter property.
        /// </summary>
        public static readonly PropertyInfo<double> PulseWidthAfterProperty =
            RegisterProperty<double>(c => c.PulseWidthAfter);

        /// <summary>
        /// Gets or sets a value indicating whether PulseWidthAfter property.
        /// </summary>
        public double PulseWidthAfter
        {
            get { return GetProperty(PulseWidthAfterProperty); }

            set { SetProperty(PulseWidthAfterProperty, value); }
        }

        /// <summary>
        /// IsUseKeyboard property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseKeyboardProperty = RegisterProperty<bool>(c => c.IsUseKeyboard);

        /// <summary>
        /// Gets or sets a value indicating whether IsUseKeyboard property.
        /// </summary>
        public bool IsUseKeyboard
        {
            get { return GetProperty(IsUseKeyboardProperty); }

            set { SetProperty(IsUseKeyboardProperty, value); }
        }

        /// <summary>
        /// KeyId property.
        /// </summary>
        public static readonly PropertyInfo<int> KeyIdProperty = RegisterProperty<int>(c => c.KeyId);

        /// <summary>
        /// Gets or sets a value indicating whether KeyId property.
        /// </summary>
        public int KeyId
        {
            get { return GetProperty(KeyIdProperty); }

            set { SetProperty(KeyIdProperty, value); }
        }

        /// <summary>
        /// IsFocuseLoop property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsFocuseLoopProperty = RegisterProperty<bool>(c => c.IsFocuseLoop);

        /// <summary>
        /// Gets or sets a value indicating whether IsFocuseLoop property.
        /// </summary>
        public bool IsFocuseLoop
        {
            get { return GetProperty(IsFocuseLoopProperty); }

            set { SetProperty(IsFocuseLoopProperty, value); }
        }

        /// <summary>
        /// LoopValue property.
        /// </summary>
        public static readonly PropertyInfo<int> LoopValueProperty = RegisterProperty<int>(c => c.LoopValue);

        /// <summary>
        /// Gets or sets a value indicating whether LoopValue property.
        /// </summary>
        public int LoopValue
        {
            get { return GetProperty(LoopValueProperty); }

            set { SetProperty(LoopValueProperty, value); }
        }

        /// <summary>
        /// IsLostFocusForever property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsLostFocusForeverProperty =
            RegisterProperty<bool>(c => c.IsLostFocusForever);

        /// <summary>
        /// Gets or sets a value indicating whether IsLostFocusForever property.
        /// </summary>
        public bool IsLostFocusForever
        {
            get { return GetProperty(IsLostFocusForeverProperty); }

            set { SetProperty(IsLostFocusForeverProperty, value); }
        }

        /// <summary>
        /// The constructor is private so that instances come only from the CSLA data portal, which
        /// calls Child_Create or the fetch path. InvokeInitialization runs before
        /// InitializeInstance, so any setup hooks are in place before per-instance initialization.
        /// </summary>
        private ControlSettingInfo_Back()
        {
            // This has to run before InitializeInstance, which may rely on hooks set up here.
            InvokeInitialization();

            InitializeInstance(this);
        }

        /// <summary>
        /// ControlSettings property.
        /// </summary>
        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingsProperty =
            RegisterProperty<ControlSettingsPropertyInfo>(c => c.ControlSettings);

        /// <summary>
        /// Gets or sets a value indicating whether ControlSettings property.
        /// </summary>
        public ControlSettingsPropertyInfo ControlSettings
        {
            get { return GetProperty(ControlSettingsProperty); }

            set { SetProperty(ControlSettingsProperty, value); }
        }

        /// <summary>
        /// ComponentInfos property.
        /// </summary>
        public static readonly PropertyInfo<List<ControlSettingsPropertyInfo>> ComponentInfosProperty =
            RegisterProperty<List<ControlSettingsPropertyInfo>>(c => c.ComponentInfos);

        /// <summary>
        /// Gets or sets a value indicating whether ComponentInfos property.
        /// </summary>
        public List<ControlSettingsPropertyInfo> ComponentInfos
        {
            get { return GetProperty(ComponentInfosProperty); }

            set { SetProperty(ComponentInfosProperty, value); }
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// 初始化控件属性配置界面EditValue方法。
        /// </summary>
        /// <param name="selectedGfx">The selected GFX.</param>
        [UsedImplicitly]
        private void Child_Create(IEnumerable<IGraphic> selectedGfx)
        {
            // The list is replaced on every create, so controls from an earlier selection never
            // carry over. An empty selection leaves it empty, and a null one throws when the loop
            // starts.
            ComponentInfos = new List<ControlSettingsPropertyInfo>();
            // Each selected graphic is passed with the shared list, so the list's order follows
            // the order of the selection.
            foreach (var gfx in selectedGfx)
                GetViewModel(gfx, ComponentInfos);
            // Values set inside this block skip CSLA's authorization and rule checks, so they
            // count as starting defaults, not user edits. ComponentInfos is set before the block
            // and still goes through the normal checks.
            using (BypassPropertyChecks)
            {
                // New settings start enabled. OnFetched and OnDeserialized also force this to
                // true, so a stored false never survives loading.
                IsEnabled = true;
                // The four address objects have private setters and are only created here. A
                // fetched or deserialized instance relies on its loaded values. Each one is
                // created as a CSLA child, so its changes count toward this object's edit state.
                BeforeBitAddress = AddressInfo.CreateAsChild();
                // The address type has to be set right after creation: the before and after pairs
                // each hold one bit target and one word target.
                BeforeBitAddress.AddressType = AddressType.Bit;
                BeforeWordAddress = AddressInfo.CreateAsChild();
                BeforeWordAddress.AddressType = AddressType.Word;
                AfterBitAddress = AddressInfo.CreateAsChild();
                AfterBitAddress.AddressType = AddressType.Bit;
                AfterWordAddress = AddressInfo.CreateAsChild();
                AfterWordAddress.AddressType = AddressType.Word;
                // Visibility control starts switched off, so copying these settings does not add a
                // visibility condition unless the user turns it on.
                VisibilityInfo = GraphicsVisibilityInfo.CreateAsChild();
                VisibilityInfo.Enabled = false;
                // The default waiting time is 100, in whatever unit the consumer of WaitingTime
                // uses.
                WaitingTime = 100;
                // OperationMsg also has a private setter, so this is the only place a new instance
                // gets its message object.
                OperationMsg = TitleSettingInfo.CreateAsChild();
                IsAutoPopupPasswordWindow = true;
                // This call must come after all four address objects exist, because it may reach
                // them. Moving it above them would attach to null or stale instances.
                AttachAddressHandlers();
                // LoopValue starts at 1, not the int default of 0.
                LoopValue = 1;
                KeyId = 0;
                // Both bit writes default to PULSE1 with a width of 0.2. These two pairs go
                // together: the width is used with the pulse action.
                BitNotifyActionBefore = BitNotifyActionType.PULSE1;
                BitNotifyActionAfter = BitNotifyActionType.PULSE1;
                PulseWidthBefore = 0.2;
                PulseWidthAfter = 0.2;
            }
            // It is necessary to declare this call at the end of Create method.
            base.Child_Create();
        }

        /// <summary>
        /// Called when fetched.
        /// </summary>
        protected override void OnFetched()
        {
            InvokeOnFetched(this);
            // LoadProperty sets the value without running rules or marking the object dirty. So
            // forcing IsEnabled to true after a fetch does not make a freshly loaded object look
            // edited.
            LoadProperty(IsEnabledProperty, true);
            // Handler wiring made in Child_Create is not part of the fetched data, so it has to be
            // made again for a fetched instance.
            AttachAddressHandlers();
        }

        /// <summary>
        /// Called when [deserialized].
        /// </summary>
        /// <param name="context">The context.</param>
        protected override void OnDeserialized(StreamingContext context)
        {
            // After a serialization round trip the address objects are new instances, so their
            // handlers have to be attached again here. Without this, changes to the addresses
            // would go unnoticed after a copy or undo.
            InvokeOnDeserialized(this, context);
            AttachAddressHandlers();
            // As in OnFetched, enablement is forced back to true without dirtying the object,
            // whatever value was serialized.
            LoadProperty(IsEnabledProperty, true);
        }

        #endregion
    }
}
