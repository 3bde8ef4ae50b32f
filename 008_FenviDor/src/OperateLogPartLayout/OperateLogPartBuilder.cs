/*
 * Wraps an operate-log model and yields one layout record tagged 0x603, built by
 * OperateLogExtensions.BuildOperateLog at the given offset.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;
using LayoutBuild;

#endregion

namespace OperateLogPartLayout
{
    internal class OperateLogPartBuilder : ILayoutBuildItems
    {
        public OperateLogPartBuilder([NotNull] OperateLogModel model)
        {
            if (model == null) throw new ArgumentNullException("model");

            this._model = model;
        }

        private readonly object _model;

        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
        {
            // Because the method is an iterator, this build runs only when the caller enumerates
            // the sequence, not when CollectBuildItems is called.
            var rv = (StructBase) OperateLogSupport.OperateLogExtensions.BuildOperateLog((OperateLogModel)this._model, buildContext, offset);
            yield return new Tuple<uint, StructBase>(0x603, rv);
        }
    }
}
