/*
 * Collects and searches the writable addresses of a single selector by delegating to one
 * sub-provider per model section: normal, setting, control settings, display settings and
 * communication. GetAddresses concatenates what each section provider returns, in that fixed
 * order. FindAddress passes each section a location extended by its frame from
 * SingleSelectorLocationTable, so every result can later be routed back through
 * SingleSelectorLocationManager. ReplaceAddress takes that path. It resolves a locating context to
 * the address object and hands it to the replace options. The unique-id overloads narrow both
 * reads to a single component when an id is given.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart
{
	public class SingleSelectorAddressProvider : IComponentAddressProvider
	{
		private readonly ISingleSelectorModel _model;

		public SingleSelectorAddressProvider([NotNull] ISingleSelectorModel model)
		{
			if (model == null)
				throw new ArgumentNullException("model");

			_model = model;
		}

		public IEnumerable<IWritableAddress> GetAddresses()
		{
			var addresses = new List<IWritableAddress>();

			addresses.AddRange(new SingleSelectorNormalAddressProvider(_model.NormalInfo).GetAddresses());
			addresses.AddRange(new SingleSelectorSettingAddressProvider(_model.SettingInfo, false).GetAddresses());
			addresses.AddRange(new ControlSettingAddressProvider(_model.ControlSettingsProperty).GetAddresses());
			addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
			addresses.AddRange(new CommunicationSettingAddressProvider(_model.CommunicationSetting).GetAddresses());

			return addresses;
		}

		/// <summary>
		/// A null or Guid.Empty id searches every section. A non-empty id that differs from the
		/// model's returns an empty list. A matching id returns only the normal section's results.
		/// </summary>
		public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
		{
			var addressSearchFind = false;

			var resultList = new List<AddressSearchResult>();

			// The Guid.Empty check lets callers pass an empty id to mean "no filter", the same as
			// null.
			if (UniqueId.HasValue && UniqueId != Guid.Empty)
			{
				if (_model.UniqueId != UniqueId)
				{
					return resultList;
				}
				addressSearchFind = true;
			}

			// Normal-section results always come first. They are the only results kept when the
			// search was narrowed by a matching id.
			resultList.AddRange(new SingleSelectorNormalAddressProvider(_model.NormalInfo).FindAddresses(options, parentLocation.AppendNew(SingleSelectorLocationTable.NormalInfo)));

			// Returning early here is the matching-id case, so the setting, control, display and
			// communication sections are not searched.
			if (addressSearchFind)
			{
				return resultList;
			}

			resultList.AddRange(new SingleSelectorSettingAddressProvider(_model.SettingInfo,false).FindAddresses(options, parentLocation.AppendNew(SingleSelectorLocationTable.SettingInfo)));
			resultList.AddRange(new ControlSettingAddressProvider(_model.ControlSettingsProperty).FindAddresses(options, parentLocation.AppendNew(SingleSelectorLocationTable.ControlSettingsProperty)));
			resultList.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(SingleSelectorLocationTable.DisplaySettings)));
			resultList.AddRange(new CommunicationSettingAddressProvider(_model.CommunicationSetting).FindAddresses(options, parentLocation.AppendNew(SingleSelectorLocationTable.CommunicationSetting)));

			return resultList;
		}

		public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
		{
			return options.Replace(new SingleSelectorLocationManager(_model).GetData<IWritableAddress>(locatingContext), options);
		}

		/// <summary>
		/// Same filter as FindAddress, but a matching id yields the full GetAddresses list rather
		/// than only the normal section.
		/// </summary>
		public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
		{
			if (UniqueId.HasValue && UniqueId != Guid.Empty && _model.UniqueId != UniqueId)
			{
				return new List<IWritableAddress>();
			}

			return GetAddresses();
		}
	}
}
