/*
 * Holds one data-transfer action of a switch part as a CSLA child business object: a word or bit
 * transfer from a source address to an aim address, with a register count that is either a
 * constant or read from a word address. All five addresses are AddressInfo child objects;
 * Child_Create builds them, Child_Fetch loads them from a SwitchDataTransferInfoDto and Save
 * writes them back. SetContent turns the selected addresses and count into the Content and
 * ShortContent display strings, and runs from setters, from PropertyHasChanged and after creation,
 * fetch and deserialization. Business rules check the constant count's range and parity and
 * require an abbreviation on the count word in Variable mode. PropertyHasChanged relays changes of
 * the parity rule's inputs to the constant's own property so that rule runs again, and Init must
 * run once the count word exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Reference;
using FenviDor.HMIWizard;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace FenviDor.Components.Parts.SwitchPart
{
	/// <summary>
	/// 开关动画数据传送信息--- 子类对象
	/// </summary>
	[Serializable]
	public class SwitchDataTransferInfo : SwitchActionListItemBase<SwitchDataTransferInfo>, ISwitchDataTransferModel
	{
		#region 属性

		public static readonly PropertyInfo<SwitchActionType> ActionProperty = RegisterProperty<SwitchActionType>(c => c.Action);
		/// <summary>
		/// 动画动作类型
		/// </summary>
		public override SwitchActionType Action
		{
			get { return GetProperty(ActionProperty); }
			set { SetProperty(ActionProperty, value); }
		}
		/// <summary>
		/// 开关操作的功能类型
		/// </summary>
		public override SwitchFunctionType Function 
		{
			// The getter returns DataTransfer for every instance; the setter stores nothing.
			get { return SwitchFunctionType.DataTransfer; }
			set{}
		}
         
		/// <summary>
		/// 开关动作的内容
		/// </summary>
		public static readonly PropertyInfo<string> ContentProperty = RegisterProperty<string>(c => c.Content);
		/// <summary>
		/// Display text built by SetContent from the chosen addresses and count; a loaded value is
		/// replaced as soon as SetContent runs with the count, source-word and aim-word addresses
		/// present.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "<挂起>")]
		public override string Content
		{
			get { return GetProperty(ContentProperty); }
			set { SetProperty(ContentProperty, value); }
		}

		//--------1.数据传送--------//
		/// <summary>
		/// 数据传送的数据类型----字或位
		/// </summary>
		public static readonly PropertyInfo<SwitchDataTransferDataType> SwitchDataTransferDataTypeProperty = RegisterProperty<SwitchDataTransferDataType>(c => c.SwitchDataTransferDataType);
		/// <summary>
		/// 数据传送的数据类型----字或位
		/// </summary>
		public SwitchDataTransferDataType SwitchDataTransferDataType
		{
			get { return GetProperty(SwitchDataTransferDataTypeProperty); }
			set
			{
				SetProperty(SwitchDataTransferDataTypeProperty, value);
				// SetContent reads the stored value, so it must follow SetProperty; while the
				// addresses are still null, as early in Child_Create or Child_Fetch, it does
				// nothing.
				SetContent();
			}
		}

		/// <summary>
		/// 传送寄存器个数的类型 -----常数or变量
		/// </summary>
		public static readonly PropertyInfo<SwitchDataTransferRegisterCountType> SwitchDataTransferRegisterCountTypeProperty = RegisterProperty<SwitchDataTransferRegisterCountType>(c => c.SwitchDataTransferRegisterCountType);
		/// <summary>
		/// 传送寄存器个数的类型 -----常数or变量
		/// </summary>
		public SwitchDataTransferRegisterCountType SwitchDataTransferRegisterCountType
		{
			get { return GetProperty(SwitchDataTransferRegisterCountTypeProperty); }
			set
			{
				SetProperty(SwitchDataTransferRegisterCountTypeProperty, value);
				SetContent();
			}
		}

		/// <summary>
		/// 传送寄存器个数的变量字寄存器
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> RegisterCountVariableWordProperty = RegisterProperty<AddressInfo>(c => c.RegisterCountVariableWord, RelationshipTypes.Child);
		/// <summary>
		/// 传送寄存器个数的变量字寄存器
		/// </summary>
		public AddressInfo RegisterCountVariableWord
		{
			get { return GetProperty(RegisterCountVariableWordProperty); }
			private set 
			{ 
				SetProperty(RegisterCountVariableWordProperty, value);
				// Replacing the count word rebuilds Content; edits inside the same word reach
				// SetContent through OnChildChanged and PropertyHasChanged instead.
				SetContent();
			}
		}

		/// <summary>
		/// 传送寄存器个数的变量字寄存器简称改变时重新验证规则
		/// </summary>
		private void RegisterCountVariableWord_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only abbreviation changes matter, because the count-word rule tests the abbreviation
			// for emptiness; other changes of the child are ignored here.
			if (e.PropertyName == AddressInfo.AbbreviationProperty.Name)
			{
				CheckRulesAndNotifyChanged(RegisterCountVariableWordProperty);
			}
		}

        /// <summary>
        /// Mirror of the count-word rule's outcome, written by that rule each time it runs; the
        /// constructor sets it true.
        /// </summary>
        private bool _isRegisterCountVariableWordValid;
        /// <summary>
        /// 传送寄存器个数的变量字寄存器规则是否通过
        /// </summary>
        public bool IsRegisterCountVariableWordValid
        {
            get { return _isRegisterCountVariableWordValid; }
            set
            {
                _isRegisterCountVariableWordValid = value;
                // The name passed must match the property name for bound views to pick up the
                // change.
                OnPropertyChanged("IsRegisterCountVariableWordValid");
            }
        }

		/// <summary>
		/// 传送寄存器个数的数值寄存器
		/// </summary>
		public static readonly PropertyInfo<double> RegisterCountConstantProperty = RegisterProperty<double>(c => c.RegisterCountConstant);
		/// <summary>
		/// 传送寄存器个数的数值寄存器
		/// </summary>
		public double RegisterCountConstant
		{
			get { return GetProperty(RegisterCountConstantProperty); }
			set 
			{
				SetProperty(RegisterCountConstantProperty, value);
				SetContent();
			}
		}

		/// <summary>
		/// 源地址字
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> SourceAddressWordProperty = RegisterProperty<AddressInfo>(c => c.SourceAddressWord, RelationshipTypes.Child);
		/// <summary>
		/// 源地址字
		/// </summary>
		public AddressInfo SourceAddressWord
		{
			get { return GetProperty(SourceAddressWordProperty); }
			private set { SetProperty(SourceAddressWordProperty, value); }
		}
		
		/// <summary>
		/// Explicit interface members hand the same AddressInfo children to
		/// ISwitchDataTransferModel callers as IWritableAddress.
		/// </summary>
		IWritableAddress ISwitchDataTransferModel.RegisterCountVariableWord
		{
			get { return RegisterCountVariableWord; }
		}

		IWritableAddress ISwitchDataTransferModel.SourceAddressWord
		{
			get { return SourceAddressWord; }
		}

		IWritableAddress ISwitchDataTransferModel.SourceAddressBit
		{
			get { return SourceAddressBit; }
		}

		IWritableAddress ISwitchDataTransferModel.AimAddressWord
		{
			get { return AimAddressWord; }
		}

		IWritableAddress ISwitchDataTransferModel.AimAddressBit
		{
			get { return AimAddressBit; }
		}

		/// <summary>
		/// 添加业务规则
		/// </summary>
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
			// Parity rule for the constant; it is set not to run in a full rules check or as an
			// affected property, so it is reached only when RegisterCountConstantProperty itself
			// is checked.
			BusinessRules.AddRule(new RegisterCountConstantPropertyRule());
			// Checking the count type also checks the count word's rules, so switching between
			// Const and Variable updates the required-abbreviation error.
			BusinessRules.AddRule(new Dependency(SwitchDataTransferRegisterCountTypeProperty, RegisterCountVariableWordProperty));
			// Fails only when the count type is Variable, the count word exists and its
			// Abbreviation is exactly the empty string; a null word or Const mode passes. It also
			// writes IsRegisterCountVariableWordValid on every run, so the flag follows the last
			// result.
			Lambda registerCountVariableWordRule = new Lambda(RegisterCountVariableWordProperty, t =>
			{
                var target = (SwitchDataTransferInfo)t.Target;
                if (target.SwitchDataTransferRegisterCountType == SwitchDataTransferRegisterCountType.Variable && target.RegisterCountVariableWord != null && target.RegisterCountVariableWord.Abbreviation == string.Empty)
                {
					t.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfo_AddressReferenceIsRequired}"));
                    target.IsRegisterCountVariableWordValid = false;
                }
				else
				{
				    target.IsRegisterCountVariableWordValid = true;
				}
				
			});
			BusinessRules.AddRule(registerCountVariableWordRule);

			AddRegisterConstValueRule();
		}

		/// <summary>
		/// 传送寄存器个数数值的规则
		/// </summary>
		private void AddRegisterConstValueRule()
		{
			// Range check for the constant: only in Const mode and only above 30000.0, so 30000
			// passes and 30000.5 fails; Variable mode skips it whatever constant is stored.
			Lambda registerCountConstValueRule = new Lambda(RegisterCountConstantProperty, t =>
			{
				var target = (SwitchDataTransferInfo)t.Target;
				if (target.SwitchDataTransferRegisterCountType == SwitchDataTransferRegisterCountType.Const &&
				    target.RegisterCountConstant > 30000.0)
				{
					t.AddErrorResult(StringParser.Parse("${res:DataTransmissionOutOfRange}"));					
				}
			});
			BusinessRules.AddRule(registerCountConstValueRule);
		}

		/// <summary>
		/// 传送寄存器个数常数的奇偶规则
		/// </summary>
		private class RegisterCountConstantPropertyRule : PropertyRule
		{
			/// <summary>
			/// Lists the four properties the parity test reads as affected; with both flags false,
			/// the rule runs only when RegisterCountConstantProperty is checked, which
			/// PropertyHasChanged does whenever any of those four change.
			/// </summary>
			public RegisterCountConstantPropertyRule() :base(RegisterCountConstantProperty)
			{
				CanRunAsAffectedProperty = false;
				CanRunInCheckRules = false;
				AffectedProperties.Add(SwitchDataTransferDataTypeProperty);
				AffectedProperties.Add(SwitchDataTransferRegisterCountTypeProperty);
				AffectedProperties.Add(IsUseTransportDatatypeProperty);
				AffectedProperties.Add(TransportDataTypeProperty);
			}

			protected override void Execute(RuleContext context)
			{
				// All four conditions must hold before parity is tested: Word type, Const count,
				// IsUseTransportDatatype on and TransportDataType not Int; with transport type
				// off, an odd constant such as 3 passes.
				var target = (SwitchDataTransferInfo)context.Target;
				// An odd count is an error only for word transfers with a constant count and a
				// transport data type other than Int (one word each). For example 3 fails and 4 passes. The
				// cast truncates first, so 3.7 is tested as 3 and fails.
				if (target.SwitchDataTransferDataType == SwitchDataTransferDataType.Word &&
				    target.SwitchDataTransferRegisterCountType == SwitchDataTransferRegisterCountType.Const &&
					target.IsUseTransportDatatype && target.TransportDataType != TransferDataType.Int && (int)target.RegisterCountConstant % 2 != 0)
				{
					context.AddErrorResult(StringParser.Parse("${res:DataTransmission_Error}"));					
				}
			}
		}

		/// <summary>
		/// 源地址位操作数----可写
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> SourceAddressBitProperty = RegisterProperty<AddressInfo>(c => c.SourceAddressBit, RelationshipTypes.Child);
		/// <summary>
		/// 源地址位操作数----可写
		/// </summary>
		public AddressInfo SourceAddressBit
		{
			get { return GetProperty(SourceAddressBitProperty); }
			private set { SetProperty(SourceAddressBitProperty, value); }
		}

		/// <summary>
		/// 目标地址字操作数----可写
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> AimAddressWordProperty = RegisterProperty<AddressInfo>(c => c.AimAddressWord, RelationshipTypes.Child);
		/// <summary>
		/// 目标地址字操作数----可写
		/// </summary>
		public AddressInfo AimAddressWord
		{
			get { return GetProperty(AimAddressWordProperty); }
			private set { SetProperty(AimAddressWordProperty, value); }
		}

		/// <summary>
		/// 目标地址位操作数----可写
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> AimAddressBitProperty = RegisterProperty<AddressInfo>(c => c.AimAddressBit, RelationshipTypes.Child);
		/// <summary>
		/// 目标地址位操作数----可写
		/// </summary>
		public AddressInfo AimAddressBit
		{
			get { return GetProperty(AimAddressBitProperty); }
			private set { SetProperty(AimAddressBitProperty, value); }
		}

		/// <summary>
		/// 动作的简略内容
		/// </summary>
		public static readonly PropertyInfo<string> ShortContentProperty = RegisterProperty<string>(c => c.ShortContent);
		/// <summary>
		/// Compact source,aim,count form written by SetContent next to Content.
		/// </summary>
		public override string ShortContent
		{
			get { return GetProperty(ShortContentProperty); }
			set { SetProperty(ShortContentProperty, value); }
		}

		/// <summary>
		/// 是否进行双向传送
		/// </summary>
		/// <remarks>打开任务太晚，只有3.1的版本有该功能，但是文件要兼容3.0</remarks>
		public static readonly PropertyInfo<bool> IsTransferByTwoWayProperty = RegisterProperty<bool>(c => c.IsTransferByTwoWay);
		/// <summary>
		/// 是否进行双向传送
		/// </summary>
		public bool IsTransferByTwoWay
		{
			// Only loaded and saved in this class; no rule or display text reads it, and DTOs with
			// Version below 1 load it as false.
			get 
			{
				return GetProperty(IsTransferByTwoWayProperty);
			}
			set
			{ 
				SetProperty(IsTransferByTwoWayProperty, value);
			}
		}

		/// <summary>
		/// 是否进行传送数据类型 默认不使用
		/// </summary>
		public static readonly PropertyInfo<bool> IsUseTransportDatatypeProperty = RegisterProperty<bool>(c => c.IsUseTransportDatatype);
		/// <summary>
		/// 是否进行传送数据类型 默认不使用
		/// </summary>
		public bool IsUseTransportDatatype
		{
			// Gates the parity rule; PropertyHasChanged relays its changes to the constant's
			// rules. Child_Create and DTOs with Version below 2 start it false.
			get
			{
				return GetProperty(IsUseTransportDatatypeProperty);
			}
			set
			{
				SetProperty(IsUseTransportDatatypeProperty, value);
			}
		}

		/// <summary>
		/// 传送数据类型 默认无
		/// </summary>
		public static readonly PropertyInfo<TransferDataType> TransportDataTypeProperty = RegisterProperty<TransferDataType>(c => c.TransportDataType);
		/// <summary>
		/// 传送数据类型 默认无
		/// </summary>
		public TransferDataType TransportDataType
		{
			// Compared with Int in the parity rule; Child_Create and DTOs with Version below 2
			// start it as Int.
			get
			{
				return GetProperty(TransportDataTypeProperty);
			}
			set
			{
				SetProperty(TransportDataTypeProperty, value);
			}
		}
		#endregion

		/// <summary>
		/// 更新动作内容
		/// </summary>
		public override void UpdateContent()
		{
			// Public entry to rebuild Content and ShortContent on demand.
			SetContent();
		}

		#region 构造函数

		/// <summary>
		/// Private, so instances come from DataPortal through CreateAsChild or FetchAsChild; the
		/// flag starts true, so the count word reads as valid until its rule first runs.
		/// </summary>
		private SwitchDataTransferInfo()
		{
		    IsRegisterCountVariableWordValid = true;
		}

		/// <summary>
		/// 作为子对象生成一个新的数据传送信息
		/// </summary>
		public static SwitchDataTransferInfo CreateAsChild()
		{
			// DataPortal ends in Child_Create on a new instance.
			return DataPortal.CreateChild<SwitchDataTransferInfo>();
		}

		/// <summary>
		/// 作为子对象生成一个新对象
		/// </summary>
		protected override void Child_Create()
		{
			// Bypass keeps the defaults out of rules checking while the object is half built;
			// setters still call SetContent, which stays idle until the three word-side addresses
			// exist.
			using (BypassPropertyChecks)
			{
				// Defaults: word transfer, constant count of 1, transport type Int but switched
				// off; 1 is odd, yet the parity rule passes because transport type is off.
				SwitchDataTransferDataType = SwitchDataTransferDataType.Word;
				SwitchDataTransferRegisterCountType = SwitchDataTransferRegisterCountType.Const;
				RegisterCountConstant = 1;
				TransportDataType = TransferDataType.Int;
				IsUseTransportDatatype = false;
				//数据传送信息的寄存器需要自定义属性，在生成对象时初始化
				RegisterCountVariableWord = AddressInfo.CreateAsChild();
				// The count word keeps its data-type selector enabled and visible, unlike the four
				// transfer addresses below.
				RegisterCountVariableWord.AddressType = AddressType.Word;
				SourceAddressWord = AddressInfo.CreateAsChild();
				SourceAddressWord.AddressType = AddressType.Word;
				SourceAddressWord.DataTypeIsEnabled = false;
				SourceAddressWord.DataTypeIsVisible = false;
				SourceAddressBit = AddressInfo.CreateAsChild();
				SourceAddressBit.AddressType = AddressType.Bit;
				SourceAddressBit.DataTypeIsEnabled = false;
				SourceAddressBit.DataTypeIsVisible = false;
				// Source and aim addresses start on the current project's device; the project info
				// is requested once per address.
				SourceAddressWord.DeviceId = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").DeviceId;
				SourceAddressBit.DeviceId = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").DeviceId;

				AimAddressWord = AddressInfo.CreateAsChild();
				AimAddressWord.AddressType = AddressType.Word;
				AimAddressWord.DataTypeIsEnabled = false;
				AimAddressWord.DataTypeIsVisible = false;
				AimAddressBit = AddressInfo.CreateAsChild();
				AimAddressBit.AddressType = AddressType.Bit;
				AimAddressBit.DataTypeIsEnabled = false;
				AimAddressBit.DataTypeIsVisible = false;
				AimAddressWord.DeviceId = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").DeviceId;
				AimAddressBit.DeviceId = AppService.Invoke<HMIProjectInfo>("GetCurrentHMIInfo").DeviceId;
				// First call with all addresses present, so this is where Content and ShortContent
				// get their initial text.
				SetContent();

				// Hooks the count-word handler; must come after RegisterCountVariableWord is
				// created.
				Init();
			}
			// Runs after the bypass block closes, with all defaults in place.
			base.Child_Create();
		}

		/// <summary>
		/// Reached from Child_Fetch after loading; rebuilds the display strings from the loaded
		/// addresses, replacing the stored ones when the word addresses exist, then hooks the
		/// handler.
		/// </summary>
		protected override void OnFetched()
		{
			base.OnFetched();
			using (BypassPropertyChecks)
			{
				SetContent();
			}
			Init();
		}

		/// <summary>
		/// Rebuilds the display strings and hooks the count-word handler on the deserialized
		/// instance.
		/// </summary>
		protected override void OnDeserialized(StreamingContext context)
		{
			base.OnDeserialized(context);
			using (BypassPropertyChecks)
			{
				SetContent();
			}
			Init();
		}

		private void Init()
		{
			// Remove then add, so calling Init more than once leaves a single subscription and the
			// handler runs once per change.
			RegisterCountVariableWord.PropertyChanged -= RegisterCountVariableWord_PropertyChanged;
			RegisterCountVariableWord.PropertyChanged += RegisterCountVariableWord_PropertyChanged;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "<挂起>")]
		public void SetContent()
		{
			// With the count, source-word or aim-word address null, nothing is written and Content
			// and ShortContent keep their previous values.
			if (RegisterCountVariableWord != null && SourceAddressWord != null && AimAddressWord != null)
			{
				string str;
				var registerCountVariableWordString = string.Empty;
				var sourceString = string.Empty;
				var targetString = string.Empty;
				// A data type other than Word or Bit matches no case and leaves both strings
				// unchanged.
				switch (SwitchDataTransferDataType)
				{
					case SwitchDataTransferDataType.Word:
						str = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchDataTransferInfo.SwitchDataTransferDataTypee_Word}");
						// A station suffix is added only when the address uses a station reference
						// that exists; UpdateAbbreviation runs first so the suffix text is
						// current.
						if (SourceAddressWord.UseStationReference && SourceAddressWord.StationAddress != null)
						{
						    SourceAddressWord.StationAddress.UpdateAbbreviation();
                            sourceString = "+" + SourceAddressWord.StationAddress.Abbreviation;
                        }
                        if (AimAddressWord.UseStationReference && AimAddressWord.StationAddress != null)
						{
						    AimAddressWord.StationAddress.UpdateAbbreviation();
						    targetString = "+" + AimAddressWord.StationAddress.Abbreviation;
						}
                        // Layout: label, source with device and optional +station, aim the same
                        // way, then the count; a constant uses invariant culture, so 2.5 prints as
                        // 2.5 in any locale and 4.0 as 4, while Variable mode prints the count
                        // word's abbreviation.
                        Content = str + " " + SourceAddressWord.DeviceAndAbbreviation + sourceString + " " + AimAddressWord.DeviceAndAbbreviation + targetString + " " + (SwitchDataTransferRegisterCountType == SwitchDataTransferRegisterCountType.Const ? Convert.ToString(RegisterCountConstant, CultureInfo.InvariantCulture) : RegisterCountVariableWord.Abbreviation);
						// Drops the label, device and station parts: for a constant count of 4 it
						// reads source,aim,4 using each address's Abbreviation.
						ShortContent = SourceAddressWord.Abbreviation + "," + AimAddressWord.Abbreviation + "," + (SwitchDataTransferRegisterCountType == SwitchDataTransferRegisterCountType.Const ? Convert.ToString(RegisterCountConstant, CultureInfo.InvariantCulture) : RegisterCountVariableWord.Abbreviation);
						break;
					case SwitchDataTransferDataType.Bit:
						str = StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchDataTransferInfo.SwitchDataTransferDataTypee_Bit}");
						if (SourceAddressBit.UseStationReference && SourceAddressBit.StationAddress != null)
						{
						    SourceAddressBit.StationAddress.UpdateAbbreviation();
						    sourceString = "+" + SourceAddressBit.StationAddress.Abbreviation;
						}
						if (AimAddressBit.UseStationReference && AimAddressBit.StationAddress != null)
						{
						    AimAddressBit.StationAddress.UpdateAbbreviation();
						    targetString = "+" + AimAddressBit.StationAddress.Abbreviation;
						}
                        // Same layout as the word branch, built from the bit addresses, with the
                        // count part chosen the same way.
                        Content = str + " " + SourceAddressBit.DeviceAndAbbreviation + sourceString + " " + AimAddressBit.DeviceAndAbbreviation + targetString + " " + (SwitchDataTransferRegisterCountType == SwitchDataTransferRegisterCountType.Const ? Convert.ToString(RegisterCountConstant, CultureInfo.InvariantCulture) : RegisterCountVariableWord.Abbreviation);
						ShortContent = SourceAddressBit.Abbreviation + "," + AimAddressBit.Abbreviation + "," + (SwitchDataTransferRegisterCountType == SwitchDataTransferRegisterCountType.Const ? Convert.ToString(RegisterCountConstant, CultureInfo.InvariantCulture) : RegisterCountVariableWord.Abbreviation);
						break;
				}
			}
		}

		#endregion

		#region 引用关系
		/// <summary>
		/// 数据传送信息类型引用地址
		/// </summary>
		protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
		{
			base.InitializeReferenceRelations(referenceRelations);
			// Each address is tied to the selector property that decides whether it applies: the
			// count word to the count type, the four transfer addresses to the data type.
			referenceRelations.Add(new ReferenceRelationInfo(RegisterCountVariableWordProperty, SwitchDataTransferRegisterCountTypeProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(SourceAddressWordProperty, SwitchDataTransferDataTypeProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(SourceAddressBitProperty, SwitchDataTransferDataTypeProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(AimAddressWordProperty, SwitchDataTransferDataTypeProperty, ReferenceTypes.Address));
			referenceRelations.Add(new ReferenceRelationInfo(AimAddressBitProperty, SwitchDataTransferDataTypeProperty, ReferenceTypes.Address));
		}
		#endregion
		public override bool IsPropertyEffective(IPropertyInfo property)
		{
			// An address counts as effective only when its selector picks it: with Bit selected
			// only SourceAddressBit and AimAddressBit are, and the count word only in Variable
			// mode; other properties go to the base class.
			if (property == RegisterCountVariableWordProperty)
			{
				return (SwitchDataTransferRegisterCountType == SwitchDataTransferRegisterCountType.Variable);
			}
			if (property == SourceAddressWordProperty)
			{
				return (SwitchDataTransferDataType == SwitchDataTransferDataType.Word);
			}
			if (property == SourceAddressBitProperty)
			{
				return (SwitchDataTransferDataType == SwitchDataTransferDataType.Bit);
			}
			if (property == AimAddressWordProperty)
			{
				return (SwitchDataTransferDataType == SwitchDataTransferDataType.Word);
			}
			if (property == AimAddressBitProperty)
			{
				return (SwitchDataTransferDataType == SwitchDataTransferDataType.Bit);
			}
			return base.IsPropertyEffective(property);
		}

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            //处理地址子对象改变通知
            if (e.ChildObject != null)
            {
                // Maps a changed child to its own property so PropertyHasChanged reruns that
                // property's rules, rebuilds the text and raises IsValid; a change from any other
                // child only reaches the base call.
                if (e.ChildObject == RegisterCountVariableWord)
            {
                    PropertyHasChanged(RegisterCountVariableWordProperty);
            }
                else if (e.ChildObject == SourceAddressWord)
                {
                    PropertyHasChanged(SourceAddressWordProperty);
                }
                else if (e.ChildObject == SourceAddressBit)
                {
                    PropertyHasChanged(SourceAddressBitProperty);
                }
                else if (e.ChildObject == AimAddressWord)
                {
                    PropertyHasChanged(AimAddressWordProperty);
                }
                else if (e.ChildObject == AimAddressBit)
                {
                    PropertyHasChanged(AimAddressBitProperty);
                }
            }
            base.OnChildChanged(e);
        }

		protected override void PropertyHasChanged(IPropertyInfo property)
		{
			// The base call goes first, so the property's own rules have run before the text and
			// IsValid notification below.
			base.PropertyHasChanged(property);
			if (property == RegisterCountVariableWordProperty || property == SourceAddressWordProperty || property == SourceAddressBitProperty || property == AimAddressWordProperty || property == AimAddressBitProperty)
			{
				// Any address change rebuilds the text and raises IsValid, since the address rules
				// may have changed the result.
				SetContent();
				OnPropertyChanged("IsValid");
			}
			if (property == SwitchDataTransferDataTypeProperty || property == SwitchDataTransferRegisterCountTypeProperty || property == IsUseTransportDatatypeProperty || property == TransportDataTypeProperty)
			{
				// Relays the four parity inputs to the constant, since the parity rule runs only
				// when RegisterCountConstantProperty is checked; switching TransportDataType from
				// Int to another type makes a constant of 3 fail at once, and the relayed call
				// raises IsValid through the branch below.
				PropertyHasChanged(RegisterCountConstantProperty);
			}
			if (property == RegisterCountConstantProperty)
			{
				OnPropertyChanged("IsValid");
			}
		}

		#region 数据访问

		/// <summary>
		/// 作为子对象，获取指定的数据传送信息
		/// </summary>
		/// <param name="switchDataTransferInfoDto">开关数据传送传输对象</param>
		public static SwitchDataTransferInfo FetchAsChild(SwitchDataTransferInfoDto switchDataTransferInfoDto)
		{
			// DataPortal ends in Child_Fetch with the given DTO.
			return DataPortal.FetchChild<SwitchDataTransferInfo>(switchDataTransferInfoDto);
		}

		/// <summary>
		/// 作为子对象，获取指定的单主体数据传送信息
		/// </summary>
		/// <param name="switchDataTransferInfoDto">开关数据传送信息传输对象</param>
		[System.Reflection.Obfuscation]
		[UsedImplicitly]
		private void Child_Fetch(SwitchDataTransferInfoDto switchDataTransferInfoDto)
		{
			// A null DTO is rejected before anything is loaded.
			if (switchDataTransferInfoDto == null)
			{
				throw new ArgumentNullException("switchDataTransferInfoDto");
			}

			//在4.6.2中进行单双向传送的功能，在老文件版本中无该属性
			if (switchDataTransferInfoDto.Version < 1)
			{
				// These upgrades write into the caller's DTO: below Version 1 two-way transfer is
				// off, below 2 the transport type is also Int with its flag off. Save stamps 2, so
				// saved DTOs skip both.
				switchDataTransferInfoDto.IsTransferByTwoWay = false;
			}

			//在4.6.3中进行传送数据类型的属性，在老文件版本中无该属性
			if (switchDataTransferInfoDto.Version < 2)
			{
				switchDataTransferInfoDto.TransportDataType = TransferDataTypeDto.Int;
				switchDataTransferInfoDto.IsUseTransportDatatype = false;
			}

			// Loaded under bypass so rules stay out; setters that call SetContent still run it,
			// but it stays idle until the word addresses are loaded.
			using (BypassPropertyChecks)
			{

				Action = SwitchActionTypeExtension.FromDto(switchDataTransferInfoDto.Action);
				Content = switchDataTransferInfoDto.Content;
				SwitchDataTransferDataType = SwitchDataTransferDataTypeExtension.FromDto(switchDataTransferInfoDto.SwitchDataTransferDataType);
				SwitchDataTransferRegisterCountType = SwitchDataTransferRegisterCountTypeExtension.FromDto(switchDataTransferInfoDto.SwitchDataTransferRegisterCountType);
				// An address whose DTO is null is left as it is, which on a fetched instance means
				// null.
				if (switchDataTransferInfoDto.RegisterCountVariableWord != null)
				{RegisterCountVariableWord = AddressInfo.FetchAsChild(switchDataTransferInfoDto.RegisterCountVariableWord);}
				RegisterCountConstant = switchDataTransferInfoDto.RegisterCountConstant;
				if (switchDataTransferInfoDto.SourceAddressWord != null)
				{SourceAddressWord = AddressInfo.FetchAsChild(switchDataTransferInfoDto.SourceAddressWord);}
				if (switchDataTransferInfoDto.SourceAddressBit != null)
				{SourceAddressBit = AddressInfo.FetchAsChild(switchDataTransferInfoDto.SourceAddressBit);}
				if (switchDataTransferInfoDto.AimAddressWord != null)
				{AimAddressWord = AddressInfo.FetchAsChild(switchDataTransferInfoDto.AimAddressWord);}
				if (switchDataTransferInfoDto.AimAddressBit != null)
				{AimAddressBit = AddressInfo.FetchAsChild(switchDataTransferInfoDto.AimAddressBit);}
				// The stored strings are loaded here but replaced by SetContent in OnFetched when
				// the word addresses are present.
				ShortContent = switchDataTransferInfoDto.ShortContent;
				IsTransferByTwoWay = switchDataTransferInfoDto.IsTransferByTwoWay;
				TransportDataType = TransferDataTypeExtension.FromDto(switchDataTransferInfoDto.TransportDataType);
				IsUseTransportDatatype = switchDataTransferInfoDto.IsUseTransportDatatype;
			}

			// Base fields load next; OnFetched then rebuilds the text and hooks the count word,
			// which must exist by then.
			base.Child_Fetch(switchDataTransferInfoDto);
			OnFetched();
		}

		/// <summary>
		/// 保存对象数据
		/// </summary>
		/// <param name="switchDataTransferInfoDto">开关数据传送信息传输对象</param>
		public void Save(SwitchDataTransferInfoDto switchDataTransferInfoDto)
		{
			if (switchDataTransferInfoDto == null)
			{
				throw new ArgumentNullException("switchDataTransferInfoDto");
			}

			switchDataTransferInfoDto.Action = Action.ToDto();
			switchDataTransferInfoDto.Content = Content;
			switchDataTransferInfoDto.SwitchDataTransferDataType = SwitchDataTransferDataType.ToDto();
			switchDataTransferInfoDto.SwitchDataTransferRegisterCountType = SwitchDataTransferRegisterCountType.ToDto();
			// An existing address DTO on the target is reused and filled in place and a missing
			// one is created; a null address leaves the DTO's slot untouched.
			if (RegisterCountVariableWord != null)
			{
				if (switchDataTransferInfoDto.RegisterCountVariableWord == null)
				{switchDataTransferInfoDto.RegisterCountVariableWord = new AddressInfoDto();}
				RegisterCountVariableWord.Save(switchDataTransferInfoDto.RegisterCountVariableWord);
			}
			switchDataTransferInfoDto.RegisterCountConstant = RegisterCountConstant;
			if (SourceAddressWord != null)
			{
				if (switchDataTransferInfoDto.SourceAddressWord == null)
				{switchDataTransferInfoDto.SourceAddressWord = new AddressInfoDto();}
				SourceAddressWord.Save(switchDataTransferInfoDto.SourceAddressWord);
			}
			if (SourceAddressBit != null)
			{
				if (switchDataTransferInfoDto.SourceAddressBit == null)
				{switchDataTransferInfoDto.SourceAddressBit = new AddressInfoDto();}
				SourceAddressBit.Save(switchDataTransferInfoDto.SourceAddressBit);
			}
			if (AimAddressWord != null)
			{
				if (switchDataTransferInfoDto.AimAddressWord == null)
				{switchDataTransferInfoDto.AimAddressWord = new AddressInfoDto();}
				AimAddressWord.Save(switchDataTransferInfoDto.AimAddressWord);
			}
			if (AimAddressBit != null)
			{
				if (switchDataTransferInfoDto.AimAddressBit == null)
				{switchDataTransferInfoDto.AimAddressBit = new AddressInfoDto();}
				AimAddressBit.Save(switchDataTransferInfoDto.AimAddressBit);
			}
			switchDataTransferInfoDto.ShortContent = ShortContent;
			switchDataTransferInfoDto.IsTransferByTwoWay = IsTransferByTwoWay;
			switchDataTransferInfoDto.IsUseTransportDatatype = IsUseTransportDatatype;
			switchDataTransferInfoDto.TransportDataType = TransportDataType.ToDto();
			// Stamps the newest layout, so Child_Fetch applies no upgrade defaults when it reads
			// this DTO back.
			switchDataTransferInfoDto.Version = 2;

			// Base fields are saved last, after all of this class's fields.
			base.Save(switchDataTransferInfoDto);
		}
		#endregion
	}
}
