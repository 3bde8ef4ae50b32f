/*
 * Holds a camera's control settings: a bit address that opens and closes it, an optional word
 * address for channel switching and an optional bit address for positional control, along with the
 * video source, the monitoring system and a double-click flag. Each address is a child
 * AddressInfo. Init subscribes to its PropertyChanged after create, fetch or deserialization, so
 * any edit inside an address re-runs that property's rules and notifies listeners on this object.
 * Lambda rules require the open/close address to be valid and to have an abbreviation in all
 * cases, and require the same of the other two addresses only while their enabling flags are set.
 * Dependency rules re-run an address rule whenever its flag changes. Child_Fetch and Save map
 * every field to and from CameraNormalInfoDto.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using FenviDor.Models.HMI;
using FenviDor.Model;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi;
using ICSharpCode.Core;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// 摄像头构件中的属性
    /// </summary>
    [Serializable]
    public class CameraNormalInfo : XmlModelBase<CameraNormalInfo>
    {
        #region Model properties

        /// <summary>
        /// A child relationship, so edits to this address reach CameraInfo as ChildChanged events.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> OpenAndCloseProperty =
            RegisterProperty<AddressInfo>(c => c.OpenAndClose, RelationshipTypes.Child);
        /// <summary>
        /// 开关切换地址
        /// </summary>
        public AddressInfo OpenAndClose
        {
            get { return GetProperty(OpenAndCloseProperty); }
            private set { SetProperty(OpenAndCloseProperty, value); }
        }

        /// <summary>
        /// Stored as a plain int and copied unchanged to and from the DTO.
        /// </summary>
        public static readonly PropertyInfo<int> VideoSourceProperty =
            RegisterProperty<int>(c => c.VideoSource);
        /// <summary>
        /// 视频源选择
        /// </summary>
        public int VideoSource
        {
            get { return GetProperty(VideoSourceProperty); }
            set { SetProperty(VideoSourceProperty, value); }
        }

        /// <summary>
        /// Converted with FromDto when fetched and with ToDto when saved.
        /// </summary>
        public static readonly PropertyInfo<CameraMonitoringSystemType> MonitoringSystemProperty =
            RegisterProperty<CameraMonitoringSystemType>(c => c.MonitoringSystem);
        /// <summary>
        /// 视频主机监控系统
        /// </summary>
        public CameraMonitoringSystemType MonitoringSystem
        {
            get { return GetProperty(MonitoringSystemProperty); }
            set { SetProperty(MonitoringSystemProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsChannelSwitchControlProperty =
            RegisterProperty<bool>(c => c.IsChannelSwitchControl);
        /// <summary>
        /// 是否开启通道切换
        /// </summary>
        public bool IsChannelSwitchControl
        {
            // While this is false, the channel-switch rule adds no error whatever the address
            // holds, and CameraInfo leaves the address out of the display name.
            get { return GetProperty(IsChannelSwitchControlProperty); }
            set { SetProperty(IsChannelSwitchControlProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> ChannelSwitchControlProperty =
            RegisterProperty<AddressInfo>(c => c.ChannelSwitchControl, RelationshipTypes.Child);
        /// <summary>
        /// 通道切换地址
        /// </summary>
        public AddressInfo ChannelSwitchControl
        {
            // Unlike the other two addresses, this one is given the Word address type on creation.
            get { return GetProperty(ChannelSwitchControlProperty); }
            private set { SetProperty(ChannelSwitchControlProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsDoubleClickScreenProperty =
            RegisterProperty<bool>(c => c.IsDoubleClickScreen);
        /// <summary>
        /// 是否允许双击操控画面
        /// </summary>
        public bool IsDoubleClickScreen
        {
            get { return GetProperty(IsDoubleClickScreenProperty); }
            set { SetProperty(IsDoubleClickScreenProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsBitAddressControlProperty =
            RegisterProperty<bool>(c => c.IsBitAddressControl);
        /// <summary>
        /// 是否开启按位置地址控制
        /// </summary>
        public bool IsBitAddressControl
        {
            // Decides whether the BitAddressControl rule checks anything at all.
            get { return GetProperty(IsBitAddressControlProperty); }
            set { SetProperty(IsBitAddressControlProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> BitAddressControlProperty =
            RegisterProperty<AddressInfo>(c => c.BitAddressControl, RelationshipTypes.Child);
        /// <summary>
        /// 按位置控制地址
        /// </summary>
        public AddressInfo BitAddressControl
        {
            get { return GetProperty(BitAddressControlProperty); }
            private set { SetProperty(BitAddressControlProperty, value); }
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// The constructor is private, so instances come only from CreateAsChild or FetchAsChild
        /// through the data portal.
        /// </summary>
        private CameraNormalInfo()
        { /* Prevent direct creation */
        }

        public static CameraNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<CameraNormalInfo>();
        }
        #endregion

        #region Data Access

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {

                // Each address type is set right after creation: Bit for open/close and for
                // positional control, Word for channel switching. Child_Fetch uses the same
                // defaults when the DTO has no address.
                OpenAndClose = AddressInfo.CreateAsChild();
                OpenAndClose.AddressType = AddressType.Bit;

                ChannelSwitchControl = AddressInfo.CreateAsChild();
                ChannelSwitchControl.AddressType = AddressType.Word;

                BitAddressControl = AddressInfo.CreateAsChild();
                BitAddressControl.AddressType = AddressType.Bit;

                // Init must run after all three addresses are assigned, because it subscribes to
                // each of them.
                Init();
            }
            base.Child_Create();
        }

        protected override void OnFetched()
        {
            base.OnFetched();
            // Child_Fetch calls this at its end, so the handlers attach to the addresses that the
            // fetch assigned.
            Init();
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // Re-subscribes the handlers after deserialization, so the deserialized object also
            // reacts to edits inside its addresses.
            Init();
        }

        /// <summary>
        /// Assumes all three addresses are non-null; create and fetch both assign every address
        /// child before this runs.
        /// </summary>
        private void Init()
        {
            OpenAndClose.PropertyChanged += OpenAndClose_PropertyChanged;
            ChannelSwitchControl.PropertyChanged += ChannelSwitchControl_PropertyChanged;
            BitAddressControl.PropertyChanged += BitAddressControl_PropertyChanged;
        }

        private void OpenAndClose_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change inside the address re-runs the rules of the whole OpenAndClose
            // property and raises a change for it. This is how validation follows edits made
            // inside the child.
            CheckRulesAndNotifyChanged(OpenAndCloseProperty);
        }
        private void ChannelSwitchControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(ChannelSwitchControlProperty);
        }
        private void BitAddressControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(BitAddressControlProperty);
        }

        public void CheckRules()
        {
            // Runs every business rule of this object on demand.
            this.BusinessRules.CheckRules();
        }
        #endregion

        #region Business Rules

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            AddOpenAndCloseRule();

            // When IsChannelSwitchControl changes, the ChannelSwitchControl rules run too, so
            // turning the flag off clears an address error and turning it on shows one at once.
            BusinessRules.AddRule(new Dependency(IsChannelSwitchControlProperty, ChannelSwitchControlProperty));
            AddChannelSwitchControlRule();

            BusinessRules.AddRule(new Dependency(IsBitAddressControlProperty, BitAddressControlProperty));
            AddBitAddressControlRule();
        }

        /// <summary>
        /// 开关切换地址校验
        /// </summary>
        private void AddOpenAndCloseRule()
        {
            // The checks run in order and give at most one error: an invalid address reports
            // AddressError, even if its abbreviation is also empty, and only a valid address with
            // an empty abbreviation reports AddressNull.
            Lambda rule = new Lambda(
                OpenAndCloseProperty, t =>
                {
                    var obj = t.Target as CameraNormalInfo;
                    if (!obj.OpenAndClose.IsValid)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.CameraNormalView.AddressError}"));
                    }
                    else if (string.IsNullOrEmpty(obj.OpenAndClose.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.CameraNormalView.AddressNull}"));
                    }
                });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 通道切换校验
        /// </summary>
        private void AddChannelSwitchControlRule()
        {
            Lambda rule = new Lambda(
                ChannelSwitchControlProperty, t =>
                {
                    var obj = t.Target as CameraNormalInfo;
                    // With the flag off, the rule returns no result, so the property counts as
                    // valid.
                    if (obj.IsChannelSwitchControl)
                    {
                        if (!obj.ChannelSwitchControl.IsValid)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.CameraNormalView.AddressError}"));
                        }
                        else if (string.IsNullOrEmpty(obj.ChannelSwitchControl.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.CameraNormalView.AddressNull}"));
                        }
                    }
                });
            BusinessRules.AddRule(rule);
        }
        /// <summary>
        /// 按位置控制校验
        /// </summary>
        private void AddBitAddressControlRule()
        {
            Lambda rule = new Lambda(
                BitAddressControlProperty, t =>
                {
                    var obj = t.Target as CameraNormalInfo;
                    // Like the channel-switch rule, this checks only while IsBitAddressControl is
                    // true, with the same order of errors.
                    if (obj.IsBitAddressControl)
                    {
                        if (!obj.BitAddressControl.IsValid)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.CameraNormalView.AddressError}"));
                        }
                        else if (string.IsNullOrEmpty(obj.BitAddressControl.Abbreviation))
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.CameraNormalView.AddressNull}"));
                        }
                    }
                });
            BusinessRules.AddRule(rule);
        }

        #endregion

        public static CameraNormalInfo FetchAsChild(CameraNormalInfoDto cameraNormalInfoDto)
        {
            // The data portal calls the private Child_Fetch below with this DTO.
            return DataPortal.FetchChild<CameraNormalInfo>(cameraNormalInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(CameraNormalInfoDto cameraNormalInfoDto)
        {
            if (cameraNormalInfoDto == null)
            {
                throw new ArgumentNullException("cameraNormalInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // A missing address is replaced by a new one of the same type that Child_Create
                // uses, so after fetch all three addresses are non-null and Init can subscribe to
                // each.
                if (cameraNormalInfoDto.OpenAndClose != null)
                {
                    OpenAndClose = AddressInfo.FetchAsChild(cameraNormalInfoDto.OpenAndClose);
                }
                else
                {
                    OpenAndClose = AddressInfo.CreateAsChild();
                    OpenAndClose.AddressType = AddressType.Bit;
                }
                // Plain values are assigned inside BypassPropertyChecks, so no rules run during
                // loading.
                VideoSource = cameraNormalInfoDto.VideoSource;
                MonitoringSystem = cameraNormalInfoDto.MonitoringSystem.FromDto();
                IsChannelSwitchControl = cameraNormalInfoDto.IsChannelSwitchControl;
                if (cameraNormalInfoDto.ChannelSwitchControl != null)
                {
                    ChannelSwitchControl = AddressInfo.FetchAsChild(cameraNormalInfoDto.ChannelSwitchControl);
                }
                else
                {
                    ChannelSwitchControl = AddressInfo.CreateAsChild();
                    ChannelSwitchControl.AddressType = AddressType.Word;
                }
                IsDoubleClickScreen = cameraNormalInfoDto.IsDoubleClickScreen;
                IsBitAddressControl = cameraNormalInfoDto.IsBitAddressControl;
                if (cameraNormalInfoDto.BitAddressControl != null)
                {
                    BitAddressControl = AddressInfo.FetchAsChild(cameraNormalInfoDto.BitAddressControl);
                }
                else
                {
                    BitAddressControl = AddressInfo.CreateAsChild();
                    BitAddressControl.AddressType = AddressType.Bit;
                }
            }
            // Runs Init after loading, so the handlers are attached only once all three addresses
            // are set.
            this.OnFetched();
        }

        /// <summary>
        /// Writes into the caller's DTO and creates a nested address DTO only when it is missing.
        /// After create or fetch all three addresses are non-null, so each is saved.
        /// </summary>
        public void Save(CameraNormalInfoDto cameraNormalInfoDto)
        {
            if (cameraNormalInfoDto == null)
            {
                throw new ArgumentNullException("cameraNormalInfoDto");
            }

            if (OpenAndClose != null)
            {
                if (cameraNormalInfoDto.OpenAndClose == null)
                {
                    cameraNormalInfoDto.OpenAndClose = new AddressInfoDto();
                }
                OpenAndClose.Save(cameraNormalInfoDto.OpenAndClose);
            }
            cameraNormalInfoDto.VideoSource = VideoSource;
            // The monitoring system is converted back to its DTO form, the reverse of FromDto in
            // Child_Fetch.
            cameraNormalInfoDto.MonitoringSystem = MonitoringSystem.ToDto();
            cameraNormalInfoDto.IsChannelSwitchControl = IsChannelSwitchControl;
            if (ChannelSwitchControl != null)
            {
                if (cameraNormalInfoDto.ChannelSwitchControl == null)
                {
                    cameraNormalInfoDto.ChannelSwitchControl = new AddressInfoDto();
                }
                ChannelSwitchControl.Save(cameraNormalInfoDto.ChannelSwitchControl);
            }
            cameraNormalInfoDto.IsDoubleClickScreen = IsDoubleClickScreen;
            cameraNormalInfoDto.IsBitAddressControl = IsBitAddressControl;
            if (BitAddressControl != null)
            {
                if (cameraNormalInfoDto.BitAddressControl == null)
                {
                    cameraNormalInfoDto.BitAddressControl = new AddressInfoDto();
                }
                BitAddressControl.Save(cameraNormalInfoDto.BitAddressControl);
            }
        }

    }
}
