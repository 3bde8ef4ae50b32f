/*
 * Holds the editable settings of a lamp on a closed graphic: a bit control address, or a word
 * control address with a list of value/color items, plus color, flicker, frequency, fill and
 * component type. New instances come from CreateAsChild, which fills in defaults in Child_Create.
 * Stored ones come from FetchAsChild, which upgrades older DTO versions in Child_Fetch. Save
 * writes everything back into a DTO and stamps version 2. At run time, PropertyHasChanged keeps
 * the two lamp flags from both being true. OnChildChanged reacts to edits inside either address by
 * resyncing its data type from the tag library and re-raising the owning property, so the address
 * rules run again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Models.Rules;
using FenviDor.Reference;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 闭环图形灯信息
    /// </summary>
    [Serializable]
    public class LampForClosedGraphInfo : XmlModelBase<LampForClosedGraphInfo>, ILampForClosedGraphModel
    {
        #region PropertyInfos
        /// <summary>
        /// 是否使用绑定规则
        /// </summary>
        public static readonly PropertyInfo<bool> UseAsLampProperty = RegisterProperty<bool>(c => c.UseAsLamp);
        /// <summary>
        /// 是否使用绑定规则
        /// </summary>
        public bool UseAsLamp
        {
            get { return GetProperty(UseAsLampProperty); }
            set { SetProperty(UseAsLampProperty, value); }
        }

        /// <summary>
        /// 绑定的控制地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ControlAddressProperty = RegisterProperty<AddressInfo>(c => c.ControlAddress);
        /// <summary>
        /// 绑定的控制地址
        /// </summary>
        public AddressInfo ControlAddress
        {
            get { return GetProperty(ControlAddressProperty); }
            private set { SetProperty(ControlAddressProperty, value); }
        }

        /// <summary>
        /// 颜色变化指示
        /// </summary>
        public static readonly PropertyInfo<bool> IsChangeColorProperty = RegisterProperty<bool>(c => c.IsChangeColor);
        /// <summary>
        /// 颜色变化指示
        /// </summary>
        public bool IsChangeColor
        {
            get { return GetProperty(IsChangeColorProperty); }
            set { SetProperty(IsChangeColorProperty, value); }
        }

        /// <summary>
        /// 颜色具体设置
        /// </summary>
        public static readonly PropertyInfo<string> ColorProperty = RegisterProperty<string>(c => c.Color);
        /// <summary>
        /// 颜色具体设置
        /// </summary>
        public string Color
        {
            get { return GetProperty(ColorProperty); }
            set { SetProperty(ColorProperty, value); }
        }

        /// <summary>
        /// 是否闪烁
        /// </summary>
        public static readonly PropertyInfo<bool> IsFlickerProperty = RegisterProperty<bool>(c => c.IsFlicker);
        /// <summary>
        /// 是否闪烁
        /// </summary>
        public bool IsFlicker
        {
            get { return GetProperty(IsFlickerProperty); }
            set { SetProperty(IsFlickerProperty, value); }
        }

        /// <summary>
        /// 频率默认值
        /// </summary>
        public int FrequencyDefaultAndMinimalValue
        {
            // Always 1, the same value Child_Create gives Frequency; nothing in this class
            // enforces it as a lower bound.
            get { return 1; }
        }

        /// <summary>
        /// 频率
        /// </summary>
        public static readonly PropertyInfo<int> FrequencyProperty = RegisterProperty<int>(c => c.Frequency);
        /// <summary>
        /// 频率
        /// </summary>
        public int Frequency
        {
            get { return GetProperty(FrequencyProperty); }
            set { SetProperty(FrequencyProperty, value); }
        }

        /// <summary>
        /// 填充
        /// </summary>
        public static readonly PropertyInfo<GraphicsFill> FillProperty = RegisterProperty<GraphicsFill>(c => c.Fill, RelationshipTypes.Child);
        /// <summary>
        /// 填充
        /// </summary>
        public GraphicsFill Fill
        {
            get { return GetProperty(FillProperty); }
            private set { SetProperty(FillProperty, value); }
        }

        /// <summary>
        /// 组件类型
        /// </summary>
        public static readonly PropertyInfo<ComponentType> ComponentTypeProperty = RegisterProperty<ComponentType>(c => c.ComponentType);
        /// <summary>
        /// 组件类型
        /// </summary>
        public ComponentType ComponentType
        {
            get { return GetProperty(ComponentTypeProperty); }
            set { SetProperty(ComponentTypeProperty, value); }
        }

        /// <summary>
        /// 是否使用整型控制地址做灯
        /// </summary>
        public static readonly PropertyInfo<bool> UseWordAsLampProperty = RegisterProperty<bool>(c => c.UseWordAsLamp);
        /// <summary>
        /// 是否使用整型控制地址做灯
        /// </summary>
        public bool UseWordAsLamp
        {
            get { return GetProperty(UseWordAsLampProperty); }
            set { SetProperty(UseWordAsLampProperty, value); }
        }

        /// <summary>
        /// 地址列表
        /// </summary>
        public static readonly PropertyInfo<LampAddressValueColorItemCollection> AddressListProperty = RegisterProperty<LampAddressValueColorItemCollection>(c => c.AddressValueColors, RelationshipTypes.Child);
        /// <summary>
        /// 地址列表
        /// </summary>
        [NotNull]
        public LampAddressValueColorItemCollection AddressValueColors
        {
            get { return GetProperty(AddressListProperty); }
            set { SetProperty(AddressListProperty, value); }
        }

        /// <summary>
        /// 绑定的整型控制地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> ControlWordAddressProperty = RegisterProperty<AddressInfo>(c => c.ControlWordAddress, RelationshipTypes.Child);
        /// <summary>
        /// 绑定的整型控制地址
        /// </summary>
        public AddressInfo ControlWordAddress
        {
            get { return GetProperty(ControlWordAddressProperty); }
            private set { SetProperty(ControlWordAddressProperty, value); }
        }
        /// <summary>
        /// Explicit interface members hand out the same AddressInfo objects, typed as
        /// IWritableAddress, so interface users never see the concrete type.
        /// </summary>
        IWritableAddress ILampForClosedGraphModel.ControlWordAddress
        {
            get { return ControlWordAddress; }
        }

        IWritableAddress ILampForClosedGraphModel.ControlAddress
        {
            get { return ControlAddress; }
        }
        #endregion

        #region Overrides of Csla.BusinessBase
        /// <summary>Raises the <see cref="M:Csla.Core.BusinessBase.PropertyChanged" /> event for the property specified.</summary>
        /// <param name="property">The property to raise the event for.</param>
        /// <remarks>Use of this method requires the property name to be hard-coded.</remarks>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // Turning one flag on clears the other, so at most one addressing mode is active. For
            // example, with UseWordAsLamp true, setting UseAsLamp to true forces UseWordAsLamp to
            // false. The nested change sets a flag to false, so its own check fails and the two
            // branches cannot bounce back and forth.
            if (property == UseAsLampProperty && UseAsLamp)
            {
                SetProperty(UseWordAsLampProperty, false);
            }
            if (property == UseWordAsLampProperty && UseWordAsLamp)
            {
                SetProperty(UseAsLampProperty, false);
            }
            // The base call comes after the other flag is cleared, so the rules and notifications
            // for the original property already see the final pair of flags.
            base.PropertyHasChanged(property);
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Both children are AddressInfo, so reference identity is what tells the bit address
            // apart from the word address.
            if (ReferenceEquals(e.ChildObject, ControlAddress))
            {
                // Only a new tag name or device can change which register data type applies, so
                // edits to any other address property skip the lookup.
                if (e.PropertyChangedArgs.PropertyName == AddressInfo.TagNameProperty.Name || e.PropertyChangedArgs.PropertyName == AddressInfo.DeviceIdProperty.Name)
                {
                    SyncTagAddressDataType(ControlAddress);
                }

                // Re-raising the parent property makes the Dependency and CheckAddressValidRule
                // rules for this address run again after an edit inside the child.
                PropertyHasChanged(ControlAddressProperty);
            }
            if (ReferenceEquals(e.ChildObject, ControlWordAddress))
            {
                if (e.PropertyChangedArgs.PropertyName == AddressInfo.TagNameProperty.Name || e.PropertyChangedArgs.PropertyName == AddressInfo.DeviceIdProperty.Name)
                {
                    SyncTagAddressDataType(ControlWordAddress);
                }
                PropertyHasChanged(ControlWordAddressProperty);
            }
        }

        private void SyncTagAddressDataType(AddressInfo address)
        {
            // Returns without touching the address when there is no address, no open project, the device id
            // matches no device, the device is not a tag device, or no register is named after the
            // tag's data type. In every such case the address keeps its current data type.
            if (address == null)
            {
                return;
            }
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            // The address holds the Id of a device core info record, and this lookup turns it into
            // that record's DeviceId, which the tag library and register queries below expect. The
            // result is null when there is no open project or no record matches.
            var deviceId = services?.DeviceService.GetDeviceCoreInfos().FirstOrDefault(t => t.Id == address.DeviceId)?.DeviceId;
            if (!deviceId.HasValue)
            {
                return;
            }
            if (services.DeviceTagLibraryService.IsTagDevice(deviceId.Value))
            {
                var tagDataType = services.DeviceTagLibraryService.GetDataType(address.TagName, deviceId.Value);
                // 可能是中间设备
                var devRegister = services.DeviceService.GetRegInfosByDeviceId(deviceId.Value).FirstOrDefault(t => t.Name.Equals(tagDataType));
                if (devRegister == null)
                {
                    return;
                }
                // Setting DataType raises a child change for DataType, not TagName or DeviceId, so
                // OnChildChanged does not call this method again.
                address.DataType = devRegister.DefaultDataType;
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LampForClosedGraphInfo"/> class.
        /// </summary>
        private LampForClosedGraphInfo()
        {
        }

        /// <summary>
        /// 创建
        /// </summary>
        public static LampForClosedGraphInfo CreateAsChild()
        {
            // CreateChild routes through the data portal to Child_Create below.
            return DataPortal.CreateChild<LampForClosedGraphInfo>();
        }

        protected override void Child_Create()
        {
            // Defaults are set with property checks bypassed, so rules and the flag exclusion in
            // PropertyHasChanged do not run halfway through setup.
            using (BypassPropertyChecks)
            {
                // Both flags stay false, so on a new lamp neither address is effective until the
                // user picks one.
                Frequency = 1;
                Color = "Black";
                // Both addresses are created even though only one is used at a time, so a new
                // instance never has a null address when rules run or Save is called.
                ControlAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetBitAddress());
                ControlWordAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                AddressValueColors = LampAddressValueColorItemCollection.CreateAsChild();
                Fill = GraphicsFill.CreateAsChild();
            }
            // In CSLA the base Child_Create runs the business rules, so it must come after all
            // defaults are in place.
            base.Child_Create();
        }

        /// <summary>
        /// 检查规则
        /// </summary>
        public void CheckRules()
        {
            // Rechecks only the two address properties, the ones whose validity depends on the
            // lamp flags, rather than every rule on the object.
            BusinessRules.CheckRules(ControlAddressProperty);
            BusinessRules.CheckRules(ControlWordAddressProperty);
        }

        /// <summary>
        /// Lets a caller recheck the rules of any single property.
        /// </summary>
        public void CheckRules(IPropertyInfo property) { BusinessRules.CheckRules(property); }

        #region Overrides of Model

        /// <summary>
        /// 添加业务规则
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Dependency makes a change to a flag rerun the rules of its address. For example,
            // turning UseAsLamp on revalidates ControlAddress at once.
            BusinessRules.AddRule(new Dependency(UseAsLampProperty, ControlAddressProperty));
            BusinessRules.AddRule(new Dependency(UseWordAsLampProperty, ControlWordAddressProperty));
            // Each address rule is given its flag as an input property, so the rule can see
            // whether the address is actually in use.
            BusinessRules.AddRule(new CheckAddressValidRule(ControlAddressProperty, new[] { UseAsLampProperty }));
            BusinessRules.AddRule(new CheckAddressValidRule(ControlWordAddressProperty, new[] { UseWordAsLampProperty }));
        }

        /// <summary>
        /// 初始化引用关系
        /// </summary>
        /// <param name="referenceRelations"></param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Each address is recorded as an address reference paired with the flag that switches
            // it on.
            referenceRelations.Add(new ReferenceRelationInfo(ControlAddressProperty, UseAsLampProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ControlWordAddressProperty, UseWordAsLampProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// 属性是否有效
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // An address counts only while its flag is on. For example, with UseWordAsLamp false,
            // ControlWordAddress is reported as not effective. Every other property defers to the
            // base class.
            if (property == ControlAddressProperty)
            {
                return UseAsLamp;
            }
            if (property == ControlWordAddressProperty)
            {
                return UseWordAsLamp;
            }
            return base.IsPropertyEffective(property);
        }
        #endregion

        /// <summary>
        /// 获取闭环图形灯信息
        /// </summary>
        /// <param name="lampForClosedGraphInfoDto"></param>
        /// <returns></returns>
        public static LampForClosedGraphInfo FetchAsChild(LampForClosedGraphInfoDto lampForClosedGraphInfoDto)
        {
            // FetchChild routes the DTO through the data portal to Child_Fetch.
            return DataPortal.FetchChild<LampForClosedGraphInfo>(lampForClosedGraphInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(LampForClosedGraphInfoDto lampForClosedGraphInfoDto)
        {
            if (lampForClosedGraphInfoDto == null)
            {
                throw new ArgumentNullException("lampForClosedGraphInfoDto");
            }
            // A DTO below version 1 has no word-lamp data, so those fields are reset on the
            // caller's DTO itself to an empty list, false and a default word address before
            // loading.
            if (lampForClosedGraphInfoDto.Version < 1)
            {
                lampForClosedGraphInfoDto.LampWordAddressList = new List<LampAddressValueColorItemInfoDto>();
                lampForClosedGraphInfoDto.UseWordAsLamp = false;
                lampForClosedGraphInfoDto.ControlWordAddress = AddressInfoDto.GetWordAddress();
            }
            // Values are loaded with checks bypassed, so both flags are copied exactly as stored
            // without the exclusion in PropertyHasChanged.
            using (BypassPropertyChecks)
            {
                UseAsLamp = lampForClosedGraphInfoDto.UseAsLamp;
                UseWordAsLamp = lampForClosedGraphInfoDto.UseWordAsLamp;
                // A missing address in the DTO leaves the property null, which Save and
                // SyncTagAddressDataType both accept.
                if (lampForClosedGraphInfoDto.ControlAddress != null)
                {
                    ControlAddress = AddressInfo.FetchAsChild(lampForClosedGraphInfoDto.ControlAddress);
                }
                if (lampForClosedGraphInfoDto.ControlWordAddress != null)
                {
                    ControlWordAddress = AddressInfo.FetchAsChild(lampForClosedGraphInfoDto.ControlWordAddress);
                }
                IsChangeColor = lampForClosedGraphInfoDto.IsChangeColor;
                Color = lampForClosedGraphInfoDto.Color;
                IsFlicker = lampForClosedGraphInfoDto.IsFlicker;
                // Frequency is copied as stored, with no clamp to FrequencyDefaultAndMinimalValue.
                Frequency = lampForClosedGraphInfoDto.Frequency;
                if (lampForClosedGraphInfoDto.Fill != null)
                {
                    Fill = GraphicsFill.FetchAsChild(lampForClosedGraphInfoDto.Fill);
                }
                ComponentType = lampForClosedGraphInfoDto.ComponentType.FromDto();
                // A null list becomes an empty collection, so AddressValueColors is never null
                // after a fetch, matching its NotNull mark.
                AddressValueColors = LampAddressValueColorItemCollection.FetchAsChild(lampForClosedGraphInfoDto.LampWordAddressList??new List<LampAddressValueColorItemInfoDto>());
                // Data types are resynced for DTOs saved before version 2. For example, a version
                // 0 DTO goes through both upgrade blocks, while one saved by Save (version 2)
                // skips both.
                if (lampForClosedGraphInfoDto.Version < 2)
                {
                    // 增加了地址和标签的对应数据类型的同步。
                    SyncTagAddressDataType(ControlAddress);
                    SyncTagAddressDataType(ControlWordAddress);
                }
            }
        }

        /// <summary>
        /// Writes into the DTO the caller passes in. Nested DTOs are created only where missing, so
        /// any that already exist are reused and overwritten in place.
        /// </summary>
        public void Save(LampForClosedGraphInfoDto lampForClosedGraphInfoDto)
        {
            if (lampForClosedGraphInfoDto == null)
            {
                throw new ArgumentNullException("lampForClosedGraphInfoDto");
            }
            lampForClosedGraphInfoDto.UseAsLamp = UseAsLamp;
            lampForClosedGraphInfoDto.UseWordAsLamp = UseWordAsLamp;
            // A null address leaves whatever the DTO already holds for it unchanged.
            if (ControlAddress != null)
            {
                if (lampForClosedGraphInfoDto.ControlAddress == null)
                {
                    lampForClosedGraphInfoDto.ControlAddress = new AddressInfoDto();
                }
                ControlAddress.Save(lampForClosedGraphInfoDto.ControlAddress);
            }
            if (ControlWordAddress != null)
            {
                if (lampForClosedGraphInfoDto.ControlWordAddress == null)
                {
                    lampForClosedGraphInfoDto.ControlWordAddress = new AddressInfoDto();
                }
                ControlWordAddress.Save(lampForClosedGraphInfoDto.ControlWordAddress);
            }
            lampForClosedGraphInfoDto.IsChangeColor = IsChangeColor;
            lampForClosedGraphInfoDto.Color = Color;
            lampForClosedGraphInfoDto.IsFlicker = IsFlicker;
            lampForClosedGraphInfoDto.Frequency = Frequency;
            if (Fill != null)
            {
                if (lampForClosedGraphInfoDto.Fill == null)
                {
                    lampForClosedGraphInfoDto.Fill = new GraphicsFillDto();
                }
                Fill.Save(lampForClosedGraphInfoDto.Fill);
            }
            if (lampForClosedGraphInfoDto.LampWordAddressList == null)
            {
                lampForClosedGraphInfoDto.LampWordAddressList = new List<LampAddressValueColorItemInfoDto>();
            }
            // Unlike the other children, this is not null-checked. It relies on Child_Create or
            // Child_Fetch having set the collection.
            AddressValueColors.Save(lampForClosedGraphInfoDto.LampWordAddressList);
            lampForClosedGraphInfoDto.ComponentType = ComponentType.ToDto();
            // Version 2 tells Child_Fetch that the word-lamp fields and the synced data types are
            // already present, so neither upgrade runs on the next load.
            lampForClosedGraphInfoDto.Version = 2;
        }
    }
}
