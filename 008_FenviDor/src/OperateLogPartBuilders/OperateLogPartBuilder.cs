/*
 * Wraps an operate log model as exactly one build part with a fixed code, delegating struct
 * construction to an extension method.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.OperateLogPart;

namespace OperateLogPartBuilders
{
	internal class OperateLogPartBuilder : Components2.BuilderBase
	{
		private readonly object _model;

		public OperateLogPartBuilder([NotNull] OperateLogModel model)
		{
			if (model == null)
			{
				throw new ArgumentNullException("model");
			}

			_model = model;
		}

		public IEnumerable<Tuple<uint, StructBase>> BuildParts(Vector offset, BuildContexts.BuildContext buildContext)
		{
			// Runs on enumeration, passing the stored model, context and offset through unchanged.
			yield return new Tuple<uint, StructBase>(1539u, (StructBase)OperateLogSupport.OperateLogExtensions.BuildOperateLog(_model, buildContext, offset));
		}
	}
}
