/*
 * Gathers the addresses used by a G-code editor component from three of its parts: display
 * settings, general info and keyboard data. Each part has its own sub-provider, and these run
 * lazily in that fixed order. A search tags each result's location with the part's tab frame from
 * GCodeEditorLocationTable. A replace walks a location context through GCodeEditorLocationManager
 * to reach the stored address before swapping it.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
namespace FenviDor.Hmi.Models.Components.Parts.GCodeEditor
{
    internal class GCodeEditorAddressProvider : IComponentAddressProvider
    {
        #region Fields

        private readonly IGCodeEditorModels _model;

        #endregion

        #region Construction

        public GCodeEditorAddressProvider([NotNull] IGCodeEditorModels model)
        {
            if(model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        #endregion
                #region Public Methods

        public IEnumerable<AddressSearchResult> FindAddress([NotNull] AddressSearchOptions options, [NotNull] Location parentLocation, Guid? UniqueId)
        {
            // A null or empty id matches any component. A non-empty id that differs from this
            // model's id ends the search with no results, so only the targeted component is
            // searched.
            if ((UniqueId != null) && (UniqueId != Guid.Empty) && (UniqueId != _model.UniqueId))
                yield break;
            
            // Each sub-search gets the parent location extended by that part's tab frame. A found
            // address therefore points at the tab that holds it, for example parent →
            // DisplaySettings → inner frames.
            foreach (var result in new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(GCodeEditorLocationTable.DisplaySettings)))
            {
                yield return result;
            }
            
            foreach (var result in new GCodeEditorNormalAddressProvider(_model.NormalInfo).FindAddresses(options, parentLocation.AppendNew(GCodeEditorLocationTable.NormalInfo)))
            {
                yield return result;
            }
            foreach (var result in new NumericCharKeyBoardAddressProvider(_model.KeyBoardData).FindAddresses(options, parentLocation.AppendNew(GCodeEditorLocationTable.KeyBoardSettings)))
            {
                yield return result;
            }
        }

        /// <summary>
        /// Uses the same three sub-providers in the same order as FindAddress, but with no id
        /// filter and no location paths.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            foreach (var address in new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses())
            {
                yield return address;
            }
            
            foreach (var address in new GCodeEditorNormalAddressProvider(_model.NormalInfo).GetAddresses())
            {
                yield return address;
            }

            foreach (var address in new NumericCharKeyBoardAddressProvider(_model.KeyBoardData).GetAddresses())
            {
                yield return address;
            }
        }

        public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
        {
            // Every call throws; filtering by unique id is done through the id argument of
            // FindAddress instead.
            throw new NotSupportedException();
        }

        public IAddress ReplaceAddress([NotNull] LocatingContext locatingContext, [NotNull] AddressReplaceOptions options)
        {
            // The location manager consumes the context frame by frame to fetch the address
            // object, and options.Replace then substitutes it.
            return options.Replace(new GCodeEditorLocationManager(_model).GetData<IWritableAddress>(locatingContext), options);
        }

        #endregion
    }
}
