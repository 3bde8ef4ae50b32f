/*
 * Holds one word condition as a CSLA business object: two comparators, a relationship and up to
 * two variables, plus display settings shared with those variables. Load fills it from a
 * WordConditionData and creates the child VariableInfo objects. Afterwards, changes to DataType,
 * Minimum, Maximum, DataTypeCase and IsVariableDataTypeEditable are pushed down to variable A, and
 * to variable B while a relationship is set. RelationshipRule reacts to Relationship edits by
 * detaching variable B on None, and on AND or OR by reattaching a remembered B or a newly created
 * one.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Common.Condition {
    [Serializable]
    public class WordConditionInfo:DataModelBase<WordConditionInfo,WordConditionData>,IWordCondition {
        /// <summary>
        /// ComparatorA defaults to Greater; the other registered properties use their type's
        /// default.
        /// </summary>
        public static readonly PropertyInfo<ComparatorType> ComparatorAProperty =
            RegisterProperty<ComparatorType>(c => c.ComparatorA,"ComparatorA",ComparatorType.Greater);

        public static readonly PropertyInfo<ComparatorType> ComparatorBProperty =
            RegisterProperty<ComparatorType>(c => c.ComparatorB);

        public static readonly PropertyInfo<RelationshipType> RelationshipProperty =
            RegisterProperty<RelationshipType>(c => c.Relationship);

        public static readonly PropertyInfo<VariableInfo> VariableAProperty =
            RegisterProperty<VariableInfo>(c => c.VariableA);

        public static readonly PropertyInfo<VariableInfo> VariableBProperty =
            RegisterProperty<VariableInfo>(c => c.VariableB);

        public static readonly PropertyInfo<DataType> DataTypeProperty = 
            RegisterProperty<DataType>(c => c.DataType);

        /// <summary>
        /// Minimum and Maximum are untyped; here they are only stored and handed on to the
        /// variables.
        /// </summary>
        public static readonly PropertyInfo<object> MinimumProperty =
            RegisterProperty<object>(c => c.Minimum);

        public static readonly PropertyInfo<object> MaximumProperty =
            RegisterProperty<object>(c => c.Maximum);

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        public ComparatorType ComparatorA {
            get { return GetProperty(ComparatorAProperty); }
            set { SetProperty(ComparatorAProperty, value); }
        }

        public ComparatorType ComparatorB {
            get { return GetProperty(ComparatorBProperty); }
            set { SetProperty(ComparatorBProperty, value); }
        }

        public RelationshipType Relationship {
            get { return GetProperty(RelationshipProperty); }
            set { SetProperty(RelationshipProperty, value); }
        }


        /// <summary>
        /// Expose the variables through IWordCondition; BValue is null whenever VariableB is.
        /// </summary>
        public IVariable AValue => VariableA;

        public IVariable BValue => VariableB;

        public VariableInfo VariableA {
            get { return GetProperty(VariableAProperty); }
            private set { SetProperty(VariableAProperty, value); }
        }

        [CanBeNull]
        public VariableInfo VariableB {
            get { return GetProperty(VariableBProperty); }
            private set { SetProperty(VariableBProperty, value); }
        }

        public DataType DataType {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public object Minimum {
            get { return GetProperty(MinimumProperty); }
            set { SetProperty(MinimumProperty, value); }
        }

        public object Maximum {
            get { return GetProperty(MaximumProperty); }
            set { SetProperty(MaximumProperty, value); }
        }

        /// <summary>
        /// A plain field rather than a CSLA property, so the setter raises change notification by
        /// hand; OnPropertyChanged then copies the new value to the variables.
        /// </summary>
        private DataTypeCase _dataTypeCase;

        public DataTypeCase DataTypeCase {
            get { return _dataTypeCase; }
            set {
                if (value == _dataTypeCase) {
                    return;
                }
                _dataTypeCase = value;
                OnPropertyChanged("DataTypeCase");
            }
        }

        private bool _isVariableDataTypeEditable;

        public bool IsVariableDataTypeEditable {
            get { return _isVariableDataTypeEditable; }
            set {
                if (value == _isVariableDataTypeEditable) {
                    return;
                }
                _isVariableDataTypeEditable = value;
                OnPropertyChanged("IsVariableDataTypeEditable");
            }
        }

        private readonly IDependencyResolver _resolver;

        public WordConditionInfo([NotNull] IDependencyResolver resolver) {
            if (resolver == null) {
                throw new ArgumentNullException("resolver");
            }
            _resolver = resolver;
        }

        /// <summary>
        /// Must be called before the object is used. It stores the services and loads both
        /// variables, and the change handlers below dereference VariableA.
        /// </summary>
        public WordConditionInfo Load(
            [NotNull] WordConditionData data,
            DataType dataType,
            [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService,
            object minimum = null, object maximum = null,
            DataTypeCase dataTypeCase = DataTypeCase.StandardDataType,
            bool isVariableDataTypeEditable = true) {
            if (data == null) {
                throw new ArgumentNullException("data");
            }
            if (deviceService == null) {
                throw new ArgumentNullException("deviceService");
            }
            if (addressLabelService == null) {
                throw new ArgumentNullException("addressLabelService");
            }
            Data = data;
            DeviceService = deviceService;
            AddressLabelService = addressLabelService;
            // Inside BypassPropertyChecks, values are loaded without running business rules, so
            // RelationshipRule does not fire for the Relationship read from data.
            using (BypassPropertyChecks) {
                DataType = dataType;
                Minimum = minimum;
                Maximum = maximum;
                ComparatorA = data.ComparatorA;
                ComparatorB = data.ComparatorB;
                Relationship = data.Relationship;
                // Constants are unboxed as Int when the condition type is Sum; any other type is
                // used as is.
                var itemDataType = DataType == DataType.Sum ? DataType.Int : DataType;
                // The variable itself is loaded with the full dataType; only the constant
                // conversion below uses itemDataType.
                VariableA = _resolver
                            .Resolve<VariableInfo>()
                            .Load(data.VariableA,
                                  dataType,
                                  deviceService, addressLabelService, 
                                  minimum, maximum, dataTypeCase,
                                  isVariableDataTypeEditable, "");
                if (VariableA.VariableType == VariableType.Constant) {
                    VariableA.Constant =
                        DataTypeHelper.UnBoxingValueByDataType(
                            itemDataType, VariableA.Constant);
                }
                // Variable B is created only when the stored data has one; otherwise it stays
                // null.
                VariableB = data.VariableB != null ? _resolver
                            .Resolve<VariableInfo>()
                            .Load(data.VariableB,
                                  dataType,
                                  deviceService, addressLabelService, 
                                  minimum, maximum, dataTypeCase, isVariableDataTypeEditable, "")
                     : null;
                if (VariableB != null && VariableB.VariableType == VariableType.Constant) {
                    VariableB.Constant =
                        DataTypeHelper.UnBoxingValueByDataType(
                            itemDataType, VariableB.Constant);
                }
                // Without this, a direct switch between AND and OR would find no remembered
                // variable and would replace the loaded B with a fresh empty one.
                _preVariableB = VariableB;


                // Written to the fields directly, so no change notification is raised; the
                // variables already received these values through their own Load calls.
                _dataTypeCase = dataTypeCase;
                _isVariableDataTypeEditable = isVariableDataTypeEditable;
            }
            return this;
        }

        /// <summary>
        /// VariableB is updated only while a relationship is set, because RelationshipRule sets it
        /// to null for None. GetVariableB brings a detached B up to date when it is reattached.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName) {
            if (propertyName == "DataTypeCase") {
                VariableA.DataTypeCase = DataTypeCase;
                if (Relationship != RelationshipType.None) {
                    VariableB.DataTypeCase = DataTypeCase;
                }
            } else if (propertyName == "IsVariableDataTypeEditable") {
                VariableA.IsVariableDataTypeEditable = IsVariableDataTypeEditable;
                if (Relationship != RelationshipType.None) {
                    VariableB.IsVariableDataTypeEditable = IsVariableDataTypeEditable;
                }
            }
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Same forwarding as OnPropertyChanged, but for the three CSLA-registered settings, which
        /// reach this hook after being set.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property) {
            if (property == DataTypeProperty) {
                VariableA.DataType = DataType;
                if (Relationship != RelationshipType.None) {
                    VariableB.DataType = DataType;
                }
            } else if (property == MaximumProperty) {
                VariableA.Maximum = Maximum;
                if (Relationship != RelationshipType.None) {
                    VariableB.Maximum = Maximum;
                }
            } else if (property == MinimumProperty) {
                VariableA.Minimum = Minimum;
                if (Relationship != RelationshipType.None) {
                    VariableB.Minimum = Minimum;
                }
            }
            base.PropertyHasChanged(property);
        }

        /// <summary>
        /// DataType, Minimum and Maximum come from Load's arguments rather than from
        /// WordConditionData, so they are excluded from the base class's data sync.
        /// </summary>
        protected override bool IsPropertyNeedSync(IPropertyInfo property) {
            if (property == DataTypeProperty
                || property == MinimumProperty
                || property == MaximumProperty) {
                return false;
            }
            return base.IsPropertyNeedSync(property);
        }


        protected override void AddBusinessRules() {
            base.AddBusinessRules();
            BusinessRules.AddRule(new RelationshipRule());
        }

        private VariableInfo _preVariableB;

        /// <summary>
        /// Runs only when Relationship itself is changed. It is not run as an affected property or
        /// during CheckRules, so loading or rechecking never creates or drops variable B.
        /// </summary>
        private class RelationshipRule : PropertyRule {
            public RelationshipRule() :
                base(RelationshipProperty) {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(VariableBProperty);
            }

            protected override void Execute(RuleContext context) {
                // For None, the current B is stashed before VariableB is set to null; for AND or
                // OR, the stashed B or a new one is put back. Other relationship values leave
                // VariableB unchanged.
                var info = (WordConditionInfo) context.Target;
                switch (info.Relationship) {
                    case RelationshipType.None:
                        info._preVariableB = info.VariableB;
                        info.AddOutValueAndSyncData(context, VariableBProperty,
                                                    null);
                        break;
                    case RelationshipType.AND:
                    case RelationshipType.OR:
                        info.AddOutValueAndSyncData(context,
                                                    VariableBProperty, GetVariableB(info));
                        break;
                }
            }

            /// <summary>
            /// Example: after a switch to None and later to OR, the stashed B is reused. DataType,
            /// Minimum, Maximum and the other settings may have changed meanwhile without reaching
            /// it, so they are copied in first. With nothing stashed, a new variable is built from
            /// a fresh VariableData of the current DataType and cached for later switches.
            /// </summary>
            private static VariableInfo GetVariableB(WordConditionInfo info) {
                var variableInfo = info._preVariableB;
                if (variableInfo == null) {
                    info._preVariableB = info._resolver
                               .Resolve<VariableInfo>()
                               .Load(new VariableData(info.DataType), info.DataType,
                                     info.DeviceService, info.AddressLabelService, info.Minimum, info.Maximum, 
                                     info.DataTypeCase, info.IsVariableDataTypeEditable, "");
                    return info._preVariableB;
                }
                variableInfo.DataTypeCase = info.DataTypeCase;
                variableInfo.DataType = info.DataType;
                variableInfo.IsVariableDataTypeEditable = info.IsVariableDataTypeEditable;
                variableInfo.Minimum = info.Minimum;
                variableInfo.Maximum = info.Maximum;
                return variableInfo;
            }
        }
    }
}
