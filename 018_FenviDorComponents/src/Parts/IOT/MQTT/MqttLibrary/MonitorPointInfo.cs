using System;

using Csla;

using FenviDor.Components.Parts.IOT.MQTT.Common;
using FenviDor.IotMqtt.MqttLibraryDto;
using FenviDor.Model;
using System.Reflection;
using Csla.Rules;

using Torvoto.Annotations;
using Csla.Rules.CommonRules;

using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.IOT.MQTT.MqttLibrary
{
    /// <summary>
    /// MonitorPointInfo (editable child object).
    /// </summary>
    public class MonitorPointInfo : XmlModelBase<MonitorPointInfo>
    {
        #region Business Properties

        /// <summary>
        /// Maintains metadata about <see cref="Id"/> property.
        /// </summary>
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);
        /// <summary>
        /// 获取或设置 ID。
        /// </summary>
        public int Id
        {
            get { return GetProperty<int>(IdProperty); }
            set { SetProperty<int>(IdProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="IsChecked"/> property.
        /// </summary>
        public static readonly PropertyInfo<bool> IsCheckedProperty = RegisterProperty<bool>(c => c.IsChecked);
        /// <summary>
        /// 获取或设置是否选择。
        /// </summary>
        public bool IsChecked
        {
            get { return GetProperty<bool>(IsCheckedProperty); }
            set { SetProperty<bool>(IsCheckedProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="GroupName"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> GroupNameProperty = RegisterProperty<string>(c => c.GroupName);
        /// <summary>
        /// 获取或设置组名称。
        /// </summary>
        public string GroupName
        {
            get { return GetProperty<string>(GroupNameProperty); }
            set { SetProperty<string>(GroupNameProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="DeviceID"/> property.
        /// </summary>
        public static readonly PropertyInfo<Guid> DeviceIDProperty = RegisterProperty<Guid>(c => c.DeviceID);
        /// <summary>
        /// 获取或设置设备ID。
        /// </summary>
        public Guid DeviceID
        {
            get { return GetProperty<Guid>(DeviceIDProperty); }
            set { SetProperty<Guid>(DeviceIDProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="TagName"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> TagNameProperty = RegisterProperty<string>(c => c.TagName);
        /// <summary>
        /// 获取或设置变量名称。
        /// </summary>
        public string TagName
        {
            get { return GetProperty<string>(TagNameProperty); }
            set { SetProperty<string>(TagNameProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="AnotherName"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> AnotherNameProperty = RegisterProperty<string>(c => c.AnotherName);
        /// <summary>
        /// 获取或设置别名。
        /// </summary>
        public string AnotherName
        {
            get { return GetProperty<string>(AnotherNameProperty); }
            set { SetProperty<string>(AnotherNameProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="StationNumber"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> StationNumberProperty = RegisterProperty<string>(c => c.StationNumber);
        /// <summary>
        /// 获取或设置站号。
        /// </summary>
        public string StationNumber
        {
            get { return GetProperty<string>(StationNumberProperty); }
            set { SetProperty<string>(StationNumberProperty, value); }
        }


        /// <summary>
        /// Maintains metadata about <see cref="AddressType"/> property.
        /// </summary>
        public static readonly PropertyInfo<AddressType> AddressTypeProperty = RegisterProperty<AddressType>(c => c.AddressType);
        /// <summary>
        /// 获取或设置地址信息类型。
        /// </summary>
        public AddressType AddressType
        {
            get { return GetProperty<AddressType>(AddressTypeProperty); }
            set { SetProperty<AddressType>(AddressTypeProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="RegInfoName"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> RegInfoNameProperty = RegisterProperty<string>(c => c.RegInfoName);
        /// <summary>
        /// 获取或设置操作对象。
        /// </summary>
        public string RegInfoName
        {
            get { return GetProperty<string>(RegInfoNameProperty); }
            set { SetProperty<string>(RegInfoNameProperty, value); }
        }


        /// <summary>
        /// Maintains metadata about <see cref="AddressMain"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> AddressMainProperty = RegisterProperty<string>(c => c.AddressMain);
        /// <summary>
        /// 获取或设置主地址。
        /// </summary>
        public string AddressMain
        {
            get { return GetProperty<string>(AddressMainProperty); }
            set { SetProperty<string>(AddressMainProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Describe"/> property.
        /// </summary>
        public static readonly PropertyInfo<string> DescribeProperty = RegisterProperty<string>(c => c.Describe);
        /// <summary>
        /// 获取或设置描述。
        /// </summary>
        public string Describe
        {
            get { return GetProperty<string>(DescribeProperty); }
            set { SetProperty<string>(DescribeProperty, value); }
        }

        /// <summary>
        /// Maintains metadata about <see cref="AddressInfo"/> property.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> AddressInfoPropertyProperty = RegisterProperty<AddressInfo>(c => c.AddressInfo, RelationshipTypes.Child);
        /// <summary>
        /// 获取或设置地址信息。
        /// </summary>
        public AddressInfo AddressInfo
        {
            get { return GetProperty<AddressInfo>(AddressInfoPropertyProperty); }
            set { SetProperty<AddressInfo>(AddressInfoPropertyProperty, value); }
        }

        #endregion

        #region De/Serialization Notification

        /// <summary>
        /// Called when a property value is changing.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanging(string propertyName)
        {

            base.OnPropertyChanging(propertyName);
        }

        /// <summary>
        /// Called when a property value has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="MonitorPointInfo"/> object.
        /// </summary>
        /// <returns>A reference to the created <see cref="MonitorPointInfo"/> object.</returns>
        public static MonitorPointInfo CreateAsChild()
        {
            return DataPortal.CreateChild<MonitorPointInfo>();
        }
        /// <summary>
        /// Adds the business rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Custom rules are added before the base rules; the address rule relies on AddressInfo
            // never being null.
            CustomRule();
            base.AddBusinessRules();
        }
        private void CustomRule()
        {
            BusinessRules.AddRule(new Lambda(TagNameProperty, ctx =>
            {
                // A null TagName and an empty one both count as missing; a value of only spaces
                // passes.
                if (string.IsNullOrEmpty(((MonitorPointInfo)ctx.Target).TagName))
                    ctx.AddErrorResult(StringParser.Parse("${res:iotmqtt.System.Label.name.cannot.be.empty}"));
            }));

            // GroupName follows the same rule as TagName: null or empty is an error.
            BusinessRules.AddRule(new Lambda(GroupNameProperty, ctx =>
            {
                if (string.IsNullOrEmpty(((MonitorPointInfo)ctx.Target).GroupName))
                {
                    ctx.AddErrorResult(StringParser.Parse("${res:iotmqtt.System.Group.name.cannot.be.empty}"));
                }
            }));
            // Keeps AddressInfo in step with AddressType whenever AddressType is set outside
            // BypassPropertyChecks.
            BusinessRules.AddRule(new Lambda(AddressTypeProperty, ctx =>
            {
                var target = (MonitorPointInfo)ctx.Target;
                // Only address data already bound to a device is replaced; an address with an
                // empty DeviceId just takes the new type.
                if (target.AddressType != target.AddressInfo.AddressType && target.AddressInfo.DeviceId != Guid.Empty)
                    target.AddressInfo = AddressInfo.CreateAsChild();

                // Runs on every pass so AddressInfo.AddressType always ends up equal to
                // AddressType.
                target.AddressInfo.AddressType = target.AddressType;
            }));
        }

        /// <summary>
        /// Called when creating.
        /// </summary>
        [UsedImplicitlyAttribute]
        [Obfuscation]
        protected override void Child_Create()
        {
            // Rules are bypassed during setup, so the address rule does not run and the two
            // address types are aligned by hand.
            using (BypassPropertyChecks)
            {
                Id = 0;
                GroupName = "";
                IsChecked = false;
                DeviceID = Guid.Empty;
                TagName = "";
                AnotherName = "";
                StationNumber = "";
                // New points default to Word with register name LW; the child address is set to the
                // same Word type further down.
                AddressType = AddressType.Word;
                RegInfoName = "LW";
                AddressMain = "";
                Describe = "";
                // AddressInfo must exist before any rule runs, because the address rule reads it
                // without a null check.
                AddressInfo = AddressInfo.CreateAsChild();
                AddressInfo.AddressType = AddressType.Word;
            }
            // call base class
            base.Child_Create();
        }
        /// <summary>
        /// Factory method. Loads a <see cref="MonitorPointInfo"/> object.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="MonitorPointInfo"/> object.</returns>
        public static MonitorPointInfo FetchAsChild(MonitorPointInfoDto monitorPointInfoDto)
        {
            return DataPortal.FetchChild<MonitorPointInfo>(monitorPointInfoDto);
        }
        /// <summary>
        /// Called when fetching.
        /// </summary>
        /// <param name="monitorPointInfoDto">The DTO to load from.</param>
        [Obfuscation]
        [UsedImplicitlyAttribute]
        private void Child_Fetch(MonitorPointInfoDto monitorPointInfoDto)
        {
            // A missing DTO is a caller error and fails here.
            if (monitorPointInfoDto == null)
                throw new ArgumentNullException("monitorPointInfoDto");

            using (BypassPropertyChecks)
            {
                Id = monitorPointInfoDto.Id;
                GroupName = monitorPointInfoDto.GroupName;
                DeviceID = monitorPointInfoDto.DeviceID;
                TagName = monitorPointInfoDto.TagName;
                AnotherName = monitorPointInfoDto.AnotherName;
                StationNumber = monitorPointInfoDto.StationNumber;
                // The DTO address type is mapped through the FromDto extension; Save uses ToDto
                // for the reverse.
                AddressType = monitorPointInfoDto.AddressTypeDto.FromDto();
                RegInfoName = monitorPointInfoDto.RegInfoName;
                AddressMain = monitorPointInfoDto.AddressMain;
                Describe = monitorPointInfoDto.Describe;
                // Older or incomplete DTOs may have no address data. The DTO gets an empty one and
                // this object gets a new default child; the early return skips the fetch below.
                if (monitorPointInfoDto.AddressInfoDto == null)
                {
                    monitorPointInfoDto.AddressInfoDto = new FenviDor.Models.HMI.AddressInfoDto();
                    // This new child keeps its own default address type, which may differ from the
                    // AddressType loaded above, because rules are bypassed here.
                    AddressInfo = AddressInfo.CreateAsChild();
                    return;
                }

                // The child address is loaded from its own DTO rather than rebuilt from
                // AddressType.
                AddressInfo = AddressInfo.FetchAsChild(monitorPointInfoDto.AddressInfoDto);
            }
        }

        /// <summary>
        /// Writes the values of the <see cref="MonitorPointInfo"/> object to the given DTO.
        /// </summary>
        /// <param name="monitorPointInfoDto">The DTO to write to.</param>
        public void Save(MonitorPointInfoDto monitorPointInfoDto)
        {
            // Save writes into a DTO the caller supplies; IsChecked is not written.
            if (monitorPointInfoDto == null)
                throw new ArgumentNullException("monitorPointInfoDto");


            monitorPointInfoDto.Id = Id;
            monitorPointInfoDto.GroupName = GroupName;
            monitorPointInfoDto.DeviceID = DeviceID;
            monitorPointInfoDto.TagName = TagName;
            monitorPointInfoDto.AnotherName = AnotherName;
            monitorPointInfoDto.StationNumber = StationNumber;
            monitorPointInfoDto.AddressTypeDto = AddressType.ToDto();
            monitorPointInfoDto.RegInfoName = RegInfoName;
            monitorPointInfoDto.AddressMain = AddressMain;
            monitorPointInfoDto.Describe = Describe;
            // A nested address DTO is created only when missing; an existing one is overwritten in
            // place by AddressInfo.Save.
            if (monitorPointInfoDto.AddressInfoDto == null)
            {
                monitorPointInfoDto.AddressInfoDto = new AddressInfoDto();
            }
            // Throws if AddressInfo is null; every creation and fetch path shown sets it.
            AddressInfo.Save(monitorPointInfoDto.AddressInfoDto);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new <see cref="MonitorPointInfo"/> object.
        /// </summary>
        public MonitorPointInfo()
        {
            // Use factory methods and do not use direct creation.
        }

        #endregion
    }
}
