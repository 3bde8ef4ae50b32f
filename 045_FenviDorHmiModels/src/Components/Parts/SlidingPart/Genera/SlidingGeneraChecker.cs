/*
 * Runs the address rule checks for a sliding part's value settings. It asks
 * SlidingGeneraAddressProvider for every address with its location under parentLocation and passes
 * each one to AddressUtils.Check. Problems are therefore reported at the location of the field
 * that holds the address.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera
{
	/// <summary>
	/// 滑动部件的地址检查器
	/// </summary>
	public class SlidingGeneraChecker
	{
		private readonly ISlidingGeneraModel _model;

		/// <summary>
		/// 初始化SlidingGeneraChecker
		/// </summary>
		/// <param name="model">滑动部件模型</param>
		public SlidingGeneraChecker([NotNull]ISlidingGeneraModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			_model = model;
		}

		/// <summary>
		/// 检查方法
		/// </summary>
		/// <param name="ruleContext">规则上下文</param>
		/// <param name="parentLocation">父级位置</param>
		public void Check(IRuleContext ruleContext, Location parentLocation)
		{
			if (ruleContext == null)
			{
				throw new ArgumentNullException("ruleContext");
			}
			if (parentLocation == null)
			{
				throw new ArgumentNullException("parentLocation");
			}

			// A new provider is built on each call, so the check sees the model's current
			// addresses; the same false argument is passed for every address.
			foreach (var searchResult in new SlidingGeneraAddressProvider(_model).GetAddresses(parentLocation))
			{
				AddressUtils.Check(searchResult.Address,
									   ruleContext,
									   searchResult.Location,
									   false);
			}
		}
	}
}
