/*
 * Collects, searches and replaces the PLC addresses used by one HMI window. The addresses come
 * from the window's actions, its timer list, its data transmission list and each of its graphics.
 * Sub-lists are handled by short-lived providers built per call, and graphics by providers from
 * the injected factory. Every search result carries a Location path built by appending frames: the
 * parent path, then the window frame, then a Properties or Graphics frame, then deeper frames.
 * ReplaceAddress reads that same frame order back off a LocatingContext to reach the model part
 * that owns the address. All providers read the same window model, and this class only reads it;
 * replacement is done by the sub-providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Text;
using FenviDor.Hmi.Models.Window.Action;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Window;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Window
{
    /// <summary>
    /// Address provider for a whole window; a graphic's address work is handed to the provider the
    /// factory creates for it.
    /// </summary>
    internal class WindowAddressProvider : IComponentAddressProvider
    {
        /// <summary>
        /// Window model read on every call; its lists are enumerated fresh each time, so results
        /// reflect the model's current content.
        /// </summary>
        private readonly IHmiWindowModel _model;

        /// <summary>
        /// Creates a per-graphic provider; used by GetAddresses, FindAddress,
        /// FindAddressTranslation and the Graphics branch of ReplaceAddress.
        /// </summary>
        private readonly IComponentAddressProviderFactory _factory;

        /// <summary>
        /// A null model throws ArgumentNullException.
        /// </summary>
        public WindowAddressProvider([NotNull] IHmiWindowModel model, [NotNull]IComponentAddressProviderFactory factory)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
            _factory = factory;
        }
        /// <summary>
        /// Builds a flat list in a fixed order: action addresses, then timer addresses, then data
        /// transmission addresses, then graphic addresses. A window with no actions, timers,
        /// transfers or graphics returns an empty list.
        /// </summary>
        public IEnumerable<IWritableAddress> GetAddresses()
        {
            List<IWritableAddress> addresses = new List<IWritableAddress>();
            foreach (var action in _model.Actions)
            {
                // Only bit-setting and word-setting actions write to an address; any other execute
                // type adds nothing to the list.
                switch (action.ExecuteType)
                {
                    case HMIWindowExecuteType.BitSetting:
                        addresses.Add(action.BitAddress);
                        break;
                    case HMIWindowExecuteType.WordSetting:
                        addresses.Add(action.WordAddress);
                        break;
                }
            }
            addresses.AddRange(new TimerListAddressProvider(_model.TimerList).GetAddresses());
            // Each transmission item gets its own provider, so the items' addresses appear in list
            // order.
            foreach(var dataTransmission in _model.DataTransmissionListInfo.DataTransmission)
            {
                addresses.AddRange(new DataTransmissionItemAddressProvider(dataTransmission).GetAddresses());
            }
            foreach (var item in _model.Graphics)
            {
                // The factory picks the provider type from the graphic's runtime type; its
                // addresses are appended as they are returned.
                addresses.AddRange(_factory.Create(item).GetAddresses());
            }
            return addresses;
        }

        /// <summary>
        /// Searches address usages within the range set in options. Null options or a null
        /// parentLocation throw ArgumentNullException. UniqueId is not compared with this window
        /// here; it only skips the timer and data transmission searches and is passed on to each
        /// graphic.
        /// </summary>
        public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            List<AddressSearchResult> results=new List<AddressSearchResult>();

            // The window frame comes first, so every result path below starts with the parent path
            // followed by this window.
            Location hmiWindowLocation =
                parentLocation.AppendNew(
                    HmiWindowHelper.GetLocationFrame(_model));

            // Both the project-wide and the window-wide search cover all properties and all
            // graphics of this window.
            if (options.SearchRange == SearchRange.CurrentProject || options.SearchRange == SearchRange.CurrentWindow)
            {
                // A list snapshot gives each action a stable position, and ReplaceAddress later
                // resolves the index frame against the same ordering.
                List<IHMIWindowActionModel> actions=_model.Actions.ToList();
                Location properityLocation =
                    hmiWindowLocation.AppendNew(WindowLocationTable.Properites);

                Location actionLocation = properityLocation.AppendNew(WindowLocationTable.ProperitesTable.ActionAndFunction)
                                                           .AppendNew(WindowLocationTable.ProperitesTable.ActionTable.Action);

                foreach (var item in actions)
                {
                    // The index frame is the action's position in the snapshot. For example, the
                    // third action gets index 2, giving the path
                    // Window/Properties/ActionAndFunction/Action/2.
                    results.AddRange(new HMIWindowActionAddressProvider(item).FindAddresses(options,
                                                                                            actionLocation.AppendNew(
                                                                                                WindowLocationTable.
                                                                                                    GetIndexLocationFrame
                                                                                                    (
                                                                                                        actions.IndexOf(
                                                                                                            item)))));
                }

                // Timers and data transmissions belong to the window itself, so they are searched
                // only when no component id narrows the search.
                if (!UniqueId.HasValue)
                {
                    results.AddRange(
                        new TimerListAddressProvider(_model.TimerList).FindAddresses(options,
                                                                                     properityLocation.AppendNew(
                                                                                         WindowLocationTable.
                                                                                             ProperitesTable.TimerPart)));
                    results.AddRange(
                        new DataTransmissionListAddressProvider(_model.DataTransmissionListInfo).
                            FindAddresses(
                                options,
                                properityLocation.AppendNew(WindowLocationTable.ProperitesTable.DataTransmission)));
                }
                Location locationedGraphicLocation =
                    hmiWindowLocation.AppendNew(WindowLocationTable.Graphics);
                foreach (var item in _model.Graphics)
                {
                    // Component models add their own frame under Graphics, so results point at
                    // that component. Other graphics are searched at the Graphics frame itself.
                    if(item is IComponentModel)
                    {
                        var component = item as IComponentModel;
                        results.AddRange(_factory.Create(item).FindAddress(options,
                                                                           locationedGraphicLocation.AppendNew(
                                                                               component.GetLocationFrame()),
                                                                           UniqueId)
                                );
                    }
                    else
                    {
                        results.AddRange(_factory.Create(item).FindAddress(options, locationedGraphicLocation, UniqueId));
                    }
                }
            }
            else if (options.SearchRange == SearchRange.CurrentSelected)
            {
                Location locationedGraphicLocation =
                    hmiWindowLocation.AppendNew(WindowLocationTable.Graphics);
                // In the selected-items range only graphics are searched; window actions, timers
                // and transfers are skipped.
                foreach (var item in _model.Graphics)
                {
                    // Selection keys are the string form of the graphic's Guid, so a graphic
                    // matches only when that exact string is a key.
                    if (options.SelectedComponent.ContainsKey(item.UniqueId.ToString()))
                    {
                        if (item is IComponentModel)
                        {
                            var component = item as IComponentModel;
                            results.AddRange(_factory.Create(item).FindAddress(options,
                                                                               locationedGraphicLocation.AppendNew(
                                                                                   component.GetLocationFrame()),
                                                                               UniqueId)
                            );
                        }
                        else
                        {
                            results.AddRange(
                                _factory.Create(item).FindAddress(options, locationedGraphicLocation, UniqueId));
                        }

                    }
                }
            }

            // Any other search range falls through both branches and returns an empty list.
            return results;
        }

        /// <summary>
        /// Walks the frames in the same order FindAddress appends them after the parent path, and
        /// hands the rest of the context to the sub-provider that owns the address. A null
        /// locatingContext or null options throw ArgumentNullException.
        /// </summary>
        public IAddress ReplaceAddress(Hmi.Locating.LocatingContext locatingContext, AddressReplaceOptions options)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            if (options == null)
            {
                throw new ArgumentNullException("options");
            }
            // The window frame is dequeued only to move past it; its value is not compared with
            // this window.
            locatingContext.Dequeue<WindowLocationFrame>();
            var identity = locatingContext.Dequeue<IdentityLocationFrame>();

            // Graphics path: a component frame follows, and the component is looked up by its id
            // in this window's model.
            if (identity == WindowLocationTable.Graphics)
            {
                var componentLocationFrame = locatingContext.Dequeue<ComponentLocationFrame>();
                var component =_model.Find(componentLocationFrame.ComponentId);
                // A component id that no longer exists in the window throws
                // TextReplacementException, with the id in the message.
                if (component == null)
                {
                    throw
                        new TextReplacementException("Can not find the compoent, the component id is " +
                                                     componentLocationFrame.ComponentId.ToString());
                }
                else
                {
                    return _factory.Create(component).ReplaceAddress(locatingContext, options);
                }
            }
            else if (identity == WindowLocationTable.Properites )
            {
                TabItemLocationFrame idLocationFrame = locatingContext.Dequeue<TabItemLocationFrame>();

                if (idLocationFrame == WindowLocationTable.ProperitesTable.ActionAndFunction)
                {
                    
                    // The identity frame is dequeued before the Any check, so it is used up even
                    // when the window has no actions.
                    if (locatingContext.Dequeue<IdentityLocationFrame>()==WindowLocationTable.ProperitesTable.ActionTable.Action
                        && _model.Actions.Any())
                    {
                        List<IHMIWindowActionModel> actions = _model.Actions.ToList();
                        
                        IndexLocationFrame indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();

                        // An index past the end, for example index 3 with three actions, does not
                        // match here. It falls through the later tab checks and ends in the
                        // exception below.
                        if (actions.Count > indexLocationFrame.Index)
                        {
                            return
                                new HMIWindowActionAddressProvider(actions[indexLocationFrame.Index]).ReplaceAddress(
                                    locatingContext, options);
                        }
                    }

                }

                if (idLocationFrame == WindowLocationTable.ProperitesTable.TimerPart)
                {
                    return new TimerListAddressProvider(_model.TimerList).ReplaceAddress(locatingContext, options);
                }

                if (idLocationFrame == WindowLocationTable.ProperitesTable.DataTransmission)
                {
                    return
                        new DataTransmissionListAddressProvider(_model.DataTransmissionListInfo).ReplaceAddress(
                            locatingContext, options);
                }
            


            }

            // Reached for any identity other than Graphics, and for any Properties path no branch
            // handled; the exception reports the top identity frame.
            throw new NotRecognizedLocationFrameException(identity);
        }

        /// <summary>
        /// Same search as the window-wide FindAddress, but the search range is ignored and timers
        /// and data transmissions are always searched. A UniqueId that is set and not empty must
        /// equal this window's UniqueId, or nothing is returned.
        /// </summary>
        public IEnumerable<AddressSearchResult> FindAddressTranslation(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            List<AddressSearchResult> results = new List<AddressSearchResult>();

            // Guid.Empty counts as no filter. For example, a UniqueId of another window returns
            // the empty list before any frame is built.
            if (UniqueId.HasValue && UniqueId!=Guid.Empty)
            {
                if (_model.UniqueId != UniqueId)
                {
                    return results;
                }
            }

            Location hmiWindowLocation =
                parentLocation.AppendNew(
                    HmiWindowHelper.GetLocationFrame(_model));

            List<IHMIWindowActionModel> actions = _model.Actions.ToList();
            Location properityLocation =
                hmiWindowLocation.AppendNew(WindowLocationTable.Properites);

            Location actionLocation = properityLocation.AppendNew(WindowLocationTable.ProperitesTable.ActionAndFunction)
                                                       .AppendNew(WindowLocationTable.ProperitesTable.ActionTable.Action);

            foreach (var item in actions)
            {
                results.AddRange(new HMIWindowActionAddressProvider(item).FindAddresses(options,
                                                                                        actionLocation.AppendNew(
                                                                                            WindowLocationTable.
                                                                                                GetIndexLocationFrame
                                                                                                (
                                                                                                    actions.IndexOf(
                                                                                                        item)))));
            }

            // Unlike FindAddress, these property searches run even when UniqueId has a value.
            results.AddRange(
                new TimerListAddressProvider(_model.TimerList).FindAddresses(options,
                                                                             properityLocation.AppendNew(
                                                                                 WindowLocationTable.
                                                                                     ProperitesTable.TimerPart)));
            results.AddRange(
                new DataTransmissionListAddressProvider(_model.DataTransmissionListInfo).
                    FindAddresses(
                        options,
                        properityLocation.AppendNew(WindowLocationTable.ProperitesTable.DataTransmission)));

            Location locationedGraphicLocation =
                hmiWindowLocation.AppendNew(WindowLocationTable.Graphics);
            foreach (var item in _model.Graphics)
            {
                if (item is IComponentModel)
                {
                    var component = item as IComponentModel;
                    results.AddRange(_factory.Create(item).FindAddress(
                        options,
                        locationedGraphicLocation.AppendNew(
                            component.GetLocationFrame()), UniqueId)
                        );
                }
                else
                {
                    results.AddRange(_factory.Create(item).FindAddress(options, locationedGraphicLocation, UniqueId));
                }
            }

            return results;
        }
    }

}
