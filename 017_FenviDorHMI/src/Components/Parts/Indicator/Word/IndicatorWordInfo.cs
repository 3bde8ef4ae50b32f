/*
 * Business object for an indicator word, built on a CSLA base. Load takes a data record, wraps its
 * address, word statuses and invalid-input settings in child objects created through the
 * dependency resolver, and then runs the business rules. A validation rule on
 * IsSameAsSwitchAddress decides which address the Address child holds. When the flag is false it
 * is the address loaded from the data; when it is true it is one built from the first word action
 * of the owning switch, and an error is added if the chosen source is missing. The switch's
 * address is cached in _externalAddress and refreshed on load, on a switch-actions message and on
 * every IsSameAsSwitchAddress change, each time before the rules run. A change to the address's
 * data type is pushed to every status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.InvalidInput;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Services;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Services;

namespace FenviDor.Hmi.Components.Parts.Indicator.Word
{
    [Serializable]
    public class IndicatorWordInfo : DataModelBase<IndicatorWordInfo, IndicatorWordData>, IIndicatorWord
    {
        #region Private Fields

        /// <summary>
        /// Creates the address, status-list and invalid-input children in Load, and a fresh address
        /// each time the rule takes the switch address.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Address as loaded from the data; the rule puts it back into Address whenever
        /// IsSameAsSwitchAddress is false, and adds an error if it is null.
        /// </summary>
        private NewAddressInfo _preAddressInfo;
        /// <summary>
        /// Address data of the first word action of the owning switch, or null when there is no
        /// switch, the switch is not in use or it has no word action.
        /// </summary>
        private AddressData _externalAddress;

        #endregion Private Fields

        #region Public Properties

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// When IsSameAsSwitchAddress is true the rule replaces this child with an address built
        /// from the switch.
        /// </summary>
        [CanBeNull]
        public NewAddressInfo Address
        {
            get { return GetProperty(AddressProperty); }
            private set { SetProperty(AddressProperty, value); }
        }

        public bool IsSameAsSwitchAddress
        {
            get { return GetProperty(IsSameAsSwitchAddressProperty); }
            set { SetProperty(IsSameAsSwitchAddressProperty, value); }
        }

        [NotNull]
        public WordStatusList Statuses
        {
            get { return GetProperty(StatusesProperty); }
            private set { SetProperty(StatusesProperty, value); }
        }

        public InvalidInputInfo InvalidInput
        {
            get { return GetProperty(InvalidInputProperty); }
            private set { SetProperty(InvalidInputProperty, value); }
        }

        /// <summary>
        /// Display flag taken from Load's last argument, which defaults to false; the rules here do
        /// not read it.
        /// </summary>
        public bool IsSameAsSwitchAddressShow
        {
            get { return GetProperty(IsSameAsSwitchAddressShowProperty); }
            set { SetProperty(IsSameAsSwitchAddressShowProperty, value); }
        }

        #endregion Public Properties

        #region Public Constructors

        public IndicatorWordInfo([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            this._resolver = resolver;
        }

        #endregion Public Constructors

        #region Public Methods

        [NotNull]
        public IndicatorWordInfo Load([NotNull] IndicatorWordData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService, [NotNull] IEventAggregator eventAggregator, bool isSameAsSwitchAddressShow = false)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }
            if (addressLabelService == null)
            {
                throw new ArgumentNullException("addressLabelService");
            }

            Data = data;
            DeviceService = deviceService;
            AddressLabelService = addressLabelService;

            // Properties are set here without per-property rule runs; the rules run once at the
            // end, after the external address is known.
            using (BypassPropertyChecks)
            {
                Address = _resolver.Resolve<NewAddressInfo>().Load(data.Address.Clone(), deviceService, addressLabelService);
                IsSameAsSwitchAddress = data.IsSameAsSwitchAddress;
                // Statuses are loaded after Address because GetDataType reads the data type of the
                // address just set.
                Statuses = _resolver.Resolve<WordStatusList>().Load(data.Statuses, GetDataType(), deviceService, addressLabelService);
                InvalidInput = _resolver.Resolve<InvalidInputInfo>().Load(data.InvalidInput, deviceService, addressLabelService);
                IsSameAsSwitchAddressShow = isSameAsSwitchAddressShow;
            }

            // Kept so the rule can restore this address if IsSameAsSwitchAddress is later cleared
            // after the switch address has replaced it.
            _preAddressInfo = Address;

            // The linked address is taken from the switch before the rules run; the parents of
            // this model are not attached yet, so the switch is reached through the data's parents.
            SetExternalAddressFromSwitch(data.Parent?.Parent?.Parent?.Parent as SwitchInfo);

            // With IsSameAsSwitchAddress true, this run swaps Address for the switch's word
            // address, or adds an error if the switch gives none.
            BusinessRules.CheckRules();

            return this;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Acts only when the Address child reports a DataType change; if the address moves to
        /// another data type, each status is given that same type.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if (e.ChildObject == Address
                && e.PropertyChangedArgs != null
                && e.PropertyChangedArgs.PropertyName == NewAddressInfo.DataTypeProperty.Name)
            {
                var t = GetDataType();
                foreach (var status in Statuses)
                {
                    status.DataType = t;
                }
            }

            base.OnChildChanged(e);
        }

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Reads the Value of the Address child's DataType, so Address must be set and its DataType
        /// must hold a value.
        /// </summary>
        public DataType GetDataType()
        {
            return Address.DataType.Value;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            BusinessRules.AddRule(new IsSameAsSwitchAddressValidateRule());

            // CSLA Dependency: a change to Address reruns the rules of IsSameAsSwitchAddress, so
            // the rule applies its choice again.
            BusinessRules.AddRule(new Dependency(AddressProperty, IsSameAsSwitchAddressProperty));
        }

        #endregion Protected Methods

        #region Nested Types

        /// <summary>
        /// Rule attached to IsSameAsSwitchAddress whose result is written to Address, which is why
        /// Address is listed in AffectedProperties.
        /// </summary>
        private class IsSameAsSwitchAddressValidateRule : PropertyRule
        {
            public IsSameAsSwitchAddressValidateRule()
                : base(IsSameAsSwitchAddressProperty)
            {
                AffectedProperties.Add(AddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (IndicatorWordInfo)context.Target;
                // Flag false: go back to the address loaded from the data.
                if (!target.IsSameAsSwitchAddress)
                {
                    if (target._preAddressInfo == null)
                    {
                        context.AddErrorResult(Fs.StringParser.Parse("${res:NewIndicator_AddWordAddress}"));
                        return;
                    }

                    target.AddOutValueAndSyncData(context, AddressProperty, target._preAddressInfo);
                }

                if (target.IsSameAsSwitchAddress)
                {
                    if (target._externalAddress == null)
                    {
                        context.AddErrorResult(Fs.StringParser.Parse("${res:NewIndicator_AddSwitchAddress}"));
                        return;
                    }

                    var services = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject?.Services;
                    // No open project: the rule ends without an error, and Address keeps its
                    // current value.
                    if (services == null) return;

                    // Builds a new address from the switch data with the Word data type case,
                    // rather than reusing an existing child.
                    target.AddOutValueAndSyncData(context, AddressProperty, target._resolver.Resolve<NewAddressInfo>().Load(target._externalAddress, services.DeviceService, services.AddressLabelService, DataTypeCase.Word));
                }
            }
        }

        #endregion Nested Types

        #region Public Fields

        /// <summary>
        /// Registered as a child relationship, which lets OnChildChanged see the address's DataType
        /// changes.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> AddressProperty = RegisterProperty<NewAddressInfo>(c => c.Address, RelationshipTypes.Child);

        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressProperty = RegisterProperty<bool>(c => c.IsSameAsSwitchAddress);

        public static readonly PropertyInfo<WordStatusList> StatusesProperty = RegisterProperty<WordStatusList>(c => c.Statuses, RelationshipTypes.Child);

        public static readonly PropertyInfo<InvalidInputInfo> InvalidInputProperty = RegisterProperty<InvalidInputInfo>(c => c.InvalidInput, RelationshipTypes.Child);

        public static readonly PropertyInfo<bool> IsSameAsSwitchAddressShowProperty = RegisterProperty<bool>(c => c.IsSameAsSwitchAddressShow);

        #endregion Public Fields

        #region Explicit Interfaces

        /// <summary>
        /// These interface members return the same objects, typed as interfaces.
        /// </summary>
        INewAddress IIndicatorWord.Address => Address;

        IEnumerable<IWordStatus> IIndicatorWord.Statuses => Statuses;

        IInvalidInput IIndicatorWord.InvalidInput => InvalidInput;

        #endregion Explicit Interfaces

        #region Public Handler

        /// <summary>
        /// After the message's address is stored, the PropertyHasChanged override below reads the
        /// switch again through the parent chain before the base call runs the rules, so the rule
        /// sees the address found there.
        /// </summary>
        public void Handle(SwitchActionsChangedMessage message)
        {
            SetExternalAddress(message);
            PropertyHasChanged(IsSameAsSwitchAddressProperty);
        }

        #endregion Public Handler

        #region Private Methods

        /// <summary>
        /// Actions stays null when the switch is missing or its UseSwitch setting is off, which
        /// clears _externalAddress.
        /// </summary>
        private void SetExternalAddressFromSwitch(SwitchInfo switchInfo)
        {
            SetExternalAddress(new SwitchActionsChangedMessage
            {
                Actions = switchInfo != null && switchInfo.SwitchSettings.UseSwitch ? switchInfo.SwitchSettings.ActionList : null
            });
        }

        private void SetExternalAddress(SwitchActionsChangedMessage message)
        {
            // Only the first word action counts; any later word actions are ignored.
            var a = message.Actions?.FirstOrDefault(t => t is WordSwitchActionData);

            _externalAddress = (a as WordSwitchActionData)?.Address;
        }

        #endregion Private Methods

        #region Protected Methods

        /// <summary>
        /// Walks Parent up through register control, usage and indicator to the parent switch of
        /// the indicator's data; if any step has another type the switch is null and
        /// _externalAddress is cleared.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if (property == IsSameAsSwitchAddressProperty)
            {
                var switch_ = (Parent as IndicatorRegisterControlInfo)?.Parent as IndicatorUsageInfo;
                var indicator = switch_?.Parent as IndicatorInfo;

                SetExternalAddressFromSwitch(indicator?.Data.Parent as SwitchInfo);
            }

            base.PropertyHasChanged(property);
        }

        #endregion Protected Methods
    }
}
