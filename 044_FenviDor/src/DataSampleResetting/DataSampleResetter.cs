/*
 * Overwrites every Guid-valued data-sample property on a set of graphics with Guid.Empty, as one
 * paste operation. The constructor stores the graphics and a descriptor provider. Run, inherited
 * from the base class, then calls ApplyToDescriptors, which gets one descriptor per graphic from
 * the provider and writes Guid.Empty into each property that descriptor lists.
 */
namespace DataSampleResetting
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Torvoto;
    using Torvoto.Annotations;
    using FenviDor.GraphicsDesign;
    using FenviDor.Hmi.Descriptor;

    using PasteOperations;

    internal class DataSampleResetter : PasteOperationBase
    {
        public DataSampleResetter(
            [NotNull] IEnumerable<IGraphic> graphics, [NotNull] IPropertiesDescriptorProvider<Guid> dataSamplePropertiesDescriptorProvider)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            if (dataSamplePropertiesDescriptorProvider == null)
            {
                throw new ArgumentNullException("dataSamplePropertiesDescriptorProvider");
            }

            this.graphics = graphics;
            this.dataSamplePropertiesDescriptorProvider = dataSamplePropertiesDescriptorProvider;
        }

        protected override void ApplyToDescriptors()
        {
            // The graphics sequence is enumerated only here, when Run executes, so a lazily built
            // sequence is read in its state at that moment; a graphic whose descriptor lists no
            // properties contributes nothing.
            foreach (var property in this.graphics.Select(this.GetDescriptor).SelectMany(descriptor => descriptor.GetProperties()))
            {
                property.SetValue(Guid.Empty);
            }
        }

        private IPropertiesDescriptor<Guid> GetDescriptor(IGraphic graphic)
        {
            return this.dataSamplePropertiesDescriptorProvider.GetDescriptor(graphic);
        }

        private readonly IEnumerable<IGraphic> graphics;

        private readonly IPropertiesDescriptorProvider<Guid> dataSamplePropertiesDescriptorProvider;
    }
}
