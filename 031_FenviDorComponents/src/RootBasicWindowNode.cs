/*
 * Groups all basic windows under one tree node. Its children are a new-window node followed by one
 * editable HmiWindowNode per basic window, sorted by Settings.Id. Every window node receives the
 * selection list passed in, so their check boxes share one selection.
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
	/// <see cref="WindowType.Basic"/> 窗体的根节点。
	/// </summary>
	public sealed class RootBasicWindowNode : RootWindowNodeBase
	{
		/// <summary>
		/// <see cref="RootBasicWindowNode"/> 的构造方法。
		/// </summary>
		public RootBasicWindowNode(
			[NotNull] IHmiWindowService windowService,
			[NotNull] List<Guid> selectedWindows)
		{
			if (windowService == null)
				throw new ArgumentNullException("windowService");

			Name = StringParser.Parse("${res:FenviDor.Components.BasicHMIWindowNode.Name}");
			ShowIcon = true;
			IconHeight = 16d;
			IconWidth = 16d;
			IconKey = "Icon.FenviDor.BasicHMIWindow";

			//构造子节点，并提供带第一个节点为新建窗体节点的接口
            CompositeCollection compositeCollection = new CompositeCollection();
            // Added first, so the new-window node always stays at the top of the group.
            compositeCollection.Add(new NewBasicHMIWindowNode());
            // Windows are ordered by Settings.Id in ascending order, and each is mapped through
            // CreateBasicWindowNode. Example: ids 3, 1, 2 are listed as 1, 2, 3 below the
            // new-window node.
            var collectionContainer = new CollectionContainer
                                      {
                                          Collection = windowService
                                              .WindowManager
                                              .BasicWindows
                                              .OrderBy(t => t.Settings.Id)
                                              .Select(t => HmiWindowNode.CreateBasicWindowNode(t, windowService, selectedWindows))
                                      };
            // The CollectionContainer lets the window list join the fixed node inside one
            // CompositeCollection, which is then exposed as an ICollectionView.
            compositeCollection.Add(collectionContainer);

            //CompositeCollection编的原因是：该方法不具有事件 CompositeCollection是属性，binsind的时候更新。
            ChildrenCollection = CollectionViewSource.GetDefaultView(compositeCollection);
		}
	}
}
