/*
 * Hit-tests a history data part by yielding a single pair: the fixed value 1538 and a serializer
 * that HistoryDataSerializerFactory.Create builds from the model, context and offset.
 */
namespace HmiGraphics.History
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;

    internal class HistoryDataGraphicBuilder : HitTesting.IHitTestProvider
    {
        private readonly HistoryDataModel model;

        public HistoryDataGraphicBuilder([Torvoto.Annotations.NotNull] HistoryDataModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this.model = model;
        }

        public IEnumerable<Tuple<uint, eJA32X7M2Xh5A7F7rL8.SerializerBase>> HitTest(Vector offset, Options.BuildContext context)
        {
            // Because this is an iterator, Create runs only when the sequence is enumerated, and
            // runs again on each enumeration.
            yield return new Tuple<uint, eJA32X7M2Xh5A7F7rL8.SerializerBase>(1538u, (eJA32X7M2Xh5A7F7rL8.SerializerBase)MtWdxOdEXvwZHQAlT5h.HistoryDataSerializerFactory.Create(model, context, offset));
        }
    }
}
