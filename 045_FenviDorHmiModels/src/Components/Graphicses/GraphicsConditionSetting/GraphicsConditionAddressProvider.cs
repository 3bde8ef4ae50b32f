/*
 * Lists, searches and replaces the device addresses used by one graphics condition. The
 * condition's ConditionModel decides which addresses count: Bit uses BitAddressInfo alone, while
 * Word uses WordAddressInfo plus whatever a WordConditionAddressProvider built over ConditionValue
 * reports. Search results are placed under a GraphicsConditionSetting frame, then a bit or word
 * frame below it. A replacement resolves the target address from a locating context through
 * GraphicsConditionLocationManager and passes it to the replace options.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting
{
    public class GraphicsConditionAddressProvider : AddressProvider
    {
        #region Private Fields

        /// <summary>
        /// Read anew on every call and never cached, so a change to ConditionModel between calls
        /// shows up on the next call.
        /// </summary>
        private readonly IGraphicsConditionModel _model;

        #endregion

        #region Constructors

        public GraphicsConditionAddressProvider([NotNull] IGraphicsConditionModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        #endregion
    
        #region Public Methods

        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            var writableList = new List<IWritableAddress>();
            // Any ConditionModel other than Bit or Word falls through both branches and yields an
            // empty list.
            if (_model.ConditionModel == AddressType.Bit)
            {
                writableList.Add(_model.BitAddressInfo);
            }
            else if (_model.ConditionModel == AddressType.Word)
            {
                writableList.Add(_model.WordAddressInfo);
                // In word mode the word address comes first, followed by any addresses held inside
                // the comparison value.
                writableList.AddRange(new WordConditionAddressProvider(_model.ConditionValue).GetAddresses());
            }
            return writableList;
        }
        #endregion
    
        #region Protected Methods

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<Hmi.Address.IAddress, bool> filter)
        {
            var addressSearchResultList = new List<AddressSearchResult>();

            // Every result shares this frame, so a bit hit is located at
            // parent/GraphicsConditionSetting/BitConditionAddress and a word hit at
            // parent/GraphicsConditionSetting/WordConditionAddress.
            var graphicsConditionLocation = parentLocation.AppendNew(GraphicsConditionLocationTable.GraphicsConditionSetting);
            if (_model.ConditionModel == AddressType.Bit)
            {
                addressSearchResultList.AddRange(
                        AddressUtils.FindAddress(_model.BitAddressInfo, graphicsConditionLocation.AppendNew(GraphicsConditionLocationTable.BitConditionAddress), filter));
            }
            else if (_model.ConditionModel == AddressType.Word)
            {
                addressSearchResultList.AddRange(
                    AddressUtils.FindAddress(_model.WordAddressInfo, graphicsConditionLocation.AppendNew(GraphicsConditionLocationTable.WordConditionAddress), filter));
                // The comparison value's own provider adds its frames under a WordCondition frame,
                // which keeps its hits apart from the word address hit above.
                addressSearchResultList.AddRange(
                    new WordConditionAddressProvider(_model.ConditionValue).FindAddresses(
                        graphicsConditionLocation.AppendNew(GraphicsConditionLocationTable.WordCondition), filter));
            }

            return addressSearchResultList;
        }

        protected override Hmi.Address.IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // GraphicsConditionLocationManager follows the path in the locating context down to an
            // IWritableAddress, and whatever options.Replace returns for it becomes the result.
            return
                options.Replace(
                    new GraphicsConditionLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }
        #endregion
    }
}
