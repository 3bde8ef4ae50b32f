/*
 * Turns a reference key into a display name or ILocationDescriptor. It looks up the provider
 * registered for the reference-type string. Every IReferenceKeyDisplayNameProvider resolved from
 * IoC takes part. The base class defaults both results to LocationService's combined location.
 */
using System.Collections.Generic;
using System.Linq;

using Torvoto.Infrastructure;
using FenviDor.Locating;

namespace FenviDor.Reference
{
    public abstract class ReferenceKeyDisplayNameProviderBase : IReferenceKeyDisplayNameProvider
    {
        public abstract string ReferenceType { get; }

        public virtual string GetDisplayName(object key)
        {
            return LocationService.GetCombinedLocation(key);
        }

        public virtual ILocationDescriptor GetLocationDescriptor(object key)
        {
            return LocationService.GetCombinedLocationDescriptor(key);
        }
    }

    public class ReferenceKeyDisplayNameConverter
    {
        /// <summary>
        /// Built on first access and then kept. ToDictionary throws on two providers with the same
        /// ReferenceType; nothing is stored in that case, so the next access tries again.
        /// </summary>
        private static Dictionary<string, IReferenceKeyDisplayNameProvider> _converters;
        private static Dictionary<string, IReferenceKeyDisplayNameProvider> Converters
        {
            get { return _converters ?? (_converters = IoC.ResolveAll<IReferenceKeyDisplayNameProvider>().ToDictionary(x => x.ReferenceType)); }
        }

        public static string GetDisplayName(string referenceType, object key)
        {
            IReferenceKeyDisplayNameProvider converter;
            if (Converters.TryGetValue(referenceType, out converter))
            {
                return converter.GetDisplayName(key);
            }
            // With no provider for the type, the key's own ToString is shown.
            return key.ToString();
        }

        public static ILocationDescriptor GetLocationDescriptor(string referenceType, object key)
        {
            IReferenceKeyDisplayNameProvider converter;
            if (Converters.TryGetValue(referenceType, out converter))
            {
                return converter.GetLocationDescriptor(key);
            }
            else
            {
                // Falls back to the key itself when it is an ILocationDescriptor; otherwise
                // returns null.
                return key as ILocationDescriptor;
            }
        }
    }
}
