/*
 * Resets graphic properties: for every graphic it asks the provider for a property descriptor,
 * flattens the properties of all descriptors into one sequence, and sets each property to
 * Guid.Empty when ResetPropertyValues runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Descriptor;

namespace PropertyReset {
    internal class GraphicPropertyResetter : ValueResetBase {
        private readonly IEnumerable<IGraphic> graphics;
        private readonly IPropertiesDescriptorProvider<Guid> dataSamplePropertiesDescriptorProvider;

        public GraphicPropertyResetter([NotNull]IEnumerable<IGraphic> graphics, [NotNull]IPropertiesDescriptorProvider<Guid> dataSamplePropertiesDescriptorProvider) {
            if (graphics == null) throw new ArgumentNullException("graphics");
            if (dataSamplePropertiesDescriptorProvider == null) throw new ArgumentNullException("dataSamplePropertiesDescriptorProvider");
            this.graphics = graphics;
            this.dataSamplePropertiesDescriptorProvider = dataSamplePropertiesDescriptorProvider;
        }

        protected override void ResetPropertyValues() {
            // The graphics sequence is enumerated here, not in the constructor, so graphics added
            // to a live collection afterwards are still reset.
            foreach (var propertyDescriptor in graphics.Select(a => dataSamplePropertiesDescriptorProvider.GetDescriptor(a)).SelectMany(descriptor => descriptor.GetProperties())) {
                propertyDescriptor.SetValue(Guid.Empty);
            }
        }
    }
}
