/*
 * Resolves a location built by MacroLibAddressProvider back to a macro address. GetDataCore takes
 * frames from the locating context in a fixed order. A GUID frame picks the macro, an index frame
 * picks its address definition, and a BitAddress or WordAddress frame from AddressDefinitionsTable
 * picks the address. If frames remain after that, an AddressLocationManager resolves the rest
 * inside the chosen address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Macro
{
    public class MacroLibLocationManager : LocationManager
    {
        private readonly IEnumerable<IMacroModel> _macros;

        public MacroLibLocationManager([NotNull] IEnumerable<IMacroModel> macros)
        {
            if (macros == null)
            {
                throw new ArgumentNullException("macros");
            }
            _macros = macros;
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            var guidFrame = locatingContext.Dequeue<GuidIdentityLocationFrame>();
            // A location that ends right after the macro frame counts as found, but nothing is
            // passed to getData.
            if (!locatingContext.HasFrame)
            {
                return true;
            }
            // First throws InvalidOperationException when no macro in the collection has this id.
            var macro = _macros.First(t => t.UniqueId == guidFrame.Id);

            var indexFrame = locatingContext.Dequeue<IndexLocationFrame>();
            var addressDefinition = macro.AddressDefinitions[indexFrame.Index];

            var propertyFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            // The property frame alone decides which address of the definition is used, whatever
            // the definition's AddressType is.
            if (propertyFrame == AddressDefinitionsTable.BitAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(addressDefinition.BitAddress);
                    }
                    return true;
                }
                var addressManager = new AddressLocationManager(addressDefinition.BitAddress);
                return addressManager.TryGetData(locatingContext, getData);
            }
            else if (propertyFrame == AddressDefinitionsTable.WordAddress)
            {
                if (!locatingContext.HasFrame)
                {
                    if (getData != null)
                    {
                        getData(addressDefinition.WordAddress);
                    }
                    return true;
                }
                var addressManager = new AddressLocationManager(addressDefinition.WordAddress);
                return addressManager.TryGetData(locatingContext, getData);
            }
            else
            {
                // Any other property frame is rejected with an exception rather than ignored.
                throw new NotRecognizedLocationFrameException(propertyFrame);
            }
        }
    }

    /// <summary>
    /// Holds the shared frames that name the two address properties; providers write them into
    /// locations, and the location manager compares against them when resolving.
    /// </summary>
    public static class AddressDefinitionsTable
    {
        [NotNull] public static IdentityLocationFrame BitAddress = new IdentityLocationFrame("BitAddress");

        [NotNull] public static IdentityLocationFrame WordAddress = new IdentityLocationFrame("WordAddress");
    }
}
