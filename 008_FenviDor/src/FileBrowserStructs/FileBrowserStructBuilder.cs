/*
 * Wraps a file browser model for layout builds: the constructor rejects null and keeps the model,
 * and CollectBuildItems yields one compiled struct from it under a fixed key.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LayoutBuild;
using BuildContexts;
using FileBrowserBuild;
using Torvoto.Annotations;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;

namespace FileBrowserStructs
{
	internal class FileBrowserStructBuilder : ILayoutBuildItems
	{
		#region Fields
		// 组件属性对象

		private readonly object properties;
		#endregion

		#region Constructors
		public FileBrowserStructBuilder([NotNull] FileBrowserModel model)
			: base()
		{
			if (model == null) throw new ArgumentNullException("model");
			properties = model;	
		}
		
		#endregion

		#region Methods

		public IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext)
		{
			// The object field is cast back to its model type; because this is an iterator, the
			// helper runs only when enumerated, once per pass.
			yield return Tuple.Create(1541u, (FenviDor.Build.Common.StructBase)FileBrowserBuildHelper.BuildFileCompileData((FenviDor.Hmi.Models.Components.Parts.FileBrowserPart.FileBrowserModel)properties, buildContext, offset));
		}
		#endregion
	}
}
