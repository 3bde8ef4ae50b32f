/*
 * Lists and searches the addresses used by a sliding part's value settings: those inside the
 * minimum and maximum numbers, and the read address. GetAddresses returns them as a flat list.
 * FindAddressesCore returns them with a location built from the frames of
 * SlidingGeneraLocationTable. ReplaceAddressCore resolves such a location back to an address
 * through SlidingGeneraLocationManager, then hands that address to the replace options. The frames
 * used for searching and for resolving must match, or a found location cannot be replaced.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Number;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SlidingPart.Genera
{
	/// <summary>
	/// 滑动部件的提供者
	/// </summary>
	public class SlidingGeneraAddressProvider : AddressProvider
	{
		/// <summary>
		/// The model is read on every call and nothing is cached, so later edits to the model are
		/// seen.
		/// </summary>
		private readonly ISlidingGeneraModel _model;

		/// <summary>
		/// 初始化SlidingGeneraAddressProvider
		/// </summary>
		public SlidingGeneraAddressProvider([NotNull]ISlidingGeneraModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			_model = model;
		}

		/// <summary>
		/// 获取所有地址
		/// </summary>
		/// <returns>所有地址</returns>
		public override IEnumerable<IWritableAddress> GetAddresses()
		{
			var addresses = new List<IWritableAddress>();
			// Each number's addresses come from a NumberAddressProvider made for this call, and
			// the read address is added last.
			addresses.AddRange(new NumberAddressProvider(_model.Minimun).GetAddresses());
			addresses.AddRange(new NumberAddressProvider(_model.Maximun).GetAddresses());
			addresses.Add(_model.ReadAddress);

			return addresses;
		}

		/// <summary>
		/// 查找地址核心方法
		/// </summary>
		/// <param name="parentLocation">父级位置</param>
		/// <param name="filter">地址过滤器</param>
		/// <returns>具有位置的地址枚举</returns>
		protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
		{
			var results = new List<AddressSearchResult>();
			results.AddRange(new NumberAddressProvider(_model.Minimun)
				.FindAddresses(parentLocation.AppendNew(SlidingGeneraLocationTable.MinValue), filter));
			results.AddRange(new NumberAddressProvider(_model.Maximun)
				.FindAddresses(parentLocation.AppendNew(SlidingGeneraLocationTable.MaxValue), filter));
			// The read address is a single address, so it is searched directly under its own frame
			// instead of through a nested provider.
			results.AddRange(AddressUtils.FindAddress(_model.ReadAddress, parentLocation.AppendNew(SlidingGeneraLocationTable.ReadAddress), filter));
			return results;
		}

		/// <summary>
		/// 替换地址核心方法
		/// </summary>
		/// <param name="locatingContext">定位上下文</param>
		/// <param name="options">替换选项</param>
		/// <returns>被替换地址</returns>
		protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
		{
			return options.Replace(new SlidingGeneraLocationManager(_model).GetData<IWritableAddress>(locatingContext));
		}
	}
}
