/*
 * Keeps an address's abbreviation in step with the name of the formula that address points to.
 * While the AddressInfo is referenced in a project, ContinuousFormula holds a live query over that
 * project's formula list, picking the formula whose Id equals the address's FormulaRegisterId.
 * When the address is unreferenced, the query is dropped. The static registration watches
 * ContinuousFormula.CurrentValue.Normal.Name and calls OnFormulaNameChanged. That method asks the
 * address to rebuild its abbreviation, but only while a formula is actually matched.
 */
using System;
using System.Diagnostics;
using ContinuousLinq.Aggregates;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Reference;

namespace FenviDor.Models.HMI
{
	/// <summary>
	/// 地址中公式和同步相关的行为
	/// </summary>
	public class AddressFormulaSyncBehavior : ReactiveObject
	{
		private readonly AddressInfo _addressInfo;

		public AddressFormulaSyncBehavior([NotNull]AddressInfo addressInfo)
		{
			if (addressInfo == null)
			{
				throw new ArgumentNullException("addressInfo");
			}

			_addressInfo = addressInfo;

			// These handlers are the only places ContinuousFormula is set, so the query exists
			// only between a Referenced and an UnReferenced event.
			_addressInfo.Referenced += OnReferenced;
			_addressInfo.UnReferenced += OnUnReferenced;
		}

		private ContinuousValue<IFormulaInfo> _continuousFormula;
		/// <summary>
		/// 对公式的连续监控
		/// </summary>
		[CanBeNull]
		// ReSharper disable once MemberCanBePrivate.Global
		public ContinuousValue<IFormulaInfo> ContinuousFormula
		{
			get { return _continuousFormula; }
			private set
			{
				// Reference equality means reassigning the same query object raises no
				// PropertyChanged and does not re-trigger the name watch.
				if (ReferenceEquals(value, _continuousFormula))
				{
					return;
				}

				_continuousFormula = value;
				OnPropertyChanged(() => ContinuousFormula);
			}
		}

		/// <summary>
		/// 静态构造一个<see cref="AddressFormulaSyncBehavior"/>类
		/// </summary>
		static AddressFormulaSyncBehavior()
		{
			// The registration applies to every instance: any change along the chained path,
			// including the query or its current value being replaced, leads to
			// OnFormulaNameChanged.
			ReactiveObject.Register<AddressFormulaSyncBehavior>()
				.Call(t => t.OnFormulaNameChanged())
				.OnChanged(t => t.ContinuousFormula.CurrentValue.Normal.Name);
		}

		private void OnReferenced(object sender, ReferenceEventArgs e)
		{
			Debug.Assert(ReferenceEquals(sender, _addressInfo));

			// The recipe-device and empty-id checks sit inside the predicate, so a non-recipe
			// address still gets a query, but its CurrentValue stays null and IsFormulaValid
			// returns false.
			ContinuousFormula = e.ProjectContext.Services.FormulaService.Formulas
				.ContinuousFirstOrDefault(t => _addressInfo.IsRecipeDevice
												&& !_addressInfo.FormulaRegisterId.Id.IsEmpty()
												&& t.Id == _addressInfo.FormulaRegisterId.Id);
		}

		private void OnUnReferenced(object sender, EventArgs e)
		{
			Debug.Assert(ReferenceEquals(sender, _addressInfo));

			ContinuousFormula = null;
		}

		private void OnFormulaNameChanged()
		{
			// The path can be null at either level, such as after unreferencing or when no formula
			// matches; without this guard the abbreviation would be rebuilt with no formula behind
			// it.
			if (!IsFormulaValid())
			{
				return;
			}

			_addressInfo.UpdateAbbreviation();
		}

		/// <summary>
		/// 判断公式是否有效
		/// </summary>
		private bool IsFormulaValid()
		{
			return ContinuousFormula != null
			       && ContinuousFormula.CurrentValue != null;
		}
	}
}
