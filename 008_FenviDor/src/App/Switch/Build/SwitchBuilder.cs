/*
 * Turns one switch model into a single build record for layout building. The constructor stores a
 * non-null model, and each enumeration of CollectBuildItems passes that model, the context and the
 * offset to ModelAccessHelper.BuildSwitch, then pairs the result with the fixed key 513.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Bindings;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using BuildContexts;
using LayoutBuild;

namespace App.Switch.Build
{
    internal class SwitchBuilder : ILayoutBuildItems
    {
        private readonly SwitchModel FModel;

        #region -- Constructors --

        /// <summary>
        ///     初始化类型<see cref="SwitchBuilder"/>的新实例。
        /// </summary>
        /// <param name="model">模型。</param>
        public SwitchBuilder([NotNull] SwitchModel model)
        {
            // Rejecting null here lets CollectBuildItems dereference FModel without any further
            // check.
            if (model == null) throw new ArgumentNullException("model");
            FModel = model;
        }

        #endregion

        #region -- Methods --

        /// <summary>
        ///     构建。
        /// </summary>
        /// <param name="offset">偏移量。</param>
        /// <param name="buildContext">创建上下文。</param>
        public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(System.Windows.Vector offset, IBuildContext buildContext)
        {
            // Because this is an iterator, BuildSwitch runs only when the sequence is enumerated,
            // and it runs again on each re-enumeration.
            yield return new Tuple<uint, StructBase>(
                513u,
                ModelAccessHelper.BuildSwitch(FModel, buildContext, offset));
        }

        #endregion
    }
}
