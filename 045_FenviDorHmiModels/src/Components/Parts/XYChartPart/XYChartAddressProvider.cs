/*
 * Gathers, searches and replaces the addresses of a whole XY chart. It passes the chart's normal,
 * channel, scale and display-condition parts, in that order, to their own address providers.
 * Searches put each part under the parent location plus that part's frame from
 * XYChartLocationTable. ReplaceAddress resolves a location through XYChartLocationManager, which
 * routes on those same frames, so search results and replacement agree on paths.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart
{
	internal class XYChartAddressProvider : IComponentAddressProvider
	{
		private readonly IXYChartModel _model;

		#region [Constructor]
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public XYChartAddressProvider([NotNull] IXYChartModel model)
		{
			if (model == null) throw new ArgumentNullException("model");

			_model = model;
		}
		#endregion [Constructor]

		#region [IComponentAddressProvider メンバ]
		/// <summary>
		/// Concatenates the four parts' addresses in fixed order: normal, channel, scale, then
		/// display conditions. A fresh sub-provider is built for each call.
		/// </summary>
		public IEnumerable<IWritableAddress> GetAddresses()
		{
			var addresses = new List<IWritableAddress>();
			addresses.AddRange(new XYChartNormalAddressProvider(_model.NormalInfo).GetAddresses());
			addresses.AddRange(new XYChartChannelAddressProvider(_model.ChannelInfo).GetAddresses());
			addresses.AddRange(new XYChartScaleAddressProvider(_model.ScaleInfo).GetAddresses());
			addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
			return addresses;
		}

		/// <summary>
		/// 検索
		/// </summary>
		public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
		{
			bool skip = false;
			var addressSearchResults = new List<AddressSearchResult>();
			if (UniqueId != null)
			{
				if (UniqueId != Guid.Empty)
				{
					if (_model.UniqueId != UniqueId)
					{
						return addressSearchResults;
					}

					skip = true;
				}
			}

			if (skip) return addressSearchResults;
			// Each part's hits are located under the parent plus its XYChartLocationTable frame;
			// these are the frames XYChartLocationManager dequeues when one of the hits is
			// replaced.
			addressSearchResults.AddRange(
				new XYChartNormalAddressProvider(_model.NormalInfo).FindAddresses(options,
				                                                                  parentLocation.AppendNew(
				                                                                  	XYChartLocationTable.NormalInfo)));
			addressSearchResults.AddRange(
				new XYChartChannelAddressProvider(_model.ChannelInfo).FindAddresses(options,
				                                                                    parentLocation.AppendNew(
				                                                                    	XYChartLocationTable.ChannelInfo)));

			addressSearchResults.AddRange(
				new XYChartScaleAddressProvider(_model.ScaleInfo).FindAddresses(options,
				                                                                    parentLocation.AppendNew(
				                                                                  	XYChartLocationTable.ScaleInfo)));

			addressSearchResults.AddRange(
				new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options,
				                                                                          parentLocation.AppendNew(
				                                                                          	XYChartLocationTable.DisplaySettings)));

			return addressSearchResults;
		}

		/// <summary>
		/// Finds the address that the location context points to via XYChartLocationManager,
		/// consuming its frames, and returns whatever options.Replace gives for it.
		/// </summary>
		public IAddress ReplaceAddress(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
		{
			return options.Replace(new XYChartLocationManager(_model).GetData<IWritableAddress>(locatingContext));
		}
		#endregion [IComponentAddressProvider メンバ]
	}
}
