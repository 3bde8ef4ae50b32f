/*
 * Groups the system windows under one tree node. Unlike the basic and keyboard groups it has no
 * new-window child, so its children are only the windows, sorted by Settings.Id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Controls;
using ContinuousLinq;
using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using ICSharpCode.Core;

namespace FenviDor.Components
{
	/// <summary>
	/// <see cref="WindowType.System"/> 窗体的根节点。
	/// </summary>
	public sealed class RootSystemWindowNode : RootWindowNodeBase
	{
		/// <summary>
		/// <see cref="RootSystemWindowNode"/> 的构造方法。
		/// </summary>
		public RootSystemWindowNode(
			[NotNull] IHmiWindowService windowService,
			[NotNull] List<Guid> _selectedWindows)
		{
			if (windowService == null)
				throw new ArgumentNullException("windowService");

			Name = StringParser.Parse("${res:FenviDor.Components.SystemHMIWindowNode.Name}");
			ShowIcon = true;
			IconHeight = 16d;
			IconWidth = 16d;
			IconKey = "Icon.FenviDor.SystemHMIWindow";
            // GetDefaultView wraps the sorted projection directly. Each system window becomes an
            // editable HmiWindowNode that shares the selection list.
            ChildrenCollection = CollectionViewSource.GetDefaultView(
                windowService
                    .WindowManager
                    .SystemWindows
                    .OrderBy(t => t.Settings.Id)
                    .Select(t => HmiWindowNode.CreateSystemWindowNode(t, windowService, _selectedWindows)));
		}
	}
}
