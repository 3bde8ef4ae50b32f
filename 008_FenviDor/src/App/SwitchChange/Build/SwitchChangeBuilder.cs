/*
 * Turns one switch-change model into build records for layout building, picking the builder by the
 * model's SwitchChangeType. The constructor stores a non-null model. CollectBuildItems reads the
 * type each time it is enumerated and yields at most one record, built by SwitchChangeExtensions
 * from the context and offset and paired with a key fixed for that type.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using BuildContexts;
using LayoutBuild;
using SwitchChangeBuilders;

namespace App.SwitchChange.Build
{
    internal class SwitchChangeBuilder : ILayoutBuildItems
    {
        private readonly SwitchChangeModel FModel;

        #region -- Constructors --

        /// <summary>
        ///     初始化类型<see cref="SwitchChangeBuilder"/>的新实例。
        /// </summary>
        /// <param name="model">模型。</param>
        public SwitchChangeBuilder([NotNull] SwitchChangeModel model)
        {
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
            // Modes other than Normal and Unipolar yield no record at all.
            switch (FModel.SwitchChangeNormalInfo.SwitchChangeType)
            {
                // The Bit type pairs BuildBitSwitch's result with key 517, and Word below uses
                // 514. Any other type matches no case, so the sequence is empty.
                case SwitchChangeType.Bit:
                    yield return new Tuple<uint, StructBase>(
                        517u,
                        SwitchChangeExtensions.BuildBitSwitch(FModel, buildContext, offset));
                    // The break ends the switch after the single yield, so the iterator finishes
                    // with exactly one item.
                    break;
                case SwitchChangeType.Word:
                    yield return new Tuple<uint, StructBase>(
                        514u,
                        SwitchChangeExtensions.BuildWordSwitch(FModel, buildContext, offset));
                    break;
            }
        }

        #endregion
    }
}
