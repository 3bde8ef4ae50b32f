/*
 * Keeps the dynamic-graph settings of a part (an on/off switch, three control flags and an
 * optional control address) as a CSLA business object built from a DynamicGraphData. Load copies
 * the stored values while property checks are bypassed, so the rules do not rewrite what was
 * stored. Afterwards, turning UseDynamicGraph off moves the current control address into a private
 * stash and clears it. Turning it back on restores the stash or builds a new Word address. Changes
 * to the control flags, or to the address's data type, label or register, recompute how many words
 * the control address occupies.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using Csla;
using Csla.Core;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew;
using FenviDor.Model;
using Csla.Rules.CommonRules;
using FenviDor.Services.Fs;
using FenviDor.Models.HMI;
using Csla.Rules;
using Torvoto.Infrastructure;

namespace FenviDor.Hmi.Components.Parts.DynamicGraph
{
    /// <summary>
    /// 动态图形sp相当于group
    /// </summary>
    public class DynamicGraphInfo :
        DataModelBase<DynamicGraphInfo, DynamicGraphData>
    {
        /// <summary>
        /// Creates the NewAddressInfo instances used both for a stored control address and for a
        /// new default one.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Set only by Load; the rule and UpdateOutputAddressOccupiedWords read both services, so
        /// Load must run before either is triggered.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// 是否使用动态图形
        /// </summary>
        public bool UseDynamicGraph
        {
            get { return GetProperty(UseDynamicGraphProperty); }
            set { SetProperty(UseDynamicGraphProperty, value); }
        }
        /// <summary>
        /// 控制位置
        /// </summary>
        public bool IsControlPostion
        {
            get { return GetProperty(IsControlPostionProperty); }
            set { SetProperty(IsControlPostionProperty, value); }
        }
        /// <summary>
        /// 控制大小
        /// </summary>
        public bool IsControlSize
        {
            get { return GetProperty(IsControlSizeProperty); }
            set { SetProperty(IsControlSizeProperty, value); }
        }
        /// <summary>
        /// 控制旋转
        /// </summary>
        public bool IsControlRotate
        {
            get { return GetProperty(IsControlRotateProperty); }
            set { SetProperty(IsControlRotateProperty, value); }
        }

        /// <summary>
        /// 控制地址。
        /// </summary>
        [CanBeNull]
        public NewAddressInfo ControlAddress
        {
            get { return GetProperty(ControlAddressProperty); }
            private set { SetProperty(ControlAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseDynamicGraphProperty = RegisterProperty<bool>(c => c.UseDynamicGraph);
        public static readonly PropertyInfo<bool> IsControlPostionProperty = RegisterProperty<bool>(c => c.IsControlPostion);
        public static readonly PropertyInfo<bool> IsControlSizeProperty = RegisterProperty<bool>(c => c.IsControlSize);
        public static readonly PropertyInfo<bool> IsControlRotateProperty = RegisterProperty<bool>(c => c.IsControlRotate);
        /// <summary>
        /// Registered as a child so CSLA tracks the address's own edits and reports them through
        /// OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> ControlAddressProperty = RegisterProperty<NewAddressInfo>(c => c.ControlAddress, RelationshipTypes.Child);

        private class UseDynamicGraphRule : PropertyRule
        {
            public UseDynamicGraphRule()
                : base(UseDynamicGraphProperty)
            {
                // The rule runs only when UseDynamicGraph itself changes or is checked, not when
                // it is reached as another rule's affected property.
                CanRunAsAffectedProperty = false;
                // Declaring ControlAddress as affected is what lets this rule write a new value to
                // it through the context.
                AffectedProperties.Add(ControlAddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (DynamicGraphInfo)context.Target;
                var value = target.UseDynamicGraph;
                if (!value)
                {
                    // Stashing before clearing means a later off-to-on toggle gets back the same
                    // address object instead of a fresh one.
                    target._preControlAddress = target.ControlAddress;
                    target.AddOutValueAndSyncData(context, ControlAddressProperty, null);
                    return;
                }
                // When nothing is stashed (e.g. the graph was never turned off), a new Word
                // address is built through the resolver with DeviceService, which therefore must
                // already be set by Load.
                target.AddOutValueAndSyncData(context,
                    ControlAddressProperty,
                    target._preControlAddress ??
                    target._resolver.Resolve<NewAddressInfo>().Load(AddressData.CreateWord(target.DeviceService, DataType.Word, true), target.DeviceService,
                        target.AddressLabelService));
            }
        }

        /// <summary>
        /// Null until the dynamic graph is first turned off; holds the last control address removed
        /// by that toggle.
        /// </summary>
        private NewAddressInfo _preControlAddress;

        public DynamicGraphInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// 装载动态图形的数据。
        /// </summary>
        public DynamicGraphInfo Load(
            [NotNull]DynamicGraphData data,
            [NotNull]IDeviceService deviceService,
            [NotNull]IAddressLabelService addressLabelService)
        {
            // The services are stored before any property is set because the rules and the
            // occupied-word update depend on them.
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            // Inside this block assignments skip the business rules, so UseDynamicGraphRule cannot
            // replace the address being loaded.
            using (BypassPropertyChecks)
            {
                UseDynamicGraph = data.UseDynamicGraph;
                // If the stored switch is off, the flags and the address keep their defaults
                // (false and null) even if the data holds other values.
                if (UseDynamicGraph)
                {
                    IsControlPostion = data.IsControlPostion;
                    IsControlRotate = data.IsControlRotate;
                    IsControlSize = data.IsControlSize;
                    ControlAddress = data.ControlAddress == null
                        ? null
                        : _resolver.Resolve<NewAddressInfo>().Load(data.ControlAddress,
                            deviceService,
                            addressLabelService);
                }
            }

            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // When UseDynamicGraph changes, the rules of ControlAddress are checked again as well.
            BusinessRules.AddRule(new Dependency(UseDynamicGraphProperty, ControlAddressProperty));
            BusinessRules.AddRule(new UseDynamicGraphRule());
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // Only the three control flags trigger the recount here; the recount runs before the
            // base call raises the change.
            if (property == IsControlPostionProperty ||
                property == IsControlRotateProperty ||
                property == IsControlSizeProperty)
            {
                UpdateOutputAddressOccupiedWords();
            }
            base.PropertyHasChanged(property);
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // A change to the register instance of the control address's raw info alters the
            // register width, so the word count is recomputed.
            if (e.ChildObject is AddressRawInfo && e.ChildObject == ControlAddress.Raw &&
                e.PropertyChangedArgs.PropertyName == AddressRawInfo.RegisterInstanceProperty.Name)
            {
                UpdateOutputAddressOccupiedWords();
            }
            if (e.ChildObject is NewAddressInfo)
            {
                // The data type, label flag and label id all decide which register width applies.
                if (
                    e.PropertyChangedArgs.PropertyName ==
                    NewAddressInfo.DataTypeProperty.Name
                    || e.PropertyChangedArgs.PropertyName ==
                    NewAddressInfo.IsLabelAddressProperty.Name
                    || e.PropertyChangedArgs.PropertyName ==
                    NewAddressInfo.AddressLabelIdProperty.Name)
                {
                    UpdateOutputAddressOccupiedWords();
                }
            }
        }

        private void UpdateOutputAddressOccupiedWords()
        {
            // With no control address there is nothing to size.
            if (ControlAddress == null) return;

            AddressHelper.GetAbbreviation(ControlAddress,
                DeviceService,
                AddressLabelService,
                (uint)ControlAddress.Offset,
                false,
                DataType.Word.ToString().Replace("O", string.Empty));
            // Word is the fallback width whenever no label or register gives a width.
            var addressWidthType = AddressWidthType.Word;
            if (ControlAddress.IsLabelAddress)
            {
                // A missing label id, or an id the label service no longer knows, leaves the width
                // at Word.
                if (ControlAddress.AddressLabelId != null)
                {
                    if (AddressLabelService.IsAddressLabelExsits(ControlAddress.AddressLabelId.Value))
                    {
                        // For a label address, the width comes from the register the label points
                        // to.
                        addressWidthType = AddressHelper.GetAddressWidthType(AddressLabelService.GetAddressLabelIdByLableId(ControlAddress.AddressLabelId.Value).RegisterId);
                    }
                }
            }
            else
            {
                //不是符号地址的时候选择的变量肯定是寄存器绑定的，不然不能保存
                if (ControlAddress.Raw?.RegisterId != null)
                {
                    // For a plain address, the width comes from the raw info's register id.
                    addressWidthType = AddressHelper.GetAddressWidthType(ControlAddress.Raw.RegisterId.Value.Id);
                }
            }

            // The word count of the chosen width becomes the address's OccupiedWord.
            ControlAddress.OccupiedWord = addressWidthType.GetWordCount();
        }
    }
}
