/*
 * Generic abstract CSLA base for a data value that is either a constant string or a variable
 * address, with an Enable flag. Child_Create defaults to an enabled constant with a new child
 * AddressInfo, while Child_Fetch and Save copy the four values from and to a DataInfoDto. The
 * business rules recheck Variable whenever Enable or Type changes. A lambda rule reports an error
 * when the value is enabled, set to Variable, and the address has an empty abbreviation.
 * OnChildChanged reruns those rules when something inside the child address changes, and
 * IsPropertyEffective makes Variable count only when Type is Variable.
 */
namespace FenviDor.Models.HMI
{
	using Model;
	using System;
	using System.Reflection;
	using ICSharpCode.Core;
	using Torvoto.Annotations;
	using FenviDor.Hmi;
	using FenviDor.Hmi.Address;
	using FenviDor.Hmi.Reference;
	using FenviDor.Reference;
	using FenviDor.Hmi.Data;
	using System.Linq.Expressions;
	using Csla;
	using Csla.Core;

	/// <summary>
	/// DataLibrary:数据库中添加的数据的基本类
	/// </summary>
	[Serializable]
	public abstract class DataInfoBase<T> : XmlModelBase<T>, IDataModel, IDataInfo where T : DataInfoBase<T>
	{
		/// <summary>
		/// Resolved once for each closed generic type, when that type is initialized, and then
		/// reused by every rule check.
		/// </summary>
		private static readonly string ADDRESS_IS_NOT_EMPTY = StringParser.Parse("${res:FenviDor.Models.HMI_NumberInfo_ADDRESS_IS_NOT_EMPTY}");

		/// <summary>
		/// 数值类型
		/// </summary>
		public static readonly PropertyInfo<NumberType> TypeProperty =
			RegisterProperty<NumberType>(c => c.Type);

		/// <summary>
		/// 数值类型
		/// </summary>
		public NumberType Type
		{
			get { return GetProperty(TypeProperty); }
			set { SetProperty(TypeProperty, value); }
		}

		/// <summary>
		/// 常量
		/// </summary>
		public static readonly PropertyInfo<string> ConstantProperty =
			RegisterProperty<string>(c => c.Constant);

		/// <summary>
		/// 常量
		/// </summary>
		public string Constant
		{
			get { return GetProperty(ConstantProperty); }
			set { SetProperty(ConstantProperty, value); }
		}

		/// <summary>
		/// Exposes the concrete AddressInfo child to IDataModel callers as an IWritableAddress.
		/// </summary>
		IWritableAddress IDataModel.Variable => Variable;

		/// <summary>
		/// 变量
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> VariableProperty =
			RegisterProperty<AddressInfo>(c => c.Variable, RelationshipTypes.Child);

		/// <summary>
		/// 变量
		/// </summary>
		public AddressInfo Variable
		{
			get { return GetProperty(VariableProperty); }
			// The private setter means the child address is replaced only by Child_Create or
			// Child_Fetch.
			private set { SetProperty(VariableProperty, value); }
		}

		/// <summary>
		/// 启用
		/// </summary>
		public static readonly PropertyInfo<bool> EnableProperty =
			RegisterProperty<bool>(c => c.Enable);

		/// <summary>
		/// 启用
		/// </summary>
		public bool Enable
		{
			get { return GetProperty(EnableProperty); }
			set { SetProperty(EnableProperty, value); }
		}

		protected override void Child_Create()
		{
			try
			{
				// BypassPropertyChecks sets the defaults without running rules or authorization
				// for each assignment.
				using (BypassPropertyChecks)
				{
					Enable = true;
					Type = NumberType.Constant;
					Variable = AddressInfo.CreateAsChild();
				}
			}
			finally
			{
				// In finally, so the base create logic runs even if building the child address
				// throws.
				base.Child_Create();
			}
		}

		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			base.OnChildChanged(e);
			// Changes in other children are ignored; only the Variable child triggers a recheck of
			// its own rules.
			if (e.ChildObject == Variable)
			{
				CheckRulesAndNotifyChanged(VariableProperty);
			}
		}

		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
			// These Dependency rules make a change to Enable or Type rerun the rules on Variable,
			// which the error check below needs.
			BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(EnableProperty, VariableProperty));
			BusinessRules.AddRule(new Csla.Rules.CommonRules.Dependency(TypeProperty, VariableProperty));
			AddVariableBusinessRule();
		}

		void AddVariableBusinessRule()
		{
			var rule = new Csla.Rules.CommonRules.Lambda(VariableProperty, t =>
			{
				var @this = t.Target as DataInfoBase<T>;
				// For example, Enable true, Type Variable and an empty Abbreviation give the
				// error; with Type Constant or Enable false, no error is reported whatever the
				// address holds.
				if (@this.Enable && @this.Type == NumberType.Variable && string.IsNullOrEmpty(@this.Variable.Abbreviation))
				{
					t.AddErrorResult(ADDRESS_IS_NOT_EMPTY);
				}
			});
			BusinessRules.AddRule(rule);
		}

		protected override void InitializeReferenceRelations(System.Collections.Generic.IList<ReferenceRelationInfo> referenceRelations)
		{
			base.InitializeReferenceRelations(referenceRelations);

			referenceRelations.Add(new ReferenceRelationInfo(VariableProperty, TypeProperty, ReferenceTypes.Address));
		}

		public override bool IsPropertyEffective(Csla.Core.IPropertyInfo property)
		{
			if (property == VariableProperty)
			{
				// A variable address only matters in Variable mode, so a constant entry's stale
				// address is not treated as effective.
				return Type == NumberType.Variable;
			}
			return base.IsPropertyEffective(property);
		}

		[Obfuscation]
		[UsedImplicitly]
		private void Child_Fetch(DataInfoDto dataInfoDto)
		{
			if (dataInfoDto == null)
			{
				throw new ArgumentNullException("dataInfoDto");
			}

			using (BypassPropertyChecks)
			{
				Type = dataInfoDto.Type.FromDto();
				Constant = dataInfoDto.Constant;
				// With no Variable in the DTO, no child address is loaded.
				if (dataInfoDto.Variable != null)
				{
					Variable = AddressInfo.FetchAsChild(dataInfoDto.Variable);
				}
				Enable = dataInfoDto.Enable;
			}
		}

		public void Save(DataInfoDto dataInfoDto)
		{
			if (dataInfoDto == null)
			{
				throw new ArgumentNullException("dataInfoDto");
			}
			dataInfoDto.Type = Type.ToDto();
			dataInfoDto.Constant = Constant;
			// A null Variable writes nothing, so dto.Variable keeps whatever it held before.
			if (Variable != null)
			{
				if (dataInfoDto.Variable == null)
				{
					// An existing DTO child is reused and filled in, not replaced.
					dataInfoDto.Variable = new AddressInfoDto();
				}

				Variable.Save(dataInfoDto.Variable);
			}
			dataInfoDto.Enable = Enable;
		}
	}
}
