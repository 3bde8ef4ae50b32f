/*
 * Serves a group of graphics as one address provider by delegating to a provider for each member,
 * which the injected factory creates anew on every call. GetAddresses gathers all members'
 * addresses. FindAddress searches them while building each result's location, and ReplaceAddress
 * follows a LocatingContext back to the member that owns the address. FindAddress and
 * ReplaceAddress must agree on that location layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components
{
    internal class GroupAddressProvider : IComponentAddressProvider
    {
        private readonly IGroupGraphicModel _model;
        private readonly IComponentAddressProviderFactory _factory;

        public GroupAddressProvider(
            [NotNull] IGroupGraphicModel model,
            [NotNull] IComponentAddressProviderFactory factory)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }

            _model = model;
            _factory = factory;
        }

        public IEnumerable<IWritableAddress> GetAddresses()
        {
            var result = new List<IWritableAddress>();

            // Results keep member order: all addresses of the first member, then those of the
            // second, and so on. An empty group yields an empty list.
            foreach (var graphic in _model.Graphics)
            {
                result.AddRange(_factory.Create(graphic)
                                        .GetAddresses());
            }

            return result;
        }

        public IEnumerable<AddressSearchResult> FindAddress(
            AddressSearchOptions options,
            Location parentLocation,
            Guid? UniqueId)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            var result = new List<AddressSearchResult>();
            foreach (var graphic in _model.Graphics)
            {
                // Example: members rect, button (a component) and lamp. Rect and lamp report at
                // parentLocation, while button's results carry parentLocation plus button's frame,
                // which ReplaceAddress later reads back.
                if (graphic is IComponentModel)
                {
                    var component = graphic as IComponentModel;
                    result.AddRange(
                        _factory.Create(graphic)
                                .FindAddress(options, parentLocation.AppendNew(component.GetLocationFrame()), UniqueId));
                }
                else
                {
                    result.AddRange(
                        _factory.Create(graphic)
                                .FindAddress(options, parentLocation, UniqueId));
                }
            }
            return result;
        }

        /// <summary>
        /// A component member is found by the component frame that FindAddress appended for it; the shapes
        /// share the group's location, so the replacement goes to the first shape that has addresses.
        /// </summary>
        public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            // Only a ComponentLocationFrame at the head of the context selects a component member.
            // Any other frame falls through to the shape search below.
            var componentFrame = locatingContext.CurrentFrame as ComponentLocationFrame;
            if (componentFrame != null)
            {
                // The frame is consumed before delegating, so the component's own provider sees
                // the next frame in the context rather than this one.
                locatingContext.Dequeue();
                // Only component members are matched on UniqueId. If two shared an id, the first
                // in group order would win.
                var component = _model.Graphics.FirstOrDefault(t => t is IComponentModel && t.UniqueId == componentFrame.ComponentId);
                if (component == null)
                {
                    throw new InvalidOperationException("Can not find the component, the component id is " + componentFrame.ComponentId);
                }
                return _factory.Create(component).ReplaceAddress(locatingContext, options);
            }

            // Providers are built lazily, and the search stops at the first shape with any
            // address. With rect (no addresses) followed by lamp, the replacement goes to lamp,
            // and later shapes are never asked.
            var shape = _model.Graphics.Where(t => !(t is IComponentModel))
                              .Select(t => _factory.Create(t))
                              .FirstOrDefault(t => t.GetAddresses().Any());
            if (shape == null)
            {
                throw new InvalidOperationException("The group has no address at this location.");
            }
            return shape.ReplaceAddress(locatingContext, options);
        }
    }
}
