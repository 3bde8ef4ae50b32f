/*
 * Wraps an ellipse model for layout builds: the constructor keeps the non-null model, and
 * CollectBuildItems yields one struct built from it under a fixed key.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LayoutBuild;
using BuildContexts;
using Graphics.EllipseBuilder;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Graphicses.Ellipse;

namespace EllipseStructs
{
	internal class EllipseStructBuilder : ILayoutBuildItems
	{
		#region Fields
		// 组件属性对象

		private readonly object properties;
		#endregion

		#region Constructors
		public EllipseStructBuilder([NotNull] EllipseModel model)
			: base()
		{
			if (model == null) throw new ArgumentNullException("model");
			properties = model;	
		}
		
		#endregion

		#region Methods

		public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
		{
			// Because this is an iterator, it builds nothing until enumerated; each enumeration
			// calls the factory again with the context and offset passed to this call.
			yield return Tuple.Create(260u, (FenviDor.Build.Common.StructBase)EllipseStructFactory.BuildEllipseStruct(properties, buildContext, offset, null));
		}
		#endregion
	}
}
