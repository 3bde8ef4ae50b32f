/*
 * Enables or disables the numeric-operator settings editor. NumericOperatorViewModel follows
 * Model.UseNumericalOperator: when it is on, the view model feeds the settings editor the model's
 * NumericOperator, OperationAttrib and DataType, then activates it; when it is off, it deactivates
 * the editor. It also forwards DataType to the editor whenever any of its own properties changes.
 * NumericOperatorInfo is the CSLA business object behind this. Turning its flag on creates default
 * settings for the parent's data type, or restores earlier ones. Turning it off stashes the
 * current settings and clears NumericOperator.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Model;
using FenviDor.View;
using Csla;
using Csla.Core;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Components.Parts.NumericChar.NormalInfo;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet
{
    public sealed class NumericOperatorViewModel : ConductorWithModel<object, NumericOperatorInfo>.Collection.OneActive, ILocator
    {
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// This must be assigned from outside before NumericalOperator or Locate is called, because
        /// both dereference it without a null check.
        /// </summary>
        private NumericOperatorSettingViewModel _numericOperatorSettingView;
        public NumericOperatorSettingViewModel NumericOperatorSettingView
        {
            get { return _numericOperatorSettingView; }
            set
            {
                if (_numericOperatorSettingView == value)
                    return;
                _numericOperatorSettingView = value;
                NotifyOfPropertyChange(() => NumericOperatorSettingView);
            }
        }

        private OperationAttrib _operationAttrib;
        public OperationAttrib OperationAttrib
        {
            get { return _operationAttrib; }
            set
            {
                if (_operationAttrib == value)
                    return;
                _operationAttrib = value;
                NotifyOfPropertyChange(() => OperationAttrib);
            }
        }

        private DataType _dataType;
        public DataType DataType
        {
            get { return _dataType; }
            set
            {
                if (_dataType == value)
                    return;
                _dataType = value;
                NotifyOfPropertyChange(() => DataType);
            }
        }

        public NumericOperatorViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            // The handler runs on every property change of this object, not only DataType.
            PropertyChanged += NumericOperatorViewModel_PropertyChanged;
        }

        private void NumericOperatorViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // DataType is forwarded only while the operator is enabled and the editor exists. The
            // editor's setter ignores unchanged values, so repeated forwarding raises nothing.
            if(Model != null && Model.UseNumericalOperator && NumericOperatorSettingView != null)
            {
                NumericOperatorSettingView.DataType = DataType;
            }
        }

        public void NumericalOperator()
        {
            if (Model.UseNumericalOperator)
            {
                // Model.NumericOperator is the child that NumericOperatorInfo creates or restores
                // when UseNumericalOperator turns true. It is assigned before ActivateItem so the
                // editor's initialization sees its computation type.
                NumericOperatorSettingView.Model = Model.NumericOperator;
                NumericOperatorSettingView.OperationAttrib = OperationAttrib;
                NumericOperatorSettingView.DataType = DataType;
                ActivateItem(NumericOperatorSettingView);
            }
            else
            {
                // Deactivating without closing keeps the editor instance and its own
                // PropertyChanged handler for later reactivation.
                DeactivateItem(NumericOperatorSettingView, false);
            }
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The whole context is passed on, so the settings editor dequeues the next frame
            // itself.
            return NumericOperatorSettingView.Locate(locatingContext, token, errorCallback);
        }
    }

    public class NumericOperatorInfo : DataModelBase<NumericOperatorInfo, NumericOperatorData>, INumericOperatorData
    {
        public static readonly PropertyInfo<bool> UseNumericalOperatorProperty = RegisterProperty<bool>(c => c.UseNumericalOperator);

        private readonly IDependencyResolver _resolver;

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        public bool UseNumericalOperator
        {
            get { return GetProperty(UseNumericalOperatorProperty); }
            set { SetProperty(UseNumericalOperatorProperty, value); }
        }

        public static readonly PropertyInfo<NumericOperatorSettingInfo> NumericOperatorProperty = RegisterProperty<NumericOperatorSettingInfo>(c => c.NumericOperator, RelationshipTypes.Child);

        [CanBeNull]
        public NumericOperatorSettingInfo NumericOperator
        {
            get { return GetProperty(NumericOperatorProperty); }
            set { SetProperty(NumericOperatorProperty, value); }
        }
        INumericOperatiorSettingData INumericOperatorData.NumericOperator { get { return NumericOperator; } }

        /// <summary>
        /// This holds the settings removed when UseNumericalOperator was turned off. Turning the
        /// flag back on restores them instead of building defaults.
        /// </summary>
        private NumericOperatorSettingInfo _preNumericOperator;

        public NumericOperatorInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public NumericOperatorInfo Load(NumericOperatorData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            // Under BypassPropertyChecks, CSLA's SetProperty only loads values and skips
            // PropertyHasChanged. Because of that, the override below does not build default
            // settings during Load.
            using (BypassPropertyChecks)
            {
                UseNumericalOperator = data.UseNumericalOperator;
                // When the stored flag is off, NumericOperator is left unset.
                if (data.UseNumericalOperator)
                {
                    NumericOperator = _resolver.Resolve<NumericOperatorSettingInfo>().Load(data.NumericOperator, deviceService, addressLabelService);
                }
            }

            return this;
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property == UseNumericalOperatorProperty)
            {
                if (UseNumericalOperator)
                {
                    // The data type falls back to None when the parent is neither of the two known
                    // setting types, including when there is no parent.
                    var dataType = DataType.None;
                    if (Parent is NumericCharNumericSettingInfo numericCharNumericSettingInfo)
                    {
                        dataType = numericCharNumericSettingInfo.DataType;
                    }
                    else if (Parent is NumericCharNormalInfo numericCharNormalInfo)
                    {
                        dataType = numericCharNormalInfo.DataType;
                    }

                    // Earlier settings are reused if present. Otherwise, new settings are loaded
                    // from NumericOperatorSettingDto.Default for the parent's data type, using the
                    // services captured in Load.
                    NumericOperator = _preNumericOperator ?? _resolver.Resolve<NumericOperatorSettingInfo>()
                          .Load(new NumericOperatorSettingData(NumericOperatorSettingDto.Default(dataType.ToDto())),
                            DeviceService, AddressLabelService);
                }
                else
                {
                    // The current settings are kept before clearing, so a later re-enable gets
                    // them back.
                    _preNumericOperator = NumericOperator;
                    NumericOperator = null;
                }
            }
        }
    }
}
