/*
 * Turns a switch-change model into build structures. The constructor rejects null and keeps the
 * model. EnumerateStructs lazily yields at most one keyed structure, chosen by the model's
 * SwitchChangeType and built by SwitchChangeFactory from the model, context and offset. A Word
 * type yields key 514, a Bit type yields key 517, and any other type yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Normal;
using SwitchChangeBuilders;

namespace SwitchChangeRendering
{
    /// <summary>
    /// 切换开关部件构建器
    /// </summary>
    internal class SwitchChangeBuilder2 : BuilderBase
    {
        /// <summary>
        /// Held as object, so EnumerateStructs must cast it back; the constructor ensures it is a
        /// non-null SwitchChangeModel.
        /// </summary>
        private readonly object _model;

        /// <summary>
        /// 构造切换开关部件构建器
        /// </summary>
        /// <param name="model">指定切换开关部件模型</param>
        /// <exception cref="ArgumentNullException">model为null</exception>
        public SwitchChangeBuilder2([NotNull] SwitchChangeModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }
        /// <summary>
        /// 获取基础结构
        /// </summary>
        /// <param name="offset">偏移量</param>
        /// <param name="buildContext">构建上下文</param>
        /// <returns>返回产生的结构与其唯一标识的键值对</returns>
        public IEnumerable<Tuple<uint, StructBase>> EnumerateStructs(Vector offset, BuildContext buildContext)
        {
            // Because of yield, this cast and the factory calls run only when the caller iterates,
            // not when the method is called.
            var sc = (SwitchChangeModel)_model;
            // The checks are independent, but one type value matches at most one of them, so at
            // most one tuple comes out.
            if (sc.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Word)
                yield return new Tuple<uint, StructBase>(514, (StructBase)SwitchChangeFactory.CreateWordSwitch(sc, buildContext, offset));
            if (sc.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit)
                yield return new Tuple<uint, StructBase>(517, (StructBase)SwitchChangeFactory.CreateBitSwitch(sc, buildContext, offset));
        }
    }
}
