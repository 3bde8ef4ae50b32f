/*
 * Collects and searches the writable addresses of a rectangle component. It hands the work to the
 * address providers of the rectangle's three parts: the dynamic graph, the lamp and the display
 * setting. Each call builds fresh child providers from the wrapped model, so nothing is kept
 * between calls. Searches extend the caller's location with the tab frames from
 * RectangleLocationTable. Replacement resolves the target address through RectangleLocationManager
 * using those same frames.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.Rectangle;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Rectangle
{
	public class RectangleAddressProvider : IComponentAddressProvider
	{
		#region Fields

		private readonly IRectangleModel _model;

		#endregion

		#region Constructors

		/// <summary>
		/// The model is required, so a null model fails here rather than on the first query.
		/// </summary>
		public RectangleAddressProvider([NotNull] IRectangleModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			this._model = model;
		}

		#endregion

		#region Implementation of IAddressSearcher

		/// <summary>
		/// Results come in part order: dynamic graph, then lamp, then display setting.
		/// </summary>
		public IEnumerable<IWritableAddress> GetAddresses()
		{
			var addresses = new List<IWritableAddress>();
			addresses.AddRange(new DynamicGraphAddressProvider(this._model.DynamicGraph).GetAddresses());
			addresses.AddRange(new LampForClosedAddressProvider(this._model.Lamp).GetAddresses());
			addresses.AddRange(new DisplaySettingAddressProvider(this._model.DisplaySetting).GetAddresses());
			return addresses;
		}

		public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
		{
			bool isIdentityFound = false;
			var addresses = new List<AddressSearchResult>();
			// A non-empty UniqueId that differs from the model's UniqueId ends the search with an
			// empty list.
			if (UniqueId.HasValue && UniqueId != Guid.Empty)
			{
				Guid realUniqueId = this._model.UniqueId;
				if (UniqueId != realUniqueId)
				{
					return addresses;
				}
				else
				{
					isIdentityFound = true;
				}
			}
			if (isIdentityFound)
			{
				return addresses;
			}

			// This is reached only when UniqueId is null or Guid.Empty. Each part is searched
			// under its own tab frame, so every result carries a path back to that part.
			addresses.AddRange(new DynamicGraphAddressProvider(this._model.DynamicGraph).FindAddresses(options, parentLocation.AppendNew(RectangleLocationTable.DynamicGraph)));
			addresses.AddRange(new LampForClosedAddressProvider(this._model.Lamp).FindAddresses(options, parentLocation.AppendNew(RectangleLocationTable.Lamp)));
			addresses.AddRange(new DisplaySettingAddressProvider(this._model.DisplaySetting).FindAddresses(options, parentLocation.AppendNew(RectangleLocationTable.DisplayInfo)));
			return addresses;
		}

		public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
		{
			// The locating context must lead to a writable address inside this rectangle. The
			// resolved address goes to options.Replace, and its result is returned.
			return options.Replace(new RectangleLocationManager(this._model).GetData<IWritableAddress>(locatingContext));
		}
		#endregion
	}
}
