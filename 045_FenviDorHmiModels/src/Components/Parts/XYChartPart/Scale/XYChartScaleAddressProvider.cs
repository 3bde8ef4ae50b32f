/*
 * Collects, searches and replaces the addresses used by an XY chart's scale settings. The X and Y
 * axis settings are each handled by a new ScaleSettingAddressProvider, and only when the matching
 * UseXAxisScale or UseYAxisScale flag is on. Replacement resolves the address at a location
 * through XYChartScaleLocationManager.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale.Setting;
using FenviDor.Hmi.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale
{
	internal class XYChartScaleAddressProvider : AddressProvider
	{
		private readonly IXYChartScaleModel _model;

		#region [Constructor]
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public XYChartScaleAddressProvider([NotNull] IXYChartScaleModel model)
		{
			if (model == null) throw new ArgumentNullException("model");

			_model = model;
		}
		#endregion [Constructor]

		/// <summary>
		/// X axis addresses come before Y axis addresses; a disabled axis contributes nothing, so
		/// both off gives an empty list.
		/// </summary>
		public override IEnumerable<IWritableAddress> GetAddresses()
		{
			var addresses = new List<IWritableAddress>();

			if (_model.UseXAxisScale)
			{
				addresses.AddRange(new ScaleSettingAddressProvider(_model.XAxisSetting).GetAddresses());
			}

			if (_model.UseYAxisScale)
			{
				addresses.AddRange(new ScaleSettingAddressProvider(_model.YAxisSetting).GetAddresses());
			}

			return addresses;
		}

		/// <summary>
		/// Each axis is searched under the parent location plus its own frame, so a hit can later
		/// be resolved back to the right axis.
		/// </summary>
		protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
		{
			var addressSearchResults = new List<AddressSearchResult>();

			if (_model.UseXAxisScale)
			{
				addressSearchResults.AddRange(new ScaleSettingAddressProvider(_model.XAxisSetting).FindAddresses(parentLocation.AppendNew(XYChartScaleLocationTable.XAxisSetting), filter));
			}

			if (_model.UseYAxisScale)
			{
				addressSearchResults.AddRange(new ScaleSettingAddressProvider(_model.YAxisSetting).FindAddresses(parentLocation.AppendNew(XYChartScaleLocationTable.YAxisSetting), filter));
			}

			return addressSearchResults;
		}

		/// <summary>
		/// Looks up the current address at the given location through the location manager and
		/// returns the result of options.Replace on it.
		/// </summary>
		protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
		{
			if (locatingContext == null) throw new ArgumentNullException("locatingContext");

			return options.Replace(new XYChartScaleLocationManager(_model).GetData<IWritableAddress>(locatingContext));
		}
	}
}
