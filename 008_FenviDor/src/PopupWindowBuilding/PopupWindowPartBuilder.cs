/*
 * Wraps one popup window model so that a layout build can collect it as a single keyed item, built
 * at the caller's offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart;
using FenviDor.Build.Common;
using BuildContexts;
using LayoutBuild;
using PopupWindowBuilders;

namespace PopupWindowBuilding
{
    internal class PopupWindowPartBuilder : ILayoutBuildItems
    {
        private readonly PopupWindowModel _model;

        public PopupWindowPartBuilder([Torvoto.Annotations.NotNull] PopupWindowModel model)
        {
            // The check runs here in the constructor, because inside the iterator a null model
            // would fail only when enumerated.
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }


        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // Yields exactly one item, and the popup window is built only when the sequence is
            // enumerated.
            yield return
                new Tuple<uint, StructBase>(1281u,
                    PopupWindowBuilder.BuildPopupWindow(_model, buildContext, offset));
        }
    }
}
