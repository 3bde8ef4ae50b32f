/*
 * Wraps an arc model as a graphic element that yields one visual record, built by the mapper from
 * the model, offset and build context.
 */
namespace ArcGraphicElements
{
    using System.Windows;
    using QEIld8xmV8BRNCt5h7;
    using zojtBBHaPhd3UP72mMc;
    using System;
    using System.Collections.Generic;
    using iHXbPQ1UWtUfeYq465;
    using ArcGraphConversion;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Models.Components.Graphicses.Arc;


    class ArcGraphicElement : GraphicElement
    {
        readonly Object model;

        public ArcGraphicElement([NotNull]ArcModel model)
        {
            // Rejecting null here means GetVisuals never hands the mapper a missing model.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this.model = model;
        }

        public IEnumerable<Tuple<UInt32, RecordBase>> GetVisuals(Vector offset, ServiceHost buildContext)
        {
            // Yields exactly one pair keyed 261, and passes null as the mapper's last argument.
            yield return new Tuple<UInt32, RecordBase>(261, (RecordBase)ArcGraphMapper.CreateArcGraphState(model, buildContext, offset, null));
        }
    }    
}
