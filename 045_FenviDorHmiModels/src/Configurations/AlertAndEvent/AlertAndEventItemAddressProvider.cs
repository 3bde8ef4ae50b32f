/*
 * Collects the writable addresses referenced by an alert-and-event item, taken from its trigger
 * conditions and from its before, after and restore actions. Each part is handed to a new
 * GraphicsConditionAddressProvider or AlertAndEventActionAddressProvider, and null parts are
 * skipped. Search results also carry a location path that starts at the caller's parent location.
 * AlertAndEventItemLocationManager can walk that path back to the same data, which lets
 * ReplaceAddressCore find the address to swap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    /// <inheritdoc />
    public class AlertAndEventItemAddressProvider : AddressProvider
    {
        /// <summary>
        /// The item being scanned. It is read again on every call, so results always reflect its
        /// current conditions and actions.
        /// </summary>
        private readonly IAlertAndEventItemModel _model;

        /// <inheritdoc />
        /// <exception cref="T:System.ArgumentNullException"><paramref name="model" /> is <c>null</c>.</exception>
        public AlertAndEventItemAddressProvider([NotNull] IAlertAndEventItemModel model)
        {
            this._model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <inheritdoc />
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Results come out lazily, in a fixed order: conditions, then the before, after and
            // restore actions. A missing part adds nothing and is not treated as an error.
            if (this._model.TriggerConditionCollection != null)
            {
                // Flattens the addresses of every condition into one sequence, keeping the
                // collection's order.
                foreach (IWritableAddress withWritableAddress in this._model.TriggerConditionCollection.SelectMany<IGraphicsConditionModel, IWritableAddress>(graphicsConditionModel => new GraphicsConditionAddressProvider(graphicsConditionModel).GetAddresses()))
                    yield return withWritableAddress;
            }
            if (this._model.BeforeAction != null)
            {
                foreach (IWritableAddress address in new AlertAndEventActionAddressProvider(this._model.BeforeAction).GetAddresses())
                    yield return address;
            }
            if (this._model.AfterAction != null)
            {
                foreach (IWritableAddress address in new AlertAndEventActionAddressProvider(this._model.AfterAction).GetAddresses())
                    yield return address;
            }
            if (this._model.RestoreAction != null)
            {
                foreach (IWritableAddress address in new AlertAndEventActionAddressProvider(this._model.RestoreAction).GetAddresses())
                    yield return address;
            }
        }

        /// <inheritdoc />
        protected override IEnumerable<AddressSearchResult> FindAddressesCore(
            FenviDor.Locating.Location parentLocation,
            Func<IAddress, bool> filter)
        {
            // Only runs when the collection is non-null and non-empty, so the snapshot below is
            // never taken for nothing.
            if (this._model.TriggerConditionCollection != null && this._model.TriggerConditionCollection.Any<IGraphicsConditionModel>())
            {
                // The snapshot is used only to turn each condition into its position. For example,
                // the third condition gets the path parent/TriggerConditionCollection/2.
                List<IGraphicsConditionModel> list = this._model.TriggerConditionCollection.ToList<IGraphicsConditionModel>();
                foreach (AddressSearchResult withSearchResult in this._model.TriggerConditionCollection.SelectMany<IGraphicsConditionModel, AddressSearchResult>(conditionModel => new GraphicsConditionAddressProvider(conditionModel).FindAddresses(parentLocation.AppendNew(AlertAndEventConfigLocationTable.TriggerConditionCollection).AppendNew(new IndexLocationFrame(list.IndexOf(conditionModel))), filter)))
                    yield return withSearchResult;
            }
            if (this._model.BeforeAction != null)
            {
                // Action paths go through an Actions frame followed by a tab frame, for example
                // parent/Actions/BeforeAction. This matches the identity-then-tab dequeue order in
                // AlertAndEventItemLocationManager.
                foreach (AddressSearchResult addressSearchResult in new AlertAndEventActionAddressProvider(this._model.BeforeAction).FindAddresses(parentLocation.AppendNew(AlertAndEventConfigLocationTable.Actions).AppendNew(AlertAndEventConfigLocationTable.BeforeAction), filter))
                    yield return addressSearchResult;
            }
            if (this._model.AfterAction != null)
            {
                foreach (AddressSearchResult addressSearchResult in new AlertAndEventActionAddressProvider(this._model.AfterAction).FindAddresses(parentLocation.AppendNew(AlertAndEventConfigLocationTable.Actions).AppendNew(AlertAndEventConfigLocationTable.AfterAction), filter))
                    yield return addressSearchResult;
            }
            if (this._model.RestoreAction != null)
            {
                foreach (AddressSearchResult addressSearchResult in new AlertAndEventActionAddressProvider(this._model.RestoreAction).FindAddresses(parentLocation.AppendNew(AlertAndEventConfigLocationTable.Actions).AppendNew(AlertAndEventConfigLocationTable.RestoreAction), filter))
                    yield return addressSearchResult;
            }
        }

        /// <inheritdoc />
        protected override IAddress ReplaceAddressCore(
            LocatingContext locatingContext,
            AddressReplaceOptions options)
        {
            // Resolves the context's path to the address it points at, using the location manager,
            // and then lets the options produce the replacement address from it.
            return options.Replace(new AlertAndEventItemLocationManager(this._model).GetData<IWritableAddress>(locatingContext), null);
        }
    }
}
