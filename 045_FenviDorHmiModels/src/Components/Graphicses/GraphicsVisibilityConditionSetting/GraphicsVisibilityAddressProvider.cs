/*
 * Collects the device addresses of a graphics visibility model by handing each entry of its
 * ConditionCollection to a GraphicsConditionAddressProvider. Listing and searching follow
 * different rules. GetAddresses includes every condition whatever IsControlLogic says, while a
 * search only runs when control logic is on and the collection is not empty. Search hits are
 * placed under ControlLogic and then the condition's index. Replacement reads those same frames
 * back through GraphicsVisibilityLocationManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsVisibilityConditionSetting;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting
{
    internal class GraphicsVisibilityAddressProvider : AddressProvider
    {
        #region Private Fields

        private readonly IGraphicsVisibilityModel _model;

        #endregion

        #region Constructors

        public GraphicsVisibilityAddressProvider([NotNull] IGraphicsVisibilityModel model)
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
            // IsControlLogic is not checked here, so conditions stay in the list even while
            // control logic is switched off.
            foreach (var graphicsConditionModel in _model.ConditionCollection)
            {
                writableList.AddRange(new GraphicsConditionAddressProvider(graphicsConditionModel).GetAddresses());
            }
            return writableList;
        }

        #endregion
    
        #region Protected Methods

        protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
        {
            var addressSearchResultList = new List<AddressSearchResult>();

            // With logic off or no conditions, the search returns an empty list.
            if (_model.IsControlLogic && _model.ConditionCollection.Any())
            {
                var graphicsVisiblityLocation = parentLocation.AppendNew(GraphicsVisibilityLocationTable.ControlLogic);

                // Takes a list snapshot so that each condition's index frame matches its position.
                // For example, the third condition is searched under
                // parent/ControlLogic/2/GraphicsConditionSetting/...
                var graphicsConditionModelList = _model.ConditionCollection.ToList();
                foreach (var graphicsConditionModel in graphicsConditionModelList)
                {
                    addressSearchResultList.AddRange(
                        new GraphicsConditionAddressProvider(graphicsConditionModel).FindAddresses(
                            graphicsVisiblityLocation.AppendNew(
                                GraphicsVisibilityLocationTable.GetIndexLocationFrame(
                                    graphicsConditionModelList.IndexOf(graphicsConditionModel))), filter));
                }
            }

            return addressSearchResultList;
        }

        protected override IAddress ReplaceAddressCore(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            // The location manager decodes the ControlLogic/index frames that FindAddressesCore
            // builds, then hands the rest of the path to the condition's own manager.
            return options.Replace(new GraphicsVisibilityLocationManager(_model).GetData<IWritableAddress>(locatingContext));
        }

        #endregion
    }
}
