/*
 * Exposes the addresses held by a sampling channel so they can be listed, searched and replaced.
 * The three operations only see anything when the channel has a non-empty SampleId. The hidden
 * register address is included only when UseHiddenReg is set, and each configure's addresses come
 * from SamplingChannelConfigureAddressProvider. Replacement resolves its target through
 * SamplingChannelLocationManager, so the paths built in FindAddressesCore must match the frames
 * that manager dequeues.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SamplingChannel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Reference;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Hmi.Models.Components.Parts.SamplingChannel {
  public class SamplingChannelAddressProvider : AddressProvider {
    private readonly ISamplingChannel _model;

    public SamplingChannelAddressProvider(ISamplingChannel model) {
      this._model = model ?? throw new ArgumentNullException(nameof(model));
    }

    public override IEnumerable<IWritableAddress> GetAddresses() {
      var result = new List<IWritableAddress>();

      // An unbound channel (null or empty SampleId) contributes no addresses, even if it still
      // holds configures.
      if (this._model.SampleId.HasValue && this._model.SampleId != Guid.Empty) {
        if (this._model.UseHiddenReg) {
          result.Add(new NewAddressToWriteableAddressAdapter(this._model.ChannelHiddenAddress));
        }

        foreach (var c in this._model.Configures) {
          result.AddRange(new SamplingChannelConfigureAddressProvider(c).GetAddresses());
        }
      }

      return result;
    }


    protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter) {
      var result = new List<AddressSearchResult>();

      if (this._model.SampleId.HasValue && this._model.SampleId != Guid.Empty) {
        if (this._model.UseHiddenReg) {
          result.AddRange(new NewAddressToWriteableAddressAdapter(this._model.ChannelHiddenAddress).FindAddress(parentLocation
            .AppendNew(TrendChartLocationTable.ChannelHiddenAddress), filter));
        }

        // Materialized so IndexOf can give each configure's position. For example, the third
        // configure is found under ChannelSettingsInfo, then index frame 2, which the location
        // manager turns back into configureList[2].
        var configures = this._model.Configures.ToList();

        foreach (var c in configures) {
          result.AddRange(new SamplingChannelConfigureAddressProvider(c).FindAddresses(parentLocation
            .AppendNew(TrendChartLocationTable.ChannelSettingsInfo).AppendNew(TrendChartLocationTable.GetIndexLocationFrame(configures.IndexOf(c))), filter));
        }
      }

      return result;
    }

    protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options) {
      // The locating context walks the same frames that FindAddressesCore appended, and
      // options.Replace receives the resolved writable address.
      return options.Replace(new SamplingChannelLocationManager(this._model).GetData<IWritableAddress>(locatingContext));

    }
  }
}
