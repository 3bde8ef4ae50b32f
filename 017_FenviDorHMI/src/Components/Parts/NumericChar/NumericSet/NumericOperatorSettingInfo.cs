/*
 * Holds a numeric part's operator setting as a CSLA business object, with one child configuration
 * for each computation mode: ratio, zoom, sub-macro, logic and offset. Load copies the data, keeps
 * the device and address-label services, and builds the child for the loaded mode through the
 * dependency resolver. When ComputationType later changes, ComputationTypeRule calls
 * InitComputation to attach a child for the new mode, then SetComputationNull to stash and clear
 * the old mode's child. The _pre fields carry state between these calls, so switching back
 * restores the earlier child rather than fresh defaults. Load has to run first, because
 * InitComputation passes the services that Load stores.
 */
using System;
using Csla;
using Csla.Core;
using Csla.Rules;
using FenviDor.Components.Parts.NumericCharNewPart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Logic;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Offset;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Ratio;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.SubMicro;
using FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Zoom;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Logic;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Offset;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Ratio;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.SubMicro;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Zoom;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet {
	public class NumericOperatorSettingInfo :
	FenviDor.Model.DataModelBase<NumericOperatorSettingInfo, NumericOperatorSettingData>,
	INumericOperatiorSettingData {

		/// <summary>
		/// Set once in the constructor and never null; every child info object, whether loaded or a
		/// default, is created through it.
		/// </summary>
		private readonly IDependencyResolver _resolver;

		/// <summary>
		/// Children parked per mode while another mode is active. SetComputationNull fills them,
		/// and InitComputation either reuses them or fills them with defaults.
		/// </summary>
		private RatioConversionInfo _preRatioConversion;
		private ZoomInfo _preZoom;
		private SubMicroConversionInfo _preSubMicroConversion;
		private LogicOperatorInfo _preLogicOperator;
		private OffsetInfo _preOffset;
		/// <summary>
		/// Mode recorded at Load or at the last mode switch; null before Load. The rule compares it
		/// with ComputationType to detect a real change.
		/// </summary>
		private NumericalComputationType? _preComputationType;

		/// <summary>
		/// Only Load assigns this, so it is null until Load runs; InitComputation hands it to the
		/// ratio, zoom and logic children.
		/// </summary>
		public IDeviceService DeviceService { get; private set; }

        public Hmi.AddressLabel.IAddressLabelService AddressLabelService { get; private set; }

		public NumericOperatorSettingInfo([NotNull] IDependencyResolver resolver) {
			_resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
		}

        /// <summary>
        /// Assigning ComputationType outside BypassPropertyChecks runs ComputationTypeRule, which
        /// swaps the child objects to match the new mode.
        /// </summary>
        public static readonly PropertyInfo<NumericalComputationType> ComputationTypeProperty = RegisterProperty<NumericalComputationType>(c => c.ComputationType);
        public NumericalComputationType ComputationType {
            get => GetProperty(ComputationTypeProperty);
            set => SetProperty(ComputationTypeProperty, value);
        }

		/// <summary>
		/// Child relationship. It is null whenever another mode is active, which is why the
		/// property is marked CanBeNull.
		/// </summary>
		public static readonly PropertyInfo<RatioConversionInfo> RatioConversionProperty = RegisterProperty<RatioConversionInfo>(c => c.RatioConversion, RelationshipTypes.Child);
		[CanBeNull]
		public RatioConversionInfo RatioConversion {
			get => GetProperty(RatioConversionProperty);
			set => SetProperty(RatioConversionProperty, value);
		}

		public static readonly PropertyInfo<ZoomInfo> ZoomProperty = RegisterProperty<ZoomInfo>(c => c.Zoom, RelationshipTypes.Child);
		[CanBeNull]
		public ZoomInfo Zoom {
			get => GetProperty(ZoomProperty);
			set => SetProperty(ZoomProperty, value);
		}

		public static readonly PropertyInfo<SubMicroConversionInfo> SubMicroConversionProperty = RegisterProperty<SubMicroConversionInfo>(c => c.SubMicroConversion, RelationshipTypes.Child);
		[CanBeNull]
		public SubMicroConversionInfo SubMicroConversion {
			get => GetProperty(SubMicroConversionProperty);
			set => SetProperty(SubMicroConversionProperty, value);
		}

		public static readonly PropertyInfo<LogicOperatorInfo> LogicOperatorProperty = RegisterProperty<LogicOperatorInfo>(c => c.LogicOperator, RelationshipTypes.Child);
		[CanBeNull]
		public LogicOperatorInfo LogicOperator {
			get => GetProperty(LogicOperatorProperty);
			set => SetProperty(LogicOperatorProperty, value);
		}

		public static readonly PropertyInfo<OffsetInfo> OffsetProperty = RegisterProperty<OffsetInfo>(c => c.Offset, RelationshipTypes.Child);
		[CanBeNull]
		public OffsetInfo Offset {
			get => GetProperty(OffsetProperty);
			set => SetProperty(OffsetProperty, value);
		}

		/// <summary>
		/// These explicit members expose the CSLA children to INumericOperatiorSettingData callers
		/// through the child interfaces.
		/// </summary>
		IRatioConversion INumericOperatiorSettingData.RatioConversion => RatioConversion;

		IZoom INumericOperatiorSettingData.Zoom => Zoom;

		ILogicOperator INumericOperatiorSettingData.LogicOperator => LogicOperator;

		ISubMicroConversion INumericOperatiorSettingData.SubMicroConversion => SubMicroConversion;

		/// <summary>
		/// Checks data first, then each service, throwing ArgumentNullException for a null; Data is
		/// already assigned if a later service check fails. Returns this so resolver calls can
		/// chain it.
		/// </summary>
		public  NumericOperatorSettingInfo Load(NumericOperatorSettingData data, [NotNull] IDeviceService deviceService,[NotNull] Hmi.AddressLabel.IAddressLabelService addressLabelService) {
			Data = data ?? throw new ArgumentNullException(nameof(data));
			DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            // Bypassing checks stops the ComputationType assignment from triggering the rule, and
            // _preComputationType then records the loaded mode so later edits compare against it.
            using (BypassPropertyChecks) {
                ComputationType = data.ComputationType;
                _preComputationType = ComputationType;
                // Only the child for the loaded mode is built, so the others stay null. A mode
                // with no case leaves all five null. Sub-macro and offset children load without
                // the services.
                switch (data.ComputationType)
                {
                    case NumericalComputationType.RatioTransformation:
                        RatioConversion = _resolver.Resolve<RatioConversionInfo>()
                            .Load(data.RatioConversion, deviceService,addressLabelService);
                        break;
                    case NumericalComputationType.Zoom:
                        Zoom = _resolver.Resolve<ZoomInfo>()
                            .Load(data.Zoom, deviceService,addressLabelService);
                        break;
                    case NumericalComputationType.SubMacro:
                        SubMicroConversion = _resolver.Resolve<SubMicroConversionInfo>()
                            .Load(data.SubMicroConversion);
                        break;
                    case NumericalComputationType.LogicOperation:
                        LogicOperator = _resolver.Resolve<LogicOperatorInfo>()
                            .Load(data.LogicOperator, deviceService,addressLabelService);
                        break;
                    case NumericalComputationType.Displacement:
                        Offset = _resolver.Resolve<OffsetInfo>()
                            .Load(data.Offset);
                        break;
                }
            }
            return this;
		}

        protected override void  AddBusinessRules() {
            base.AddBusinessRules();
            BusinessRules.AddRule(new ComputationTypeRule());
        }
		/// <summary>
		/// CanRunInCheckRules lets a full CheckRules pass run it, while CanRunAsAffectedProperty
		/// false keeps it from running when ComputationType is only affected by another rule. The
		/// five child properties are listed as affected, so CSLA treats them as changed by this
		/// rule.
		/// </summary>
		private class ComputationTypeRule : PropertyRule {
			public ComputationTypeRule()
				: base(ComputationTypeProperty) {
				CanRunAsAffectedProperty = false;
				CanRunInCheckRules = true;

				AffectedProperties.Add(RatioConversionProperty);
				AffectedProperties.Add(ZoomProperty);
				AffectedProperties.Add(LogicOperatorProperty);
				AffectedProperties.Add(OffsetProperty);
				AffectedProperties.Add(SubMicroConversionProperty);
			}

			protected override void Execute(RuleContext context) {
				var info = (NumericOperatorSettingInfo)context.Target;
				// A target that is not this type gives null through the cast, and the rule does
				// nothing.
				if (info == null) {
					return;
				}
				// Right after Load the two values match, so rerunning rules without a mode change
				// leaves the children alone.
				if (info._preComputationType == info.ComputationType) {
					return;
				}

				// On a change of mode, InitComputation sets the new child first. SetComputationNull
				// then stashes and clears the child of the previous mode.
				info.InitComputation();
                info.SetComputationNull();
			}
		}

        /// <summary>
        /// Assigns a child for the current mode: the parked one if present, otherwise a default
        /// that is built once and parked. For example, ratio defaults to constants 0 to 100, zoom
        /// to gain 1 and offset 0, and sub-macro to Guid.Empty for both macros.
        /// </summary>
        public void InitComputation()
        {
            switch (ComputationType)
            {
                case NumericalComputationType.RatioTransformation:
                        // A default is built only when nothing is parked, so a child that
                        // SetComputationNull stashed earlier is reused unchanged.
                        if (_preRatioConversion == null) {
                            _preRatioConversion = _resolver.Resolve<RatioConversionInfo>()
                                .Load(
                                    new RatioConversionData(new RatioConversionDto() { 
                                        MinValue = new VariableDto() {
                                            VariableType = VariableTypeDto.Constant,
                                            Constant = 0f
                                        },
                                        MaxValue = new VariableDto() {
                                            VariableType = VariableTypeDto.Constant,
                                            Constant = 100f
                                        },
                                    })
                                    ,DeviceService,AddressLabelService);
                        }
                        RatioConversion = _preRatioConversion;
                    break;
                case NumericalComputationType.Zoom:
                        if (_preZoom == null) {
                            _preZoom = _resolver.Resolve<ZoomInfo>()
                                .Load(
                                    new ZoomData(new ZoomDto() {
                                        GainValue = new VariableDto() {
                                            VariableType = VariableTypeDto.Constant,
                                            Constant = 1f
                                        },
                                        OffsetValue = new VariableDto() {
                                            VariableType = VariableTypeDto.Constant,
                                            Constant = 0f
                                        },
                                    })
                                    ,DeviceService,AddressLabelService);
                        }
                        Zoom = _preZoom;
                    break;
                case NumericalComputationType.LogicOperation:
                        if (_preLogicOperator == null) {
                            // Default logic type is AND with a constant 0 operand.
                            _preLogicOperator = _resolver.Resolve<LogicOperatorInfo>()
                                .Load(
                                    new LogicOperatorData(new LogicOperatorDto() { 
                                        LogicType = NumericalLogicTypeDto.AND,
                                        LogicValue = new VariableDto() {
                                            VariableType = VariableTypeDto.Constant,
                                            Constant = (ushort)0,
                                        }
                                    }),DeviceService,AddressLabelService);
                        }
                        LogicOperator = _preLogicOperator;
                    break;
                case NumericalComputationType.Displacement:
                        // Unlike the other modes, the default offset is not stored in _preOffset
                        // here; it is kept only once SetComputationNull parks it on the next
                        // switch.
                        Offset = _preOffset ?? _resolver.Resolve<OffsetInfo>()
                            .Load(
                                    new OffsetData(new OffsetDto() { })
                            );
                    break;
                case NumericalComputationType.SubMacro:
                        if (_preSubMicroConversion == null) {
                            _preSubMicroConversion = _resolver.Resolve<SubMicroConversionInfo>().Load(new SubMicroConversionData(new SubMicroConversionDto()
                            {
                                InputMacro = Guid.Empty,
                                OutputMacro = Guid.Empty,
                            }));
                        }
                        SubMicroConversion =_preSubMicroConversion;
                    break;
            }
        }

        /// <summary>
        /// Uses the old mode in _preComputationType to park and clear that mode's child, then
        /// records the new mode. Example, Zoom to RatioTransformation: InitComputation has set
        /// RatioConversion; here Zoom moves into _preZoom and becomes null, and _preComputationType
        /// becomes RatioTransformation. Switching back to Zoom later reuses _preZoom.
        /// </summary>
        public void SetComputationNull()
        {
            // Before Load the old mode is null, so nothing is cleared and only the current mode is
            // recorded.
            if (_preComputationType != null)
            {
                switch (_preComputationType)
                {
                    case NumericalComputationType.RatioTransformation:
                        _preRatioConversion = RatioConversion;
                        RatioConversion = null;
                        break;
                    case NumericalComputationType.Zoom:
                        _preZoom = Zoom;
                        Zoom = null;
                        break;
                    case NumericalComputationType.LogicOperation:
                        _preLogicOperator = LogicOperator;
                        LogicOperator = null;
                        break;
                    case NumericalComputationType.Displacement:
                        _preOffset = Offset;
                        Offset = null;
                        break;
                    case NumericalComputationType.SubMacro:
                        _preSubMicroConversion = SubMicroConversion;
                        SubMicroConversion = null;
                        break;
                }
            }
            // Recording the new mode makes the next rule run compare against it, and stops a
            // repeat run from clearing the child that is now active.
            _preComputationType = ComputationType;
        }
	}
}
