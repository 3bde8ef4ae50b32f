/*
 * Writes Guid.Empty into each property that the injected descriptor provider exposes for every
 * graphic in the given sequence, when OperationBase invokes Execute.
 */
using FenviDor.GraphicsDesign;
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Descriptor;
using PasteOperations;

namespace AudioPropertyReset
{
    class AudioPropertiesResetter : OperationBase
    {
        /// <summary>
        /// The caller's sequence is stored by reference, so each Execute run enumerates it again
        /// and sees its current contents.
        /// </summary>
        private readonly IEnumerable<IGraphic> _graphics;
        private readonly IPropertiesDescriptorProvider<Guid> _audioPropertiesDescriptorProvider;

        public AudioPropertiesResetter([NotNull] IEnumerable<IGraphic> graphics,
            [NotNull] IPropertiesDescriptorProvider<Guid> audioPropertiesDescriptorProvider)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            if (audioPropertiesDescriptorProvider == null) throw new ArgumentNullException("audioPropertiesDescriptorProvider");

            _graphics = graphics;
            _audioPropertiesDescriptorProvider = audioPropertiesDescriptorProvider;
        }

        protected override void Execute()
        {
            // Deferred LINQ asks for one descriptor per graphic while looping, then flattens its
            // properties; an empty sequence writes nothing.
            foreach (var propertyDescriptor in _graphics.Select(graphic => _audioPropertiesDescriptorProvider.GetDescriptor(graphic)).SelectMany(descriptor => descriptor.GetProperties()))
            {
                propertyDescriptor.SetValue(Guid.Empty);
            }
        }
    }
}
