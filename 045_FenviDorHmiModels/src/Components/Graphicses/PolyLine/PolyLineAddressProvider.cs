/*
 * Gathers, searches and replaces the writable addresses held by a polyline component by handing
 * each task to the address providers of its dynamic graph, lamp and display setting parts.
 * FindAddress checks the requested unique id first and then searches each part under a child
 * location built from PolyLineLocationTable. ReplaceAddress resolves its target through
 * PolyLineLocationManager, so the tab frames used here are the ones that manager reads back.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.PolyLine {
	using System.Collections.Generic;
	using Address;
	using SearchAndReplace.Address;
	using FenviDor.Hmi.Components.Graphicses.PolyLine;
	using FenviDor.Locating;
	using Torvoto.Annotations;
	using Components.Graphicses.DisplaySetting;
	using Components.Graphicses.DynamicGraph;
	using Components.Graphicses.Lamp;
	using Locating;
	using System;
	using FenviDor.Hmi.Address;

	public class PolyLineAddressProvider :  IComponentAddressProvider {
		readonly IPolyLineModel _model;

		public PolyLineAddressProvider([NotNull] IPolyLineModel model) {
			if (model == null) throw new ArgumentNullException(nameof(model));
			_model = model;
		}

		public IEnumerable<IWritableAddress> GetAddresses() {
			var addresses = new List<IWritableAddress>();
			// The result lists dynamic graph addresses first, then lamp addresses, then display
			// setting addresses.
			addresses.AddRange(new DynamicGraphAddressProvider(this._model.DynamicGraph).GetAddresses());
			addresses.AddRange(new LampForUnClosedAddressProvider(this._model.Lamp).GetAddresses());
			addresses.AddRange(new DisplaySettingAddressProvider(this._model.DisplaySetting).GetAddresses());
			return addresses;
		}

		public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation,Guid? UniqueId) {
			bool IsComponentMatched = false;
			List<AddressSearchResult> list = new List<AddressSearchResult>();
			// A null id or Guid.Empty skips the id check, and all three parts are searched.
			if (UniqueId.HasValue) {
				if (UniqueId != Guid.Empty) {
					// A different id means the match lies elsewhere, so an empty list comes back.
					if (this._model.UniqueId != UniqueId) {
						return list;
					}
					IsComponentMatched = true;
				}
			}
			if (IsComponentMatched) {
				//只要找到了匹配的那个Component，它的里面就不应该再有匹配的子Component
				return list;
			}
			// Each part's location is the parent path plus that part's tab frame, which
			// PolyLineLocationManager later dequeues to route to the same part.
			list.AddRange(new DynamicGraphAddressProvider(this._model.DynamicGraph).FindAddresses(options, parentLocation.AppendNew(PolyLineLocationTable.DynamicGraph)));
			list.AddRange(new LampForUnClosedAddressProvider(this._model.Lamp).FindAddresses(options, parentLocation.AppendNew(PolyLineLocationTable.Lamp)));
			list.AddRange(new DisplaySettingAddressProvider(this._model.DisplaySetting).FindAddresses(options, parentLocation.AppendNew(PolyLineLocationTable.DisplayInfo)));
			return list;
		}

		public IAddress ReplaceAddress(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options) {
			// The location manager consumes frames from locatingContext to find the stored
			// address, and options.Replace is called with that address and null.
			return options.Replace(new PolyLineLocationManager(this._model).GetData<IWritableAddress>(locatingContext), null);
		}

		public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId) {
			// Any call to this method throws.
			throw new NotSupportedException();
		}
	}
}
