/*
 * Holds the settings of a recipe word indicator as a CSLA business object. These are a word
 * address, word and bit status lists, invalid input, recipe ids and blink options, and they are
 * built from a RecipeIndicatorData. Load wraps the stored data into resolved child objects while
 * property checks are bypassed. It then remembers the loaded address as the indicator's own and
 * runs every rule once. The IsSameAsSwitchAddress rule swaps Address between that saved address
 * and a word address taken from the first word action of the enclosing switch. That switch address
 * is refreshed from a SwitchActionsChangedMessage, or by walking the parent chain whenever the
 * flag changes. A new address data type is pushed into each word status, and IsNegativeLogic keeps
 * the first two bit statuses opposite to each other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.InvalidInput;
using FenviDor.Hmi.Components.Parts.Indicator.Bit;
using FenviDor.Hmi.Components.Parts.Indicator.Word;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using Newtonsoft.Json;
using Csla;
using Csla.Core;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Model;
using FenviDor.Services.Fs;
using Torvoto.Infrastructure;

namespace FenviDor.Hmi.Components.Parts.Indicator.Recipe
{
    /// <summary>
    /// Indicator按键-字相关组件
    /// </summary>
    [Serializable]
    public class RecipeIndicatorInfo :
        DataModelBase<RecipeIndicatorInfo, RecipeIndicatorData>,
        IIndicatorWord
    {
        /// <summary>
        /// Set only in Load, together with AddressLabelService.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// 地址及相关信息（地址为空也是正常情况）。
        /// </summary>
        [CanBeNull]
        public NewAddressInfo Address
        {
            get { return GetProperty(AddressProperty); }
            private set { SetProperty(AddressProperty, value); }
        }

        /// <summary>
        /// 是否与切换动作同地址
        /// </summary>
        public bool IsSameAsSwitchAddress
        {
            get { return GetProperty(IsSameAsSwitchAddressProperty); }
            set { SetProperty(IsSameAsSwitchAddressProperty, value); }
        }

        /// <summary>
        /// 数值列表（列表一定不为null,但列表可以没有项）。
        /// </summary>
        [NotNull]
        public WordStatusList WordStatusList
        {
            get { return GetProperty(WordStatusListProperty); }
            private set { SetProperty(WordStatusListProperty, value); }
        }

        /// <summary>
        /// 无效输入（可以为null）。
        /// </summary>
        public InvalidInputInfo InvalidInput
        {
            get { return GetProperty(InvalidInputProperty); }
            private set { SetProperty(InvalidInputProperty, value); }
        }

        /// <summary>
        /// 配方数据地址。
        /// </summary>
        public string RecipeAddress
        {
            get { return GetProperty(RecipeAddressProperty); }
            set { SetProperty(RecipeAddressProperty, value); }
        }
        /// <summary>
        /// 配方Id。
        /// </summary>
        public Guid RecipeId
        {
            get { return GetProperty(RecipeIdProperty); }
            set { SetProperty(RecipeIdProperty, value); }
        }
        /// <summary>
        /// 配方IdData Id。
        /// </summary>
        public Guid RecipeIdDataId
        {
            get { return GetProperty(RecipeIdDataIdProperty); }
            set { SetProperty(RecipeIdDataIdProperty, value); }
        }
        /// <summary>
        /// 数据类型。
        /// </summary>
        public DataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }
        /// <summary>
        /// 是否负逻辑。
        /// </summary>
        public bool IsNegativeLogic
        {
            get { return GetProperty(IsNegativeLogicProperty); }
            set { SetProperty(IsNegativeLogicProperty, value); }
        }

        /// <summary>
        /// 闪烁类型。
        /// </summary>
        public BlinkType BlinkType
        {
            get { return GetProperty(BlinkTypeProperty); }
            set { SetProperty(BlinkTypeProperty, value); }
        }

        /// <summary>
        /// 闪烁频率。
        /// </summary>
        public int BlinkRate
        {
            get { return GetProperty(BlinkRateProperty); }
            set { SetProperty(BlinkRateProperty, value); }
        }

        /// <summary>
        /// Child relationships let CSLA forward edits of Address and the lists to OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> AddressProperty =
            RegisterProperty<NewAddressInfo>(c => c.Address, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressProperty = RegisterProperty<bool>(c => c.IsSameAsSwitchAddress);
        public static readonly PropertyInfo<WordStatusList> WordStatusListProperty = RegisterProperty<WordStatusList>(c => c.WordStatusList, RelationshipTypes.Child);
        public static readonly PropertyInfo<InvalidInputInfo> InvalidInputProperty = RegisterProperty<InvalidInputInfo>(c => c.InvalidInput, RelationshipTypes.Child);
        public static readonly PropertyInfo<string> RecipeAddressProperty = RegisterProperty<string>(c => c.RecipeAddress);
        public static readonly PropertyInfo<Guid> RecipeIdProperty = RegisterProperty<Guid>(c => c.RecipeId);
        public static readonly PropertyInfo<Guid> RecipeIdDataIdProperty = RegisterProperty<Guid>(c => c.RecipeIdDataId);
        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);
        public static readonly PropertyInfo<bool> IsNegativeLogicProperty = RegisterProperty<bool>(c => c.IsNegativeLogic);
        public static readonly PropertyInfo<BlinkType> BlinkTypeProperty = RegisterProperty<BlinkType>(c => c.BlinkType);
        public static readonly PropertyInfo<int> BlinkRateProperty = RegisterProperty<int>(c => c.BlinkRate);

        #region IIndicatorWord Members
        /// <summary>
        /// The explicit interface members expose the typed child objects through the IIndicatorWord
        /// abstractions.
        /// </summary>
        INewAddress IIndicatorWord.Address
        {
            get { return Address; }
        }

        IEnumerable<IWordStatus> IIndicatorWord.Statuses
        {
            get { return WordStatusList; }
        }

        IInvalidInput IIndicatorWord.InvalidInput
        {
            get { return InvalidInput; }
        }

        #endregion

        /// <summary>
        /// PropertyHasChanged indexes entries 0 and 1, so the list needs at least two items
        /// whenever IsNegativeLogic changes.
        /// </summary>
        public BitStatusList BitStatusList
        {
            get
            {
                return GetProperty(BitStatusListProperty);
            }
            private set { SetProperty(BitStatusListProperty, value); }
        }
        private readonly IDependencyResolver _resolver;

        public static readonly PropertyInfo<BitStatusList> BitStatusListProperty = RegisterProperty<BitStatusList>(c => c.BitStatusList, RelationshipTypes.Child);
        /// <summary>
        /// Decides which address Address holds, depending on whether the indicator shares the
        /// switch's address.
        /// </summary>
        private class IsSameAsSwitchAddressValidateRule : PropertyRule
        {
            public IsSameAsSwitchAddressValidateRule()
                : base(IsSameAsSwitchAddressProperty)
            {
                // Declaring Address as affected lets the rule write it through the context.
                this.AffectedProperties.Add(AddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (RecipeIndicatorInfo)context.Target;
                var value = target.IsSameAsSwitchAddress;
                // When not shared, the indicator's own saved address is restored; without one, an
                // error result is added and Address is left unchanged.
                if (!value)
                {
                    if (target._preAddressInfo == null)
                    {
                        context.AddErrorResult(StringParser.Parse("${res:NewIndicator_AddWordAddress}"));
                        return;
                    }
                    target.AddOutValueAndSyncData(context, AddressProperty, target._preAddressInfo);
                }
                if (value)
                {
                    // When shared, a switch address is required; without one the rule adds an
                    // error and stops.
                    if (target._externalAddress == null)
                    {
                        context.AddErrorResult(StringParser.Parse("${res:NewIndicator_AddSwitchAddress}"));
                        return;
                    }
                    // The new address is built with the current project's services, not this
                    // object's DeviceService; if no project is open, the rule returns with no
                    // change and no error.
                    var serviceContainer = HmiServices.ProjectService.CurrentProject?.Services;
                    if (serviceContainer == null) return;
                    target.AddOutValueAndSyncData(context, AddressProperty,
                        target._resolver.Resolve<NewAddressInfo>().Load(target._externalAddress,
                            serviceContainer.DeviceService, serviceContainer.AddressLabelService,
                            DataTypeCase.Word, true, true));
                }
            }
        }

        public RecipeIndicatorInfo([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));
            _resolver = resolver;
        }

        [NotNull]
        public RecipeIndicatorInfo Load([NotNull]RecipeIndicatorData data,
                                    [NotNull]IDeviceService deviceService,
                                    [NotNull]IAddressLabelService addressLabelService,
                                    [NotNull]IEventAggregator eventAggregator)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (deviceService == null) throw new ArgumentNullException(nameof(deviceService));
            if (addressLabelService == null) throw new ArgumentNullException(nameof(addressLabelService));

            Data = data;
            DeviceService = deviceService;
            AddressLabelService = addressLabelService;

            using (BypassPropertyChecks)
            {
                // Address is loaded before the word statuses because GetDataType reads
                // Address.DataType.
                Address = _resolver.Resolve<NewAddressInfo>().Load(data.Address.Clone(),
                                                                                deviceService,
                                                                                addressLabelService);
                IsSameAsSwitchAddress = data.IsSameAsSwitchAddress;
                WordStatusList = _resolver.Resolve<WordStatusList>().Load(data.WordStatusList,
                    GetDataType(),
                    deviceService,
                    addressLabelService);
                //Indicator按键-字，无效输入不在画面上实时刷新，所以不需要依赖或Poll地址
                InvalidInput = _resolver.Resolve<InvalidInputInfo>().Load(data.InvalidInput, deviceService, addressLabelService);

                RecipeAddress = data.RecipeAddress;
                RecipeId = data.RecipeId;
                RecipeIdDataId = data.RecipeIdDataId;
                DataType = data.DataType;
                IsNegativeLogic = data.IsNegativeLogic;
                BlinkType = data.BlinkType;
                BlinkRate = data.BlinkRate;
                // BitStatusList is loaded from the stored bit statuses through the resolver.
                BitStatusList = _resolver.Resolve<BitStatusList>().Load(data.BitStatusList);
            }

            // The loaded address becomes the one restored when IsSameAsSwitchAddress is later
            // turned off.
            _preAddressInfo = Address;
            // Rules skipped during the bypass run here once; if the flag is true and no switch
            // address is known yet, this yields the switch-address error.
            BusinessRules.CheckRules();
            return this;
        }


        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Only a DataType change on this object's own Address is handled; the new type is
            // copied into every word status before the base handling runs.
            if (e.ChildObject == Address &&
                e.PropertyChangedArgs != null &&
                e.PropertyChangedArgs.PropertyName == NewAddressInfo.DataTypeProperty.Name)
            {
                var dataType = GetDataType();
                foreach (var status in WordStatusList)
                {
                    status.DataType = dataType;
                }
            }
            base.OnChildChanged(e);
        }


        /// <summary>
        /// Set by Load; read by the rule when IsSameAsSwitchAddress is false.
        /// </summary>
        private NewAddressInfo _preAddressInfo;
        /// <summary>
        /// Address of the enclosing switch's first word action, or null when there is none.
        /// </summary>
        private AddressData _externalAddress;
        public DataType GetDataType()
        {
            // Requires a non-null Address with a DataType value; otherwise the dereference or
            // Nullable.Value throws.
            return Address.DataType.Value;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new IsSameAsSwitchAddressValidateRule());
            // A change of Address rechecks the IsSameAsSwitchAddress rule.
            BusinessRules.AddRule(new Dependency(AddressProperty, IsSameAsSwitchAddressProperty));
        }

        public void Handle(SwitchActionsChangedMessage message)
        {
            // The override of PropertyHasChanged below sets the external address again from the
            // parent switch before the base call checks the rules.
            SetExternalAddress(message);
            PropertyHasChanged(IsSameAsSwitchAddressProperty);
        }

        void SetExternalAddress(SwitchActionsChangedMessage message)
        {
            // Takes the first WordSwitchActionData among the actions; null actions or no word
            // action leaves _externalAddress null.
            var externalAction = message.Actions?.FirstOrDefault(t => t is Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionData)
                    as Models.Components.Parts.SwitchNew.WordSwitchActions.WordSwitchActionData;
            _externalAddress = externalAction?.Address;
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if (property == IsNegativeLogicProperty)
            {
                // The first two bit statuses always get opposite values: true gives [0]=true and
                // [1]=false, false gives the reverse.
                if (IsNegativeLogic)
                {
                    BitStatusList[0].IsNegativeLogic = true;
                    BitStatusList[1].IsNegativeLogic = false;
                }
                else
                {
                    BitStatusList[0].IsNegativeLogic = false;
                    BitStatusList[1].IsNegativeLogic = true;
                }
            }
            if (property == IsSameAsSwitchAddressProperty)
            {
                // Walks Parent to IndicatorRegisterControlInfo, then IndicatorUsageInfo, then
                // IndicatorInfo, and finally its Data.Parent as SwitchInfo; a break anywhere in
                // this chain gives null.
                var switchInfo = ((Parent as IndicatorRegisterControlInfo)?.Parent as IndicatorUsageInfo)?.Parent as IndicatorInfo;
                var popSwitch = switchInfo?.Data.Parent as SwitchInfo;
                // With no switch, or a switch that is not in use, the external address is cleared,
                // so a true flag then produces the switch-address error.
                if (popSwitch == null || popSwitch.SwitchSettings.UseSwitch == false)
                {
                    SetExternalAddress(new SwitchActionsChangedMessage() { Actions = null});
                }
                else
                {
                    SetExternalAddress(new SwitchActionsChangedMessage() { Actions = popSwitch.SwitchSettings.ActionList });
                }
            }
            // The base call runs last so the rule checks see the external address just set.
            base.PropertyHasChanged(property);
        }
    }
}
