/*
 * Holds one data-transmission setup as a CSLA child business object. It stores the direction, the
 * two-way mode, the conflict handling, the register count (a constant or a variable address), a
 * bit or word data type with source and target addresses, and an optional transfer data type.
 * Objects come from CreateAsChild, which applies the Child_Create defaults, or from FetchAsChild,
 * which loads a DTO. Save writes the object back into a DTO. Validation rules registered in
 * AddBusinessRules depend on the current modes, and IsPropertyEffective tells them which address
 * slots apply. PropertyHasChanged and OnChildChanged re-raise property changes so that those rules
 * rerun when a mode or a child address changes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Csla;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Reference;
using FenviDor.Macro;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;
using FenviDor.Hmi;
using Csla.Core;   
using Csla.Rules;
using System.Reflection;

namespace FenviDor.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 控件属性值的提供者
    /// </summary>
    [Serializable]
    public class DataTransmissionSetInfo : XmlModelBase<DataTransmissionSetInfo>,IDataTransmissionSetModel
    {
        #region Business Methods

        /// <summary>
        /// 传送方向类型
        /// </summary>
        public static readonly PropertyInfo<DataTransmissionDirectionType> DirectionTypeProperty = RegisterProperty<DataTransmissionDirectionType>(c => c.DirectionType);

        /// <summary>
        /// 传送方向类型
        /// </summary>
        public DataTransmissionDirectionType DirectionType
        {
            get { return GetProperty(DirectionTypeProperty); }
            set { SetProperty(DirectionTypeProperty, value); }
        }

        /// <summary>
        /// 信号线为双向传送时的当前方向类型
        /// </summary>
        public static readonly PropertyInfo<DataTransmissionTwoWayType> TransmissionTwoWayTypeProperty = RegisterProperty<DataTransmissionTwoWayType>(c => c.TransmissionTwoWayType);

        /// <summary>
        /// 信号线为双向传送时的当前方向类型
        /// </summary>
        public DataTransmissionTwoWayType TransmissionTwoWayType
        {
            get { return GetProperty(TransmissionTwoWayTypeProperty); }
            set { SetProperty(TransmissionTwoWayTypeProperty, value); }
        }

        /// <summary>
        /// 数据冲突的判定方式
        /// </summary>
        public static readonly PropertyInfo<DataTransmissionDataConflictDecisionWayType> ConflictDecisionWayTypeProperty =
            RegisterProperty<DataTransmissionDataConflictDecisionWayType>(c => c.ConflictDecisionWayType);

        /// <summary>
        /// 数据冲突的判定方式
        /// </summary>
        public DataTransmissionDataConflictDecisionWayType ConflictDecisionWayType
        {
            get { return GetProperty(ConflictDecisionWayTypeProperty); }
            set { SetProperty(ConflictDecisionWayTypeProperty, value); }
        }

        /// <summary>
        /// 双向传送方向检测地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> DirectionControlAddressProperty =
            RegisterProperty<AddressInfo>(c => c.DirectionControlAddress, RelationshipTypes.Child);

		/// <summary>
		/// 双向传送方向检测地址
		/// </summary>
		public AddressInfo DirectionControlAddress
        {
            get { return GetProperty(DirectionControlAddressProperty); }
            // The setter is private, so only this class's create and fetch code swaps in a new
            // address child. Outside code edits the properties of the existing child, and
            // OnChildChanged turns those edits into a change on this property.
            private set { SetProperty(DirectionControlAddressProperty, value); }
        }
        
        /// <summary>
        /// 传送类型
        /// </summary>
        public static readonly PropertyInfo<DataTransmissionDataType> DataTypeProperty =
            RegisterProperty<DataTransmissionDataType>(c => c.DataType);

		/// <summary>
		/// 传送类型
		/// </summary>
		public DataTransmissionDataType DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        /// <summary>
        /// 寄存器的个数类型
        /// </summary>
        public static readonly PropertyInfo<DataTransmissionRegisterNumberType> RegisterNumberTypeProperty =
            RegisterProperty<DataTransmissionRegisterNumberType>(c => c.RegisterNumberType);

        /// <summary>
        /// 寄存器的个数类型
        /// </summary>
        public DataTransmissionRegisterNumberType RegisterNumberType
        {
            get { return GetProperty(RegisterNumberTypeProperty); }
            set { SetProperty(RegisterNumberTypeProperty, value); }
        }

        /// <summary>
        /// 寄存器的个数
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> NumberVariableAddressProperty =
            RegisterProperty<AddressInfo>(c => c.NumberVariableAddress, RelationshipTypes.Child);

        /// <summary>
        /// 寄存器的个数
        /// </summary>
        public AddressInfo NumberVariableAddress
        {
            get { return GetProperty(NumberVariableAddressProperty); }
            private set { SetProperty(NumberVariableAddressProperty, value); }
        }

        /// <summary>
        /// 寄存器的个数常量
        /// </summary>
        public static readonly PropertyInfo<int> NumberConstantProperty =
            RegisterProperty<int>(c => c.NumberConstant);

        /// <summary>
        /// 寄存器的个数常量
        /// </summary>
        public int NumberConstant
        {
            // Read by two rules. With DataType Word, a constant count, IsUseTransportDatatype set
            // and a TransferDataType other than Int, the count must be even. In constant mode it
            // must also not exceed 30000.
            get { return GetProperty(NumberConstantProperty); }
            set { SetProperty(NumberConstantProperty, value); }
        }

        /// <summary>
        /// 传送点位读地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> SourceBitAddressProperty =
            RegisterProperty<AddressInfo>(c => c.SourceBitAddress, RelationshipTypes.Child);

        /// <summary>
        /// 传送源地址
        /// </summary>
        public AddressInfo SourceBitAddress
        {
            get { return GetProperty(SourceBitAddressProperty); }
            private set { SetProperty(SourceBitAddressProperty, value); }
        }
        
        /// <summary>
        /// 传送单字读地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> SourceWordAddressProperty =
            RegisterProperty<AddressInfo>(c => c.SourceWordAddress, RelationshipTypes.Child);

		/// <summary>
		/// 传送源地址
		/// </summary>
		public AddressInfo SourceWordAddress
        {
            get { return GetProperty(SourceWordAddressProperty); }
            private set { SetProperty(SourceWordAddressProperty, value); }
        }

        /// <summary>
        /// 传送点位写地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TargetBitAddressProperty =
            RegisterProperty<AddressInfo>(c => c.TargetBitAddress, RelationshipTypes.Child);

		/// <summary>
		/// 传送目标地址
		/// </summary>
		public AddressInfo TargetBitAddress
        {
            get { return GetProperty(TargetBitAddressProperty); }
            private set { SetProperty(TargetBitAddressProperty, value); }
        }

        /// <summary>
        /// 传送单字写地址
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> TargetWordAddressProperty =
            RegisterProperty<AddressInfo>(c => c.TargetWordAddress, RelationshipTypes.Child);

		/// <summary>
		/// 传送目标地址
		/// </summary>
		public AddressInfo TargetWordAddress
        {
            get { return GetProperty(TargetWordAddressProperty); }
            private set { SetProperty(TargetWordAddressProperty, value); }
        }

        /// <summary>
        /// 是否选择传送数据类型
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseTransportDatatypeProperty =
            RegisterProperty<bool>(c => c.IsUseTransportDatatype);

        /// <summary>
        /// 是否修改传送数据类型
        /// </summary>
        public bool IsUseTransportDatatype
        {
            get { return GetProperty(IsUseTransportDatatypeProperty); }
            set { SetProperty(IsUseTransportDatatypeProperty, value); }
        }

        /// <summary>
        /// 传送/接受数据类型
        /// </summary>
        public static readonly PropertyInfo<TransferDataType> TransportDataTypeProperty =
            RegisterProperty<TransferDataType>(c => c.TransferDataType);

        /// <summary>
        /// 传送/接受数据类型
        /// </summary>
        public TransferDataType TransferDataType
        {
            get { return GetProperty(TransportDataTypeProperty); }
            set { SetProperty(TransportDataTypeProperty, value); }
        }
               
        #endregion

        #region IWritableDataTransmissionSetInfo
        /// <summary>
        /// 传送点位写地址
        /// </summary>
        IWritableAddress IDataTransmissionSetModel.SourceBitAddress
        {
            // The explicit interface members hand out the same AddressInfo children, typed as
            // IWritableAddress, to code that works through IDataTransmissionSetModel.
            get { return this.SourceBitAddress; }
        }
        
        /// <summary>
        /// 传送单字写地址
        /// </summary>
        IWritableAddress IDataTransmissionSetModel.SourceWordAddress
        {
            get { return this.SourceWordAddress; }
        }

        /// <summary>
        /// 传送点位写地址
        /// </summary>
        IWritableAddress IDataTransmissionSetModel.TargetBitAddress
        {
            get { return this.TargetBitAddress; }
        }

        /// <summary>
        /// 传送单字写地址
        /// </summary>
        IWritableAddress IDataTransmissionSetModel.TargetWordAddress
        {
            get { return this.TargetWordAddress; }
        }

        /// <summary>
        /// 寄存器的个数
        /// </summary>
        IWritableAddress IDataTransmissionSetModel.NumberVariableAddress
        {
            get { return this.NumberVariableAddress; }
        }
        #endregion
        #region Constructor

        /// <summary>
        /// The constructor is private, so instances can only be made through the DataPortal factory
        /// methods below.
        /// </summary>
        private DataTransmissionSetInfo() { }

        #endregion

        #region Factory Methods    

        /// <summary>
        /// Factory method. Creates a new <see cref="DataTransmissionSetInfo"/> object, initializes it
        /// and loads it with default values.
        /// </summary>
        /// <returns>A reference to the created <see cref="DataTransmissionSetInfo"/> object.</returns>
        public static DataTransmissionSetInfo CreateAsChild()
        {
            // DataPortal.CreateChild builds the instance and runs Child_Create, so every object
            // made here starts with the defaults set there.
            return DataPortal.CreateChild<DataTransmissionSetInfo>();
        }

        #endregion Factory Methods
        /// <summary>
        /// Called when a new object is created, to enable 
        /// initialization of new instances of the object as they 
        /// are created.
        /// </summary>
        protected override void Child_Create()
        {
            // The defaults are assigned with property checks bypassed, so rules and change
            // handling do not run on the object while it is only partly built.
            using (BypassPropertyChecks)
            {
                DirectionType = DataTransmissionDirectionType.OneWay;
                TransmissionTwoWayType = DataTransmissionTwoWayType.DataTransmissionDirectionControl;
                ConflictDecisionWayType = DataTransmissionDataConflictDecisionWayType.WriteWhenReQuireToWait;
                DirectionControlAddress = AddressInfo.CreateAsChild();
                // The direction-control address starts as a word address. NumberVariableAddress,
                // created next, keeps whatever type AddressInfo.CreateAsChild gives it.
                DirectionControlAddress.AddressType = AddressType.Word;
                DataType = DataTransmissionDataType.Word;
                RegisterNumberType = DataTransmissionRegisterNumberType.Constant;
                NumberVariableAddress = AddressInfo.CreateAsChild();
                // With these defaults (Word, Constant, IsUseTransportDatatype false) the count of
                // 1 passes both count rules. The odd-count rule only fires once the transfer-type
                // option is switched on with a type other than Int.
                NumberConstant = 1;
                // Source and target addresses are seeded from bit and word address DTOs. Each has
                // its data-type selector disabled and hidden, because the data type is governed
                // here by DataType.
                SourceBitAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetBitAddress());
                SourceBitAddress.DataTypeIsEnabled = false;
                SourceBitAddress.DataTypeIsVisible = false;
                TargetBitAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetBitAddress());
                TargetBitAddress.DataTypeIsEnabled = false;
                TargetBitAddress.DataTypeIsVisible = false;
                SourceWordAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
                SourceWordAddress.DataTypeIsEnabled = false;
                SourceWordAddress.DataTypeIsVisible = false;
                TargetWordAddress = AddressInfo.FetchAsChild(AddressInfoDto.GetWordAddress());
                TargetWordAddress.DataTypeIsEnabled = false;
                TargetWordAddress.DataTypeIsVisible = false;
                IsUseTransportDatatype = false;
                TransferDataType = TransferDataType.Int;
            }
            // The base create runs after every default is in place, so anything it does sees the
            // finished object.
            base.Child_Create();
        }

        /// <summary>
        /// 检验所有的校验规则
        /// </summary>
        public void CheckRules()
        {
            // Runs the rules of all properties. RegisterCountConstantPropertyRule is excluded by
            // its CanRunInCheckRules flag. That rule only runs when NumberConstant itself is
            // reported as changed, which PropertyHasChanged arranges.
            BusinessRules.CheckRules();
        }

        #region 业务规则

        /// <summary>
        /// Flags an odd register-count constant when word data is sent with a transfer type other
        /// than Int. It is attached to NumberConstant.
        /// </summary>
        class RegisterCountConstantPropertyRule : PropertyRule
        {
            public RegisterCountConstantPropertyRule()
                : base(NumberConstantProperty)
            {
                // Both flags stop the rule from running as a side effect of other properties'
                // rules or of a full CheckRules. Its only trigger is a direct change notification
                // for NumberConstant.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                // The four properties that feed the check are listed as affected. When the rule
                // runs, CSLA also reruns their rules and notifies them, so their displayed state
                // follows the result.
                AffectedProperties.Add(RegisterNumberTypeProperty);
                AffectedProperties.Add(DataTypeProperty);
                AffectedProperties.Add(IsUseTransportDatatypeProperty);
                AffectedProperties.Add(TransportDataTypeProperty);
            }

            protected override void Execute(RuleContext context)
            {
                // Example: DataType Word, RegisterNumberType Constant, IsUseTransportDatatype
                // true, TransferDataType not Int and NumberConstant 3 gives 3 % 2 = 1, so the
                // error is added. A value of 4 passes. So does a value of 3 when any of the other
                // four conditions is false. A negative odd value such as -3 gives -1 and is also
                // rejected.
                DataTransmissionSetInfo target = (DataTransmissionSetInfo)context.Target;

                //如果取值方式为常量，需要验证取值方式为双字的常量个数有效；如果选择修改传送数据类型且传送类型为双字需要验证取值方式为双字的常量个数有效
                if (target.DataType == DataTransmissionDataType.Word
                    && target.RegisterNumberType == DataTransmissionRegisterNumberType.Constant
                    && target.IsUseTransportDatatype
                    && target.TransferDataType != TransferDataType.Int
                    && target.NumberConstant % 2 != 0)
                {
                    context.AddErrorResult(StringParser.Parse("${res:DataTransmission_Error}"));
                }                
            }
        }

		#endregion
		
		#region AddBusinessRules

		/// <summary>
		/// Registers all validation for the object. Dependency rules make a change to a mode
		/// property rerun the rules of the address or count properties it governs.
		/// </summary>
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();

			BusinessRules.AddRule(new RegisterCountConstantPropertyRule());

			// A change in direction reruns the rules of the two-way type and of the
			// direction-control address, so the address check added next turns on or off with
			// TwoWay.
			BusinessRules.AddRule(new Dependency(DirectionTypeProperty,
				TransmissionTwoWayTypeProperty, DirectionControlAddressProperty));
			BusinessRules.AddRule(new Dependency(TransmissionTwoWayTypeProperty,
				DirectionControlAddressProperty));
			AddDirectionControlAddressRule();

			// Switching between constant and variable count reruns the NumberVariableAddress rule,
			// which only checks the address in Variable mode.
			BusinessRules.AddRule(new Dependency(RegisterNumberTypeProperty,
				NumberVariableAddressProperty));
			AddNumberVariablesValueRule();
			AddNumberConstValueRule();

			// A change of DataType reruns the rules of all four transfer addresses. Which of them
			// count as effective depends on DataType, and CheckTransferAddressValidRule skips
			// those that do not.
			BusinessRules.AddRule(new Dependency(DataTypeProperty,
				SourceBitAddressProperty, SourceWordAddressProperty, TargetBitAddressProperty, TargetWordAddressProperty));

			#region 按照EZL文档需求
			// Each of the four address slots gets its own type-match rule, with DataTypeProperty
			// passed as the second input.
			BusinessRules.AddRule(new CheckTransferAddressValidRule(SourceBitAddressProperty, DataTypeProperty));
			BusinessRules.AddRule(new CheckTransferAddressValidRule(SourceWordAddressProperty, DataTypeProperty));
			BusinessRules.AddRule(new CheckTransferAddressValidRule(TargetBitAddressProperty, DataTypeProperty));
			BusinessRules.AddRule(new CheckTransferAddressValidRule(TargetWordAddressProperty, DataTypeProperty));
			#endregion
		}

		/// <summary>
		/// Adds a rule on DirectionControlAddress that checks it only when the direction is TwoWay
		/// and the two-way mode is DataTransmissionDirectionControl. An invalid address gets one
		/// message. A valid address with an empty abbreviation gets another.
		/// </summary>
		public void AddDirectionControlAddressRule()
		{
			var rule = new Lambda(DirectionControlAddressProperty, a =>
			{
				var target = (DataTransmissionSetInfo)a.Target;
				if ((target.DirectionType == DataTransmissionDirectionType.TwoWay) && (target.TransmissionTwoWayType == DataTransmissionTwoWayType.DataTransmissionDirectionControl))
				{
					// IsValid is tested first, so an address that is both invalid and empty
					// reports only the invalid-address message.
					if (!target.DirectionControlAddress.IsValid)
					{
						a.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionItem.AddressError}"));
					}
					else if (string.IsNullOrEmpty(target.DirectionControlAddress.Abbreviation))
					{
						a.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionItem.AddressNull}"));
					}
				}
			});
			BusinessRules.AddRule(rule);
		}

		/// <summary>
		/// Adds the same two-step check (invalid first, then empty abbreviation) for
		/// NumberVariableAddress, active only when the register count comes from a variable.
		/// </summary>
		public void AddNumberVariablesValueRule()
		{
			var rule = new Lambda(NumberVariableAddressProperty, a =>
			{
				var target = (DataTransmissionSetInfo)(a.Target);
				if (target.RegisterNumberType == DataTransmissionRegisterNumberType.Variable)
				{
					if (!target.NumberVariableAddress.IsValid)
					{
						a.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionItem.AddressError}"));
					}
					else if (string.IsNullOrEmpty(target.NumberVariableAddress.Abbreviation))
					{
						a.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.DataTransmissionItem.AddressNull}"));
					}
				}
			});
			BusinessRules.AddRule(rule);
		}

		/// <summary>
		/// Adds an upper limit on the constant count, active only in Constant mode. 30000 passes
		/// and 30001 fails. This rule sets no lower limit.
		/// </summary>
		private void AddNumberConstValueRule()
		{
			var rule = new Lambda(NumberConstantProperty, a =>
			{
				var target = (DataTransmissionSetInfo)(a.Target);
				if (target.RegisterNumberType == DataTransmissionRegisterNumberType.Constant)
				{
					if (target.NumberConstant > 30000)
					{
						a.AddErrorResult(StringParser.Parse("${res:DataTransmissionOutOfRange}"));
					}
				}
			});
			BusinessRules.AddRule(rule);
		}

		#region 业务规则

		/// <summary>
		/// 检查传送地址是否有效规则
		/// </summary>
		class CheckTransferAddressValidRule : CommonBusinessRule
		{
			/// <summary>
			/// The second input property holds DataTypeProperty in every registration above. Its
			/// value is read from the rule context, not from the target object.
			/// </summary>
			private readonly IPropertyInfo _effectiveProperty;

			public CheckTransferAddressValidRule([NotNull] IPropertyInfo primaryProperty, [NotNull] IPropertyInfo effectiveProperty)
				: base(primaryProperty)
			{
				if (primaryProperty == null)
				{
					throw new ArgumentNullException("primaryProperty");
				}

				// The list is created if the base left it empty. Both properties must be inputs so
				// that their values appear in context.InputPropertyValues during Execute.
				if (InputProperties == null)
				{
					InputProperties = new List<IPropertyInfo>();
				}

				_effectiveProperty = effectiveProperty;
				InputProperties.Add(primaryProperty);
				InputProperties.Add(_effectiveProperty);
			}

			protected override void Execute(RuleContext context)
			{
				// Both values come from the input snapshot CSLA passes in, keyed by the property
				// infos added in the constructor.
				var mWeValidateAddress = (AddressInfo)context.InputPropertyValues[PrimaryProperty];
				var dataType = (DataTransmissionDataType)context.InputPropertyValues[_effectiveProperty];

				// An address without an abbreviation, or in a slot the current DataType does not
				// use, passes with no further check. Only a used address with one is checked for a
				// bit or word type that does not match the current DataType.
				if (string.IsNullOrEmpty(mWeValidateAddress.Abbreviation) || !((DataTransmissionSetInfo)context.Target).IsPropertyEffective(PrimaryProperty))
				{
					return;
				}

				// Both mismatch cases add the same message.
				string errorMessage = StringParser.Parse("${res:FenviDor.HMI.PLCControlProperty.AddressWarning}");

				// Example: with DataType Bit, SourceBitAddress is effective. If the user picks a
				// word address for it, the error is added here. Under Word, the bit slots are
				// skipped earlier and never reach this point.
				if (dataType == DataTransmissionDataType.Bit && mWeValidateAddress.AddressType == AddressType.Word)
				{
					context.AddErrorResult(errorMessage);
				}
				else if (dataType == DataTransmissionDataType.Word && mWeValidateAddress.AddressType == AddressType.Bit)
				{
					context.AddErrorResult(errorMessage);
				}
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Turns edits inside the six address children into change notifications on this object's
		/// matching property. Without this, changing a child's abbreviation or type would not rerun
		/// the address rules or the reference update.
		/// </summary>
		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			// Events that carry no property-change arguments, such as list or collection changes,
			// are not examined and are just passed to the base.
			if (e.ChildObject != null && e.PropertyChangedArgs!=null)
			{
				// Each child is matched by instance identity, and only identity-related fields
				// (Abbreviation, Id, AddressLabelId, AddressType) count. An empty property name is
				// also accepted, since it means all properties changed.
				if (ReferenceEquals(e.ChildObject, this.SourceBitAddress))
				{
					if (e.PropertyChangedArgs.PropertyName == "Abbreviation" ||
					    e.PropertyChangedArgs.PropertyName == "Id" ||
					    e.PropertyChangedArgs.PropertyName == "AddressLabelId" ||
					    e.PropertyChangedArgs.PropertyName == "AddressType" ||
					    e.PropertyChangedArgs.PropertyName == string.Empty)
					{
						PropertyHasChanged(SourceBitAddressProperty);
					}
				}
				if (ReferenceEquals(e.ChildObject, this.SourceWordAddress))
				{
					if (e.PropertyChangedArgs.PropertyName == "Abbreviation" ||
					    e.PropertyChangedArgs.PropertyName == "Id" ||
					    e.PropertyChangedArgs.PropertyName == "AddressLabelId" ||
					    e.PropertyChangedArgs.PropertyName == "AddressType" ||
					    e.PropertyChangedArgs.PropertyName == string.Empty)
					{
						PropertyHasChanged(SourceWordAddressProperty);
					}
				}
				if (ReferenceEquals(e.ChildObject, this.TargetBitAddress))
				{
					if (e.PropertyChangedArgs.PropertyName == "Abbreviation" ||
					    e.PropertyChangedArgs.PropertyName == "Id" ||
					    e.PropertyChangedArgs.PropertyName == "AddressLabelId" ||
					    e.PropertyChangedArgs.PropertyName == "AddressType" ||
					    e.PropertyChangedArgs.PropertyName == string.Empty)
					{
						PropertyHasChanged(TargetBitAddressProperty);
					}
				}
				if (ReferenceEquals(e.ChildObject, this.TargetWordAddress))
				{
					if (e.PropertyChangedArgs.PropertyName == "Abbreviation" ||
					    e.PropertyChangedArgs.PropertyName == "Id" ||
					    e.PropertyChangedArgs.PropertyName == "AddressLabelId" ||
					    e.PropertyChangedArgs.PropertyName == "AddressType" ||
					    e.PropertyChangedArgs.PropertyName == string.Empty)
					{
						PropertyHasChanged(TargetWordAddressProperty);
					}
				}
				if (ReferenceEquals(e.ChildObject, this.DirectionControlAddress))
				{
					if (e.PropertyChangedArgs.PropertyName == "Abbreviation" ||
					    e.PropertyChangedArgs.PropertyName == "Id" ||
					    e.PropertyChangedArgs.PropertyName == "AddressLabelId" ||
					    e.PropertyChangedArgs.PropertyName == "AddressType" ||
					    e.PropertyChangedArgs.PropertyName == string.Empty)
					{
						PropertyHasChanged(DirectionControlAddressProperty);
					}
				}
				if (ReferenceEquals(e.ChildObject, this.NumberVariableAddress))
				{
					if (e.PropertyChangedArgs.PropertyName == "Abbreviation" ||
					    e.PropertyChangedArgs.PropertyName == "Id" ||
					    e.PropertyChangedArgs.PropertyName == "AddressLabelId" ||
					    e.PropertyChangedArgs.PropertyName == "AddressType" ||
					    e.PropertyChangedArgs.PropertyName == string.Empty)
					{
						PropertyHasChanged(NumberVariableAddressProperty);
					}
				}
			}
			// The base handler runs for every event, whether or not it matched an address.
			base.OnChildChanged(e);
		}

		#region 地址引用

		/// <summary>
		/// Registers the address properties that take part in address reference tracking.
		/// NumberVariableAddress is registered together with RegisterNumberTypeProperty as a
		/// related property. The four transfer addresses are registered on their own.
		/// </summary>
		protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
		{
			base.InitializeReferenceRelations(referenceRelations);
			referenceRelations.Add(new ReferenceRelationInfo(NumberVariableAddressProperty,
				new[] { RegisterNumberTypeProperty }, ReferenceTypes.Address));

			referenceRelations.Add(new ReferenceRelationInfo(SourceBitAddressProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(SourceWordAddressProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(TargetBitAddressProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(TargetWordAddressProperty, ReferenceTypes.Address));
		}

		#endregion

		#region IsNotifyPropertyChanged

		/// <summary>
		/// Tells rules and reference handling which address slots apply to the current settings.
		/// For example, DataType Word makes SourceWordAddress and TargetWordAddress effective and
		/// the two bit slots not. NumberVariableAddress applies only in Variable mode. Any other
		/// property is left to the base.
		/// </summary>
		public override bool IsPropertyEffective(IPropertyInfo property)
		{
			if (property == NumberVariableAddressProperty)
			{
				return RegisterNumberType == DataTransmissionRegisterNumberType.Variable;
			}

			if (property == SourceBitAddressProperty)
			{
				return DataType == DataTransmissionDataType.Bit;
			}

			if (property == SourceWordAddressProperty)
			{
				return DataType == DataTransmissionDataType.Word;
			}

			if (property == TargetBitAddressProperty)
			{
				return DataType == DataTransmissionDataType.Bit;
			}

			if (property == TargetWordAddressProperty)
			{
				return DataType == DataTransmissionDataType.Word;
			}
			return base.IsPropertyEffective(property);
		}

		#endregion

		/// <summary>
		/// The base runs first, so this property's own rules and notifications finish before the
		/// extra work below.
		/// </summary>
		protected override void PropertyHasChanged(IPropertyInfo property)
		{
			base.PropertyHasChanged(property);
			// After a DataType change the references of all four transfer addresses are refreshed,
			// because which of them are effective has just flipped.
			if (property == DataTypeProperty)
			{
				UpdateReference(SourceBitAddressProperty);
				UpdateReference(SourceWordAddressProperty);
				UpdateReference(TargetBitAddressProperty);
				UpdateReference(TargetWordAddressProperty);
			}

			// The recursive call ends: NumberConstantProperty is not in this condition, so it
			// reaches only the IsValid notification below.
			if (property == DataTypeProperty ||
				property == TransportDataTypeProperty ||
				property == IsUseTransportDatatypeProperty ||
				property == RegisterNumberTypeProperty)
			{
				// A change to the data type, the transfer data type, the option flag, or the count mode can make
				// an odd constant count become valid or invalid. Re-raising NumberConstant reruns
				// RegisterCountConstantPropertyRule, which is not run by CheckRules.
				PropertyHasChanged(NumberConstantProperty);
			}

			// IsValid is raised after the count rules run, so anything bound to it re-reads the
			// result of the odd-count and range checks.
			if (property == NumberConstantProperty)
			{
				OnPropertyChanged("IsValid");
			}
		}

		#region Data Access

		/// <summary>
		/// DataPortal.FetchChild routes the DTO into Child_Fetch.
		/// </summary>
		public static DataTransmissionSetInfo FetchAsChild(DataTransmissionSetInfoDto dataTransmissionSetInfoDto)
		{
			return DataPortal.FetchChild<DataTransmissionSetInfo>(dataTransmissionSetInfoDto);
		}

		/// <summary>
		/// Loads the object from a DTO. A null DTO throws.
		/// </summary>
		[Obfuscation]
		[UsedImplicitly]
		private void Child_Fetch(DataTransmissionSetInfoDto dataTransmissionSetInfoDto)
		{
			if (dataTransmissionSetInfoDto == null)
			{
				throw new ArgumentNullException("dataTransmissionSetInfoDto");
			}
			// A DTO with a version below 1 has its transfer-type fields set to Int and off before
			// loading, and this change is made in the caller's DTO itself. Save stamps version 1,
			// so data saved again skips this step.
			if (dataTransmissionSetInfoDto.Version < 1)
			{
				dataTransmissionSetInfoDto.TransportDataType = SwitchPart.TransferDataTypeDto.Int;
				dataTransmissionSetInfoDto.IsUseTransportDatatype = false;
			}

			// Values are loaded with checks bypassed, so rules and PropertyHasChanged side effects
			// do not fire on each assignment.
			using (BypassPropertyChecks)
			{
				DirectionType = dataTransmissionSetInfoDto.DirectionType.FromDto();
				TransmissionTwoWayType = dataTransmissionSetInfoDto.TransmissionTwoWayType.FromDto();
				ConflictDecisionWayType = dataTransmissionSetInfoDto.ConflictDecisionWayType.FromDto();
				// An address that is null in the DTO is skipped, not created empty, and Save
				// likewise skips any address property that is null.
				if (dataTransmissionSetInfoDto.DirectionControlAddress != null)
				{
					DirectionControlAddress = AddressInfo.FetchAsChild(dataTransmissionSetInfoDto.DirectionControlAddress);
				}
				DataType = dataTransmissionSetInfoDto.DataType.FromDto();
				RegisterNumberType = dataTransmissionSetInfoDto.RegisterNumberType.FromDto();
				if (dataTransmissionSetInfoDto.NumberVariableAddress != null)
				{
					NumberVariableAddress = AddressInfo.FetchAsChild(dataTransmissionSetInfoDto.NumberVariableAddress);
				}
				NumberConstant = dataTransmissionSetInfoDto.NumberConstant;
				if (dataTransmissionSetInfoDto.SourceBitAddress != null)
				{
					SourceBitAddress = AddressInfo.FetchAsChild(dataTransmissionSetInfoDto.SourceBitAddress);
				}
				if (dataTransmissionSetInfoDto.SourceWordAddress != null)
				{
					SourceWordAddress = AddressInfo.FetchAsChild(dataTransmissionSetInfoDto.SourceWordAddress);
				}
				if (dataTransmissionSetInfoDto.TargetBitAddress != null)
				{
					TargetBitAddress = AddressInfo.FetchAsChild(dataTransmissionSetInfoDto.TargetBitAddress);
				}
				if (dataTransmissionSetInfoDto.TargetWordAddress != null)
				{
					TargetWordAddress = AddressInfo.FetchAsChild(dataTransmissionSetInfoDto.TargetWordAddress);
				}
				this.TransferDataType = dataTransmissionSetInfoDto.TransportDataType.FromDto();
				this.IsUseTransportDatatype = dataTransmissionSetInfoDto.IsUseTransportDatatype;
			}
			// OnFetched runs after the bypass block has closed, so it sees the fully loaded object
			// with property checks active again.
			OnFetched();
		}

		/// <summary>
		/// Copies the current state into the given DTO in place. A null DTO throws.
		/// </summary>
		public void Save(DataTransmissionSetInfoDto dataTransmissionSetInfoDto)
		{
			if (dataTransmissionSetInfoDto == null)
			{
				throw new ArgumentNullException("dataTransmissionSetInfoDto");
			}
			dataTransmissionSetInfoDto.DirectionType = DirectionType.ToDto();
			dataTransmissionSetInfoDto.TransmissionTwoWayType = TransmissionTwoWayType.ToDto();
			dataTransmissionSetInfoDto.ConflictDecisionWayType = ConflictDecisionWayType.ToDto();
			// Existing nested address DTOs are reused and written over. A new AddressInfoDto is
			// made only when the DTO has none for that slot.
			if (DirectionControlAddress != null)
			{
				if (dataTransmissionSetInfoDto.DirectionControlAddress == null)
				{
					dataTransmissionSetInfoDto.DirectionControlAddress = new AddressInfoDto();
				}
				DirectionControlAddress.Save(dataTransmissionSetInfoDto.DirectionControlAddress);
			}
			dataTransmissionSetInfoDto.DataType = DataType.ToDto();
			dataTransmissionSetInfoDto.RegisterNumberType = RegisterNumberType.ToDto();
			if (NumberVariableAddress != null)
			{
				if (dataTransmissionSetInfoDto.NumberVariableAddress == null)
				{
					dataTransmissionSetInfoDto.NumberVariableAddress = new AddressInfoDto();
				}
				NumberVariableAddress.Save(dataTransmissionSetInfoDto.NumberVariableAddress);
			}
			dataTransmissionSetInfoDto.NumberConstant = NumberConstant;
			if (SourceBitAddress != null)
			{
				if (dataTransmissionSetInfoDto.SourceBitAddress == null)
				{
					dataTransmissionSetInfoDto.SourceBitAddress = new AddressInfoDto();
				}
				SourceBitAddress.Save(dataTransmissionSetInfoDto.SourceBitAddress);
			}
			if (SourceWordAddress != null)
			{
				if (dataTransmissionSetInfoDto.SourceWordAddress == null)
				{
					dataTransmissionSetInfoDto.SourceWordAddress = new AddressInfoDto();
				}
				SourceWordAddress.Save(dataTransmissionSetInfoDto.SourceWordAddress);
			}
			if (TargetBitAddress != null)
			{
				if (dataTransmissionSetInfoDto.TargetBitAddress == null)
				{
					dataTransmissionSetInfoDto.TargetBitAddress = new AddressInfoDto();
				}
				TargetBitAddress.Save(dataTransmissionSetInfoDto.TargetBitAddress);
			}
			if (TargetWordAddress != null)
			{
				if (dataTransmissionSetInfoDto.TargetWordAddress == null)
				{
					dataTransmissionSetInfoDto.TargetWordAddress = new AddressInfoDto();
				}
				TargetWordAddress.Save(dataTransmissionSetInfoDto.TargetWordAddress);
			}
			dataTransmissionSetInfoDto.IsUseTransportDatatype = this.IsUseTransportDatatype;
			dataTransmissionSetInfoDto.TransportDataType = TransferDataType.ToDto();
			// Version 1 marks the DTO as carrying the transfer-type fields, so a later Child_Fetch
			// keeps them instead of resetting them.
			dataTransmissionSetInfoDto.Version = 1;
		}

		#endregion
	}
}
