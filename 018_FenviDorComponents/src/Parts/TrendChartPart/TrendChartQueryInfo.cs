/*
 * Holds a trend chart's data query settings: whether querying is used, which query type is chosen,
 * and three PLC addresses kept as child AddressInfo objects. Instances come from CreateAsChild or
 * FetchAsChild, which go through the data portal to Child_Create or Child_Fetch. Both fill all
 * three address slots, using Word, Bit and Word defaults when nothing else is given. Validation
 * rules on the address properties look into those children. Dependency rules and OnChildChanged
 * rerun these rules when the flags or a child change, and Save copies the state back into a DTO,
 * the reverse of Child_Fetch.
 */
using System;
using System.Collections.Generic;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Reference;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.TrendChartPart
{
	/// <summary>
	///     实时趋势图部件数据查询流程信息。
	///     型号: TrendChartQueryInfo。
	/// </summary>
	[Serializable]
	public class TrendChartQueryInfo : XmlModelBase<TrendChartQueryInfo>
	{
		#region 常量定义

		/// <summary>
		///     是否使用数据查询流程的属性定义，该属性的类型为 System.Boolean。
		/// </summary>
		public static readonly PropertyInfo<bool> IsUseQueryProperty =
			RegisterProperty<bool>(c => c.IsUseQuery);
		/// <summary>
		///     选择数据查询流程的属性定义，该属性的类型为 TrendChartQueryType。
		/// </summary>
		public static readonly PropertyInfo<TrendChartQueryType> QueryTypeProperty =
			RegisterProperty<TrendChartQueryType>(c => c.QueryType);
		/// <summary>
		///     控制 PLC 进行数据查询的触发地址所在读的寄存器的属性定义，该属性的类型为 AddressInfo。
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> RegisterControlModeProperty =
			RegisterProperty<AddressInfo>(c => c.RegisterControlMode, RelationshipTypes.Child);
		/// <summary>
		///     HMI 请求 PLC 进行数据查询的触发地址属性定义，该属性的类型为 AddressInfo。
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> QueryTriggerProperty =
			RegisterProperty<AddressInfo>(c => c.QueryTrigger, RelationshipTypes.Child);
		/// <summary>
		///     HMI 数据请求 PLC 寄存器地址属性定义，该属性的类型为 AddressInfo。
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> QueryRegisterProperty =
			RegisterProperty<AddressInfo>(c => c.QueryRegister, RelationshipTypes.Child);

		#endregion

		#region 构造函数

		/// <summary>
		/// The private constructor leaves CreateAsChild and FetchAsChild as the way outside code
		/// gets an instance, so each object passes through Child_Create or Child_Fetch and has its
		/// address children set.
		/// </summary>
		private TrendChartQueryInfo()
		{
		}

		#endregion

		#region 工厂方法

		/// <summary>
		///     创建实时趋势图部件数据查询流程子对象实例。
		/// </summary>
		/// <returns> 返回创建的实时趋势图部件数据查询流程子对象实例。 </returns>
		public static TrendChartQueryInfo CreateAsChild()
		{
			// CreateChild runs Child_Create below, which builds the default address children.
			return DataPortal.CreateChild<TrendChartQueryInfo>();
		}

		#endregion

		#region 部件属性

		/// <summary>
		///     获取或设置是否使用数据查询流程。
		/// </summary>
		public bool IsUseQuery
		{
			get { return GetProperty(IsUseQueryProperty); }
			set { SetProperty(IsUseQueryProperty, value); }
		}

		/// <summary>
		///     获取或设置数据查询流程类型。
		/// </summary>
		public TrendChartQueryType QueryType
		{
			get { return GetProperty(QueryTypeProperty); }
			set { SetProperty(QueryTypeProperty, value); }
		}

		/// <summary>
		///     获取 PLC 控制数据查询时所读取的寄存器的地址信息。
		/// </summary>
		public AddressInfo RegisterControlMode
		{
			// The address setters are private, so the child objects are only replaced in
			// Child_Create and Child_Fetch, and callers edit the existing AddressInfo instead of
			// swapping it.
			get { return GetProperty(RegisterControlModeProperty); }
			private set { SetProperty(RegisterControlModeProperty, value); }
		}

		/// <summary>
		///     获取 HMI 请求 PLC 进行数据查询的触发地址信息。
		/// </summary>
		public AddressInfo QueryTrigger
		{
			get { return GetProperty(QueryTriggerProperty); }
			private set { SetProperty(QueryTriggerProperty, value); }
		}

		/// <summary>
		///     获取 HMI 数据请求 PLC 寄存器地址信息。
		/// </summary>
		public AddressInfo QueryRegister
		{
			get { return GetProperty(QueryRegisterProperty); }
			private set { SetProperty(QueryRegisterProperty, value); }
		}

		#endregion

		#region 局部方法

		/// <summary>
		///     创建部件数据查询流程子对象
		/// </summary>
		protected override void Child_Create()
		{
			// BypassPropertyChecks lets the private setters assign the children without running
			// rules or raising change notices at each step.
			using (BypassPropertyChecks)
			{
				RegisterControlMode = AddressInfo.CreateAsChild();
				// Address types follow each role: the control-mode and query registers are Word
				// addresses and the trigger is a Bit address. Child_Fetch uses the same defaults.
				RegisterControlMode.AddressType = AddressType.Word;
				QueryTrigger = AddressInfo.CreateAsChild();
				QueryTrigger.AddressType = AddressType.Bit;
				QueryRegister = AddressInfo.CreateAsChild();
				QueryRegister.AddressType = AddressType.Word;
			}
			// This runs after the bypass block, so whatever the base does, such as checking rules,
			// sees all three children already assigned. The rule lambdas read these children
			// without null checks.
			base.Child_Create();
		}

		/// <summary>
		///     子对象发生改变后执行的方法。
		/// </summary>
		/// <param name="e">事件数据。</param>
		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			// The three address rules look inside the children at IsValid and Abbreviation, so a
			// change to any child reruns all three. Without this, an edited address could keep a
			// stale error or miss a new one.
			base.OnChildChanged(e);
			CheckRulesAndNotifyChanged(RegisterControlModeProperty);
			CheckRulesAndNotifyChanged(QueryTriggerProperty);
			CheckRulesAndNotifyChanged(QueryRegisterProperty);
		}

		/// <summary>
		///     校验所有业务规则。
		/// </summary>
		public void CheckRules()
		{
			BusinessRules.CheckRules();
		}

		/// <summary>
		///     校验某属性的业务规则。
		/// </summary>
		/// <param name="property"> 要校验的属性。 </param>
		public void CheckRules(IPropertyInfo property)
		{
			BusinessRules.CheckRules(property);
		}

		/// <summary>
		///     校验业务规则同时触发属性修改信息的发布。
		/// </summary>
		/// <param name="property"> 发生了更改的属性。 </param>
		public void CheckRulesAndNotifyChanged(IPropertyInfo property)
		{
			// Forwards to the base implementation; OnChildChanged calls it for each address
			// property.
			base.CheckRulesAndNotifyChanged(property);
		}

		/// <summary>
		///     添加业务规则。
		/// </summary>
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();

			// A Dependency reruns the target's rules when the source changes. Toggling IsUseQuery
			// rechecks all three addresses, while QueryType is wired only to RegisterControlMode
			// because only that rule reads the query type.
			BusinessRules.AddRule(new Dependency(IsUseQueryProperty, RegisterControlModeProperty));
			BusinessRules.AddRule(new Dependency(QueryTypeProperty, RegisterControlModeProperty));
			AddRegisterControlModeRules();

			BusinessRules.AddRule(new Dependency(IsUseQueryProperty, QueryTriggerProperty));
			AddQueryTriggerRules();

			BusinessRules.AddRule(new Dependency(IsUseQueryProperty, QueryRegisterProperty));
			AddQueryRegisterRules();
		}

		private void AddRegisterControlModeRules()
		{
			var registerControlModeRule = new Lambda(RegisterControlModeProperty,
				t =>
				{
					var trendChartQueryInfo = t.Target as TrendChartQueryInfo;
					// When querying is off the rule returns with no result, so a disabled address
					// carries no error.
					if (!trendChartQueryInfo.IsUseQuery) return;
					// HMI 指示 PLC 数据查询
					if (trendChartQueryInfo.QueryType == TrendChartQueryType.RegisterControl)
					{
						// Worked example: with IsUseQuery true and QueryType RegisterControl, an
						// invalid child gives only AddressError because of the early return. A
						// valid child with an empty Abbreviation gives AddressNull. Any other
						// query type gives no result.
						if (!trendChartQueryInfo.RegisterControlMode.IsValid)
						{
							t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressError}"));
							return;
						}
						if (string.IsNullOrEmpty(trendChartQueryInfo.RegisterControlMode.Abbreviation))
							t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressNull}"));
					}
				});
			BusinessRules.AddRule(registerControlModeRule);
		}

		private void AddQueryTriggerRules()
		{
			// Unlike the control-mode rule, this rule ignores QueryType: the trigger is checked
			// whenever IsUseQuery is true, matching IsPropertyEffective.
			var QueryTriggerRule = new Lambda(QueryTriggerProperty,
				t =>
				{
					var trendChartQueryInfo = t.Target as TrendChartQueryInfo;
					if (!trendChartQueryInfo.IsUseQuery) return;
					// 请求 PLC 进行数据查询的触发地址
					if (!trendChartQueryInfo.QueryTrigger.IsValid)
					{
						t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressError}"));
						return;
					}
					if (string.IsNullOrEmpty(trendChartQueryInfo.QueryTrigger.Abbreviation))
						t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressNull}"));
				});
			BusinessRules.AddRule(QueryTriggerRule);
		}

		private void AddQueryRegisterRules()
		{
			// This uses the same two-step check as the trigger. An invalid QueryRegister gives
			// AddressError and stops; otherwise an empty Abbreviation gives AddressNull.
			var QueryRegisterRule = new Lambda(QueryRegisterProperty,
				t =>
				{
					var trendChartQueryInfo = t.Target as TrendChartQueryInfo;
					if (!trendChartQueryInfo.IsUseQuery) return;
					// 请求 PLC 进行数据查询的寄存器地址
					if (!trendChartQueryInfo.QueryRegister.IsValid)
					{
						t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressError}"));
						return;
					}
					if (string.IsNullOrEmpty(trendChartQueryInfo.QueryRegister.Abbreviation))
						t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.TrendChartPart.TrendChartNormalView.AddressNull}"));
				});
			BusinessRules.AddRule(QueryRegisterRule);
		}

		/// <summary>
		///     初始化引用关系
		/// </summary>
		/// <param name="referenceRelations"> 引用关系集合 </param>
		protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
		{
			// Each relation ties an address property to the properties that decide whether it is
			// in use, with ReferenceTypes.Address. The lists match the conditions in
			// IsPropertyEffective, so both need to change together.
			base.InitializeReferenceRelations(referenceRelations);

			// RegisterControlMode depends on both QueryType and IsUseQuery; the other two depend
			// only on IsUseQuery.
			referenceRelations.Add(new ReferenceRelationInfo(RegisterControlModeProperty,
				new IPropertyInfo[] { QueryTypeProperty, IsUseQueryProperty }, ReferenceTypes.Address));

			referenceRelations.Add(new ReferenceRelationInfo(QueryTriggerProperty,
				IsUseQueryProperty, ReferenceTypes.Address));

			referenceRelations.Add(new ReferenceRelationInfo(QueryRegisterProperty,
				IsUseQueryProperty, ReferenceTypes.Address));
		}

		/// <summary>
		///     获取属性的是否有效.
		/// </summary>
		/// <param name="property"> 属性信息． </param>
		/// <returns> 属性是否有效 </returns>
		public override Boolean IsPropertyEffective(IPropertyInfo property)
		{
			// RegisterControlMode is effective only when querying is on and the type is RegisterControl.
			// The trigger and register are effective whenever querying is on. For example, with
			// IsUseQuery true and a type other than RegisterControl, only QueryTrigger and QueryRegister
			// are effective.
			if (RegisterControlModeProperty == property)
			{
				return IsUseQuery && QueryType == TrendChartQueryType.RegisterControl;
			}
			if (QueryRegisterProperty == property)
			{
				return IsUseQuery;
			}
			if (QueryTriggerProperty == property)
			{
				return IsUseQuery;
			}
			// Any other property falls back to the base answer.
			return base.IsPropertyEffective(property);
		}

		#endregion

		#region 持久化

		/// <summary>
		///     从数据实体中获取实时趋势图部件数据查询流程子对象实例。
		/// </summary>
		/// <param name="trendChartQueryInfoDto">
		///     数据实体对象。
		/// </param>
		public static TrendChartQueryInfo FetchAsChild(TrendChartQueryInfoDto trendChartQueryInfoDto)
		{
			// FetchChild passes the DTO to Child_Fetch, which rejects null.
			return DataPortal.FetchChild<TrendChartQueryInfo>(trendChartQueryInfoDto);
		}

		/// <summary>
		///     从数据实体中获取实时趋势图部件数据查询流程子对象实例。
		/// </summary>
		/// <param name="trendChartQueryInfoDto">
		///     数据实体对象。
		/// </param>
		[System.Reflection.Obfuscation]
		private void Child_Fetch(TrendChartQueryInfoDto trendChartQueryInfoDto)
		{
			if (trendChartQueryInfoDto == null)
			{
				throw new ArgumentNullException("trendChartQueryInfoDto");
			}
			// The bypass lets the private setters run and keeps rules from firing on a half-loaded
			// object.
			using (BypassPropertyChecks)
			{
				IsUseQuery = trendChartQueryInfoDto.IsUseQuery;
				// QueryType goes through FromDto here and through ToDto in Save, so the DTO keeps
				// its own representation of the type.
				QueryType = trendChartQueryInfoDto.QueryType.FromDto();
				// If the DTO has no address for a slot, that property is given a new AddressInfo
				// with the same address type as in Child_Create.
				if (trendChartQueryInfoDto.RegisterControlMode != null)
				{
					RegisterControlMode = AddressInfo.FetchAsChild(trendChartQueryInfoDto.RegisterControlMode);
				}
				else
				{
					RegisterControlMode = AddressInfo.CreateAsChild();
					RegisterControlMode.AddressType = AddressType.Word;
				}
				if (trendChartQueryInfoDto.QueryTrigger != null)
				{
					QueryTrigger = AddressInfo.FetchAsChild(trendChartQueryInfoDto.QueryTrigger);
				}
				else
				{
					QueryTrigger = AddressInfo.CreateAsChild();
					QueryTrigger.AddressType = AddressType.Bit;
				}
				if (trendChartQueryInfoDto.QueryRegister != null)
				{
					QueryRegister = AddressInfo.FetchAsChild(trendChartQueryInfoDto.QueryRegister);
				}
				else
				{
					QueryRegister = AddressInfo.CreateAsChild();
					QueryRegister.AddressType = AddressType.Word;
				}
			}
		}

		/// <summary>
		///     保存实时趋势图部件数据查询流程信息对象。
		/// </summary>
		/// <param name="trendChartQueryInfoDto"> 实时趋势图部件数据查询流程信息实体对象。 </param>
		public void Save(TrendChartQueryInfoDto trendChartQueryInfoDto)
		{
			if (trendChartQueryInfoDto == null)
			{
				throw new ArgumentNullException("trendChartQueryInfoDto");
			}
			// Save writes into a DTO the caller supplies instead of building one, so fields this
			// method does not set keep their values.
			trendChartQueryInfoDto.IsUseQuery = IsUseQuery;
			trendChartQueryInfoDto.QueryType = QueryType.ToDto();
			// A missing address DTO is created before the child saves into it, and an existing one
			// is reused. A null child leaves its DTO slot as it was.
			if (RegisterControlMode != null)
			{
				if (trendChartQueryInfoDto.RegisterControlMode == null)
				{
					trendChartQueryInfoDto.RegisterControlMode = new AddressInfoDto();
				}
				RegisterControlMode.Save(trendChartQueryInfoDto.RegisterControlMode);
			}
			// The trigger follows the same create-or-reuse pattern as the control-mode address.
			if (QueryTrigger != null)
			{
				if (trendChartQueryInfoDto.QueryTrigger == null)
				{
					trendChartQueryInfoDto.QueryTrigger = new AddressInfoDto();
				}
				QueryTrigger.Save(trendChartQueryInfoDto.QueryTrigger);
			}
			// The query register is handled the same way, completing the mirror of the three
			// branches in Child_Fetch.
			if (QueryRegister != null)
			{
				if (trendChartQueryInfoDto.QueryRegister == null)
				{
					trendChartQueryInfoDto.QueryRegister = new AddressInfoDto();
				}
				QueryRegister.Save(trendChartQueryInfoDto.QueryRegister);
			}
		}

		#endregion
	}
}
