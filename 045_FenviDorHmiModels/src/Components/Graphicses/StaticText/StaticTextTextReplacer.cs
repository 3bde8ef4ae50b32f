/*
 * Writes replacement text into a static text model's comment when a location context points at it.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Text;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    public class StaticTextTextReplacer : ITextReplacer
    {
        private readonly IStaticTextModel _model;

        public StaticTextTextReplacer([NotNull] IStaticTextModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        public void ReplaceText(LocatingContext locatingContext, string replacementText)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            if (replacementText == null)
                throw new ArgumentNullException("replacementText");

            // The component frame at the head of the context is removed first, so the next frame
            // names the property inside the component.
            locatingContext.Dequeue<ComponentLocationFrame>();
            // Only a frame equal to the Comment entry changes the model. Any other frame, or one
            // that is not an IdentityLocationFrame, makes the call do nothing.
            if (locatingContext.Dequeue() as IdentityLocationFrame == ComponentBaseModel.LocationTable.Comment)
            {
                _model.Comment = replacementText;
            }
        }
    }
}
