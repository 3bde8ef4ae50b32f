/*
 * Lists, searches and replaces the addresses of an elbow component by delegating to the providers
 * of its display-settings and dynamic-graph parts, in that order. FindAddress tags each part's
 * results with the parent location plus that part's ElbowLocationTable frame. ReplaceAddress hands
 * its locating context to ElbowLocationManager, which dequeues those same frames. The frames
 * appended here and the ones the manager recognises therefore have to stay in step, or a search
 * result cannot be resolved for replacement.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.ElbowPart
{
    /// <summary>
    /// エルボアドレスプロバイダーを格納します。
    /// </summary>
    public class ElbowAddressProvider : IComponentAddressProvider
    {
        private readonly IElbowComponentModel _model;

        /// <summary>
        /// エルボアドレスプロバイダークラスのインスタンスを生成します。
        /// </summary>
        /// <param name="model"></param>
        public ElbowAddressProvider([NotNull]IElbowComponentModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }


        /// <inheritdoc />
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            List<IWritableAddress> addresses = new List<IWritableAddress>();
            
            // DisplayConditionAddressProvider rejects a null model in its constructor, so an elbow
            // with no DisplaySettings makes this call throw ArgumentNullException instead of
            // adding nothing.
            addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
            
            addresses.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).GetAddresses());
            
            return addresses;
        }

        /// <inheritdoc />
        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
		    bool skip = false;
            List<AddressSearchResult> addresses = new List<AddressSearchResult>();

            // Only a non-empty UniqueId stops the search early: an id different from the model's
            // returns the empty list at once, and an equal id sets skip, which also returns the
            // empty list. A null id or Guid.Empty lets the search run over both parts.
            if (UniqueId != null)
            {
                if (UniqueId != Guid.Empty)
                {
                    var targetAddresses = _model.UniqueId;
                    if (targetAddresses != UniqueId)
                        return addresses;
                    else
                        skip = true;  // 属性 によってはアドレスを持たないのでスキップのみ
                }
            }

            if (skip)
                return addresses;

            // Each part is searched under the parent location with its own frame appended through
            // AppendNew, e.g. parent plus DisplaySettings, so a hit can be navigated back to that
            // part.
            addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(ElbowLocationTable.DisplaySettings)));
            
            addresses.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).FindAddresses(options, parentLocation.AppendNew(ElbowLocationTable.DynamicGraphInfo)));
            
            return addresses;
        }

        /// <inheritdoc />
        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            var addressManager = new ElbowLocationManager(_model);
            // The location manager walks the context from its first frame down to the stored
            // address; that address and null go to options.Replace, whose result is returned
            // unchanged.
            return options.Replace(addressManager.GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
