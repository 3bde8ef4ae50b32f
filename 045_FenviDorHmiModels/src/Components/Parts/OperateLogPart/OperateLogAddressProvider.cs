/*
 * Collects and searches the addresses held by an operate-log component by delegating to three
 * section providers: normal info, display settings and query. GetAddresses joins their addresses
 * in that order. FindAddress does the same with search results, giving each section a child
 * location so every result carries its path. ReplaceAddress resolves a single writable address
 * through the operate-log location manager before applying the replacement. Providers are built
 * around the held model on each call, so every call sees the model's current sections.
 */
#region

using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Query;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart
{
	public class OperateLogAddressProvider : IComponentAddressProvider
	{
		private readonly IOperateLogModel _model;

		public OperateLogAddressProvider([Torvoto.Annotations.NotNull] IOperateLogModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}
			_model = model;
		}

		#region Implementation of IComponentAddressProvider

		public IEnumerable<IWritableAddress> GetAddresses()
		{
			var addresses = new List<IWritableAddress>();
			addresses.AddRange(new OperateLogNormalAddressProvider(_model.OperateLogNormalInfo).GetAddresses());
			addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
			addresses.AddRange(new OperateLogQueryAddressProvider(_model.OperateLogQuery).GetAddresses());
			return addresses;
		}

		/// <summary>
		/// A non-empty UniqueId ends the search with an empty list, whether or not it equals the
		/// model's id; results come back only when UniqueId is null or Guid.Empty.
		/// </summary>
		public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options,
			Location parentLocation,
			Guid? UniqueId)
		{
			var graphUniqueId = false;
			var results = new List<AddressSearchResult>();
			if (UniqueId != null && UniqueId != Guid.Empty)
			{
				var realId = _model.UniqueId;
				if (realId != UniqueId)
				{
					return results;
				}
				graphUniqueId = true;
			}
			if (graphUniqueId)
			{
				return results;
			}
			// Each section is searched under parentLocation plus its own frame, so a hit in the
			// query section is located under the OperateLogQuery frame.
			results.AddRange(new OperateLogNormalAddressProvider(_model.OperateLogNormalInfo).FindAddresses(options,
				parentLocation.AppendNew(OperateLogLocationTable.OperateLogNormalModel)));
			results.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options,
				parentLocation.AppendNew(OperateLogLocationTable.DisplaySettings)));
			results.AddRange(new OperateLogQueryAddressProvider(_model.OperateLogQuery).FindAddresses(options,
				parentLocation.AppendNew(OperateLogLocationTable.OperateLogQuery)));
			return results;
		}

		public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
		{
			return options.Replace(new OperateLogLocationManager(_model).GetData<IWritableAddress>(locatingContext));
		}

		public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
