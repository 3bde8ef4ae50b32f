/*
 * Wraps a switch model for the build. The constructor rejects null and keeps the model, and
 * EnumerateStructs lazily yields one structure keyed 513, made by ButtonBuilder.It0D6QAhYf from
 * the model, context and offset.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using Components2;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using WindowBuildFlags;

namespace SwitchRendering
{
    /// <summary>
    /// 开关部件构建器
    /// </summary>
    internal class SwitchBuilder : BuilderBase
    {
        /// <summary>
        /// Passed on uncast to ButtonBuilder.It0D6QAhYf.
        /// </summary>
        private readonly object _model;

        /// <summary>
        /// 构造开关部件构建器
        /// </summary>
        /// <param name="model">指定开关部件模型</param>
        /// <exception cref="ArgumentNullException">model为null</exception>
        public SwitchBuilder([NotNull] SwitchModel model)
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
            // Nothing runs until enumeration, and each new enumeration calls It0D6QAhYf again, so
            // iterating twice builds two structures.
            yield return new Tuple<uint, StructBase>(513, (StructBase)ButtonBuilder.It0D6QAhYf(_model, buildContext, offset));
        }
    }
}
