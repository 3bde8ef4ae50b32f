/*
 * Writes Guid.Empty into every property that the supplied descriptor provider returns for each
 * graphic, as an operation run through the Execute override.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Descriptor;
using PasteOperations;

namespace MacroPropertyReset
{
    class MacroPropertiesResetter : OperationBase
    {
        /// <summary>
        /// Held by reference rather than copied, so changes to the caller's collection show up in
        /// later Execute calls.
        /// </summary>
        private readonly IEnumerable<IGraphic> _graphics;
        private readonly IPropertiesDescriptorProvider<Guid> _macroPropertiesDescriptorProvider;

        public MacroPropertiesResetter([NotNull] IEnumerable<IGraphic> graphics,
            [NotNull] IPropertiesDescriptorProvider<Guid> macroPropertiesDescriptorProvider)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            if (macroPropertiesDescriptorProvider == null) throw new ArgumentNullException("macroPropertiesDescriptorProvider");

            _graphics = graphics;
            _macroPropertiesDescriptorProvider = macroPropertiesDescriptorProvider;
        }

        protected override void Execute()
        {
            // Descriptors are fetched lazily, one per graphic, during iteration; their properties
            // are flattened into one stream, and no graphics means no writes.
            foreach (var propertyDescriptor in _graphics.Select(graphic => _macroPropertiesDescriptorProvider.GetDescriptor(graphic)).SelectMany(descriptor => descriptor.GetProperties()))
            {
                propertyDescriptor.SetValue(Guid.Empty);
            }
        }
    }
}
