/*
 * Models the video output settings as a file-backed CSLA object: feature switches, compression,
 * video source, monitoring system, port selection, and four AddressInfo children for register
 * control, channel switch control, port register and start/stop. Creation builds the four children
 * with default address types and a fixed port of 8888, then subscribes to their PropertyChanged so
 * an edit inside a child reaches the parent under that child's property. Business rules check each
 * address only while video output and that address's own switch are on, and Dependency rules
 * re-check them when a switch flips. Loading reads a VideoOutputInfoDto from the file and replaces
 * each address it carries; saving writes every property into a new DTO.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Infrastructure;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Utility;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    [Serializable]
    public class VideoOutputInfo : XmlFileModelBase<VideoOutputInfo>, ILocationDescriptor
    {
        public static readonly PropertyInfo<bool> IsUseVideoOutputProperty =
            RegisterProperty<bool>(d => d.IsUseVideoOutput);

        /// <summary>
        /// Master switch: while it is false, none of the four address rules reports an error.
        /// </summary>
        public bool IsUseVideoOutput
        {
            get { return GetProperty(IsUseVideoOutputProperty); }
            set { SetProperty(IsUseVideoOutputProperty, value); }
        }

        public static readonly PropertyInfo<VideoOutputCompressedType> CompressedTypeProperty =
            RegisterProperty<VideoOutputCompressedType>(d => d.CompressedType);

        public VideoOutputCompressedType CompressedType
        {
            get { return GetProperty(CompressedTypeProperty); }
            set { SetProperty(CompressedTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsRegisterControlProperty =
            RegisterProperty<bool>(d => d.IsRegisterControl);

        /// <summary>
        /// Enables the register control address; while false, the RegisterControl rule skips its
        /// checks.
        /// </summary>
        public bool IsRegisterControl
        {
            get { return GetProperty(IsRegisterControlProperty); }
            set { SetProperty(IsRegisterControlProperty, value); }
        }

        /// <summary>
        /// 控制寄存器
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> RegisterControlProperty =
            RegisterProperty<AddressInfo>(c => c.RegisterControl, RelationshipTypes.Child);

        /// <summary>
        /// The address children have private setters and are assigned only in Child_Create and
        /// LoadFromDto; callers edit the returned AddressInfo in place.
        /// </summary>
        public AddressInfo RegisterControl
        {
            get { return GetProperty(RegisterControlProperty); }
            private set { SetProperty(RegisterControlProperty, value); }
        }

        public static readonly PropertyInfo<int> VideoSourceProperty =
            RegisterProperty<int>(c => c.VideoSource);

        public int VideoSource
        {
            get { return GetProperty(VideoSourceProperty); }
            set { SetProperty(VideoSourceProperty, value); }
        }

        public static readonly PropertyInfo<VideoOutputMonitoringSystemType> MonitoringSystemProperty =
            RegisterProperty<VideoOutputMonitoringSystemType>(c => c.MonitoringSystem);

        public VideoOutputMonitoringSystemType MonitoringSystem
        {
            get { return GetProperty(MonitoringSystemProperty); }
            set { SetProperty(MonitoringSystemProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsChannelSwitchControlProperty =
            RegisterProperty<bool>(c => c.IsChannelSwitchControl);

        /// <summary>
        /// Enables the channel switch address; while false, the ChannelSwitchControl rule skips its
        /// checks.
        /// </summary>
        public bool IsChannelSwitchControl
        {
            get { return GetProperty(IsChannelSwitchControlProperty); }
            set { SetProperty(IsChannelSwitchControlProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> ChannelSwitchControlProperty =
            RegisterProperty<AddressInfo>(c => c.ChannelSwitchControl, RelationshipTypes.Child);

        public AddressInfo ChannelSwitchControl
        {
            get { return GetProperty(ChannelSwitchControlProperty); }
            private set { SetProperty(ChannelSwitchControlProperty, value); }
        }

        public static readonly PropertyInfo<VideoOutputPortType> PortTypeProperty =
            RegisterProperty<VideoOutputPortType>(c => c.PortType);

        /// <summary>
        /// Chooses between the fixed port number and the port register; only Registers makes the
        /// PortRegister rule apply.
        /// </summary>
        public VideoOutputPortType PortType
        {
            get { return GetProperty(PortTypeProperty); }
            set { SetProperty(PortTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> PortFixedProperty =
            RegisterProperty<int>(c => c.PortFixed);

        /// <summary>
        /// Fixed port number, set to 8888 on creation and copied unchanged to and from the DTO; no
        /// rule checks it.
        /// </summary>
        public int PortFixed
        {
            get { return GetProperty(PortFixedProperty); }
            set { SetProperty(PortFixedProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> PortRegisterProperty =
            RegisterProperty<AddressInfo>(c => c.PortRegister, RelationshipTypes.Child);

        public AddressInfo PortRegister
        {
            get { return GetProperty(PortRegisterProperty); }
            private set { SetProperty(PortRegisterProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> StartAndStopProperty =
            RegisterProperty<AddressInfo>(c => c.StartAndStop, RelationshipTypes.Child);

        public AddressInfo StartAndStop
        {
            get { return GetProperty(StartAndStopProperty); }
            private set { SetProperty(StartAndStopProperty, value); }
        }

        public const string RelativeFileName = @"HMI\System\VideoOutputInfo.cfg";

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Both control addresses default to word addresses.
                RegisterControl = AddressInfo.CreateAsChild();
                RegisterControl.AddressType = AddressType.Word;
                
                ChannelSwitchControl = AddressInfo.CreateAsChild();
                ChannelSwitchControl.AddressType = AddressType.Word;

                PortFixed = 8888;
                // The port register is a 16-bit binary word address; SetPortRegister writes into
                // PortRegister, so it runs only after the child has been created here.
                PortRegister = AddressInfo.CreateAsChild();
                PortRegister.AddressType = AddressType.Word;
                PortRegister.DataType = DataType.Binary16;
                SetPortRegister();

                // The start/stop address is a single bit, not a word.
                StartAndStop = AddressInfo.CreateAsChild();
                StartAndStop.AddressType = AddressType.Bit;


                // Events are bound here, after the child addresses exist. Addresses replaced
                // later by LoadFromDto are bound there, so edits to them re-run the parent rules.
                BindEvents();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Attaches one handler per address child; each handler passes the matching parent property
        /// to CheckRulesAndNotifyChanged.
        /// </summary>
        private void BindEvents()
        {
            RegisterControl.PropertyChanged += RegisterControl_PropertyChanged;
            ChannelSwitchControl.PropertyChanged += ChannelSwitchControl_PropertyChanged;
            PortRegister.PropertyChanged += PortRegister_PropertyChanged;
            StartAndStop.PropertyChanged += StartAndStop_PropertyChanged;
        }

        /// <summary>
        /// Ties the port register to the local device resolved from the IoC container: the
        /// data-type selector is hidden, and the register is set to the Id of the first local
        /// register named "RW".
        /// </summary>
        private void SetPortRegister()
        {
            PortRegister.DataTypeIsVisible = false;
            AddressDeviceInfo localDeviceInfo = IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfo();

            PortRegister.LocalDeviceInfo = localDeviceInfo;
            PortRegister.SpecifiedRegisterId = localDeviceInfo.Registers.FirstOrDefault(t => t.Name == "RW").Id;
        }

        /// <summary>
        /// The handlers ignore the sender and the changed property name, so any change on the child
        /// triggers the parent check.
        /// </summary>
        private void RegisterControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(RegisterControlProperty);
        }

        private void ChannelSwitchControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(ChannelSwitchControlProperty);
        }

        private void PortRegister_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(PortRegisterProperty);
        }

        private void StartAndStop_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(StartAndStopProperty);
        }

        /// <summary>
        /// Public entry points that run every rule on this object, or only the rules of one
        /// property.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        /// <summary>
        /// Each Dependency re-checks the address rule when its switch changes. For example, turning
        /// IsRegisterControl off clears a pending RegisterControl error without touching the
        /// address. The address rules also read IsUseVideoOutput, so all four addresses depend on
        /// it.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Each address rule is a Lambda keyed on its address property, so it runs when that
            // property or a property it depends on is checked.
            base.AddBusinessRules();
             
            BusinessRules.AddRule(new Dependency(IsRegisterControlProperty, RegisterControlProperty));
            AddRegisterControlRules();

            BusinessRules.AddRule(new Dependency(IsChannelSwitchControlProperty, ChannelSwitchControlProperty));
            AddChannelSwitchControlRules();

            BusinessRules.AddRule(new Dependency(PortTypeProperty, PortRegisterProperty));
            AddPortRegisterRules();

            // StartAndStop has no switch of its own, so IsUseVideoOutput is the only Dependency
            // that lists it.
            BusinessRules.AddRule(new Dependency(IsUseVideoOutputProperty, StartAndStopProperty,
                RegisterControlProperty, ChannelSwitchControlProperty, PortRegisterProperty));
            AddStartAndStopRules();
        }

        private void AddRegisterControlRules()
        {
            // Applies only when IsUseVideoOutput and IsRegisterControl are both true. An invalid
            // address adds AddressError and returns, so at most one error is added; a valid
            // address with an empty Abbreviation adds AddressNull. Example: output on, switch on,
            // address valid but Abbreviation empty gives only AddressNull; output off gives no
            // error whatever the address holds.
            var rule = new Lambda(RegisterControlProperty, t =>
            {
                var item = t.Target as VideoOutputInfo;
                if (item.IsUseVideoOutput && item.IsRegisterControl)
                {
                    if (item.RegisterControl.IsValid == false)
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.HMI.VideoOutput_AddressError}"));
                        return;
                    }
                    if (string.IsNullOrEmpty(item.RegisterControl.Abbreviation))
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.HMI.VideoOutput_AddressNull}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddChannelSwitchControlRules()
        {
            // Same two-step check as the register control rule, gated by IsChannelSwitchControl
            // instead.
            var rule = new Lambda(ChannelSwitchControlProperty, t =>
            {
                var item = t.Target as VideoOutputInfo;
                if (item.IsUseVideoOutput && item.IsChannelSwitchControl)
                {
                    if (item.ChannelSwitchControl.IsValid == false)
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.HMI.VideoOutput_AddressError}"));
                        return;
                    }
                    if (string.IsNullOrEmpty(item.ChannelSwitchControl.Abbreviation))
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.HMI.VideoOutput_AddressNull}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddPortRegisterRules()
        {
            var rule = new Lambda(PortRegisterProperty, t =>
            {
                var item = t.Target as VideoOutputInfo;
                // The port register is checked only when the port comes from registers; with
                // PortType Fixed it adds no error even if the address is empty.
                if (item.IsUseVideoOutput && item.PortType == VideoOutputPortType.Registers)
                {
                    if (item.PortRegister.IsValid == false)
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.HMI.VideoOutput_AddressError}"));
                        return;
                    }
                    if (string.IsNullOrEmpty(item.PortRegister.Abbreviation))
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.HMI.VideoOutput_AddressNull}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddStartAndStopRules()
        {
            var rule = new Lambda(StartAndStopProperty, t =>
            {
                var item = t.Target as VideoOutputInfo;
                // The start/stop address is required whenever video output is on, with no separate
                // switch.
                if (item.IsUseVideoOutput)
                {
                    if (item.StartAndStop.IsValid == false)
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.HMI.VideoOutput_AddressError}"));
                        return;
                    }
                    if (string.IsNullOrEmpty(item.StartAndStop.Abbreviation))
                    {
                        t.AddErrorResult(
                            StringParser.Parse("${res:FenviDor.HMI.VideoOutput_AddressNull}"));
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Explicit ILocationDescriptor member; the text comes from a resource string resolved by
        /// StringParser, not from any property of this object.
        /// </summary>
        string ILocationDescriptor.Location
        {
            get
            {
                return StringParser.Parse("${res:视频输出}");
            }
        }

        #region Serialization

        /// <summary>
        /// Copies scalar values straight from the DTO and rebuilds each address the DTO carries; a
        /// null address in the DTO leaves the current child untouched. BypassPropertyChecks keeps
        /// these assignments from running rules one by one.
        /// </summary>
        private void LoadFromDto(VideoOutputInfoDto videoOutputInfoDto)
        {
            if (videoOutputInfoDto == null)
            {
                throw new ArgumentNullException("videoOutputInfoDto");
            }
            using (BypassPropertyChecks)
            {
                IsUseVideoOutput = videoOutputInfoDto.IsUseVideoOutput;

                CompressedType = videoOutputInfoDto.CompressedType.FromDto();

                IsRegisterControl = videoOutputInfoDto.IsRegisterControl;
                if (videoOutputInfoDto.RegisterControl != null)
                {
                    RegisterControl = AddressInfo.FetchAsChild(videoOutputInfoDto.RegisterControl);
                    RegisterControl.PropertyChanged += RegisterControl_PropertyChanged;
                }

                VideoSource = videoOutputInfoDto.VideoSource;
                // MonitoringSystem and PortType go through FromDto, which throws
                // InvalidCastException for any value other than its two mapped members, so such a
                // value in the file stops the load partway through.
                MonitoringSystem = videoOutputInfoDto.MonitoringSystem.FromDto();
                IsChannelSwitchControl = videoOutputInfoDto.IsChannelSwitchControl;
                if (videoOutputInfoDto.ChannelSwitchControl != null)
                {
                    ChannelSwitchControl = AddressInfo.FetchAsChild(videoOutputInfoDto.ChannelSwitchControl);
                    ChannelSwitchControl.PropertyChanged += ChannelSwitchControl_PropertyChanged;
                }

                PortType = videoOutputInfoDto.PortType.FromDto();
                PortFixed = videoOutputInfoDto.PortFixed;
                if (videoOutputInfoDto.PortRegister != null)
                {
                    PortRegister = AddressInfo.FetchAsChild(videoOutputInfoDto.PortRegister);
                    PortRegister.PropertyChanged += PortRegister_PropertyChanged;
                }

                if (videoOutputInfoDto.StartAndStop != null)
                {
                    StartAndStop = AddressInfo.FetchAsChild(videoOutputInfoDto.StartAndStop);
                    StartAndStop.PropertyChanged += StartAndStop_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// The base fetch runs first; the DTO read from the same file is applied after it.
        /// </summary>
        protected override void Child_Fetch(string fileName)
        {
            base.Child_Fetch(fileName);
            LoadFromDto(DataContractSerializerHelper.LoadDto<VideoOutputInfoDto>(fileName));
        }

        protected override void Save(string fileName)
        {
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);
        }

        /// <summary>
        /// Builds a new DTO from the current values. Each non-null address child is written into an
        /// AddressInfoDto, created when the DTO does not already hold one; a null child leaves that
        /// DTO field at whatever the DTO starts with.
        /// </summary>
        private VideoOutputInfoDto SaveTo()
        {
            var videoOutputInfoDto = new VideoOutputInfoDto
            {
                IsUseVideoOutput = IsUseVideoOutput,
                CompressedType = CompressedType.ToDto(),
                IsRegisterControl = IsRegisterControl
            };
            if (RegisterControl != null)
            {
                if (videoOutputInfoDto.RegisterControl == null)
                {
                    videoOutputInfoDto.RegisterControl = new AddressInfoDto();
                }
                RegisterControl.Save(videoOutputInfoDto.RegisterControl);
            }
            
            videoOutputInfoDto.VideoSource = VideoSource;
            videoOutputInfoDto.MonitoringSystem = MonitoringSystem.ToDto();
            videoOutputInfoDto.IsChannelSwitchControl = IsChannelSwitchControl;
            if (ChannelSwitchControl != null)
            {
                if (videoOutputInfoDto.ChannelSwitchControl == null)
                {
                    videoOutputInfoDto.ChannelSwitchControl = new AddressInfoDto();
                }
                ChannelSwitchControl.Save(videoOutputInfoDto.ChannelSwitchControl);
            }

            videoOutputInfoDto.PortType = PortType.ToDto();
            videoOutputInfoDto.PortFixed = PortFixed;
            if (PortRegister != null)
            {
                if (videoOutputInfoDto.PortRegister == null)
                {
                    videoOutputInfoDto.PortRegister = new AddressInfoDto();
                }
                PortRegister.Save(videoOutputInfoDto.PortRegister);
            }
           
            if (StartAndStop != null)
            {
                if (videoOutputInfoDto.StartAndStop == null)
                {
                    videoOutputInfoDto.StartAndStop = new AddressInfoDto();
                }
                StartAndStop.Save(videoOutputInfoDto.StartAndStop);
            }

            return videoOutputInfoDto;
        }

        #endregion

    }
}
