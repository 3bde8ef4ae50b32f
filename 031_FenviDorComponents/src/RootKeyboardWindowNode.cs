/*
 * Groups all keyboard windows under one tree node. Its children are a new-keyboard-window node
 * followed by one editable HmiWindowNode per keyboard window, sorted by Settings.Id. The selection
 * list passed in reaches every window node, so their check boxes share the model's selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using ICSharpCode.Core;
using System.Windows.Controls;
using ContinuousLinq;

namespace FenviDor.Components
{
	/// <summary>
	/// <see cref="WindowType.Keyboard"/> 窗体的根节点。
	/// </summary>
	public sealed class RootKeyboardWindowNode : RootWindowNodeBase
	{
		/// <summary>
		/// <see cref="RootKeyboardWindowNode"/> 的构造方法。
		/// </summary>
		public RootKeyboardWindowNode(
			[NotNull] IHmiWindowService windowService,
			[NotNull] List<Guid> _selectedWindows)
		{
			if (windowService == null)
				throw new ArgumentNullException("windowService");

			Name = StringParser.Parse("${res:FenviDor.Components.KeyboardHMIWindowNode.Name}");
			ShowIcon = true;
			IconHeight = 16d;
			IconWidth = 16d;
			IconKey = "Icon.FenviDor.KeyboardHMIWindow";

			//构造子节点，并提供带第一个节点为新建窗体节点的接口
            CompositeCollection compositeCollection = new CompositeCollection();
            // Added first, so the create entry always precedes the existing keyboard windows.
            compositeCollection.Add(new NewKeyboardHMIWindowNode());
            // Keyboard windows are ordered by Settings.Id in ascending order and mapped through
            // CreateKeyboardWindowNode. Example: ids 5, 2 are listed as 2, then 5.
            var collectionContainer = new CollectionContainer
                                      {
                                          Collection = windowService
                                              .WindowManager
                                              .KeyboardWindows
                                              .OrderBy(t => t.Settings.Id)
                                              .Select(t => HmiWindowNode.CreateKeyboardWindowNode(t, windowService, _selectedWindows))
                                      };
            // The container merges the window list with the fixed node into one
            // CompositeCollection, which becomes the group's ICollectionView.
            compositeCollection.Add(collectionContainer);

            //CompositeCollection编的原因是：该方法不具有事件 CompositeCollection是属性，binsind的时候更新。
            ChildrenCollection = CollectionViewSource.GetDefaultView(compositeCollection);
		}
	}
}
